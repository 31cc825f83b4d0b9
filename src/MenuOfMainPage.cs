/*
 * Main menu page. It shows or hides the free-offers button from a stored preference and listens
 * for UpdatePush while it is alive. Its button actions open other panels. Some of them also
 * broadcast a numbered Step message when the user profile's progress flags match.
 */
using UnityEngine;

public class MenuOfMainPage : MonoBehaviour
{
	[HideInInspector]
	public UIPanel panel;
	public UIButton freebutton;
	public PackedSprite freeSprite;
	public SpriteText pushNumberText;
	public PackedSprite alertIcon;

	// Use this for initialization
	void Awake()
	{
		// Only the exact stored string "false" hides the free button and its sprite. A missing key
		// or any other value leaves both shown.
		if(PlayerPrefs.GetString("TapjoyEnable") == "false")
		{
			freebutton.Hide(true);
			freeSprite.Hide(true);
		}
		else
		{
			freebutton.Hide(false);
			freeSprite.Hide(false);
		}
		pushNumberText.Hide(true);
		alertIcon.Hide(true);
	}
	
	void Start()
	{
		Messenger.AddListener("UpdatePush", UpdatePushAlert);
		UpdatePushAlert();
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener("UpdatePush", UpdatePushAlert);
	}

	void FreeButtonAction()
	{
		TapjoyManager.inst.ShowOfferWall();
	}

	void VSPointRewardButton()
	{
		Messenger<bool>.Broadcast("InitTaskSelector", false);
		Messenger.Broadcast("UpdatePush");
		MenuOfFirshPanelControl._instance.BringInTaskPanel();
	}
	
	void UpdatePushAlert()
	{
	}
	
	void HangarButtonAction()
	{
		MenuOfRootPanelControl._instance.BringInHangarPanel();
		
		// Step 2 goes out only when IsNewer and IsFinishBuy are both false. The hangar panel opens
		// in every case.
		if(!UserProfile.inst.IsNewer && !UserProfile.inst.IsFinishBuy)
		{
			Messenger<int>.Broadcast("Step", 2);
		}
	}
	
	void SingleButtonAction()
	{
		MenuOfFirshPanelControl._instance.BringInSinglePanel();
		
		// Step 10 fires only when IsNewer is false, IsFinishBuy and IsFinishUpgradeTech are true,
		// and IsFinishSingle is false.
		if(!UserProfile.inst.IsNewer && UserProfile.inst.IsFinishBuy && UserProfile.inst.IsFinishUpgradeTech && !UserProfile.inst.IsFinishSingle)
		{
			Messenger<int>.Broadcast("Step", 10);
		}
	}
}
