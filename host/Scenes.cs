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
        b.Get<UIPanel>("Loading/AccountSelectorPage").IsDismissed = true;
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
        // Each panel controller's backdrop, whose collider the second one turns on and off.
        b.links["MenuOfPanelControl.transparentPanel"] = "transparentPanel";
        foreach (string control in new[] { "UI/Root", "UI/First", "UI/Second", "UI/Third", "UI/Fourth", "UI/hangarPanel/SelectorPanel/ScrollList" })
        {
            b.Add(control + "/transparentPanel", typeof(UIPanel), typeof(BoxCollider));
            b.Get<UIPanel>(control + "/transparentPanel").IsDismissed = true;
        }
        Page(b, "MenuOfRootPanelControl.mainPanel", typeof(MenuOfMainPage), "MainPage"); // the name the pop-ups check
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
        // The main page's buttons, wired in the inspector; the welcome page's buttons by the names it switches on.
        Button(b, "UI/MainPage/HangarButton", "UI/MainPage", typeof(MenuOfMainPage), "HangarButtonAction");
        Button(b, "UI/MainPage/SingleButton", "UI/MainPage", typeof(MenuOfMainPage), "SingleButtonAction");
        Button(b, "UI/MainPage/VSPointRewardButton", "UI/MainPage", typeof(MenuOfMainPage), "VSPointRewardButton");
        Button(b, "UI/MainPage/FreeButton", "UI/MainPage", typeof(MenuOfMainPage), "FreeButtonAction");
        b.links["MenuOfMainPage.freebutton"] = "FreeButton";
        // The tasks page's button to the VS-point rewards, and that page's continue button, wired in the inspector.
        Button(b, "UI/taskPanel/VSRewardButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInVSRewardPanel");
        Button(b, "UI/vsRewardPanel/ContinueButton", "UI/vsRewardPanel", typeof(MenuOfVSPointRewardPage), "ContinueAction");
        b.links["MenuOfVSPointRewardPage.continueButton"] = "ContinueButton";
        // The daily-reward page's continue button, wired in the inspector.
        Button(b, "UI/dailyRewardPanel/ContinueButton", "UI/dailyRewardPanel", typeof(MenuOfDailyRewardsPage), "ContinueAction");
        b.links["MenuOfDailyRewardsPage.continueButton"] = "ContinueButton";
        b.links["MenuOfWelcomePage.startButton"] = "StartButton";
        b.links["MenuOfWelcomePage.skipButton"] = "SkipButton";
        b.links["MenuOfTaskPage.singleButton"] = "SingleButton";
        b.links["MenuOfTaskPage.trainingButton"] = "TrainingButton";
        BuildHangar(b);
        BuildShop(b);
        BuildProfile(b);
        // The panel shown first is set by the code; the top and bottom bars are loaded from their prefabs.
        b.links["MenuOfPanelControl.currentPanel"] = "/none";
        b.links["MenuOfRootPanelControl.topPanel"] = "/none";
        b.links["MenuOfRootPanelControl.bottomPanel"] = "/none";

        b.Add("UI/TransparentBKG", typeof(UIPanel), typeof(MenuOfTransparentBKGPage));
        Popup(b);
        b.Add("UI/WeaponGift", typeof(UIPanel), typeof(MenuOfWeaponGiftShowPage));
        b.Add("UI/Welcome", typeof(UIPanel), typeof(MenuOfWelcomePage));
        b.Add("UI/Version", typeof(MenuOfVersionController));
        b.Add("UI/Information", typeof(InformationBar));
        // The ticker's text, whose button opens the shown item's link (wired in the inspector).
        b.Add("UI/Information/informationText", typeof(InformationText));
        b.links["InformationBar.informationText"] = "informationText";
        Button(b, "UI/Information/informationText/button", "UI/Information/informationText", typeof(InformationText), "OpenURL");
        b.links["InformationText.button"] = "button";
        // The news ticker's width on screen and its speed (inspector values).
        b.Get<InformationBar>("UI/Information").viewableArea = new Vector2(400, 30);
        b.Get<InformationBar>("UI/Information").moveDistance = -400f;
        b.Add("UI/PlayAgain", typeof(MenuOfPlayAgainController));
        b.Add("UI/AdPopup", typeof(AdPopupController));
        b.Add("UI/PlanePusher", typeof(IAPFighterPusher));
        b.Add("UI/WeaponPusher", typeof(IAPWeaponPusher));
        b.Add("UI/Wizard", typeof(WizardManager));
        // The tutorial's arrows, found by name under UI.
        b.links["WizardManager.UI"] = "/UI";
        for (int i = 1; i <= 10; i++)
            b.Add("UI/Wizard/Arrow" + i, typeof(MeshRenderer), typeof(WizardArrow));
        // The mask shown over a panel change, cleared by name when its transition ends.
        b.links["MenuOfRootPanelControl.maskPanel"] = "MaskPanel";
        b.Add("UI/Root/MaskPanel/Mask", typeof(SimpleSprite));
        foreach (string panel in new[] { "UI/TransparentBKG", "UI/Popup", "UI/WeaponGift", "UI/Welcome" })
            b.Get<UIPanel>(panel).IsDismissed = true;
        b.Add("Managers", typeof(LeaderboardManager));
        b.Add("UI/PlayerInfoPage", typeof(UIPanel), typeof(PlayerInfoPageManager));
        b.Get<UIPanel>("UI/PlayerInfoPage").IsDismissed = true;
        foreach (string child in new[] { "levelText", "vsRatingText", "planeText" })
            b.Add("UI/PlayerInfoPage/" + child, typeof(SpriteText));
        b.Add("UI/PlayerInfoPage/nameText", typeof(SysFontText));
        b.Add("UI/PlayerInfoPage/RankIcon", typeof(PackedSprite));
        b.Add("UI/PlayerInfoPage/avatarPs", typeof(PackedSprite));
        b.Add("Hangar", typeof(HangarCamera), typeof(PlaneManager), typeof(CannonManager), typeof(MissileManager));
        OnlineScene.Menu(b);
        LocalScene.Menu(b);
    }

    // The hangar page: its radios and tech buttons by the names its handlers switch on, the selector panel with the
    // plane/missile/cannon lists and the plane/weapon cards, the item information bars and the tech tree.
    static void BuildHangar(SceneBuilder b)
    {
        const string h = "UI/hangarPanel/";
        b.links["MenuOfHangarPage.planeButton"] = "PlaneButton";
        b.links["MenuOfHangarPage.missileButton"] = "MissileButton";
        b.links["MenuOfHangarPage.cannonButton"] = "CannonButton";
        Button(b, h + "TechButton", "UI/hangarPanel", typeof(MenuOfHangarPage), "TechButtonAction");
        Button(b, h + "TechBackButton", "UI/hangarPanel", typeof(MenuOfHangarPage), "TechBackButtonAction");
        b.links["MenuOfHangarPage.techButton"] = "TechButton";
        b.links["MenuOfHangarPage.techBackButton"] = "TechBackButton";
        b.links["MenuOfHangarPage.selectorPanel"] = "SelectorPanel";
        b.links["MenuOfHangarPage.selectorManager"] = "SelectorPanel/ScrollList";
        b.links["MenuOfHangarPage.planeMessage"] = "SelectorPanel/MessageBox/PlaneMessage";
        b.links["MenuOfHangarPage.weaponMessage"] = "SelectorPanel/MessageBox/WeaponMessage";
        b.links["MenuOfHangarPage.techTreePanel"] = "TechTreePanel";
        b.links["MenuOfHangarPage.techTreeManager"] = "TechTreePanel/TechTree";
        b.Add(h + "SelectorPanel", typeof(UIPanel));
        b.Get<UIPanel>(h + "SelectorPanel").IsDismissed = true;
        b.Add(h + "SelectorPanel/ScrollList", typeof(ScrollListManager));
        foreach (string list in new[] { "plane", "missile", "cannon" })
        {
            b.links["ScrollListManager." + list + "ListPanel"] = list + "ListPanel";
            b.links["ScrollListManager." + list + "ScrollList"] = list + "ListPanel/List";
            b.Add(h + "SelectorPanel/ScrollList/" + list + "ListPanel", typeof(UIPanel));
            b.Get<UIPanel>(h + "SelectorPanel/ScrollList/" + list + "ListPanel").IsDismissed = true;
        }
        b.links["ScrollListManager.arrowLeftButton"] = "ArrowLeftButton";
        b.links["ScrollListManager.arrowRightButton"] = "ArrowRightButton";
        b.Add(h + "SelectorPanel/MessageBox/PlaneMessage", typeof(PlaneMessageManager));
        b.Add(h + "SelectorPanel/MessageBox/WeaponMessage", typeof(WeaponMessageManager));
        b.Add(h + "ItemInformation", typeof(ItemInformationManager));
        // The hangar's plane stats and the repair page's are two sets of rows.
        b.Add(h + "ItemInformation/planeInfoManager", typeof(PlaneInfoManager));
        b.Add("UI/repairPanel/planeInfoManager", typeof(PlaneInfoManager));
        b.links["ItemInformationManager.planeInfoManager"] = "planeInfoManager";
        b.links["MenuOfRepairPage.planeInfoManager"] = "planeInfoManager";
        b.Add(h + "TechTreePanel", typeof(UIPanel));
        b.Get<UIPanel>(h + "TechTreePanel").IsDismissed = true;
        b.Add(h + "TechTreePanel/TechTree", typeof(TechTreeManager), typeof(TechUpgradeState));
        // One tier radio a tech tree level; the tech page's research button, wired in the inspector.
        b.sizes["TechTreeManager.dotSliderButton"] = 3;
        b.links["TechTreeManager.techLevelButtonObject"] = "/none"; // loaded from its prefab
        Button(b, "UI/techUpgradeInfoShowPanel/researchButton", "UI/techUpgradeInfoShowPanel", typeof(MenuOfTechInfoPage), "ResearchButtonAction");
        b.links["MenuOfTechInfoPage.researchButton"] = "researchButton";
        // The repair page's button, wired in the inspector.
        Button(b, "UI/repairPanel/RepairButton", "UI/repairPanel", typeof(MenuOfRepairPage), "RepairButtonAction");
    }

    // The profile page's avatar and rank buttons and the main page's props button (inspector-wired to the first
    // panel controller), the avatar page's buy/equip buttons, the props page's buttons by the names it sends on.
    static void BuildProfile(SceneBuilder b)
    {
        Button(b, "UI/profilePanel/avatarButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInAvatarPanel");
        Button(b, "UI/profilePanel/rankButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInRankPanel");
        b.links["MenuOfProfilePage.avatarButton"] = "avatarButton";
        b.links["MenuOfProfilePage.rankButton"] = "rankButton";
        Button(b, "UI/MainPage/PropsButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInPropsPanel");
        Button(b, "UI/avatarShowPanel/buyButton", "UI/avatarShowPanel", typeof(MenuOfAvatarUnlcokPage), "BuyAvatar");
        Button(b, "UI/avatarShowPanel/equipButton", "UI/avatarShowPanel", typeof(MenuOfAvatarUnlcokPage), "EquipAvatar");
        Button(b, "UI/avatarShowPanel/achievementButton", "UI/avatarShowPanel", typeof(MenuOfAvatarUnlcokPage), "ShowAchievement");
        b.links["MenuOfAvatarUnlcokPage.buyButton"] = "buyButton";
        b.links["MenuOfAvatarUnlcokPage.equipButton"] = "equipButton";
        b.links["MenuOfAvatarUnlcokPage.achievementButton"] = "achievementButton";
        // The shown avatar's picture, which the page's BroadcastMessage reaches.
        b.Add("UI/avatarShowPanel/avatarPicture", typeof(SimpleSprite), typeof(LoadAvatarTexture));
        b.Get<LoadAvatarTexture>("UI/avatarShowPanel/avatarPicture").receiveMessenger = false;
        b.links["MenuOfPropsPage.xpButton"] = "XP";
        b.links["MenuOfPropsPage.attacButton"] = "Attack";
        b.links["MenuOfPropsPage.armorButton"] = "Armor";
        Button(b, "UI/propsInfoShowPanel/buyButton", "UI/propsInfoShowPanel", typeof(MenuOfPropsInfoPage), "BuyProps");
        b.links["MenuOfPropsInfoPage.buyButton"] = "buyButton";
        // The plane pack page's buttons by the names it switches on.
        b.links["MenuOfPlaneGiftPage.buyBtn"] = "BuyBtn";
        b.links["MenuOfPlaneGiftPage.thanksBtn"] = "ThanksBtn";
        // The two weapon rows of the plane pack and of the weapon pack pages.
        foreach (string row in new[] { "weapon1", "weapon2" })
            b.links["MenuOfPlaneGiftPage." + row] = b.Add("UI/giftPanel/" + row, typeof(GiftWeapon)).name;
        foreach (string row in new[] { "specialWeaponBuy1", "specialWeaponBuy2" })
            b.links["MenuOfWeaponGiftShowPage." + row] = b.Add("UI/WeaponGift/" + row, typeof(SpecialWeaponBuy)).name;
        // The goal page's OK, wired in the inspector to the third panel controller (which then shows the next goal).
        Button(b, "UI/achievementUnlockPage/OKButton", "UI/Third", typeof(MenuOfThirdPanelControl), "DismissCurrentPanel");
        // The leaderboard's sort radios by the names the page switches on, and its row prefab.
        b.links["MenuOfLeaderboardPage.flownButton"] = "FlownButton";
        b.links["MenuOfLeaderboardPage.NPCKillsButton"] = "NPCKillsButton";
        b.links["MenuOfLeaderboardPage.VSKillsButton"] = "VSKillsButton";
        b.links["MenuOfLeaderboardPage.VSRatingButton"] = "VSRatingButton";
        b.Get<MenuOfLeaderboardPage>("UI/leaderBoardPanel").leaderboardItemPrefab = (GameObject)Resources.Load(Prefabs.Menu + "LeaderboardItem", typeof(GameObject));
    }

    // The pop-up page (the level-up and goal queue, the network notices), in the menu and battle scenes: its cancel
    // button by the name its handler switches on, and the review panel it brings in, whose buttons go by theirs.
    public static void Popup(SceneBuilder b)
    {
        b.Add("UI/Popup", typeof(UIPanel), typeof(MenuOfPopupPage));
        b.links["MenuOfPopupPage.myPanel"] = "/UI/Popup";
        b.links["MenuOfPopupPage.cancelButton"] = "CancelButton";
        b.links["MenuOfPopupPage.reviewPanel"] = "/UI/ReviewPanel";
        b.Add("UI/ReviewPanel", typeof(UIPanel), typeof(ReviewPanel));
        b.links["ReviewPanel.button"] = "Button";
        b.links["ReviewPanel.cancelButton"] = "Cancel";
        b.Get<UIPanel>("UI/Popup").IsDismissed = true;
        b.Get<UIPanel>("UI/ReviewPanel").IsDismissed = true;
    }

    // The money pages: the more-money page's button by name, the exchange rows (the inspector's rates, at
    // DataManager.ExchangeRate silver a gold) wired to Convert, the confirm page's button to Confirm; the settings
    // page's controls by the names its handlers switch on.
    static void BuildShop(SceneBuilder b)
    {
        b.links["MenuOfMoreMoneyPage.button"] = "Button";
        b.links["MenuOfMoreMoneyPage.cancelButton"] = "CancelButton";
        MenuOfExchangeMoneyPage exchange = b.Get<MenuOfExchangeMoneyPage>("UI/exchangeMoneyPanel");
        Button(b, "UI/exchangeMoneyPanel/ChangeButton", "UI/exchangeMoneyPanel", typeof(MenuOfExchangeMoneyPage), "ChangeButtonAction");
        b.links["MenuOfExchangeMoneyPage.changeButton"] = "ChangeButton";
        int[] golds = { 1, 10, 100 };
        int rate = DataManager.ExchangeRate;
        exchange.exchangeMonetItems = new ExchangeMonetItem[golds.Length];
        exchange.leftPrices_ExchangeForSilver = new Price[golds.Length];
        exchange.rightPrices_ExchangeForSilver = new Price[golds.Length];
        exchange.leftPrices_ExchangeForGold = new Price[golds.Length];
        exchange.rightPrices_ExchangeForGold = new Price[golds.Length];
        for (int i = 0; i < golds.Length; i++)
        {
            string item = "UI/exchangeMoneyPanel/Item" + i;
            exchange.exchangeMonetItems[i] = b.Add(item, typeof(ExchangeMonetItem)).GetComponent<ExchangeMonetItem>();
            Button(b, item + "/Button", item, typeof(ExchangeMonetItem), "Convert");
            exchange.leftPrices_ExchangeForSilver[i] = new Price(golds[i], 0);
            exchange.rightPrices_ExchangeForSilver[i] = new Price(0, golds[i] * rate);
            exchange.leftPrices_ExchangeForGold[i] = new Price(0, golds[i] * rate);
            exchange.rightPrices_ExchangeForGold[i] = new Price(golds[i], 0);
        }
        b.links["ExchangeMonetItem.button"] = "Button";
        Button(b, "UI/moneyExchangeConfirmPage/ConfirmButton", "UI/moneyExchangeConfirmPage", typeof(MenuOfMoneyExchangeConfirmPage), "Confirm");

        b.links["MenuOfSettingPage.musicSlider"] = "MusicSlider";
        b.links["MenuOfSettingPage.soundSlider"] = "SoundSlider";
        b.links["MenuOfSettingPage.musicRadio"] = "MusicRadioButton";
        b.links["MenuOfSettingPage.soundRadio"] = "SoundRadioButton";
        b.links["MenuOfSettingPage.flipYRadio"] = "FlipYRadioButton";
        b.links["MenuOfSettingPage.musicSliderButton"] = "MusicSliderButton";
        b.links["MenuOfSettingPage.soundSliderButton"] = "SoundSliderButton";
        b.links["MenuOfSettingPage.gravityControl"] = "GravityControl";
        b.links["MenuOfSettingPage.joystickControl"] = "JoystickControl";
        foreach (string slider in new[] { "MusicSlider", "SoundSlider" })
            b.Add("UI/settingPanel/" + slider, typeof(UISlider)).GetComponent<UISlider>().SetSize(200, 20);
    }

    // A button the scene wired to a method of a page (EZ GUI's scriptWithMethodToInvoke/methodToInvoke).
    static void Button(SceneBuilder b, string path, string scriptPath, Type script, string method)
    {
        UIButton button = b.Add(path, typeof(UIButton)).GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = (MonoBehaviour)b.Add(scriptPath, script).GetComponent(script);
        button.methodToInvoke = method;
    }

    // A page of the menus: an object under UI named after the controller's field (or as given), with a panel and the
    // page.
    static void Page(SceneBuilder b, string controllerField, Type page, string name = null)
    {
        name = name ?? controllerField.Substring(controllerField.IndexOf('.') + 1);
        b.Add("UI/" + name, typeof(UIPanel), page);
        b.Get<UIPanel>("UI/" + name).IsDismissed = name != "MainPage";
        b.links[controllerField] = "/UI/" + name;
    }

    // Level3: the door loader, which loads LevelData.level additively.
    static void BuildLoader(SceneBuilder b)
    {
        b.Add("LoadLevel", typeof(MenuOfLoadLevel2x));
        b.Add("LoadLevel/topPage", typeof(PackedSprite));
        b.Add("LoadLevel/bottomPage", typeof(PackedSprite));
        b.Add("LoadLevel/middleSprite", typeof(PackedSprite));
        b.links["MenuOfLoadLevel2x.topPage"] = "/LoadLevel/topPage";
        b.links["MenuOfLoadLevel2x.bottomPage"] = "/LoadLevel/bottomPage";
        b.links["MenuOfLoadLevel2x.middleSprite"] = "/LoadLevel/middleSprite";
        MenuOfLoadLevel2x loader = b.Get<MenuOfLoadLevel2x>("LoadLevel");
        loader.LoadLevelMaterial = new Material((Shader)null);
        loader.LoadLevelMaterial.name = "LoadLevel";
    }
}
