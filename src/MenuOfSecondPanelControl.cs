/*
 * Runs the second menu layer, a set of info, input and confirmation panels. Each public BringIn
 * method dismisses whatever panel is current and then makes its own panel current through the base
 * class, so only one of these panels is shown at a time. The static _instance is set in Awake and
 * cleared in OnDestroy so other code can open these panels. The transition delegate reports
 * whether the name input panel is coming in or going out.
 */
using UnityEngine;

public class MenuOfSecondPanelControl : MenuOfPanelControl
{
    public UIPanel avatarShowPanel;
    public UIPanel gameCenterPlayerInfoShowPanel;
    public UIPanel photonPlayerInfoShowPanel;
    public UIPanel nameInputPanel;
    public UIPanel techUpgradeInfoShowPanel;
    public UIPanel weaponInfoShowPanel;
    public UIPanel planeInfoShowPanel;
    public UIPanel moreMoneyPanel;
    public UIPanel repairCompletedPanel;
    public UIPanel propsInfoShowPanel;
    public UIPanel moneyExchangeConfirmPage;
    public UIPanel accountSelectorPage;

    public static MenuOfSecondPanelControl _instance = null;

    void Awake()
    {
        _instance = this;
    }

    public void EnableTransparenPanelTap(bool values)
    {
        // Turns the collider of the inherited transparentPanel on or off, which decides whether
        // taps on that panel are caught.
        transparentPanel.collider.enabled = values;
    }

    public void BringInAvatarShowPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(avatarShowPanel);
    }

    public void BringInGameCenterPlayerInfoShowPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(gameCenterPlayerInfoShowPanel);
    }

    public void BringInNameInputPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(nameInputPanel);
    }


    public void BringInPhotonPlayerInfoShowPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(photonPlayerInfoShowPanel);
    }

    public void BringInTechUpgradeInfoShowPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(techUpgradeInfoShowPanel);
    }

    public void BringInWeaponInfoShowPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(weaponInfoShowPanel);
    }

    public void BringInPlaneInfoShowPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(planeInfoShowPanel);
    }

    public void BringInMoreMoneyPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(moreMoneyPanel);
    }

    public void BringInRepairCompletedPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(repairCompletedPanel);
    }

    public void BringInPropsInfoShowPanel()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(propsInfoShowPanel);
    }
    public void BringInMoneyExchangeConfirmPage()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(moneyExchangeConfirmPage);
    }

    public void BringInAccountSelectorPage()
    {
        DismissCurrentPanel();
        BringInCurrentPanel(accountSelectorPage);
    }


    void OnDestroy()
    {
        _instance = null;
    }


    private void NameInputTransitionDelegate(UIPanelBase panel, EZTransition transition)
    {
        Debug.Log(transition.name);
        // Only the transition named "Bring In Forward" broadcasts true; any other transition,
        // including dismissals, broadcasts false.
        if(transition.name == "Bring In Forward")
        {
            Messenger<bool>.Broadcast("NameInputBringIn", true);
        }
        else
        {
            Messenger<bool>.Broadcast("NameInputBringIn", false);
        }
    }
}
