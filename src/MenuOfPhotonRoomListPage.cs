/*
 * Builds the lobby's list of joinable rooms and drives the lobby buttons from connection state.
 * Photon callbacks toggle the create, join and refresh buttons, the status text and the platform
 * activity spinner. Every room-list callback runs the same refresh: filter and rank the rooms,
 * grow a pool of room icons, then fill the scroll list with up to 20 of them. Ranking sorts co-op
 * and versus rooms separately by how close the host's level is to the local player's, then
 * interleaves the two groups.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOfPhotonRoomListPage : Photon.MonoBehaviour {
    public UIButton createButton;
    public UIButton joinButton;
    public UIButton refreshButton;
    public UIButton backButton;
    public SpriteText infoText;

    public GameObject createButtonObj;
    public GameObject joinButtonObj;
    public GameObject refreshButtonObj;
    public GameObject backButtonObj;

    public UIScrollList roomList;
    public Object roomIcon;

    /// <summary>
    /// Set at the start of SortRoom and read by PutInRoomByLevel, so it holds the player's level as
    /// of the latest refresh.
    /// </summary>
    private int myLevel;
    /// <summary>
    /// Pool of instantiated icons, reused across refreshes; it only ever grows, and entry i shows
    /// ranked room i.
    /// </summary>
    private List<RoomIcon> roomIcons = new List<RoomIcon> ();
    public RoomFadeIcon[] fadeRooms;

    void Awake () {
    }

    // Use this for initialization
    void Start () {
        joinButton.AddInputDelegate (InputDelegate);
        backButton.AddInputDelegate (InputDelegate);
    }

    // Update is called once per frame
    void Update () {
        // Polled every frame rather than tied to a callback, so the text and hidden buttons follow
        // the state for as long as it lasts.
        if (PhotonNetwork.connectionState == ConnectionState.Connecting) {
            infoText.Text = "CONNECTING TO SERVER...";
            HideButton (true);
        } else if (PhotonNetwork.connectionState == ConnectionState.Connected) {
            infoText.Text = string.Empty;
        }
    }

    void OnDestroy () {
        joinButton.RemoveInputDelegate (InputDelegate);
        backButton.RemoveInputDelegate (InputDelegate);
    }

    /// <summary>
    /// Only the join and back buttons are registered with this handler, and it matches the tapped
    /// object by its GameObject name.
    /// </summary>
    private void InputDelegate (ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (ptr.targetObj.name == "JoinButton") {
                Messenger.Broadcast ("InitNameInput_JoinRoom");
            } else if (ptr.targetObj.name == "BackButton") {
                // Clearing wantToConnect before disconnecting lets the room manager tell a
                // deliberate exit from a dropped connection.
                EtceteraPlatformBinding.HideActivityView ();
                PhotonNetworkRoomManager.inst.wantToConnect = false;
                PhotonNetwork.Disconnect ();
            }
        }
    }

    /// <summary>
    /// The lobby is the point at which creating, joining and refreshing become usable, so the
    /// buttons appear only here.
    /// </summary>
    void OnJoinedLobby () {
        EtceteraPlatformBinding.HideActivityView ();
        HideButton (false);
    }

    void OnJoinedRoom () {
        EtceteraPlatformBinding.HideActivityView ();
        HideButton (true);
    }

    /// <summary>
    /// Leaving a room shows the spinner and empties the stale list until the next room-list
    /// callback refills it.
    /// </summary>
    void OnLeftRoom () {
        EtceteraPlatformBinding.ShowActivityView ();
        HideButton (true);
        roomList.ClearList (false);
    }

    /// <summary>
    /// All four failure callbacks reset the page the same way: report the failure, hide the
    /// buttons, stop the spinner and empty the list.
    /// </summary>
    void OnConnectionFail (DisconnectCause cause) {
        infoText.Text = "CONNECTION FAILED." + cause.ToString ();
        HideButton (true);
        EtceteraPlatformBinding.HideActivityView ();
        roomList.ClearList (false);
    }

    void OnFailedToConnectToPhoton (DisconnectCause cause) {
        infoText.Text = "CONNECTION FAILED." + cause.ToString ();
        HideButton (true);
        EtceteraPlatformBinding.HideActivityView ();
        roomList.ClearList (false);
    }

    void OnDisconnectedFromPhoton () {
        infoText.Text = "CONNECTION FAILED.";
        HideButton (true);
        EtceteraPlatformBinding.HideActivityView ();
        roomList.ClearList (false);
    }

    void OnPhotonMaxCccuReached () {
        infoText.Text = "CONNECTION FAILED.";
        HideButton (true);
        EtceteraPlatformBinding.HideActivityView ();
        roomList.ClearList (false);
    }

    /// <summary>
    /// The back button is not toggled, so the player can still leave while connecting or after a
    /// failure.
    /// </summary>
    public void HideButton (bool hide) {
        createButtonObj.SetActiveRecursively (!hide);
        joinButtonObj.SetActiveRecursively (!hide);
        refreshButtonObj.SetActiveRecursively (!hide);
    }

    void OnReceivedRoomList () {
        RefreshRoom ();
    }

    void OnReceivedRoomListUpdate () {
        RefreshRoom ();
    }

    /// <summary>
    /// Rebuilds the visible list from Photon's cached room list; both room-list callbacks and
    /// RefreshRoomListAction end up here.
    /// </summary>
    void RefreshRoom () {
        // The prefab is loaded on first use from a folder chosen by the device generation.
        if (roomIcon == null) {
            roomIcon = Resources.Load ("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/RoomIcon", typeof (GameObject));
        }

        RoomInfo[] allRooms = PhotonNetwork.GetRoomList ();
        List<RoomInfo> sortedRoom = SortRoom (allRooms);

        // Adds only the icons still missing, at most 20 per call; with 5 pooled icons and 12
        // ranked rooms, 7 are created.
        for (int i = roomIcons.Count, j = 0; j < Mathf.Clamp(sortedRoom.Count - i, 0, 20); j++) {
            var go = Instantiate (roomIcon) as GameObject;
            roomIcons.Add (go.GetComponent<RoomIcon> ());
        }
        roomList.ClearList (false);
        // Shows at most 20 rooms even when more are ranked; any further pooled icons stay unused.
        for (int i = 0; i < (sortedRoom.Count > 20 ? 20 : sortedRoom.Count); i++) {
            // A closed room is skipped and its pooled icon is left without new room info.
            if (!sortedRoom[i].open)
                continue;
            if (sortedRoom[i] != null) {
                roomIcons[i].scrollList = roomList;
                roomIcons[i].SetRoomInfo (sortedRoom[i]);
            }
        }

        // Each fade icon is handed the freshly filled scroll list once all entries are set.
        for (int i = 0; i < fadeRooms.Length; i++) {
            fadeRooms[i].SetRoomInfo (roomList);
        }

    }

    void RefreshRoomListAction () {
        OnReceivedRoomListUpdate ();
    }

    /// <summary>
    /// Ranks joinable rooms for display and drops every other room.
    /// </summary>
    private List<RoomInfo> SortRoom (RoomInfo[] rooms) {
        List<RoomInfo> lowerRedRooms = new List<RoomInfo> ();
        List<RoomInfo> higherRedRooms = new List<RoomInfo> ();
        List<RoomInfo> equRedRooms = new List<RoomInfo> ();
        List<RoomInfo> lower1v1Rooms = new List<RoomInfo> ();
        List<RoomInfo> higher1v1Rooms = new List<RoomInfo> ();
        List<RoomInfo> equ1v1Rooms = new List<RoomInfo> ();

        myLevel = UserProfile.inst.Level;
        for (int i = 0; i < rooms.Length; i++) {
            RoomInfo room = rooms[i];

            // A room counts only if it is open, carries both GameInfo and MasterLevel properties
            // and still has a free seat.
            if (room.open && room.customProperties.ContainsKey ("GameInfo") && room.customProperties.ContainsKey ("MasterLevel")) {
                if (room.playerCount >= room.maxPlayers)
                    continue;
                GameInfo gameInfo = new GameInfo (room.customProperties["GameInfo"].ToString ());
                // int.Parse throws if MasterLevel is not an integer string, which aborts the whole
                // refresh.
                int masterLevel = int.Parse (room.customProperties["MasterLevel"].ToString ());
                // Co-op rooms form one group and both 1v1 and 2v2 rooms form the other; rooms of
                // any other mode are dropped.
                if (gameInfo.gameMode == GameModes.SUR_COOP) {
                    PutInRoomByLevel (lowerRedRooms, higherRedRooms, equRedRooms, room, masterLevel);
                } else if (gameInfo.gameMode == GameModes.VER_1v1 || gameInfo.gameMode == GameModes.VER_2v2) {
                    PutInRoomByLevel (lower1v1Rooms, higher1v1Rooms, equ1v1Rooms, room, masterLevel);
                }
            }
        }
        //sort
        SortRoomAsc (lowerRedRooms);
        // Going by PutInRoomByLevel, the "lower" lists hold hosts above the player's level and are
        // sorted ascending, and the "higher" lists hold hosts below and are sorted descending, so
        // both begin with the levels nearest the player's.
        SortRoomDesc (higherRedRooms);
        SortRoomAsc (lower1v1Rooms);
        SortRoomDesc (higher1v1Rooms);
        //merge into a list
        equRedRooms = MergeThreeList (lowerRedRooms, higherRedRooms, equRedRooms);
        equ1v1Rooms = MergeThreeList (lower1v1Rooms, higher1v1Rooms, equ1v1Rooms);

        List<RoomInfo> result = new List<RoomInfo> ();
        // Takes two co-op rooms, then two versus rooms, and repeats; co-op A, B, C with versus X
        // gives A, B, X, C. The index checks absorb the surplus passes of the loop.
        int count = (equRedRooms.Count > equ1v1Rooms.Count ? equRedRooms.Count : equ1v1Rooms.Count);
        int cnt = 0;
        int cnt2 = 0;

        for (int i = 0; i < count; i++) {
            if ((cnt) < equRedRooms.Count) result.Add (equRedRooms[(cnt)]);
            (cnt)++;
            if ((cnt) < equRedRooms.Count) result.Add (equRedRooms[(cnt)]);
            (cnt)++;
            if ((cnt2) < equ1v1Rooms.Count) result.Add (equ1v1Rooms[(cnt2)]);
            (cnt2)++;
            if ((cnt2) < equ1v1Rooms.Count) result.Add (equ1v1Rooms[(cnt2)]);
            (cnt2)++;
        }
        return result;
    }

    /// <summary>
    /// Bubble sort by MasterLevel, highest first, re-parsing both levels on every comparison; equal
    /// levels keep their order.
    /// </summary>
    private void SortRoomDesc (List<RoomInfo> rooms) {
        RoomInfo temp = null;
        for (int i = 0; i < rooms.Count; i++) {
            for (int j = rooms.Count - 1; j > i; j--) {
                int masterLevel2 = int.Parse (rooms[j - 1].customProperties["MasterLevel"].ToString ());
                int masterLevel = int.Parse (rooms[j].customProperties["MasterLevel"].ToString ());
                if (masterLevel2 < masterLevel) {
                    temp = rooms[j - 1];
                    rooms[j - 1] = rooms[j];
                    rooms[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Same bubble sort as SortRoomDesc, with lowest MasterLevel first.
    /// </summary>
    private void SortRoomAsc (List<RoomInfo> rooms) {
        RoomInfo temp = null;
        for (int i = 0; i < rooms.Count; i++) {
            for (int j = rooms.Count - 1; j > i; j--) {
                int masterLevel2 = int.Parse (rooms[j - 1].customProperties["MasterLevel"].ToString ());
                int masterLevel = int.Parse (rooms[j].customProperties["MasterLevel"].ToString ());
                if (masterLevel2 > masterLevel) {
                    temp = rooms[j - 1];
                    rooms[j - 1] = rooms[j];
                    rooms[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// The first list receives rooms whose host level is above myLevel and the second those below,
    /// whatever the parameter names say; equal levels go to the third.
    /// </summary>
    private void PutInRoomByLevel (List<RoomInfo> higherRooms, List<RoomInfo> lowerRooms, List<RoomInfo> equRooms, RoomInfo room, int masterLevel) {
        if (myLevel < masterLevel) {
            higherRooms.Add (room);
        } else if (myLevel > masterLevel) {
            lowerRooms.Add (room);
        } else {
            equRooms.Add (room);
        }
    }

    /// <summary>
    /// Equal-level rooms come first, then one entry from each of the other two lists in turn until
    /// both are used up.
    /// </summary>
    private List<RoomInfo> MergeThreeList (List<RoomInfo> higherRooms, List<RoomInfo> lowerRooms, List<RoomInfo> equRooms) {
        int count = (higherRooms.Count > lowerRooms.Count ? higherRooms.Count : lowerRooms.Count);
        List<RoomInfo> list = new List<RoomInfo> ();
        list.AddRange (equRooms);
        for (int i = 0; i < count; i++) {
            if (i < higherRooms.Count)
                list.Add (higherRooms[i]);
            if (i < lowerRooms.Count)
                list.Add (lowerRooms[i]);
        }
        return list;
    }
}
