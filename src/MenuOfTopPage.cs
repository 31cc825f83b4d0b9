/*
 * Runs the top bar of the menus: it shows the player's gold, credit, alias, level and rank from
 * UserProfile and sends button releases to the matching panels. Awake subscribes the buttons and
 * the Messenger events so other menus can ask for refreshes. Start fills the initial values, and
 * OnDestroy removes every subscription. The back button also drives a tutorial step.
 */
using UnityEngine;


public class MenuOfTopPage : MonoBehaviour {
	
    public SpriteText goldText;
    public SpriteText silverText;

    public UIButton moreGoldButton;
    public UIButton moreSilverButton;
	
	public SimpleSprite avatar;
	public PackedSprite rankIcon;
	public SpriteText nameText;
	public SpriteText levelNumText;
	public UIButton avatarButton;
	public UIButton backButton;
	public UIButton accountChangeButton;
	private void Awake(){
		moreGoldButton.AddInputDelegate(MoreGoldAction);
        moreSilverButton.AddInputDelegate(MoreSilverAction);
		avatarButton.AddInputDelegate(AvatarButtonAction);
		backButton.AddInputDelegate(BackButtonAction);
		accountChangeButton.AddInputDelegate(AccountChangeButtonAction);
		
		// Other menus broadcast these events after changing the profile; "HideAvatar" swaps the
		// avatar for the back button.
		Messenger.AddListener("UpdateMoney",UpdateMoney);
		Messenger.AddListener("UpdateAvatar",UpdateAvatar);
		Messenger.AddListener("UpdateUserAlias",UpdateUserAlias);
		Messenger<bool>.AddListener("HideAvatar",HideAvatar);
		
	}
	
	private void Start(){
		UpdateMoney();	
		UpdateAvatar();
		UpdateUserAlias();
		levelNumText.Text = UserProfile.inst.Level.ToString();
		// The rank icon is optional; when present, Rank indexes DataManager.rankNames to pick its
		// animation.
		if(rankIcon!=null){
		rankIcon.PlayAnim(DataManager.rankNames[UserProfile.inst.Rank]);
		}
	}
	
	private void OnDestroy(){
		Messenger.RemoveListener("UpdateMoney",UpdateMoney);
		Messenger.RemoveListener("UpdateAvatar",UpdateAvatar);
		Messenger.RemoveListener("UpdateUserAlias",UpdateUserAlias);
		Messenger<bool>.RemoveListener("HideAvatar",HideAvatar);
		avatarButton.RemoveInputDelegate(AvatarButtonAction);
		moreGoldButton.RemoveInputDelegate(MoreGoldAction);
		moreSilverButton.RemoveInputDelegate(MoreSilverAction);
		backButton.RemoveInputDelegate(BackButtonAction);
		accountChangeButton.RemoveInputDelegate(AccountChangeButtonAction);
	}
	
	private void UpdateMoney(){
		goldText.Text = UserProfile.inst.Gold.ToString();
        // The silver text shows the Credit value.
        silverText.Text = UserProfile.inst.Credit.ToString();
	}
	
	#region UpdateAvatar
	private void UpdateAvatar(){
		
	}
	#endregion
	
	#region	UpdateUserAlias
	private void UpdateUserAlias(){
		nameText.Text = UserProfile.inst.UserAlias;
	}
	#endregion
	
	private void AvatarButtonAction(ref POINTER_INFO ptr){
		// Each handler acts only on release, so a press alone does nothing.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
			MenuOfFirshPanelControl._instance.BringInProfilePanel();
		}
	}
	
	private void MoreGoldAction(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
			MenuOfFirshPanelControl._instance.BringInIAPPanel();
		}
	}
	
    private void MoreSilverAction(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            MenuOfFirshPanelControl._instance.BringInExchangeMoneyPanel();
        }
    }
	
	private void BackButtonAction(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
			MenuOfRootPanelControl._instance.BringInMainPanel();
			
			// Same tutorial condition as the tech page's research step; leaving for the main panel
			// then broadcasts step 9.
			if(!UserProfile.inst.IsNewer&&UserProfile.inst.IsFinishBuy&&UserProfile.inst.IsFinishUpgradeTech&&!UserProfile.inst.IsFinishSingle){
				Messenger<int>.Broadcast("Step",9);
			}
		}
	}
	
	private void HideAvatar(bool hide){
		// Hiding the avatar shows the back button and the reverse; the back button is reset to
		// state 0 each time, and the avatar sprite is optional.
		if(hide){
			avatarButton.Hide(hide);
			if(avatar!=null){
			avatar.Hide(hide);
			}
			backButton.Hide(!hide);
			backButton.SetState(0);
		}else{
			avatarButton.Hide(hide);
			if(avatar!=null){
			avatar.Hide(hide);
			}
			backButton.Hide(!hide);
			backButton.SetState(0);
		}
	}
	
	private void AccountChangeButtonAction(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
		}
	}
}
