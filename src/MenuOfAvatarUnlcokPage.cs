/*
 * Shows the details of one avatar whenever an "InitAvatarShowPanel" message arrives. It plays the
 * avatar's sprite, fills in its name, price and description, and chooses which of the Equip, Buy
 * and Achievement buttons to show. That choice depends on whether the avatar is owned and on its
 * unlock requirement. BuyAvatar and EquipAvatar use the avatarName and consumePrice saved by the
 * last InitAvatarShowPanel call, so a panel must be set up before either runs.
 */
using UnityEngine;
using System.Text;

public class MenuOfAvatarUnlcokPage : MonoBehaviour
{
	/// <summary>
	/// Saved by InitAvatarShowPanel and read later by BuyAvatar and EquipAvatar.
	/// </summary>
	private string avatarName;
	
	public UIButton buyButton;
	public UIButton equipButton;
	public UIButton achievementButton;
	public PackedSprite avatar;
	public PackedSprite moneyIcon;
	public SpriteText avatarNameText;
	public SpriteText priceText;
	public SpriteText propertyText;

	private Price consumePrice;
	
	/// <summary>
	/// Passed by ref to Consume; when a purchase fails, this value is forwarded to the more-money
	/// page.
	/// </summary>
	private MoreMoney moreMoney;

	private void Awake() 
	{
		// Removed again in OnDestroy, so the messenger never calls back into a destroyed page.
		Messenger<string>.AddListener("InitAvatarShowPanel", InitAvatarShowPanel);
	}
	
	private void Start()
	{
		achievementButton.Text = LanguageManager.inst.GetValue("Achievement");
		buyButton.Text = LanguageManager.inst.GetValue("Buy");
		equipButton.Text = LanguageManager.inst.GetValue("Equip");
	}
	
	private void OnDestroy()
	{
		Messenger<string>.RemoveListener("InitAvatarShowPanel", InitAvatarShowPanel);
	}
	
	public void InitAvatarShowPanel(string name)
	{
		avatarName = name;
		
		if (avatar != null)
		{
			avatar.PlayAnim(avatarName);
		}
		
		// Unity's BroadcastMessage calls UpdateAvatar_Param on every component of this GameObject
		// and of all its children.
		BroadcastMessage("UpdateAvatar_Param",avatarName);
		
		AvatarObject avatarObject = DataManager.Avatars[avatarName];
		avatarNameText.Text = avatarObject.avatarName;
		consumePrice = avatarObject.price;
		
		Utils.ShowMoney(consumePrice, ref moneyIcon, ref priceText);	

		var infoBuilder = new StringBuilder();
		
		// Fractions are shown as percentages: probability 0.25 and reduceDamage 0.5 read "25%
		// probability to reduce 50% damage."
		if (avatarObject.property.probability!=0)
		{				
			infoBuilder.Append(string.Format("[#969591FF]{0}% probability to reduce {1}% damage.",avatarObject.property.probability*100,avatarObject.property.reduceDamage*100));
			infoBuilder.Append("\n");
		}
		
		if (avatarObject.type == AvatarType.Flag)
		{
			infoBuilder.Append("[#FFFFFFFF]This flag represents your nation.");
			infoBuilder.Append("\n");
		}
		
		// The price starts hidden, and only the branches that leave Buy available show it again.
		Utils.HideMoney(ref moneyIcon,ref priceText, true);
		// An owned avatar only offers Equip; for other avatars Equip is hidden and the unlock
		// requirement decides the rest.
		if (UserProfile.inst.OwnerAvatars.Contains(avatarName))
		{
			equipButton.Hide(false);
			buyButton.Hide(true);
			achievementButton.Hide(true);
		}
		else
		{
			equipButton.Hide(true);
			if (avatarObject.requirements==UnLockRequirements.Default)
			{
				Utils.HideMoney(ref moneyIcon,ref priceText, false);
				buyButton.Hide(false);
				achievementButton.Hide(true);
			}
			else if (avatarObject.requirements==UnLockRequirements.Achievement)
			{
				
				// An achievement-locked avatar becomes buyable once its achievement is in the
				// profile; until then the Achievement button and the goal text are shown instead.
				if (UserProfile.inst.Achievements.Contains(avatarObject.achievementName))
				{
					Utils.HideMoney(ref moneyIcon,ref priceText, false);
					buyButton.Hide(false);
					achievementButton.Hide(true);
				}
				else
				{
					buyButton.Hide(true);
					Utils.HideMoney(ref moneyIcon,ref priceText, true);
					achievementButton.Hide(false);
					
					infoBuilder.Append("[#FFFFFFFF]Reach Goal:\n[#95DFFFFF]"+avatarObject.achievementAlias);
				}
			}
			else if (avatarObject.requirements==UnLockRequirements.Level)
			{
				
				// Example: with a required level of 5, a user at level 5 can buy it, while a user
				// at level 4 sees no button and the text "Require level 5".
				if (UserProfile.inst.Level>=avatarObject.level)
				{
					Utils.HideMoney(ref moneyIcon,ref priceText, false);
					buyButton.Hide(false);
					achievementButton.Hide(true);
				}
				else
				{
					buyButton.Hide(true);
					achievementButton.Hide(true);
					Utils.HideMoney(ref moneyIcon,ref priceText, true);
					infoBuilder.Append("[#FFFFFFFF]Require level "+avatarObject.level);
				}
			}
		}
		
		if (avatarObject.avatarInfo.Length!=0)
		{
			// The avatar's own description always comes last, after any requirement text.
			infoBuilder.Append(avatarObject.avatarInfo);
		}
		
		propertyText.Text = infoBuilder.ToString();
	}

	
	void BuyAvatar()
	{
		if (UserProfile.inst.Consume(consumePrice,ref moreMoney))
		{
			// Ownership and equipping are updated before the selector is rebuilt and the profile
			// uploaded, so both reflect the new avatar.
			UserProfile.inst.AddOwnerAvatars(avatarName);
			UserProfile.inst.CurrentAvatar = avatarName;
			
			MenuOfAvatarSelectorPage.inst.InitAvatarSelector(true);
			MenuOfSecondPanelControl._instance.DismissCurrentPanel();
			
			UserProfile.inst.UploadUserProfile();
		}
		else
		{
			Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage",moreMoney);
			MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
		}
	}
	
	void EquipAvatar()
	{
		// Equipping only changes the current avatar; nothing is uploaded here.
		UserProfile.inst.CurrentAvatar = avatarName;
		MenuOfSecondPanelControl._instance.DismissCurrentPanel();
	}
	
	
	
	void ShowAchievement()
	{
		GKSessionHelper.inst.ShowAchievement();
	}
	
}
