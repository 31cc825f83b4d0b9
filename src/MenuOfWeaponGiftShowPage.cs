/*
 * Shows a weapon pack offer and buys it through IAPManager. InitSpecialWeaponBuyButton fills the
 * two weapon slots, the gold slot and the texts from a PackWeapon and keeps its product id, which
 * a release on the buy button then purchases. PopupWeaponGiftShowPage needs the panel found in
 * Start.
 */
using UnityEngine;
using System; 

public class MenuOfWeaponGiftShowPage : MonoSingleton<MenuOfWeaponGiftShowPage>
{
	
	public SpecialWeaponBuy specialWeaponBuy1;
    public SpecialWeaponBuy specialWeaponBuy2;
    public SpecialGoldBuy specialGoldBuy;
	
	private string weaponName1;
	private string weaponName2;
	
	private UIPanel panel;
	
	private string packId;
	
	
	
	public SpriteText priceText;
	public SpriteText connorText;
	
	public UIButton buyButton;
	
	public SpriteText titleText;
	
	public SpriteText timeLeft;
	
	private void Start(){
		panel = transform.GetComponent<UIPanel>();
		buyButton.AddInputDelegate(ButtonDelegate);
	}
	
	
	/// <summary>
	/// Singleton teardown; undoes the delegate registration made in Start.
	/// </summary>
	public override void Release ()
	{
		buyButton.RemoveInputDelegate(ButtonDelegate);
	}
	
	
	public void InitSpecialWeaponBuyButton(PackWeapon packWeapon){
        // The IAP prefix is stripped from the product id before it is kept for Purchase.
        packId = packWeapon.productId.Replace(IAPManager.inst.productIdentifierPrefix, string.Empty);
		specialWeaponBuy1.InitWeaponBuyButton(packWeapon.cannonName,packWeapon.cannonCount);
		specialWeaponBuy2.InitWeaponBuyButton(packWeapon.missileName,packWeapon.missileCount);
        specialGoldBuy.InitSpecialGold(packWeapon.gold);
		priceText.Text = "$"+packWeapon.price;
		connorText.Text = packWeapon.sallText;
		titleText.Text = packWeapon.packName;
		timeLeft.Text = "Expires in:"+LoadGames.inst.weaponPackLeftDay + " days ";
	}
	
	private void ButtonDelegate(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
			IAPManager.inst.Purchase(packId);
		}
	}
	
	
    public void PopupWeaponGiftShowPage(){
		// Records the current panel path before dismissing it, then shows this page.
		MenuOfFirshPanelControl._instance.DismissCurrentPanelAndRecordPath();
		MenuOfFirshPanelControl._instance.BringInCurrentPanel(panel);
    }
    
}
