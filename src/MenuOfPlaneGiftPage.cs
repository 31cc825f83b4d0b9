/*
 * Shows a gift offer for an unowned plane from the currently selected plane pack, priced through
 * in-app purchase. PushPlane fills the panel and swaps it in; the Buy button starts a store
 * purchase for the pack's product. BuyAction grants the plane plus fixed amounts of the fourth
 * cannon and missile types, equips it, refreshes the hangar views, saves the profile and starts
 * the pack's timer.
 */
using UnityEngine;

public class MenuOfPlaneGiftPage : MonoSingleton<MenuOfPlaneGiftPage> {
    public GiftWeapon weapon1;
    public GiftWeapon weapon2;
    public SpriteText planeName;
    public SpriteText price;
    public PackedSprite planeIcon;
    public UIButton thanksBtn;
    public UIButton buyBtn;

    public SpriteText titleText;

    private UIPanel panel;

    private string planeNameStr = string.Empty;

    private string productId = string.Empty;
    private bool isWeekend;

    /// <summary>
    /// Gift weapon quantities, shown on the panel and granted on purchase, so the two always agree.
    /// </summary>
    private int cannonCount = 500;
    private int missileCount = 50;



    // Use this for initialization
    void Start () {
        thanksBtn.AddInputDelegate (ButtonDelegate);
        buyBtn.AddInputDelegate (ButtonDelegate);
        panel = transform.GetComponent<UIPanel> ();
    }
    public override void Release () {
        thanksBtn.RemoveInputDelegate (ButtonDelegate);
        buyBtn.RemoveInputDelegate (ButtonDelegate);
    }

    /// <summary>
    /// The panel is shown only if InitPlaneGift accepted the plane; otherwise the current panel
    /// stays.
    /// </summary>
    public void PushPlane (string name) {
        if (InitPlaneGift (name)) {
            MenuOfFirshPanelControl._instance.DismissCurrentPanelAndRecordPath ();
            MenuOfFirshPanelControl._instance.BringInGiftPanel ();
        }
    }

    private bool InitPlaneGift (string name) {
        // Unknown or already-owned planes are rejected, so the offer never shows a plane the
        // player has.
        if (DataManager.Planes.ContainsKey (name) && !UserProfile.inst.OwnerFighters.Contains (name)) {
            planeIcon.PlayAnim (name + "_1");
            planeNameStr = name;

            // Product, title and price come from the pack at the profile's current pack index, not
            // from the plane.
            productId = DataManager.packPlanes[UserProfile.inst.currentPlanePackIndex].productId;
            titleText.Text = DataManager.packPlanes[UserProfile.inst.currentPlanePackIndex].packName;
            price.Text = DataManager.packPlanes[UserProfile.inst.currentPlanePackIndex].price + "$";
            PlaneObject plane = DataManager.Planes[name];
            planeName.Text = plane.planeAlias;
            // Both gift weapons use index 3 of their name tables.
            weapon1.InitGiftWeapon (DataManager.cannonNames[3], cannonCount, true);
            weapon2.InitGiftWeapon (DataManager.missileNames[3], missileCount, false);
            return true;
        }
        return false;
    }


    public void BuyAction (string planeName) {
        Messenger.Broadcast ("HidePlanePack");
        // Owning the plane already makes this a no-op apart from hiding the pack and closing the
        // panel, which prevents a double grant.
        if (DataManager.Planes.ContainsKey (planeName) && !UserProfile.inst.OwnerFighters.Contains (planeName)) {
            UserProfile.inst.AddOwnerFighters (planeName);
            UserProfile.inst.AddOwnerCannons (DataManager.cannonNames[3], cannonCount);
            UserProfile.inst.AddOwnerMissiles (DataManager.missileNames[3], missileCount);
            UserProfile.inst.CurrentFighter = planeName;
            PlaneManager.inst.InitPlane (planeName);
            ItemInformationManager.inst.InitPlaneInfo (planeName);
            PlaneMessageManager.inst.InitPlaneMessage (planeName, PlaneButtonState.Equip);
            ScrollListManager.inst.currentSelectedPlane = planeName;
            ScrollListManager.inst.InitPlaneScrollList (true);
            UserProfile.inst.UploadUserProfile ();

            UserProfile.inst.planePackBuy = true;
            // The purchase time is the recorded game start time plus the real seconds elapsed
            // since realyStartTime; a start of 12:00:00 and 90 elapsed seconds gives 12:01:30.
            UserProfile.inst.PlanePackDateTime = LoadGames.inst.gameStartTime.AddSeconds (Time.realtimeSinceStartup - LoadGames.inst.realyStartTime);
            UserProfile.inst.PlanePackTime = UserProfile.inst.PlanePackDateTime.ToString ();
            LoadGames.inst.StartCoroutine (LoadGames.inst.CountPlanePackTime_Co ());

        }
        DismissPanel ();
    }

    private void ButtonDelegate (ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            // Taps are ignored when MenuUtil.CheckEventExec refuses the button name.
            if (!MenuUtil.CheckEventExec (ptr.targetObj.name)) {
                return;
            }
            switch (ptr.targetObj.name) {
                case "BuyBtn":
                    // The store prefix is stripped before the product id is passed to Purchase.
                    IAPManager.inst.Purchase (productId.Replace (IAPManager.inst.productIdentifierPrefix, string.Empty));
                    break;
                case "ThanksBtn":
                    DismissPanel ();
                    break;
            }
        }
    }

    /// <summary>
    /// Clears the remembered plane and price text before closing, so the next PushPlane starts from
    /// an empty panel.
    /// </summary>
    public void DismissPanel () {
        planeNameStr = string.Empty;
        price.Text = string.Empty;
        MenuOfFirshPanelControl._instance.DismissCurrentPanel ();
    }

}
