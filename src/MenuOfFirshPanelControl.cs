/*
 * Holds the menu's panels and switches between them. Each BringIn method dismisses the current
 * panel through the base class and brings in its target; some first show an ad banner, disconnect
 * a session, report analytics or broadcast an init message. The static _instance is set in Awake
 * and cleared in OnDestroy, and other pages such as the daily reward page use it to dismiss the
 * current panel.
 */
using UnityEngine;
public class MenuOfFirshPanelControl : MenuOfPanelControl {
	public UIPanel gameCenterPanel;
	public UIPanel localPanel;
	public UIPanel photonPanel;
	public UIPanel multiPanel;
	public UIPanel settingPanel;
	public UIPanel profilePanel;
	public UIPanel singlePanel;
	public UIPanel avatarPanel;
	public UIPanel rankPanel;
	public UIPanel autoMatchPanel;
	public UIPanel photonCreateRoomPanel;
	public UIPanel photonRoomListPanel;
	public UIPanel photonRoomPanel;
	public UIPanel giftPanel;
	public UIPanel IAPPanel;
	public UIPanel exchangeMoneyPanel;
	public UIPanel gameCenterConnectingPanel;
	public UIPanel dailyRewardPanel;
	public UIPanel propsPanel;
	public UIPanel repairPanel;
	public UIPanel vsRewardPanel;
	public UIPanel taskPanel;

	/// <summary>
	/// Null before Awake and after OnDestroy, so callers can reach the instance only while this
	/// object is alive.
	/// </summary>
	public static MenuOfFirshPanelControl _instance = null;
	
	void Awake(){
		_instance = this;
	}
	
	public void BringInGameCenterPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(gameCenterPanel);
	}
	
	public void BringInSinglePanel(){
		ADManager.inst.PopADBanner();
		
		DismissCurrentPanel();
		BringInCurrentPanel(singlePanel);
	}
	
	public void BringInLcoalPanel(){
		GKSessionBinding.Disconnect();

		DismissCurrentPanel();
		BringInCurrentPanel(localPanel);
	}
	
	public void BringInPhotonPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(photonPanel);
	}
	
	public void BringInMultiPanel(){
		ADManager.inst.PopADBanner();
		
		DismissCurrentPanel();
		BringInCurrentPanel(multiPanel);
	}
	
	public void BringInSettingPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(settingPanel);
	}
	
	public void BringInProfilePanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(profilePanel);
	}
	
	public void BringInAvatarPanel(){
		DismissCurrentPanel();
		// The selector init message is sent before the panel is brought in.
		Messenger<bool>.Broadcast("InitAvatarSelector", false);
		BringInCurrentPanel(avatarPanel);
	}
	
	public void BringInRankPanel(){
		DismissCurrentPanel();
		Messenger<bool>.Broadcast("InitRankSelector", false);
		// A temporary transition delegate reports the rank panel's transition through
		// TransitionDelegate.
		rankPanel.AddTempTransitionDelegate(TransitionDelegate);

		BringInCurrentPanel(rankPanel);
	}
	
	public void BringInAutoMatchPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(autoMatchPanel);
	}
	
	public void BringInPhotonCreateRoomPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(photonCreateRoomPanel);
	}
	
	public void BringInPhotonRoomListPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(photonRoomListPanel);
	}
	
	public void BringInPhotonRoomPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(photonRoomPanel);
	}
	
	public void BringInGiftPanel(){
		// The gift, IAP and exchange panels dismiss through DismissCurrentPanelAndRecordPath
		// instead of DismissCurrentPanel.
		DismissCurrentPanelAndRecordPath();
		BringInCurrentPanel(giftPanel);
	}
	
	public void BringInIAPPanel(){
		AnalyticsManager.inst.ReportClickIAP();
		
		DismissCurrentPanelAndRecordPath();
		BringInCurrentPanel(IAPPanel);
	}
	
	public void BringInExchangeMoneyPanel(){
		DismissCurrentPanelAndRecordPath();
		BringInCurrentPanel(exchangeMoneyPanel);
	}
	
	public void BringInGameCenterConnectingPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(gameCenterConnectingPanel);
	}
	
	public void BringInDailyRewardPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(dailyRewardPanel);
	}

	public void BringInVSRewardPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(vsRewardPanel);
	}

	public void BringInPropsPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(propsPanel);
	}

	public void BringInRepairPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(repairPanel);
	}

	public void BringInTaskPanel(){
		DismissCurrentPanel();
		BringInCurrentPanel(taskPanel);
	}

	void OnDestroy(){
		_instance = null;
	}

	/// <summary>
	/// Turns a transition on the rank, daily reward or VS reward panel into that panel's own
	/// parameterless message; transitions on other panels are ignored.
	/// </summary>
	void TransitionDelegate(UIPanelBase panel, EZTransition transition){
		if(panel == rankPanel){
			Messenger.Broadcast("RankPanelTransitionComplete");
		}else if(panel == dailyRewardPanel){
			Messenger.Broadcast("DailyRewardPanelTransitionComplete");
		}else if(panel == vsRewardPanel){
			Messenger.Broadcast("VSRewardPanelTransitionComplete");
		}
	}
}
