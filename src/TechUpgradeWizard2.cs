/*
 * Shows a second tutorial hand under the same profile check as TechUpgradeWizard, at once and
 * without changing pointer layers. The FinishUpgradeTech event reruns the check synchronously.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TechUpgradeWizard2 : MonoSingleton<TechUpgradeWizard2>
{
	public PackedSprite hand;
	private Transform myTransform;

	public HOTweenComponent tween;

	void Awake()
	{
		Messenger.AddListener("FinishUpgradeTech", FinishUpgradeTech);
	}
	
	void Start()
	{
		if (!MonoSingleton<UserProfile>.inst.IsNewer && MonoSingleton<UserProfile>.inst.IsFinishBuy
			&& MonoSingleton<UserProfile>.inst.IsFinishSingle && !MonoSingleton<UserProfile>.inst.IsFinishUpgradeTech)
		{
			MoveFinger(false);
		}
		else
		{
			MoveFinger(true);
		}
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("FinishUpgradeTech", FinishUpgradeTech);
	}
	
	/// <summary>
	/// With pause true it hides the hand and pauses all its tweens; with false it shows the hand
	/// and plays them.
	/// </summary>
	void MoveFinger(bool pause)
	{
		hand.Hide(pause);
		if (pause)
		{
			foreach (Tweener oneTween in tween.generatedTweeners)
			{
				oneTween.Pause();
			}
		}
		else
		{
			foreach (Tweener oneTween in tween.generatedTweeners)
			{
				oneTween.Play();
			}
		}
	}

	void FinishUpgradeTech()
	{
		Start();
	}
}
