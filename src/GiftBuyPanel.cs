/*
 * Confirmation dialog for buying a plane gift pack. InitGiftBuyPanel stores the plane, two weapons
 * with counts and the gold price, and fills the texts. The Ok tap runs BuyAction. If the plane is
 * named, not yet owned and AddGold succeeds, it grants the weapons and plane, equips it, rebuilds
 * the hangar views and uploads the profile. Otherwise it opens the more-gold page. Ok always
 * dismisses this panel, and dismisses the first-level panel too when the purchase succeeds.
 */
using UnityEngine;

public class GiftBuyPanel : MonoBehaviour
{
	public SpriteText nameText;
	public SpriteText priceText;

	private string planeName;
	private string weaponName1;
	private string weaponName2;
	private int price;
	private UIPanel giftBuyPanel;
	
	public UIButton cancelBtn;
	public UIButton okBtn;
	
	public MenuOfPlaneGiftPage menuOfPlaneGiftPage;
	
	private int weaponCount1;
	private int weaponCount2;
	// Use this for initialization
	void Start ()
	{
		// The panel reference is taken in Start, so BringInGiftBuyPanel relies on Start having
		// run.
		giftBuyPanel = transform.GetComponent<UIPanel>();
		cancelBtn.AddInputDelegate(ButtonDelegate);
		okBtn.AddInputDelegate(ButtonDelegate);
	}
	
	void Destroy()
	{
		cancelBtn.RemoveInputDelegate(ButtonDelegate);
		okBtn.RemoveInputDelegate(ButtonDelegate);
	}
	
	public void InitGiftBuyPanel(string planeName, string weaponName1, int count1, string weaponName2, int count2, int price)
	{
		this.planeName = planeName;
		this.weaponName1 = weaponName1;
		this.weaponName2 = weaponName2;
		this.price = price;
		
		priceText.Text = price.ToString ();
		nameText.Text = "Sure to Buy "+planeName+" ?";
		
		weaponCount1 = count1;
		weaponCount2 = count2;
	}
	
	private bool BuyAction()
	{
		// An empty or already-owned plane skips the purchase and falls through to the more-gold
		// page.
		if (planeName != string.Empty && !MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(planeName))
		{
			// Everything is granted only when AddGold(-price) returns true; otherwise the same
			// more-gold page opens.
			if (MonoSingleton<UserProfile>.inst.AddGold(-price))
			{
				BuyWeapon (weaponName1, weaponCount1);
				BuyWeapon (weaponName2, weaponCount2);
				// The fighter is unlocked, owned and made current before the plane view, info,
				// message and scroll list are rebuilt from it. The profile is uploaded last.
				MonoSingleton<UserProfile>.inst.AddUnlockedFighters(planeName);
				MonoSingleton<UserProfile>.inst.AddOwnerFighters(planeName);
				MonoSingleton<UserProfile>.inst.CurrentFighter = planeName;
				PlaneManager.inst.InitPlane(planeName);
				ItemInformationManager.inst.InitPlaneInfo(planeName);
				PlaneMessageManager.inst.InitPlaneMessage(planeName,PlaneButtonState.Equip);
				
				ScrollListManager.inst.currentSelectedPlane = planeName;
				ScrollListManager.inst.InitPlaneScrollList(true);
				MonoSingleton<UserProfile>.inst.UploadUserProfile();
	
				return true;
			}
		}
		
		Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage", MoreMoney.MoreGold);
		MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
		return false;
	}
	
	private void BuyWeapon(string name, int count)
	{
		// The name is checked against cannons first, then missiles; a name in neither table grants
		// nothing.
		if (DataManager.Cannons.ContainsKey(name))
		{
			MonoSingleton<UserProfile>.inst.AddOwnerCannons(name, count);
		}
		else
		{
			if (DataManager.Missiles.ContainsKey(name))
			{
				MonoSingleton<UserProfile>.inst.AddOwnerMissiles(name, count);
			}
		}
		
	}
	
	public void BringInGiftBuyPanel()
	{
		MenuOfSecondPanelControl._instance.BringInCurrentPanel(giftBuyPanel);
	}
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Taps that MenuUtil.CheckEventExec rejects for this button name are ignored.
			if (!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}
			switch (ptr.targetObj.name)
			{
				case "CancelButton":
					MenuOfSecondPanelControl._instance.DismissCurrentPanel();
					break;
				// This panel is dismissed before BuyAction, so a more-gold panel that BuyAction
				// brings in stays open.
				case "OkButton":
					MenuOfSecondPanelControl._instance.DismissCurrentPanel();
					if (BuyAction())
					{
						MenuOfFirshPanelControl._instance.DismissCurrentPanel();
					}
					break;
			}
		}
	}
	
	
}
