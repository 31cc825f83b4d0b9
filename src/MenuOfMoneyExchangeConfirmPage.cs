/*
 * Confirmation page for trading one currency for another. An InitMoneyExchangeConfirmPage message
 * brings the two prices, which are stored and shown. Confirm then spends the left price and
 * credits the right one. If the profile cannot pay, the MoreMoney details that Consume filled in
 * go to the more-money page instead.
 */
using UnityEngine;

public class MenuOfMoneyExchangeConfirmPage : MonoBehaviour
{
    public PackedSprite moneyIconLeft;
    public SpriteText priceTextLeft;
    public PackedSprite moneyIconRight;
    public SpriteText priceTextRight;

    public SpriteText titleText;

    Price leftPrice;
    Price rightPrice;

    private MoreMoney moreMoney;

    void Start()
    {
        Messenger<Price, Price>.AddListener("InitMoneyExchangeConfirmPage", InitMoneyExchangeConfirmPage);
    }

    void InitMoneyExchangeConfirmPage(Price leftPrice, Price rightPrice)
    {
        // The title says gold only when the price received has gold in it. Every other case is
        // labelled cash.
        if (rightPrice.gold > 0)
            titleText.Text = "PURCHASE GOLD";
        else
            titleText.Text = "PURCHASE CASH";

        this.leftPrice = leftPrice;
        this.rightPrice = rightPrice;

        Utils.ShowMoney(leftPrice, ref moneyIconLeft, ref priceTextLeft);
        Utils.ShowMoney(rightPrice, ref moneyIconRight, ref priceTextRight);
    }

    void Confirm()
    {
        // This needs InitMoneyExchangeConfirmPage to have stored both prices first. Uploading the
        // profile and the achievement report happen only after the spend succeeds.
        if (UserProfile.inst.Consume(leftPrice, ref moreMoney))
        {
            if (rightPrice.credit > 0)
            {
                Messenger.Broadcast("ReportExchangeAchievement");
            }
            UserProfile.inst.AddPrice(rightPrice);
            UserProfile.inst.UploadUserProfile();
        }
        else
        {
            Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage", moreMoney);
            MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
        }
    }

    void OnDestroy()
    {
        Messenger<Price, Price>.RemoveListener("InitMoneyExchangeConfirmPage", InitMoneyExchangeConfirmPage);
    }
}
