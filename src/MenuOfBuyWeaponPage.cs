/*
 * Purchase page for a pack of cannon or missile ammunition. The "InitBuyWeaponPage" message sets
 * it up: it stores the weapon, price and pack size, and shows the name, the current owned count
 * and the price. A tap on the button spends the price through UserProfile.Consume. On success it
 * adds the pack, equips the weapon, rebuilds the weapon list, uploads the profile and pulses the
 * count. When funds are short, it opens the more-money panel instead. A purchase made below the
 * catalogue price also reports an achievement.
 */
using UnityEngine;

public class MenuOfBuyWeaponPage : MonoBehaviour
{
	public SpriteText weaponNameText;
	public SpriteText ammoText;
	public SpriteText addAmmoText;
	public PackedSprite moneyIcon;
	public PackedSprite weaponIcon;
	public SpriteText priceText;
	public UIButton button;
	
	
	private string weaponName;
	
	private Price consumePrice;
	
	private MoreMoney moreMoney;
	
	/// <summary>
	/// Rounds added per purchase, also shown in addAmmoText.
	/// </summary>
	private int count;
	
	private bool isCannon;
	
	/// <summary>
	/// Recomputed by each InitBuyWeaponPage and read when a purchase succeeds.
	/// </summary>
	private bool isDiscount;
	
	void Start()
	{
		button.AddInputDelegate(ButtonDelegate);
		Messenger<string,Price,int>.AddListener("InitBuyWeaponPage",InitBuyWeaponPage);
	}
	
	private void OnDestroy()
	{
		button.RemoveInputDelegate(ButtonDelegate);
		Messenger<string,Price,int>.RemoveListener("InitBuyWeaponPage",InitBuyWeaponPage);
	}
	
	public void InitBuyWeaponPage(string weaponName, Price price, int count)
	{
		this.weaponName = weaponName;
		this.consumePrice = price;
		
		this.count = count;
		
		this.isCannon = isCannon;
		
		weaponIcon.PlayAnim(weaponName);
		addAmmoText.Text = count.ToString();
		
		
		// Cannons are checked before missiles. A name found in neither leaves the name, ammo text
		// and isDiscount as the previous weapon set them.
		if (DataManager.Cannons.ContainsKey(weaponName))
		{
			// The offered price counts as a discount only when it is cheaper than the catalogue
			// price.
			if (price.isCheaperThan(DataManager.Cannons[weaponName].price))
			{
				isDiscount = true;
			}
			else
			{
				isDiscount = false;
			}
			
			weaponNameText.Text = DataManager.Cannons[weaponName].cannonShowName;
			// A weapon with no entry in the owned counts is shown as "0".
			if (UserProfile.inst.OwnerCannonCounts.ContainsKey(weaponName))
			{
				ammoText.Text = UserProfile.inst.OwnerCannonCounts[weaponName].ToString();
			}
			else
			{
				ammoText.Text = "0";
			}
		}
		else if (DataManager.Missiles.ContainsKey(weaponName))
		{
			if (price.isCheaperThan(DataManager.Missiles[weaponName].price))
			{
				isDiscount = true;
			}
			else
			{
				isDiscount = false;
			}
			weaponNameText.Text = DataManager.Missiles[weaponName].missileShowName;
			if (UserProfile.inst.OwnerMissileCounts.ContainsKey(weaponName))
			{
				ammoText.Text = UserProfile.inst.OwnerMissileCounts[weaponName].ToString();
			}
			else
			{
				ammoText.Text = "0";
			}
		}
		// 20 is the resting size that the Refresh pulse also ends on.
		ammoText.SetCharacterSize(20);
		
		Utils.ShowMoney(consumePrice, ref moneyIcon, ref priceText);
	}
	
	
	
	private void ButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// If MenuUtil.CheckEventExec rejects the tapped object's name, the tap is dropped
			// before any money is spent.
			if (!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}
			
			if (UserProfile.inst.Consume(consumePrice,ref moreMoney))
			{
				if (DataManager.Cannons.ContainsKey(weaponName))
				{
					UserProfile.inst.AddOwnerCannons(weaponName,count);
					UserProfile.inst.CurrentCannon = weaponName;
					// The purchase counter grows by one per pack, not by the number of rounds.
					UserProfile.inst.NumberOfBuyCannon += 1;
					ScrollListManager.inst.InitCannonScrollList(false,false);
					UserProfile.inst.UploadUserProfile();
					
					Refresh(weaponName);
					if (isDiscount)
					{
						Messenger.Broadcast("ReportWiseChoiceAchievement");
					}
					// Sets the hangar page's cannon toggle, so the bought weapon's category is
					// selected there.
					MenuOfHangarPage.inst.cannonButton.Value = true;
					
				}
				else if (DataManager.Missiles.ContainsKey(weaponName))
				{
					UserProfile.inst.AddOwnerMissiles(weaponName,count);
					UserProfile.inst.CurrentMissile = weaponName;
					UserProfile.inst.NumberOfBuyMissile += 1;
					ScrollListManager.inst.InitMissileScrollList(false,false);
					UserProfile.inst.UploadUserProfile();
					
					Refresh(weaponName);
					if (isDiscount)
					{
						Messenger.Broadcast("ReportWiseChoiceAchievement");
					}
					
					// Same as the cannon branch, but for missiles and the hangar's missile toggle.
					MenuOfHangarPage.inst.missileButton.Value = true;
				}
			}
			else
			{
				Debug.Log("Need More Money");
				Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage",moreMoney);
				MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
			}
			
		}
	}
	
	/// <summary>
	/// Missile counts are looked up first, then cannon counts, so the label shows the total after
	/// the purchase.
	/// </summary>
	void Refresh(string weaponName)
	{
		if (UserProfile.inst.OwnerMissileCounts.ContainsKey(weaponName))
		{
			ammoText.Text = UserProfile.inst.OwnerMissileCounts[weaponName].ToString();
		}
		else if (UserProfile.inst.OwnerCannonCounts.ContainsKey(weaponName))
		{
			ammoText.Text = UserProfile.inst.OwnerCannonCounts[weaponName].ToString();
		}
		
		// Tweens the character size from 25 down to 20 over 0.5 s, calling UpdateAmmoText every
		// frame, so the count briefly enlarges and settles.
		iTween.ValueTo(gameObject, iTween.Hash("from", 25, "to", 20, "time", 0.5, "onupdate", "UpdateAmmoText", "onupdatetarget", gameObject, "oncompletetarget", gameObject));
	}
	
	void UpdateAmmoText(float Value)
	{
		ammoText.SetCharacterSize(Value);
	}
}
