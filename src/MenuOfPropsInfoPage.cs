/*
 * Shows one prop's title, icon, price, bonus and owned count, and buys more uses of it.
 * InitPropsInfoPage runs when "InitPropsInfoPage" is broadcast and stores the name and price that
 * BuyProps later uses. A purchase adds the prop's availableGames to the owned count, redraws,
 * broadcasts "UpdatePropsState", uploads the profile and animates the count. When Consume fails,
 * the filled-in MoreMoney goes to the more-money page, which is opened.
 */
using UnityEngine;

public class MenuOfPropsInfoPage : MonoBehaviour
{
    public SpriteText priceText;
    public PackedSprite moneyIcon;
    public SpriteText titleText;
    public SpriteText availableText;
    public SpriteText gameText;
    public SpriteText propsInfoText;
    public SpriteText gamesText;
    public UIButton buyButton;
    public PackedSprite propsItem;

    private Price consumePrice;
    private MoreMoney moreMoney;

    private string propsName;

    // Use this for initialization
    void Awake()
    {
        Messenger<string>.AddListener("InitPropsInfoPage", InitPropsInfoPage);
    }

    public void InitPropsInfoPage(string propsName)
    {

        // The title is chosen by position in DataManager.propNames; a name matching none of the
        // first three leaves the previous title.
        if (propsName == DataManager.propNames[0])
        {
            titleText.Text = MonoSingleton<LanguageManager>.inst.GetValue("propXp");
        }
        else if (propsName == DataManager.propNames[1])
        {
            titleText.Text = MonoSingleton<LanguageManager>.inst.GetValue("propAttack");
        }
        else if (propsName == DataManager.propNames[2])
        {
            titleText.Text = MonoSingleton<LanguageManager>.inst.GetValue("propArmor");
        }
        this.propsName = propsName;
        propsItem.PlayAnim(propsName);
        PropsObject obj = DataManager.Props[propsName];
        consumePrice = obj.price;
        Utils.ShowMoney(consumePrice, ref moneyIcon, ref priceText);
        // addProperty is scaled to a percentage; for example, 0.5 shows "+50%".
        propsInfoText.Text = propsName + " +" + obj.addProperty * 100 + "%";
        gamesText.Text = "for " + obj.availableGames + " Times";
        availableText.Text = "Available:           Times";
        // Owned counts are keyed by the lower-cased name, while DataManager.Props is indexed by
        // the name as given.
        gameText.Text = MonoSingleton<UserProfile>.inst.OwnerProps[propsName.ToLower()].ToString();
    }
    private void BuyProps()
    {
        // moreMoney is passed by ref and is only used in the else branch, where it is broadcast.
        if (MonoSingleton<UserProfile>.inst.Consume(consumePrice, ref moreMoney))
        {
            MonoSingleton<UserProfile>.inst.AddOwnerProp(propsName.ToLower(), DataManager.Props[propsName].availableGames);
            InitPropsInfoPage(propsName);
            Messenger.Broadcast("UpdatePropsState");
            MonoSingleton<UserProfile>.inst.UploadUserProfile();

            Refresh();
        }
        else
        {
            Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage", moreMoney);
            MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
        }
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("InitPropsInfoPage", InitPropsInfoPage);
    }

    void Refresh()
    {
        // Tweens the count's character size from 25 down to 20 over half a second through
        // UpdateGameText, so the new count briefly pops.
        iTween.ValueTo(gameObject, iTween.Hash("from", 25, "to", 20, "time", 0.5f, "onupdate", "UpdateGameText", "onupdatetarget", gameObject, "oncompletetarget", gameObject));
    }

    void UpdateGameText(float Value)
    {
        gameText.SetCharacterSize(Value);
    }
}
