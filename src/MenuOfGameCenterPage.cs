using UnityEngine;

/// <summary>
/// Attach this to Main Menu page on the top level game center scene
/// </summary>
public class MenuOfGameCenterPage : MonoBehaviour
{
	/// <summary>
	/// Each button's GameObject name must match a case in ButtonDelegate, because the handler
	/// dispatches on the tapped object's name.
	/// </summary>
	public UIButton coopButton;				// for co-op survival. etc
	public UIButton versusAutoMathButton;	// auto match
	public UIButton versusInviteFriendsButton;	// for 1v1, invite friends
	
	// Use this for initialization
	void Start ()
	{
		// All three buttons share one handler; the tapped object's name decides which action runs.
		coopButton.AddInputDelegate(ButtonDelegate);
		versusAutoMathButton.AddInputDelegate(ButtonDelegate);
		versusInviteFriendsButton.AddInputDelegate(ButtonDelegate);
		
		coopButton.Text = MonoSingleton<LanguageManager>.inst.GetValue("Co-op Survival");
		versusAutoMathButton.Text = "PvP[#B8DE70]\n(Auto-Match)";
		versusInviteFriendsButton.Text = "PvP[#B8DE70]\n(Invite Friend)";
	}
	
	void OnDestroy()
	{
		// Removes the same delegate instances added in Start, so a destroyed page gets no more
		// input callbacks.
		coopButton.RemoveInputDelegate(ButtonDelegate);
		versusAutoMathButton.RemoveInputDelegate(ButtonDelegate);
		versusInviteFriendsButton.RemoveInputDelegate(ButtonDelegate);
	}

	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
			switch (ptr.targetObj.name) {
			case "CoopSurvivalButton":
				
				// caution: must rely on the user that already check that game center is alive in login scene
				// each time enter this scene, it is required!
				if (MonoSingleton<LoadGames>.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated()) {
					this.ShowGameCenterMessage();
					break;
				}
				GKSessionController.inst.InviteFriendsForCoop_GameCenter();
				break;
				
			case "VersusAutoMatchButton":
				
				if (MonoSingleton<LoadGames>.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated()) {
					this.ShowGameCenterMessage();
					break;
				}

				// make the player be able to cancel the match-making.
				MenuOfFirshPanelControl._instance.BringInAutoMatchPanel();
				// wantToConnect is set before the auto-match request is sent.
				GKSessionController.inst.wantToConnect = true;
				Messenger<bool>.Broadcast("EnableAutoMatch", true);
				GKSessionController.inst.AutoMatchForBattle_GameCenter();
				break;
				
			case "VersusInviteFriendsButton":
				
				if (MonoSingleton<LoadGames>.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated()) {
					this.ShowGameCenterMessage();
					break;
				}
				
				GKSessionController.inst.InviteFriendsForBattle_GameCenter();
				break;
			}
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			break;
		case POINTER_INFO.INPUT_EVENT.PRESS:
		case POINTER_INFO.INPUT_EVENT.DRAG:
			break;
		}
	}
	
	
	void ShowGameCenterMessage()
	{
		EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton(MonoSingleton<LanguageManager>.inst.GetValue("Failed to Sign In to Game Center"), MonoSingleton<LanguageManager>.inst.GetValue("Please sign in from the Game Center app."), MonoSingleton<LanguageManager>.inst.GetValue("OKay"));
	}
	
}
