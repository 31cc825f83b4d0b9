/*
 * Fills the plane detail panel for one plane and drives its single action button. InitPlaneMessage
 * sets names, kill counts, durability and tech state, picks the button caption from the
 * PlaneButtonState it is given and stores that state. A later tap in ButtonDelegate then equips,
 * opens the repair page, or opens the plane info page, depending on that stored state. The
 * owned/locked groups, lock badge and price follow ownership, and a shop hand hint is broadcast
 * while the buying tutorial is unfinished. Awake registers this object as the static instance,
 * which OnDestroy clears.
 */
using UnityEngine;

/// <summary>
/// Plane message manager.
/// </summary>
public class PlaneMessageManager : MonoBehaviour
{
	public UIButton button;
	public SpriteText NPCKillValueText;
	public SpriteText PSKillValueText;
	public SpriteText stateValueText;
	public SpriteText planeNameText;
	public PackedSprite planeType;
	private string planeName;
	public SpriteText planeInfoText;
	
	public PackedSprite moneyIcon;
	public SpriteText priceText;
	
	public SpriteText lockText;
	public PackedSprite lockedIcon;
	
	public SpriteText planeUpgradeCount;
	public GameObject owner,locked;
	
	/// <summary>
	/// Button mode stored by InitPlaneMessage; the Null case rewrites it to Repair so later taps
	/// reach the repair branch.
	/// </summary>
	private PlaneButtonState buttonState;
	
	
	private static PlaneMessageManager _instance;
	/// <summary>
	/// Returns the instance set in Awake, otherwise searches the scene; logs and returns null when
	/// none exists.
	/// </summary>
	public static PlaneMessageManager inst
    {	
        get
        {			
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(PlaneMessageManager)) as PlaneMessageManager;
                if (_instance == null)
                {
                    Debug.Log("Could not locate a PlaneMessageManager "			                          + "object. You have to have exactly one PlaneMessageManager in the scene.");
                }
            }
            return _instance;
        }
    }
	
	void Awake()
	{
		// The button starts on the GUI layer; the "ChangePlaneBuyLayer" message moves it to
		// TutorialBuyGUI.
		button.gameObject.layer = LayerMask.NameToLayer("GUI");
        _instance = this;
		button.AddInputDelegate(ButtonDelegate);
		Messenger.AddListener("ChangePlaneBuyLayer", ChangePlaneBuyLayer);
	}
	
	public void InitPlaneMessage(string planeName, PlaneButtonState buttonState)
	{
		this.planeName = planeName;
		this.buttonState = buttonState;
		PlaneObject po = DataManager.Planes[planeName];
		// Shown first because only the Null case at full durability hides it again.
		button.Hide(false);
		planeNameText.Text = po.planeAlias;
		planeInfoText.Text = po.planeInfo;
		planeType.PlayAnim(po.planeType.ToString());
		NPCKillValueText.Text = MonoSingleton<UserProfile>.inst.FighterKillsNpc[planeName].ToString();
		PSKillValueText.Text = MonoSingleton<UserProfile>.inst.FighterKillsPlayerInBattle[planeName].ToString();
		// Durability is shown divided by 10 as current over maximum, so 450 of 1000 reads 45/100.
		stateValueText.Text = (MonoSingleton<UserProfile>.inst.Durability(planeName) < po.durability ? Color.red.ToString() : string.Empty) + Mathf.RoundToInt(MonoSingleton<UserProfile>.inst.Durability(planeName)/10) + "/" + Mathf.RoundToInt(po.durability/10f);
		TechUpgradeState.inst.InitTechUpgradeState(planeName);
		switch(buttonState)
		{
		case PlaneButtonState.NotUnlock:
			button.spriteText.SetCharacterSize(20);
			button.Text = MonoSingleton<LanguageManager>.inst.GetValue("LOCKED");
			break;
		case PlaneButtonState.Buy:
			button.spriteText.SetCharacterSize(20);
			button.Text = MonoSingleton<LanguageManager>.inst.GetValue("BUY");
			break;
		case PlaneButtonState.Equip:
			button.spriteText.SetCharacterSize(20);
			button.Text = MonoSingleton<LanguageManager>.inst.GetValue("EQUIP");
			break;
		case PlaneButtonState.Unlock:
			// Finds the first lock level above the player's level; temp stays 0 once the player
			// has passed all of them.
			int temp=0;
			for(int i=0;i<DataManager.lockLevels.Length;i++){
				if(MonoSingleton<UserProfile>.inst.Level<DataManager.lockLevels[i]){
					temp = DataManager.lockLevels[i];
					break;
				}
			}
			// Only a plane at that next lock level can be bought early: with lockLevels 5, 10, 15
			// and player level 7, temp is 10, so a plane unlocking at 10 shows BUY EARLY and one
			// at 15 shows LOCKED.
			if(po.unlockLevel==temp){
				button.spriteText.SetCharacterSize(20);
				button.Text = MonoSingleton<LanguageManager>.inst.GetValue("BUY EARLY");
			}else{
				button.spriteText.SetCharacterSize(20);
				button.Text = MonoSingleton<LanguageManager>.inst.GetValue("LOCKED");
			}
			break;
		case PlaneButtonState.Null:
			// No other action: offer repair while durability is below maximum, otherwise hide the
			// button.
			if(MonoSingleton<UserProfile>.inst.Durability(planeName) < po.durability)
			{
				button.spriteText.SetCharacterSize(20);
				button.Text = MonoSingleton<LanguageManager>.inst.GetValue("REPAIR");
				this.buttonState = PlaneButtonState.Repair;
			}else{
				button.Hide(true);
			}
			break;
		}
		
		if(MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(planeName))
		{
			locked.SetActiveRecursively(false);
			owner.SetActiveRecursively(true);
		}else{
			locked.SetActiveRecursively(true);
			owner.SetActiveRecursively(false);
		}
		
		// The lock badge and price apply only to planes not owned, as set by the group toggle just
		// above.
		if(locked.active)
		{
			if(po.requirements == UnLockRequirements.Level)
			{
				lockText.Text = "LV."+po.unlockLevel;
				// A level-gated plane reads unlocked once the player reaches that level or it is
				// already in UnlockedFighters.
				if(MonoSingleton<UserProfile>.inst.Level>=po.unlockLevel || MonoSingleton<UserProfile>.inst.UnlockedFighters.Contains(planeName)){
					lockedIcon.PlayAnim("unlocked");
				}else{
					lockedIcon.PlayAnim("locked");
				}
			}else if(po.requirements == UnLockRequirements.Achievement){			
				lockText.Text = "GOAL";
				if(MonoSingleton<UserProfile>.inst.Achievements.Contains(po.unlockAchievementName))
				{
					lockedIcon.PlayAnim("unlocked");
				}else{
					lockedIcon.PlayAnim("locked");
				}
			}		
			Utils.ShowMoney(po.price,ref moneyIcon,ref priceText);
		}
		//show shopHand
		if(!MonoSingleton<UserProfile>.inst.IsFinishBuy && planeName!=MonoSingleton<UserProfile>.inst.basePlane){
			Messenger<bool>.Broadcast("PlaneBuyHand", false);
		}else if(!MonoSingleton<UserProfile>.inst.IsFinishBuy && planeName==MonoSingleton<UserProfile>.inst.basePlane){
			Messenger<bool>.Broadcast("PlaneBuyHand", true);
		}
	}
	
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		// Only taps act; other pointer events are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Equip makes this plane current, rebuilds the plane list and closes the panel.
			if(buttonState == PlaneButtonState.Equip)
			{
				MonoSingleton<UserProfile>.inst.CurrentFighter = planeName;
				ScrollListManager.inst.InitPlaneScrollList(true);
				MenuOfSecondPanelControl._instance.DismissCurrentPanel();
			}else if(buttonState == PlaneButtonState.Repair){
				
				// The repair page is told which plane to use before its panel is brought in.
				Messenger<string>.Broadcast("InitRepairPage", planeName);
				MenuOfFirshPanelControl._instance.BringInRepairPanel();
			}else{
				// Remaining states: during the unfinished buy tutorial only the base plane may
				// open the info page.
				if(!MonoSingleton<UserProfile>.inst.IsFinishBuy && planeName!=MonoSingleton<UserProfile>.inst.basePlane){
					return;
				}
				// Advances the tutorial to step 4 when IsNewer is false and buying isn't finished.
				if(!MonoSingleton<UserProfile>.inst.IsNewer && !MonoSingleton<UserProfile>.inst.IsFinishBuy){
					Messenger<int>.Broadcast("Step", 4);
				}
				// The info page receives the stored state, which decides what it offers.
				Messenger<string, PlaneButtonState>.Broadcast("InitPlaneInfoPage", planeName, buttonState);
				MenuOfSecondPanelControl._instance.BringInPlaneInfoShowPanel();
			}
		}
	}
	void OnDestroy()
	{
		//Clear the global reference.
        _instance = null;
		// Unhooks the input delegate and the message listener added in Awake.
		button.RemoveInputDelegate(ButtonDelegate);
		Messenger.RemoveListener("ChangePlaneBuyLayer", ChangePlaneBuyLayer);
	}
	void ChangePlaneBuyLayer()
	{
		button.gameObject.layer = LayerMask.NameToLayer("TutorialBuyGUI");
	}
}
