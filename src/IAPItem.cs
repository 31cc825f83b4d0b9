/*
 * Fills one store row. Index -1 is a free entry that opens the Tapjoy offer wall. Any other index
 * is a coin pack whose price, coin amount and discount key come from IAPManager's arrays at that
 * index. SetUp enables the component while a discount is live. Update then rechecks the discount
 * each frame, and once it lapses it hides the badge and disables itself. BuyIAP routes a purchase
 * by the same index.
 */
using UnityEngine;

public class IAPItem : MonoBehaviour
{
    public PackedSprite item;
    public UIButton button;
    public UIButton freeButton;
    public SpriteText goldText;
    public PackedSprite discount;
    public SpriteText discountText;
    int iapIndex = -1;
    public void SetUp(int index)
    {
        iapIndex = index;
        // This runs before the -1 check, so the free entry plays the animation named "-1".
        item.PlayAnim(iapIndex.ToString());
        if (iapIndex == -1)
        {
            freeButton.Text = "FREE";
            goldText.Text = string.Empty;
            discount.PlayAnim("hide");
            discountText.Text = string.Empty;
            freeButton.Hide(false);
            button.Hide(true);
        }
        else
        {
            button.Text = "$ " + MonoSingleton<IAPManager>.inst.IAP_COINS_MONEY_EN[iapIndex];
            goldText.Text = "+" + MonoSingleton<IAPManager>.inst.IAP_COINS_NUM[iapIndex] + " GOLD";

            // A discount counts as live while its leftTime is at least
            // LoadGames.GetLoseDiscountTime(). DataManager.discount is keyed by the product
            // suffix, not by the index.
            if (DataManager.discount.ContainsKey(MonoSingleton<IAPManager>.inst.productIdentifiersSuffixs[iapIndex]) &&
                DataManager.discount[MonoSingleton<IAPManager>.inst.productIdentifiersSuffixs[iapIndex]].leftTime >= MonoSingleton<LoadGames>.inst.GetLoseDiscountTime())
            {
                enabled = true;
                discount.PlayAnim("show");
                // The discount value is shown as bonus gold across three lines. For example, a
                // value of 500 reads "You get", "500GOLD", "FREE".
                discountText.Text = "You get\n" + DataManager.discount[MonoSingleton<IAPManager>.inst.productIdentifiersSuffixs[iapIndex]].disount + "GOLD" + "\nFREE";
            }
            else
            {
                discount.PlayAnim("hide");
                discountText.Text = string.Empty;
            }

            freeButton.Hide(true);
            button.Hide(false);
        }
    }

    void BuyIAP()
    {
        if (iapIndex == -1)
        {
            MonoSingleton<TapjoyManager>.inst.ShowOfferWall();
        }
        else
        {
            MonoSingleton<IAPManager>.inst.Purchase(MonoSingleton<IAPManager>.inst.productIdentifiersSuffixs[iapIndex]);
        }
    }

    void Update()
    {
        // Every path that finds no live discount sets enabled to false, which stops these
        // per-frame checks until SetUp turns them on again.
        if(iapIndex!=-1)
        {
            if (DataManager.discount.ContainsKey(MonoSingleton<IAPManager>.inst.productIdentifiersSuffixs[iapIndex]))
            {


                if (DataManager.discount[MonoSingleton<IAPManager>.inst.productIdentifiersSuffixs[iapIndex]].leftTime >= MonoSingleton<LoadGames>.inst.GetLoseDiscountTime())
                {
                    enabled = true;
                }
                else
                {
                    discount.PlayAnim("hide");
                    discountText.Text = string.Empty;
                    enabled = false;
                }
            }
            else
            {
                enabled = false;
            }
        }
        else
        {
            enabled = false;
        }
    }
}
