/*
 * Popup for buying more ammo of one cannon or missile. SetUp fills in the name, owned ammo, ammo
 * per purchase and gift price, using cannon data for weapon type 0 and missile data otherwise.
 * Tapping Buy charges gold and credit, adds the ammo, makes the item current, uploads the profile
 * and pulses the ammo text. If payment fails, it shows the no-money panel over the shared
 * transparent background. A DismissSuspendedPanel message carrying this object's name closes it.
 */
using UnityEngine;

public class MenuOfWeaponInfoPop : MonoBehaviour {
	public SpriteText ammoText;
	public SpriteText addAmmoText;
	public SpriteText nameText;
	public SpriteText priceText;
	public PackedSprite moneyIcon;
	public PackedSprite weaponSpr;
	public UIButton buyButton;
	UIPanel myPanel;
	public UIPanel noMoneyPage;
	/// <summary>
	/// Gift price set by SetUp and charged by WeaponBought, so SetUp must run before Buy is tapped.
	/// </summary>
	Price itemPrice;
	string itemName;
	int myWeaponType;
	
	public void SetUp (int weaponType,string tItemName) {
		itemName = tItemName;
		myWeaponType = weaponType;
		if(weaponType == 0)
		{
			CannonObject co = DataManager.Cannons[itemName];
			nameText.Text = DataManager.Cannons[itemName].cannonShowName;
			addAmmoText.Text = "+"+co.cannonCount+"  AMMO";
			// An item never bought has no count entry and is shown as 0.
			if(MonoSingleton<UserProfile>.inst.OwnerCannonCounts.ContainsKey(itemName))
			{
				ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerCannonCounts[itemName].ToString();
			}
			else
			{
				ammoText.Text = "0";
			}
			itemPrice = co.giftPrice;
		}
		else
		{
			MissileObject mo = DataManager.Missiles[itemName];
			nameText.Text = DataManager.Missiles[itemName].missileShowName;
			addAmmoText.Text = "+"+mo.missileCount+"  AMMO";
			if(MonoSingleton<UserProfile>.inst.OwnerMissileCounts.ContainsKey(itemName))
			{
				ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerMissileCounts[itemName].ToString();
			}
			else
			{
				ammoText.Text = "0";
			}
			itemPrice = mo.giftPrice;
		}
		weaponSpr.PlayAnim(itemName);
		Utils.ShowMoney(itemPrice,ref moneyIcon,ref priceText);
	}
	
	// Use this for initialization
	void Start () {
		buyButton.AddInputDelegate(ButtonDelegate);
		myPanel = gameObject.GetComponent<UIPanel>();
		// Added in Start, so dismiss messages sent before this object's first frame are not
		// received.
		Messenger<string>.AddListener("DismissSuspendedPanel",DismissSuspendedPanel);
	}
	void OnDestroy()
	{
		buyButton.RemoveInputDelegate(ButtonDelegate);
		Messenger<string>.RemoveListener("DismissSuspendedPanel",DismissSuspendedPanel);
	}
	
	public void DismissSuspendedPanel(string panelName)
	{
		// Every listening popup gets the message; only the one whose GameObject name matches
		// closes, along with the background.
		if(panelName == gameObject.name)
		{
			myPanel.Dismiss();
			MenuOfTransparentBKGPage.inst.Dismiss();
		}
	}
	
	void ButtonDelegate( ref POINTER_INFO ptr )
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}
			switch( ptr.targetObj.name )
			{
			case "BuyButton":
				WeaponBought(myWeaponType);
				break;
			}
		}
	}
	void Refresh(string weaponName)
	{
		// Missile counts are checked first, so a name present in both tables shows the missile
		// count.
		if(MonoSingleton<UserProfile>.inst.OwnerMissileCounts.ContainsKey(weaponName))
		{
			ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerMissileCounts[weaponName].ToString();
		}
		else if(MonoSingleton<UserProfile>.inst.OwnerCannonCounts.ContainsKey(weaponName))
		{
			ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerCannonCounts[weaponName].ToString();
		}
		// Tweens the character size from 25 down to 20 over half a second through UpdateAmmoText,
		// a brief pulse after the count changes.
		iTween.ValueTo(
			gameObject ,
			iTween.Hash(
				"from" , 25 ,
				"to" , 20 ,
				"time" , 0.5 ,
				"onupdate" , "UpdateAmmoText" ,
				"onupdatetarget" , gameObject ,
				"oncompletetarget" , gameObject
			) ) ;
	}
	void UpdateAmmoText(float Value)
	{
		ammoText.SetCharacterSize(Value);
	}
	void WeaponBought(int weaponType)
	{
		// Both calls take negated prices and must return true; the && skips the credit call when
		// the gold one fails.
		if(MonoSingleton<UserProfile>.inst.AddGold(-itemPrice.gold) && MonoSingleton<UserProfile>.inst.AddCredit(-itemPrice.credit))
		{
			switch(weaponType)
			{
			case 0:
				MonoSingleton<UserProfile>.inst.AddOwnerCannons(itemName,DataManager.Cannons[itemName].cannonCount);
				MonoSingleton<UserProfile>.inst.CurrentCannon = itemName;
				MonoSingleton<UserProfile>.inst.NumberOfBuyCannon ++;
				MonoSingleton<UserProfile>.inst.UploadUserProfile();
				if(MonoSingleton<UserProfile>.inst.OwnerCannonCounts.ContainsKey(itemName))
				{
					ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerCannonCounts[itemName].ToString();
				}
				else
				{
					ammoText.Text = "0";
				}
				Refresh(itemName);
				break;
			case 1:
				MonoSingleton<UserProfile>.inst.AddOwnerMissiles(itemName,DataManager.Missiles[itemName].missileCount);
				MonoSingleton<UserProfile>.inst.CurrentMissile = itemName;
				MonoSingleton<UserProfile>.inst.NumberOfBuyMissile ++;
				MonoSingleton<UserProfile>.inst.UploadUserProfile();
				if(MonoSingleton<UserProfile>.inst.OwnerMissileCounts.ContainsKey(itemName))
				{
					ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerMissileCounts[itemName].ToString();
				}
				else
				{
					ammoText.Text = "0";
				}
				Refresh(itemName);
				break;
			}
			Messenger.Broadcast("ReportWiseChoiceAchievement");
		}
		else
		{
			// The message names gold when the item has any gold cost, otherwise silver.
			if(itemPrice.gold > 0)
			{
				Messenger<MoreMoney>.Broadcast("NoMoneyPage",MoreMoney.MoreGold);
			}
			else
			{
				Messenger<MoreMoney>.Broadcast("NoMoneyPage",MoreMoney.MoreSilver);
			}
			// The background is brought in with the panel; NoMoneyPanel's button later dismisses
			// both.
			MenuOfTransparentBKGPage.inst.BringIn(noMoneyPage.gameObject);
			noMoneyPage.BringIn();
		}
	}
	public void BringIn()
	{
		myPanel.BringIn();	
	}
}
