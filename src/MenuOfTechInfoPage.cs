/*
 * Fills a tech detail page from an "InitTechInfoPage" message carrying a tech, a level and a
 * state. It shows that level's price and property bonuses and chooses which controls appear. The
 * stored tech, level and price feed the research action, which pays, records the level for the
 * current fighter and notifies other menus, or opens the top-up page when payment fails.
 */
using System;
using System.Text;
using UnityEngine;

public class MenuOfTechInfoPage : MonoBehaviour {
	public SpriteText techNameText;
	public SpriteText levelText;
	public PackedSprite techIcon;

	public Tech tech;
	public UIButton researchButton;
	public UIButton cancelButton;

	public SpriteText info;
	public SpriteText infoValueText;

	public PackedSprite moneyIcon;
	public SpriteText priceText;
	
	public SpriteText requireText;
	public SpriteText researchCompletedText;
	public TechState techState;
	public int level;
	/// <summary>
	/// Kept so the research action charges the price that was displayed.
	/// </summary>
	private Price consumePrice;
	
	private MoreMoney moreMoney;
	
	private void Start(){
		Messenger<Tech,int,TechState>.AddListener("InitTechInfoPage",InitTechInfoPage);
	}
	
	#region InitTechInfoPage
	public void InitTechInfoPage(Tech tech, int level, TechState techState){
		this.tech = tech;
		this.techState = techState;
		this.level = level;
		
		techNameText.Text = tech.techAlias;
		levelText.Text = "Level: " + level;
		techIcon.PlayAnim(tech.techName);
		
		
		// Prices and property values are both indexed by level, which must be in range for both
		// arrays.
		consumePrice = tech.prices[level];
		Utils.ShowMoney(consumePrice, ref moneyIcon, ref priceText);
		
		StringBuilder infos = new StringBuilder(); 
		StringBuilder infoValues = new StringBuilder(); 
		foreach(BaseProperty basePropertie in tech.propertys){
			if(basePropertie.propertyName.Contains("unuse")){continue;} //temporary unuse property
			// Values show as percentages with a plus sign; negatives are negated first, so 0.15
			// shows "+15%" and -0.1 shows "+10%".
			if(basePropertie.propertyValue[level] > 0 ){
				infos.Append(basePropertie.propertyName); 
				infoValues.Append("+" + basePropertie.propertyValue[level] * 100 + "%");
			}else{
				infos.Append(basePropertie.propertyName); 
				infoValues.Append("+" + (-basePropertie.propertyValue[level]) * 100 + "%");
			}
			// One newline per property keeps names and values on matching rows of the two text
			// fields.
			infos.Append("\n");
			infoValues.Append("\n");
		}
		info.Text = infos.ToString();
		infoValueText.Text = infoValues.ToString();
		
		// The price widgets are made visible first; only the fully researched state hides them
		// again.
		HideRequireMoney(false);
		switch(techState){
		case TechState.CanNotUpgrade:
			researchCompletedText.Hide(true);
			HideButtons(true);
			break;
		case TechState.CanUpgrade:
			researchCompletedText.Hide(true);
			HideButtons(false);
			break;
		case TechState.DotNeedUpgrade:
			researchCompletedText.Hide(false);
			HideRequireMoney(true);
			HideButtons(true);
			break;
			
		}
	}
	
	#endregion
	
	#region HideRequireMoney
	private void HideRequireMoney(bool hide){
		requireText.Hide(hide);
		moneyIcon.Hide(hide);
		priceText.Hide(hide);			
	}
	#endregion
	
	#region HideButtons
	private void HideButtons(bool hide){
		cancelButton.Hide(hide);
		researchButton.Hide(hide);
	}
	
	#endregion
	
	#region ResearchButtonAction
	private void ResearchButtonAction(){
		if(UserProfile.inst.Consume(consumePrice, ref moreMoney)){
			UserProfile.inst.IsFinishUpgradeTech=true;
			UserProfile.inst.AddOwnerTechs(UserProfile.inst.CurrentFighter,tech.techName,level);
			
			HideRequireMoney(true);
			HideButtons(true);
			
			researchCompletedText.Hide(false);
			Messenger<int, string>.Broadcast("UpdateTechTree",level,UserProfile.inst.CurrentFighter);
			UserProfile.inst.UploadUserProfile();
			
			TechUpgradeState.inst.InitTechUpgradeState(UserProfile.inst.CurrentFighter);
			
			PlayerPrefs.SetString(PlayerPrefsManager.ZOOMTECH,DateTime.Now.ToString());
			
			// Step 8 is broadcast only when IsNewer and IsFinishSingle are false and IsFinishBuy
			// and IsFinishUpgradeTech are true; IsFinishUpgradeTech was just set above.
			if(!UserProfile.inst.IsNewer&&UserProfile.inst.IsFinishBuy&&UserProfile.inst.IsFinishUpgradeTech&&!UserProfile.inst.IsFinishSingle){
				Messenger<int>.Broadcast("Step",8);
			}
			
		}else{
			// Whatever Consume left in moreMoney is sent to the top-up page before that panel is
			// shown.
			Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage",moreMoney);
			MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
		}
	}
	#endregion

	#region OnDestroy
	private void OnDestroy(){
		Messenger<Tech,int,TechState>.RemoveListener("InitTechInfoPage",InitTechInfoPage);
	}
	#endregion
	
}
