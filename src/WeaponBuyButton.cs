/*
 * Shop button for a cannon (type 0) or missile (any other type): SetUp looks the item up in
 * DataManager and shows its name, icon animation, regular price and gift price side by side.
 */
using UnityEngine;

public class WeaponBuyButton : MonoBehaviour {
	public SpriteText nameText;
	public SpriteText priceText;
	public SpriteText newPriceText;
	public PackedSprite weaponSpr;
	Price itemPrice;
	Price newPrice;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void SetUp (int weaponType,string itemName) {
		if(weaponType == 0)
		{
			CannonObject co = DataManager.Cannons[itemName];
			itemPrice = co.price;
			newPrice = co.giftPrice;
			nameText.Text = DataManager.Cannons[itemName].cannonShowName;
		}
		else
		{
			MissileObject mo = DataManager.Missiles[itemName];
			itemPrice = mo.price;
			newPrice = mo.giftPrice;
			nameText.Text = DataManager.Missiles[itemName].missileShowName;
		}
		weaponSpr.PlayAnim(itemName);
		Utils.ShowMoney(itemPrice,ref priceText);
		Utils.ShowMoney(newPrice,ref newPriceText);
	}
}
