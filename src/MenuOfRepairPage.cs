/*
 * Repair screen for one plane. InitRepairPage runs when "InitRepairPage" is broadcast and shows
 * the alias, durability, icon and credit cost, storing the plane name and price.
 * RepairButtonAction spends that price, restores durability, rebuilds the plane scroll list and
 * this page, counts the repair, opens the completed page and uploads the profile. If the spend
 * fails, it opens the more-money page instead.
 */
using UnityEngine;

public class MenuOfRepairPage : MonoBehaviour
{
    public PackedSprite planeIcon;
    public SpriteText planeNameText;
    public SpriteText stateValueText;
    public SpriteText priceText;
    public PlaneInfoManager planeInfoManager;

    private string planeName;
    private Price consumePrice;
    private MoreMoney moreMoney;
    // Use this for initialization
    void Awake()
    {
        Messenger<string>.AddListener("InitRepairPage", InitRepairPage);
    }

    // Use this for initialization
    void Start()
    {
    }
    void InitRepairPage(string planeName)
    {
        this.planeName = planeName;
        PlaneObject planeObj = DataManager.Planes[planeName];
        planeNameText.Text = planeObj.planeAlias;
        // Durability is shown in tenths, with Color.red's string prefixed when below maximum; 450
        // of 800 shows 45/80.
        stateValueText.Text = (MonoSingleton<UserProfile>.inst.Durability(planeName) < planeObj.durability ? Color.red.ToString() : string.Empty) + Mathf.RoundToInt(MonoSingleton<UserProfile>.inst.Durability(planeName) / 10) + "/" + Mathf.RoundToInt(planeObj.durability / 10);
        planeIcon.PlayAnim(planeName + "_1");
        // Cost is credit only: half the missing durability times multRepair, rounded. With 800
        // max, 450 current and multRepair 2, it is 0.5 * 350 * 2 = 350.
        consumePrice = new Price(0, Mathf.RoundToInt(0.5f * (planeObj.durability - MonoSingleton<UserProfile>.inst.Durability(planeName)) * planeObj.multRepair));
        priceText.Text = consumePrice.credit + " CASH";
        planeInfoManager.Init(planeName);
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("InitRepairPage", InitRepairPage);
    }

    void RepairButtonAction()
    {
        if (MonoSingleton<UserProfile>.inst.Consume(consumePrice, ref moreMoney))
        {
            MonoSingleton<UserProfile>.inst.AddFighterDurability(planeName);
            ScrollListManager.inst.InitPlaneScrollList(true);
            // Re-reads the page so the new durability and cost show behind the completed panel.
            InitRepairPage(planeName);
            MonoSingleton<UserProfile>.inst.RepairPlaneTimes++;
            // The completed page gets the plane name before its panel is brought in.
            Messenger<string>.Broadcast("InitRepaireCompletedPage", planeName);
            MenuOfSecondPanelControl._instance.BringInRepairCompletedPanel();
            MonoSingleton<UserProfile>.inst.UploadUserProfile();
        }
        else
        {
            Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage", moreMoney);
            MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
        }
    }
}
