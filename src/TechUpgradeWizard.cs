/*
 * Drives a tutorial hand for the tech-upgrade step. After a short delay it shows the hand and
 * plays its tweens, but only while the profile says the earlier steps are done and this one is
 * not. In that case it also switches the first UI pointer to tutorialMask. The FinishUpgradeTech
 * event restores normalMask and runs the check again.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TechUpgradeWizard : MonoSingleton<TechUpgradeWizard>
{
	public PackedSprite hand;
	private Transform myTransform;

	public HOTweenComponent tween;

	public LayerMask tutorialMask;
	public LayerMask normalMask;

	void Awake()
	{
		// Registered in Awake and removed in OnDestroy, so the event is heard for the object's
		// whole life.
		Messenger.AddListener("FinishUpgradeTech", FinishUpgradeTech);
	}
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.3f);

		if (!MonoSingleton<UserProfile>.inst.IsNewer && MonoSingleton<UserProfile>.inst.IsFinishBuy
			&& MonoSingleton<UserProfile>.inst.IsFinishSingle && !MonoSingleton<UserProfile>.inst.IsFinishUpgradeTech)
		{
			MoveFinger(false);
			// While the hand is shown, the first pointer only reaches objects on the tutorial
			// layers.
			UIManager.instance.pointers[0, 0].layerMask = tutorialMask;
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
	/// With pause true it hides the hand and pauses each generated tween; with false it shows the
	/// hand and plays them.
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
		// Gives the pointer its normal layers back and runs the check again, which hides the hand
		// once the upgrade is done.
		UIManager.instance.pointers[0, 0].layerMask = normalMask;
		StartCoroutine(Start());
	}
}
