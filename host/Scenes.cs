// The scenes the game loads, as the host builds them in place of Unity's scene files: for each scene, the objects
// and game components that the code looks up there (by inst/FindObjectOfType, GameObject.Find paths and the names
// its handlers switch on). Everything else a scene held is a blank placeholder (SceneBuilder).
using System;
using UnityEngine;

public static class Scenes
{
    public const string Boot = "Boot";
    public const DeviceGen Gen = DeviceGen._2x;
    public static readonly string Login = "Level1" + Gen;
    public static readonly string Menu = "Level2" + Gen;
    public static readonly string Loader = "Level3" + Gen;
    public static readonly string Battle = "Level4" + Gen;

    public static void Build(string name)
    {
        SceneBuilder b = new SceneBuilder(false);
        if (name == Boot)
            BuildBoot(b);
        else if (name == Login)
            BuildLogin(b);
        else if (name == Menu)
            BuildMenu(b);
        else if (name == Loader)
            BuildLoader(b);
        else if (name == Battle)
            Battle4.Build(b);
        else
            Console.WriteLine("host: no scene " + name);
        b.Finish();
    }

    // The boot scene: the services kept for the whole run, and the boot step.
    static void BuildBoot(SceneBuilder b)
    {
        GameObject app = b.Add("AppController", typeof(AppController));
        AppController ac = app.GetComponent<AppController>();
        ac.deviceGen = Gen;
        ac.realDeviceGen = RealDeviceGen.iph5;
        // The login scene gives LoadGames its loading text.
        b.links["LoadGames.loadingText"] = "/none";
        b.Add("AppController", typeof(DataManager), typeof(UserProfile), typeof(SyncDate), typeof(LoadGames),
            typeof(LanguageManager), typeof(IAPManager), typeof(TapjoyManager), typeof(AnalyticsManager),
            typeof(MusicManager), typeof(SoundManager), typeof(QualityManager), typeof(ADManager),
            typeof(LevelUpSoundManager), typeof(GKSessionHelper), typeof(GKSessionController),
            typeof(PhotonView), typeof(PhotonNetworkRoomManager), typeof(DownloadObbExample));
    }

    // Level1: the loading page, its text and the account selector.
    static void BuildLogin(SceneBuilder b)
    {
        b.Add("Loading", typeof(MenuOfLoadingPage));
        b.Add("Loading/TextBKG/LoadingText", typeof(SpriteText));
        b.Add("Loading/AccountSelectorPage", typeof(UIPanel), typeof(MenuOfAccountSelectorPage));
        b.links["MenuOfLoadingPage.accountSelectorPage"] = "AccountSelectorPage";
    }

    // Level2: the menus. Each page is an object under "UI" with its panel and its page component; the panel
    // controllers' fields point at them.
    static void BuildMenu(SceneBuilder b)
    {
        b.Add("ButtonClickSource2", typeof(AudioSource));
        b.Add("UI/Root", typeof(MenuOfRootPanelControl));
        b.Add("UI/First", typeof(MenuOfFirshPanelControl));
        b.Add("UI/Second", typeof(MenuOfSecondPanelControl));
        b.Add("UI/Third", typeof(MenuOfThirdPanelControl));
        b.Add("UI/Fourth", typeof(MenuOfFourthPanelControl));
        Page(b, "MenuOfRootPanelControl.mainPanel", typeof(MenuOfMainPage));
        Page(b, "MenuOfRootPanelControl.hangarPanel", typeof(MenuOfHangarPage));
        Page(b, "MenuOfRootPanelControl.leaderBoardPanel", typeof(MenuOfLeaderboardPage));
        Page(b, "MenuOfFirshPanelControl.gameCenterPanel", typeof(MenuOfGameCenterPage));
        Page(b, "MenuOfFirshPanelControl.localPanel", typeof(MenuOfLocalPage));
        Page(b, "MenuOfFirshPanelControl.photonPanel", typeof(MenuOfPhotonConnectingPage));
        Page(b, "MenuOfFirshPanelControl.multiPanel", typeof(MenuOfMultiPage));
        Page(b, "MenuOfFirshPanelControl.settingPanel", typeof(MenuOfSettingPage));
        Page(b, "MenuOfFirshPanelControl.profilePanel", typeof(MenuOfProfilePage));
        Page(b, "MenuOfFirshPanelControl.singlePanel", typeof(MenuOfTaskPage));
        Page(b, "MenuOfFirshPanelControl.avatarPanel", typeof(MenuOfAvatarSelectorPage));
        Page(b, "MenuOfFirshPanelControl.rankPanel", typeof(MenuOfRankSelectionPage));
        Page(b, "MenuOfFirshPanelControl.autoMatchPanel", typeof(MenuOfAutoMatchPage));
        Page(b, "MenuOfFirshPanelControl.photonCreateRoomPanel", typeof(MenuOfCreateRoomPage));
        Page(b, "MenuOfFirshPanelControl.photonRoomListPanel", typeof(MenuOfPhotonRoomListPage));
        Page(b, "MenuOfFirshPanelControl.photonRoomPanel", typeof(MenuOfPhotonRoomPage));
        Page(b, "MenuOfFirshPanelControl.giftPanel", typeof(MenuOfPlaneGiftPage));
        Page(b, "MenuOfFirshPanelControl.IAPPanel", typeof(MenuOfIAPPage));
        Page(b, "MenuOfFirshPanelControl.exchangeMoneyPanel", typeof(MenuOfExchangeMoneyPage));
        Page(b, "MenuOfFirshPanelControl.gameCenterConnectingPanel", typeof(MenuOfGameCenterConnectingPage));
        Page(b, "MenuOfFirshPanelControl.dailyRewardPanel", typeof(MenuOfDailyRewardsPage));
        Page(b, "MenuOfFirshPanelControl.propsPanel", typeof(MenuOfPropsPage));
        Page(b, "MenuOfFirshPanelControl.repairPanel", typeof(MenuOfRepairPage));
        Page(b, "MenuOfFirshPanelControl.vsRewardPanel", typeof(MenuOfVSPointRewardPage));
        Page(b, "MenuOfFirshPanelControl.taskPanel", typeof(MenuOfTaskSelectorPage));
        Page(b, "MenuOfSecondPanelControl.avatarShowPanel", typeof(MenuOfAvatarUnlcokPage));
        Page(b, "MenuOfSecondPanelControl.gameCenterPlayerInfoShowPanel", typeof(MenuOfPlayerInfoPage));
        Page(b, "MenuOfSecondPanelControl.photonPlayerInfoShowPanel", typeof(MenuOfPlayerInfoPage));
        Page(b, "MenuOfSecondPanelControl.nameInputPanel", typeof(MenuOfNameInputPage));
        Page(b, "MenuOfSecondPanelControl.techUpgradeInfoShowPanel", typeof(MenuOfTechInfoPage));
        Page(b, "MenuOfSecondPanelControl.weaponInfoShowPanel", typeof(MenuOfBuyWeaponPage));
        Page(b, "MenuOfSecondPanelControl.planeInfoShowPanel", typeof(MenuOfPlaneInfoPage));
        Page(b, "MenuOfSecondPanelControl.moreMoneyPanel", typeof(MenuOfMoreMoneyPage));
        Page(b, "MenuOfSecondPanelControl.repairCompletedPanel", typeof(MenuOfRepairsCompletedPage));
        Page(b, "MenuOfSecondPanelControl.propsInfoShowPanel", typeof(MenuOfPropsInfoPage));
        Page(b, "MenuOfSecondPanelControl.moneyExchangeConfirmPage", typeof(MenuOfMoneyExchangeConfirmPage));
        Page(b, "MenuOfSecondPanelControl.accountSelectorPage", typeof(MenuOfAccountSelectorPage));
        Page(b, "MenuOfThirdPanelControl.achievementUnlockPage", typeof(MenuOfAchievementUnlockPage));
        Page(b, "MenuOfFourthPanelControl.wizardPanel", typeof(MenuOfWizardPanel));
        b.Get<MenuOfPlayerInfoPage>("UI/photonPlayerInfoShowPanel").isPhoton = true;
        // The panel shown first is set by the code; the top and bottom bars are loaded from their prefabs.
        b.links["MenuOfPanelControl.currentPanel"] = "/none";
        b.links["MenuOfRootPanelControl.topPanel"] = "/none";
        b.links["MenuOfRootPanelControl.bottomPanel"] = "/none";

        b.Add("UI/TransparentBKG", typeof(UIPanel), typeof(MenuOfTransparentBKGPage));
        b.Add("UI/Popup", typeof(UIPanel), typeof(MenuOfPopupPage));
        b.links["MenuOfPopupPage.myPanel"] = "/UI/Popup";
        b.Add("UI/WeaponGift", typeof(UIPanel), typeof(MenuOfWeaponGiftShowPage));
        b.Add("UI/Welcome", typeof(UIPanel), typeof(MenuOfWelcomePage));
        b.Add("UI/Version", typeof(MenuOfVersionController));
        b.Add("UI/Information", typeof(InformationBar));
        b.Add("UI/PlayAgain", typeof(MenuOfPlayAgainController));
        b.Add("UI/AdPopup", typeof(AdPopupController));
        b.Add("UI/PlanePusher", typeof(IAPFighterPusher));
        b.Add("UI/WeaponPusher", typeof(IAPWeaponPusher));
        b.Add("UI/Wizard", typeof(WizardManager));
        foreach (string panel in new[] { "UI/TransparentBKG", "UI/Popup", "UI/WeaponGift", "UI/Welcome" })
            b.Get<UIPanel>(panel).IsDismissed = true;
        b.Add("Managers", typeof(ScrollListManager), typeof(PlaneMessageManager), typeof(WeaponMessageManager),
            typeof(ItemInformationManager), typeof(TechTreeManager), typeof(TechUpgradeState), typeof(LeaderboardManager));
        b.Add("UI/PlayerInfoPage", typeof(UIPanel), typeof(PlayerInfoPageManager));
        b.Get<UIPanel>("UI/PlayerInfoPage").IsDismissed = true;
        foreach (string child in new[] { "levelText", "vsRatingText", "planeText" })
            b.Add("UI/PlayerInfoPage/" + child, typeof(SpriteText));
        b.Add("UI/PlayerInfoPage/nameText", typeof(SysFontText));
        b.Add("UI/PlayerInfoPage/RankIcon", typeof(PackedSprite));
        b.Add("UI/PlayerInfoPage/avatarPs", typeof(PackedSprite));
        b.Add("Hangar", typeof(HangarCamera), typeof(PlaneManager), typeof(CannonManager), typeof(MissileManager));
    }

    // A page of the menus: an object under UI named after the controller's field, with a panel and the page.
    static void Page(SceneBuilder b, string controllerField, Type page)
    {
        string name = controllerField.Substring(controllerField.IndexOf('.') + 1);
        b.Add("UI/" + name, typeof(UIPanel), page);
        b.Get<UIPanel>("UI/" + name).IsDismissed = name != "mainPanel";
        b.links[controllerField] = "/UI/" + name;
    }

    // Level3: the door loader, which loads LevelData.level additively.
    static void BuildLoader(SceneBuilder b)
    {
        b.Add("LoadLevel", typeof(MenuOfLoadLevel2x));
        b.Add("LoadLevel/topPage", typeof(PackedSprite));
        b.Add("LoadLevel/bottomPage", typeof(PackedSprite));
    }
}
