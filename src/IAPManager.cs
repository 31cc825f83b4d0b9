/*
 * Handles Google Play in-app billing for coin, weapon and plane packs. It subscribes to
 * GoogleIABManager events in Awake, builds full product IDs from the prefix and starts billing in
 * Start, and Purchase launches a purchase only after billing reported support. Coin and weapon
 * packs are consumed after purchase and rewarded in the consume callback, while plane packs are
 * rewarded directly in the purchase callback. Coin packs still owned are found by an inventory
 * query when a certain level loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPManager : MonoSingleton<IAPManager>
{
    /// <summary>
    /// IAP_COINS_NUM is indexed by the same slot as productIdentifiers, so reordering one needs the
    /// other reordered too.
    /// </summary>
    public float[] IAP_COINS_MONEY_EN = new float[5]{ 0.99f, 1.99f, 4.99f, 9.99f, 19.99f};
    public float[] IAP_COINS_MONEY_ZH = new float[5] { 6.0f, 12.0f, 30.0f, 68.0f, 128.0f };
	public int[] IAP_COINS_NUM = new int[5]{65, 135,350,735,1650 };

    //id
    public string[] productPlaneIdentifiers = new string[8];
    public string[] productPlaneIdentifiersSuffixs = { "099", "199", "299", "399", "499", "599", "699","fr699"};
	public string[] productIdentifiers = new string[5];
	public string[] productIdentifiersSuffixs = { "085", "185", "465", "1125", "2350" };

    public string[] productWeaponIdentifiers = new string[4];
    public string[] productWeaponIdentifiersSuffixs = { "adv", "c499", "b299", "a199" };

    private bool productListReceived = false;
    private string currentProductIdentifier;
    private string currentIdentifierSuffix;
	public string productIdentifierPrefix;

    /// <summary>
    /// Set only by the billing supported and not-supported events; until one arrives, Purchase
    /// shows an error alert instead.
    /// </summary>
    private bool canIAB = false;

    private void Awake()
    {
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
    }

    void OnDestroy()
    {
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
    }

	void Start()
    {
		productIdentifierPrefix = "com.fenverix.ef2.google.iap.";
		productIdentifiers = new string[5]{ productIdentifierPrefix + "085", productIdentifierPrefix + "185", productIdentifierPrefix + "465", productIdentifierPrefix + "1125", productIdentifierPrefix + "2350" };   

        productPlaneIdentifiers = new string[8] { productIdentifierPrefix + "099", productIdentifierPrefix + "199", productIdentifierPrefix + "299", productIdentifierPrefix + "399", productIdentifierPrefix + "499", productIdentifierPrefix + "599", productIdentifierPrefix + "699" , productIdentifierPrefix + "fr699"};
        productWeaponIdentifiers = new string[4] { productIdentifierPrefix + "adv", productIdentifierPrefix + "c499", productIdentifierPrefix + "b299", productIdentifierPrefix + "a199" };
        // Start must run before Purchase or the consume callback, since both rely on
        // productIdentifierPrefix and the ID arrays built here.
        GoogleIAB.init(AppController.inst.config.googleKey);
        productListReceived = false;
        DataManager.inst.SetPackPlanes();
        DataManager.inst.SetPackWeapons();
    }

    public void Purchase(string id)
    {
        // With no network the request is dropped silently, with no alert.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        if (canIAB)
        {
            // id is a suffix such as "465", joined to the prefix to form the store product ID.
            currentProductIdentifier = productIdentifierPrefix + id;
            currentIdentifierSuffix = id;
            GoogleIAB.purchaseProduct(currentProductIdentifier);		
		}
		else
		{
            EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton(LanguageManager.inst.GetValue("Error"), LanguageManager.inst.GetValue("IAP not available"), LanguageManager.inst.GetValue("Cancel"));
        }
    }

    void BillingSupportedEvent()
    {
        Debug.Log("BillingSupportedEvent");
        canIAB = true;
    }


    void BillingNotSupportedEvent(string error)
    {
        Debug.Log("BillingNotSupportedEvent" + error);
        canIAB = false;
    }


    void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // Only owned coin packs are consumed here; that leads to ConsumePurchaseSucceededEvent,
        // which grants the coins. Weapon and plane purchases are left alone by this query.
        foreach (GooglePurchase item in purchases)
        {
            if (item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased && Utils.Contains(productIdentifiers, item.productId))
            {
                GoogleIAB.consumeProduct(item.productId);
            }
        }
    }


    void QueryInventoryFailedEvent(string error)
    {
        Debug.Log("QueryInventoryFailedEvent" + error);
    }

    void PurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
        {
            // Consumable products are consumed first and rewarded only once consumption succeeds,
            // in ConsumePurchaseSucceededEvent.
            if (Utils.Contains(productIdentifiers, purchase.productId)|| Utils.Contains(productWeaponIdentifiers, purchase.productId))
            {
				GoogleIAB.consumeProduct(purchase.productId);
			}
		}

        // Planes are granted here directly: the first pack whose productId matches passes its
        // planeName to the gift page.
        if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased && Utils.Contains(productPlaneIdentifiers, purchase.productId))
        {
            foreach (PackPlane item in DataManager.packPlanes)
            {
                if (item.productId == purchase.productId)
                {
                    EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton("Success","Purchase Success", "OK");
                    string planeName = item.planeName;
                    MenuOfPlaneGiftPage.inst.BuyAction(planeName);
                    break;
                }
            }
        }
    }

    void PurchaseFailedEvent(string error)
    {
        Debug.Log("purchaseFailedEvent: " + error);
        EtceteraPlatformBinding.HideActivityView();
        EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton(LanguageManager.inst.GetValue("Error"), LanguageManager.inst.GetValue("Purchase Failed"), LanguageManager.inst.GetValue("Okay"));
    }

    void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        EtceteraPlatformBinding.HideActivityView();
        currentProductIdentifier = purchase.productId;
		if (currentProductIdentifier != "android.test.purchased")
        {
			// Strips the prefix to recover the suffix, e.g. prefix + "1125" gives "1125", used as
			// the transaction and discount key. For the test product ID the suffix from the last
			// Purchase call is kept.
			currentIdentifierSuffix = currentProductIdentifier.Remove(0, productIdentifierPrefix.Length);
        }
		// Example: a consumed prefix + "465" matches index 2 and grants 350 gold, plus the
		// discount bonus for "465" when its leftTime is at least the lose-discount time; that sum
		// is cast to int.
		for (int i = 0; i < productIdentifiers.Length; i++) {
			if (currentProductIdentifier == productIdentifiers [i]) {
                UserProfile.inst.Transactions.Add(currentIdentifierSuffix);
                if(DataManager.discount.ContainsKey(currentIdentifierSuffix) && DataManager.discount[currentIdentifierSuffix].leftTime >= LoadGames.inst.GetLoseDiscountTime())
                {
                    AddMoney((int)(IAP_COINS_NUM[i] + DataManager.discount[currentIdentifierSuffix].disount));
                }
                else
                {
                    AddMoney(IAP_COINS_NUM[i]);
                }
				break;
			}
		}

		// A weapon pack grants the contents of the first PackWeapon whose productId matches.
		for (int i = 0; i < productWeaponIdentifiers.Length; i++) {
			if (currentProductIdentifier == productWeaponIdentifiers [i]) {
                foreach (PackWeapon item in DataManager.packWeapons)
                {
                    if (currentProductIdentifier == item.productId)
                    {
                        AddWeapon(item);
                        break;
                    }
                }
			}
		}

        // The success alert shows for every consumed product, including IDs matched by neither
        // loop.
        EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton("Success","Purchase Success", "OK");
    }

    void ConsumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
        EtceteraPlatformBinding.HideActivityView();
        EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton(LanguageManager.inst.GetValue("Error"), LanguageManager.inst.GetValue("ConsumePurchase Failed"), LanguageManager.inst.GetValue("Okay"));
    }

    /// <summary>
    /// Grants the pack's gold, cannons and missiles, marks weaponPackBuy, uploads the profile,
    /// closes the current first-level panel and asks listeners to refresh the money display.
    /// </summary>
    private void AddWeapon(PackWeapon packWeapon)
    {
        Messenger.Broadcast("HideWeaponPack");
        UserProfile.inst.AddGold(packWeapon.gold);
        UserProfile.inst.AddOwnerCannons(packWeapon.cannonName, packWeapon.cannonCount);
        UserProfile.inst.AddOwnerMissiles(packWeapon.missileName, packWeapon.missileCount);
        UserProfile.inst.weaponPackBuy = true;
        UserProfile.inst.UploadUserProfile();

        MenuOfFirshPanelControl._instance.DismissCurrentPanel();
        Messenger.Broadcast("UpdateMoney");
    }

	private void AddMoney(int num)
	{
        // Reports currentProductIdentifier, so the caller must set it before AddMoney runs.
        AnalyticsManager.inst.ReportIAP(currentProductIdentifier);
		
        UserProfile.inst.AddGold(num);

        UserProfile.inst.UploadUserProfile ();
        Messenger.Broadcast("UpdateMoney");
    }


    void OnLevelWasLoaded(int level)
    {
        // The inventory query runs only when the level name equals "Level2" plus the device
        // generation string, and only if billing is supported.
        if (LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            if (canIAB)
            {
                GoogleIAB.queryInventory(productIdentifiers);
            }
        }
    }


}
