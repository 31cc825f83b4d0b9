/*
 * Shows a "not enough money" page whose message and main button label depend on which currency is
 * short. The MoreMoney value arrives through the "InitMoreMoneyPage" message and is stored for
 * later taps. Tapping the main button dismisses the current second-level panel and opens either
 * the store or the exchange panel. Cancel only dismisses.
 */
using UnityEngine;

public class MenuOfMoreMoneyPage : MonoBehaviour
{
    public UIButton button;
    public UIButton cancelButton;
    public SpriteText infoText;

    /// <summary>
    /// Set only by InitMoreMoneyPage; a tap before the first message uses the enum's default value.
    /// </summary>
    private MoreMoney moreMoney;

    void Awake()
    {
        button.AddInputDelegate(ButtonDelegate);
        cancelButton.AddInputDelegate(ButtonDelegate);
        Messenger<MoreMoney>.AddListener("InitMoreMoneyPage", InitMoreMoneyPage);
    }

    public void InitMoreMoneyPage(MoreMoney moreMoney)
    {
        this.moreMoney = moreMoney;
        // A value other than MoreGold or MoreSilver leaves the text from the previous call
        // unchanged.
        if(moreMoney == MoreMoney.MoreGold)
        {
            infoText.Text = "Your gold is not enough!";
            button.Text = "Buy Gold";
        }
        else if(moreMoney == MoreMoney.MoreSilver)
        {
            infoText.Text = "Your cash is not enough!";
            button.Text = "Buy Cash";
        }
    }

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        // Other pointer events that reach the delegate are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The two buttons share one delegate and are told apart by GameObject name, so
            // renaming either in the scene silently disables it.
            if (ptr.targetObj.gameObject.name == "Button")
            {
                // buy gold
                if (moreMoney == MoreMoney.MoreGold)
                {
                    // The second-level panel is dismissed before the first-level store panel
                    // opens, so it does not stay stacked over it.
                    MenuOfSecondPanelControl._instance.DismissCurrentPanel();
                    MenuOfFirshPanelControl._instance.BringInIAPPanel();
                }
                // buy cash
                else if (moreMoney == MoreMoney.MoreSilver)
                {
                    MenuOfSecondPanelControl._instance.DismissCurrentPanel();
                    MenuOfFirshPanelControl._instance.BringInExchangeMoneyPanel();
                }
            }
            else if (ptr.targetObj.gameObject.name == "CancelButton")
            {
                MenuOfSecondPanelControl._instance.DismissCurrentPanel();
            }
        }
    }

    void OnDestroy()
    {
        // These removals mirror Awake, so the button delegates and the messenger listener are
        // dropped when the page is destroyed.
        button.RemoveInputDelegate(ButtonDelegate);
        cancelButton.RemoveInputDelegate(ButtonDelegate);
        Messenger<MoreMoney>.RemoveListener("InitMoreMoneyPage", InitMoreMoneyPage);
    }
}
