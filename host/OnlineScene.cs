// What the menu scene holds for online play through Photon (rooms, room list, robots), as the host builds it.
using System;
using UnityEngine;

public static class OnlineScene
{
    public static void Menu(SceneBuilder b)
    {
        // The multi page: its buttons by the names its handler switches on; Online also brings the connecting page in.
        Buttons(b, "UI/multiPanel", "MenuOfMultiPage", "photonButon=OnlineButton", "backButton=BackButton",
            "locaButton=LocalButton", "gameCenterButton=GameCenterButton");
        Wire(b, "UI/multiPanel/OnlineButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInPhotonPanel");
        Wire(b, "UI/multiPanel/BackButton", "UI/First", typeof(MenuOfFirshPanelControl), "DismissCurrentPanel");

        // The connecting page; its Back returns to the multi page.
        Buttons(b, "UI/photonPanel", "MenuOfPhotonConnectingPage", "backButton=BackButton");
        Wire(b, "UI/photonPanel/BackButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInMultiPanel");

        // The room list: create, join by name, refresh and back; the list and the three quick-play rows; the rows'
        // prefab is loaded by the page.
        const string list = "UI/photonRoomListPanel";
        Buttons(b, list, "MenuOfPhotonRoomListPage", "createButton=CreateButton", "joinButton=JoinButton",
            "refreshButton=RefreshButton", "backButton=BackButton");
        foreach (string button in new[] { "create", "join", "refresh", "back" })
            b.links["MenuOfPhotonRoomListPage." + button + "ButtonObj"] = char.ToUpper(button[0]) + button.Substring(1) + "Button";
        Wire(b, list + "/CreateButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInPhotonCreateRoomPanel");
        Wire(b, list + "/JoinButton", "UI/Second", typeof(MenuOfSecondPanelControl), "BringInNameInputPanel");
        Wire(b, list + "/RefreshButton", list, typeof(MenuOfPhotonRoomListPage), "RefreshRoomListAction");
        Wire(b, list + "/BackButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInMultiPanel");
        b.Add(list + "/RoomList", typeof(UIScrollList));
        b.links["MenuOfPhotonRoomListPage.roomList"] = "RoomList";
        b.links["MenuOfPhotonRoomListPage.roomIcon"] = "/none";
        GameModes[] quick = { GameModes.SUR_COOP, GameModes.VER_1v1, GameModes.VER_2v2 };
        RoomFadeIcon[] fades = new RoomFadeIcon[quick.Length];
        for (int i = 0; i < quick.Length; i++)
        {
            fades[i] = b.Add(list + "/RoomList/QuickPlay" + (i + 1), typeof(RoomFadeIcon)).GetComponent<RoomFadeIcon>();
            fades[i].gameMode = quick[i];
        }
        b.links["RoomFadeIcon.scrollList"] = "/none"; // set by the page
        b.Get<MenuOfPhotonRoomListPage>(list).fadeRooms = fades;

        // Create a room: the mode radios (survival/versus, 1v1/2v2) in two groups, the time slider, OK (which also
        // brings the name input in) and Back.
        const string create = "UI/photonCreateRoomPanel";
        Buttons(b, create, "MenuOfCreateRoomPage", "okButton=OKButton", "backButton=BackButton",
            "timeSliderButton=TimeSliderButton");
        Wire(b, create + "/OKButton", "UI/Second", typeof(MenuOfSecondPanelControl), "BringInNameInputPanel");
        Wire(b, create + "/BackButton", "UI/First", typeof(MenuOfFirshPanelControl), "BringInPhotonRoomListPanel");
        string[][] radios =
        {
            new[] { "endlessModeRadio", "EndlessModeRadioButton", "0" }, new[] { "battleModeRadio", "BattleModeRadioButton", "0" },
            new[] { "oneVSoneModeRadio", "1V1RadioButton", "1" }, new[] { "twoVStwoModeRadio", "2V2RadioButton", "1" },
        };
        foreach (string[] r in radios)
        {
            b.Add(create + "/" + r[1], typeof(UIRadioBtn)).GetComponent<UIRadioBtn>().radioGroup = int.Parse(r[2]);
            b.links["MenuOfCreateRoomPage." + r[0]] = r[1];
        }
        // The time slider's track, whose size the page gives its touch button.
        b.Add(create + "/TimeSliderBKG", typeof(PackedSprite)).GetComponent<PackedSprite>().SetSize(240, 20);
        b.links["MenuOfCreateRoomPage.timeSliderBKG"] = "TimeSliderBKG";
        b.Add(create + "/TimeSlider", typeof(UISlider));
        b.links["MenuOfCreateRoomPage.timeSlider"] = "TimeSlider";

        // The room: start (ready), back (leave), the camp buttons and the two slots of each side.
        const string room = "UI/photonRoomPanel";
        Buttons(b, room, "MenuOfPhotonRoomPage", "startButton=StartButton", "backButton=BackButton",
            "redTeamButton=RedButton", "blueTeamButton=BlueButton");
        MenuOfPhotonRoomPage roomPage = b.Get<MenuOfPhotonRoomPage>(room);
        roomPage.redPlayers = Slots(b, room + "/RedPlayer");
        roomPage.bluePlayers = Slots(b, room + "/BluePlayer");

        // Another player's card: the master's kick ("reopen") button.
        Buttons(b, "UI/photonPlayerInfoShowPanel", "MenuOfPlayerInfoPage", "reopenButton=ReopenButton");
        Wire(b, "UI/photonPlayerInfoShowPanel/ReopenButton", "UI/photonPlayerInfoShowPanel", typeof(MenuOfPlayerInfoPage), "ReopenButtonAction");
        b.Add("UI/photonPlayerInfoShowPanel/Avatar", typeof(SimpleSprite), typeof(LoadAvatarTexture)).GetComponent<LoadAvatarTexture>().receiveMessenger = false;
        b.Add("UI/photonPlayerInfoShowPanel/Rank", typeof(SimpleSprite), typeof(LoadRankTexture));
    }

    // What the battle scene holds for an online match: the versus result page under UI, there from the start so that it
    // hears the score of each kill; Continue by the name its handler switches on, and the score row it copies per player.
    public static void Battle(SceneBuilder b)
    {
        const string page = "UI/VersusGameOverPage";
        b.Add(page, typeof(UIPanel), typeof(MenuOfVersusGameOverPage)).GetComponent<UIPanel>().IsDismissed = true;
        b.Add(page + "/ContinueButton", typeof(UIButton));
        b.links["MenuOfVersusGameOverPage.continueButton"] = "ContinueButton";
        b.Add(page + "/VersusScore", typeof(MenuOfVersusScore));
        b.links["MenuOfVersusGameOverPage.versusScore"] = "VersusScore";

        // The co-op result page likewise, there from the start (its Start clears the texts, so it must have run
        // before SetUp fills them): Continue by name, and the two score rows, the player's and the teammate's.
        const string coop = "UI/CoopGameOverPage";
        b.Add(coop, typeof(UIPanel), typeof(MenuOfCoopGameOverPage)).GetComponent<UIPanel>().IsDismissed = true;
        b.Add(coop + "/ContinueButton", typeof(UIButton));
        b.links["MenuOfCoopGameOverPage.continueButton"] = "ContinueButton";
        b.Add(coop + "/Me", typeof(MenuOfCoopScore));
        b.Add(coop + "/Teammate", typeof(MenuOfCoopScore));
        b.links["MenuOfCoopGameOverPage.me"] = "Me";
        b.links["MenuOfCoopGameOverPage.teammate"] = "Teammate";
    }

    // A page's button fields ("field=Name") linked to buttons of those names on the page.
    static void Buttons(SceneBuilder b, string page, string type, params string[] fields)
    {
        foreach (string f in fields)
        {
            string[] p = f.Split('=');
            b.Add(page + "/" + p[1], typeof(UIButton));
            b.links[type + "." + p[0]] = p[1];
        }
    }

    // A button the scene wired to a method (EZ GUI's scriptWithMethodToInvoke/methodToInvoke).
    static void Wire(SceneBuilder b, string path, string scriptPath, Type script, string method)
    {
        UIButton button = b.Add(path, typeof(UIButton)).GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = (MonoBehaviour)b.Add(scriptPath, script).GetComponent(script);
        button.methodToInvoke = method;
    }

    // The two player slots of a side, each with its own card and the avatar it shows (the occupant's, not the
    // profile's).
    static PlayerInfoManager[] Slots(SceneBuilder b, string path)
    {
        PlayerInfoManager[] slots = new PlayerInfoManager[2];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = b.Add(path + (i + 1), typeof(PlayerInfoManager)).GetComponent<PlayerInfoManager>();
            b.Add(path + (i + 1) + "/Avatar", typeof(SimpleSprite), typeof(LoadAvatarTexture)).GetComponent<LoadAvatarTexture>().receiveMessenger = false;
        }
        return slots;
    }
}
