/*
 * Bottom menu bar that wires five buttons to panel controllers. Tap handlers are attached in Awake
 * and detached in OnDestroy. The bar also listens for "HideBottomButon" to hide or show its own
 * panel. The hangar and single-player buttons also send a numbered "Step" message, chosen from the
 * user profile's progress flags.
 */
using UnityEngine;

public class MenuOfBottomPage : MonoBehaviour
{
	public UIButton hangarButton;
	public UIButton leaderBoardButton;
	public UIButton multiButton;
	public UIButton singleButton;
	public UIButton settingButton;
	
	public UIPanel panel;
	

	
    private void Awake()
	{
		Messenger<bool>.AddListener("HideBottomButon",HideBottomButon);
		hangarButton.AddInputDelegate(HangarButtonAction);
		leaderBoardButton.AddInputDelegate(LeaderBoardButtonAction);
		multiButton.AddInputDelegate(MultiButtonAction);
		singleButton.AddInputDelegate(SingleButtonAction);
		settingButton.AddInputDelegate(SettingButtonAction);
	}
	
	private void OnDestroy()
	{
		Messenger<bool>.RemoveListener("HideBottomButon",HideBottomButon);
		hangarButton.RemoveInputDelegate(HangarButtonAction);
		leaderBoardButton.RemoveInputDelegate(LeaderBoardButtonAction);
		multiButton.RemoveInputDelegate(MultiButtonAction);
		singleButton.RemoveInputDelegate(SingleButtonAction);
		settingButton.RemoveInputDelegate(SettingButtonAction);
	}
	
	
	/// <summary>
	/// Every handler here acts only on TAP; presses, releases and drags fall through unchanged.
	/// </summary>
	private void HangarButtonAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MenuOfRootPanelControl._instance.BringInHangarPanel();

			// The two conditions differ on IsFinishBuy, so a tap sends at most one Step. Step 2 is
			// sent before the first purchase, and Step 5 after a purchase but before the tech
			// upgrade.
			if (!UserProfile.inst.IsNewer && !UserProfile.inst.IsFinishBuy)
			{
				Messenger<int>.Broadcast("Step",2);
			}
			if (!UserProfile.inst.IsNewer && UserProfile.inst.IsFinishBuy && !UserProfile.inst.IsFinishUpgradeTech)
			{
				Messenger<int>.Broadcast("Step",5);
			}
		}
	}
	
	private void LeaderBoardButtonAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MenuOfRootPanelControl._instance.BringInLeaderboardPanel();
		}
	}
	
	private void MultiButtonAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MenuOfFirshPanelControl._instance.BringInMultiPanel();
		}
	}
	
	private void SingleButtonAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MenuOfFirshPanelControl._instance.BringInSinglePanel();
			// Step 10 is sent only once buying and upgrading are done but single play is not.
			if (!UserProfile.inst.IsNewer && UserProfile.inst.IsFinishBuy && UserProfile.inst.IsFinishUpgradeTech && !UserProfile.inst.IsFinishSingle)
			{
				Messenger<int>.Broadcast("Step",10);
			}
		}
	}
	
	
	private void SettingButtonAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MenuOfFirshPanelControl._instance.BringInSettingPanel();
		}
	}
	
	/// <summary>
	/// true dismisses the bar's panel; false brings it back in.
	/// </summary>
	void HideBottomButon(bool hide)
	{
		if (hide)
		{
			panel.Dismiss();
		}
		else
		{
			panel.BringIn();
		}
	}
	
}
