// What the menu scene holds for local (GameKit) and Game Center play and the on-screen debug panel, as the host
// builds it.
using System;
using UnityEngine;

public static class LocalScene
{
    public static void Menu(SceneBuilder b)
    {
        // The multi page's Local and Game Center buttons have no delegate in code: the scene wired them to the
        // first panel control.
        Button(b, "UI/multiPanel/LocalButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInLcoalPanel");
        Button(b, "UI/multiPanel/GameCenterButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInGameCenterPanel");
        b.links["MenuOfMultiPage.locaButton"] = "LocalButton";
        b.links["MenuOfMultiPage.gameCenterButton"] = "GameCenterButton";

        // The local and Game Center pages tell their buttons apart by these names.
        b.links["MenuOfLocalPage.versusButton"] = "LocalVersusButton";
        b.links["MenuOfLocalPage.coopButton"] = "LocalCoopSurvivalButton";
        b.links["MenuOfGameCenterPage.coopButton"] = "CoopSurvivalButton";
        b.links["MenuOfGameCenterPage.versusAutoMathButton"] = "VersusAutoMatchButton";
        b.links["MenuOfGameCenterPage.versusInviteFriendsButton"] = "VersusInviteFriendsButton";

        // The auto-match page: its text, the ring of 24 dots with its percent text, and the back button, which
        // cancels the search (its delegate) and goes back to the Game Center page (the scene's wiring); the connecting page's
        // back button likewise.
        b.links["MenuOfAutoMatchPage.connectingText"] = "ConnectingText";
        b.Add("UI/autoMatchPanel/CircleProgressBar", typeof(CircleProgressBar));
        b.links["MenuOfAutoMatchPage.circleProgressBar"] = "CircleProgressBar";
        b.sizes["CircleProgressBar.dots"] = 24;
        Button(b, "UI/autoMatchPanel/BackButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInGameCenterPanel");
        b.links["MenuOfAutoMatchPage.backButton"] = "BackButton";
        b.links["MenuOfGameCenterConnectingPage.connectText"] = "ConnectText";
        Button(b, "UI/gameCenterConnectingPanel/BackButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInGameCenterPanel");
        b.links["MenuOfGameCenterConnectingPage.backButton"] = "BackButton";

        // The account choice in the menu (MenuOfSecondPanelControl.BringInAccountSelectorPage has no caller in code):
        // a settings button brings the selector in, whose buttons the scene wired to its actions.
        Button(b, "UI/settingPanel/AccountButton", "UI/Second", typeof(MenuOfSecondPanelControl), "BringInAccountSelectorPage");
        Button(b, "UI/accountSelectorPage/GameCenterButton", "UI/accountSelectorPage", typeof(MenuOfAccountSelectorPage), "GameCenterButtonAction");
        Button(b, "UI/accountSelectorPage/GuestButton", "UI/accountSelectorPage", typeof(MenuOfAccountSelectorPage), "GuestButtonAction");
        b.links["MenuOfAccountSelectorPage.gameCenterButton"] = "GameCenterButton";
        b.links["MenuOfAccountSelectorPage.guestButton"] = "GuestButton";

        // The developer's on-screen panel (OnGUI).
        b.Add("DebugX", typeof(DebugX));
    }

    // A button the scene wired to a method (EZ GUI's scriptWithMethodToInvoke/methodToInvoke).
    static void Button(SceneBuilder b, string path, string scriptPath, Type script, string method)
    {
        UIButton button = b.Add(path, typeof(UIButton)).GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = (MonoBehaviour)b.Add(scriptPath, script).GetComponent(script);
        button.methodToInvoke = method;
    }
}
