/*
 * Runs the room waiting screen shown after joining a Photon room. On join, InitRoom lays out the
 * team slots, the VS label and the mode text for survival co-op, 1v1 or 2v2, and clears the local
 * ready flag. UpdatePlayers then fills the slots from real players, then virtual players, then
 * blanks; it runs on Messenger events and about every half second while in a room. When the room
 * is full and every real player is ready, the master client starts the game. Buttons toggle ready,
 * leave the room or ask to switch teams.
 */
using UnityEngine;

public class MenuOfPhotonRoomPage : Photon.MonoBehaviour {
    public UIButton startButton;
    public UIButton backButton;
    public SpriteText roomNameText;
    public SpriteText gameTimeLabel;
    public SpriteText gameTimeText;
    public SpriteText gameModeText;
    public SpriteText playerNumText;
    public SpriteText startButtonText;
    public SpriteText vsText;
    public PackedSprite map;

    public UIButton redTeamButton;
    public UIButton blueTeamButton;
    public PackedSprite redTeam;
    public PackedSprite blueTeam;

    /// <summary>
    /// Two display slots per side; the layout code indexes slots 0 and 1 directly.
    /// </summary>
    public PlayerInfoManager[] redPlayers = new PlayerInfoManager[2];

    public PlayerInfoManager[] bluePlayers = new PlayerInfoManager[2];

    /// <summary>
    /// Next free slot per side, reset at the start of each UpdatePlayers pass.
    /// </summary>
    private int redId, blueId;

    public Transform vsTransform;
    /// <summary>
    /// Working copy of the VS label position; its y is overwritten per mode before being applied.
    /// </summary>
    private Vector3 vsPosition;
    /// <summary>
    /// The editor position of the second red slot, used to put it back after survival mode moves
    /// it.
    /// </summary>
    private Vector3 localPosition;

    // Use this for initialization
    void Awake () {
        redTeamButton.AddInputDelegate (ButtonDelegate);
        blueTeamButton.AddInputDelegate (ButtonDelegate);
        startButton.AddInputDelegate (ButtonDelegate);
        backButton.AddInputDelegate (ButtonDelegate);
        Messenger.AddListener ("UpdateVirtualPlayers", UpdatePlayers);
        Messenger.AddListener ("UpdatePhotonPlayers", UpdatePlayers);
        // Captured before any layout change, so the saved positions are the originals from the
        // scene.
        localPosition = redPlayers[1].transform.localPosition;
        vsPosition = vsTransform.localPosition;
    }

    /// <summary>
    /// Re-enabling the component restarts the periodic player polling in Update.
    /// </summary>
    void OnJoinedRoom () {
        InitRoom ();
        this.enabled = true;
    }
    /// <summary>
    /// Disabling stops the polling once there is no room to show.
    /// </summary>
    void OnLeftRoom () {
        this.enabled = false;
        MenuOfFirshPanelControl._instance.BringInPhotonRoomListPanel ();
    }

    /// <summary>
    /// Does nothing to the layout outside a room but still refreshes the slots.
    /// </summary>
    public void InitRoom () {
        this.enabled = true;
        if (PhotonNetwork.room != null) {
            roomNameText.Text = PhotonNetwork.room.name;
            gameTimeText.Text = Utils.TimeStringUseWord (UserProfile.inst.gameInfo.roundTime);
            map.PlayAnim ("map" + UserProfile.inst.gameInfo.terrainId);
            // Survival is co-op, so both players go in red slots with no teams or VS label, and
            // the second red slot is moved to the first blue slot's position.
            if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP) {
                vsText.Hide (true);
                redTeam.Hide (true);
                blueTeam.Hide (true);
                redTeamButton.Hide (true);
                blueTeamButton.Hide (true);
                redPlayers[0].Hide (false);
                redPlayers[1].Hide (false);
                bluePlayers[0].Hide (true);
                bluePlayers[1].Hide (true);
                redPlayers[1].transform.localPosition = bluePlayers[0].transform.localPosition;
                gameModeText.Text = "--SURVIVAL";
                gameTimeLabel.Hide (true);
                gameTimeText.Hide (true);
            } else if (UserProfile.inst.gameInfo.gameMode == GameModes.VER_1v1) {
                vsText.Hide (false);
                redTeam.Hide (false);
                blueTeam.Hide (false);
                redTeamButton.Hide (true);
                blueTeamButton.Hide (true);
                redPlayers[0].Hide (false);
                bluePlayers[0].Hide (false);
                redPlayers[1].Hide (true);
                bluePlayers[1].Hide (true);
                gameModeText.Text = "--PVP";
                redPlayers[1].transform.localPosition = localPosition;
                gameTimeLabel.Hide (false);
                gameTimeText.Hide (false);
                // The VS label sits lower for 2v2 (-95) than for 1v1 (-45) to fit the extra row of
                // slots; survival applies whatever y was set last.
                vsPosition.y = -45f;
            } else if (UserProfile.inst.gameInfo.gameMode == GameModes.VER_2v2) {
                vsText.Hide (false);
                redTeam.Hide (false);
                blueTeam.Hide (false);
                redTeamButton.Hide (false);
                blueTeamButton.Hide (false);
                redPlayers[0].Hide (false);
                bluePlayers[0].Hide (false);
                redPlayers[1].Hide (false);
                bluePlayers[1].Hide (false);
                gameModeText.Text = "--PVP";
                redPlayers[1].transform.localPosition = localPosition;
                gameTimeLabel.Hide (false);
                gameTimeText.Hide (false);
                vsPosition.y = -95f;
            }
            vsTransform.localPosition = vsPosition;
            // Each new room starts unready, matching the START label.
            PhotonNetworkRoomManager.inst.SetIsReady (false);
            startButtonText.Text = "START";
        }
        UpdatePlayers ();
    }

    /// <summary>
    /// Countdown in seconds to the next slot refresh.
    /// </summary>
    float updateInterval = 0.5f;

    /// <summary>
    /// The check comes before the decrement, so the first poll happens about half a second after
    /// entering a room.
    /// </summary>
    void Update () {
        if (PhotonNetwork.room != null) {
            if (updateInterval <= 0) {
                UpdatePlayers ();
                updateInterval = 0.5f;
            }
            updateInterval -= Time.deltaTime;
        }
    }

    void UpdatePlayers () {
        redId = blueId = 0;
        // Nothing is redrawn once the manager marks the room as closed.
        if (PhotonNetwork.room != null && PhotonNetworkRoomManager.inst.roomStatus != RoomStatus.Closed) {
            foreach (var phonePlayer in PhotonNetwork.playerList) {
                if (phonePlayer.customProperties.ContainsKey ("UserInfo")) {
                    // Side comes from the manager's RedSide and BlueSide ID lists; players without
                    // a UserInfo property or on neither list get no slot.
                    if (PhotonNetworkRoomManager.inst.RedSide.Contains (phonePlayer.ID)) {
                        redPlayers[redId].InitPlayerInfo (phonePlayer);
                        redId++;
                    } else if (PhotonNetworkRoomManager.inst.BlueSide.Contains (phonePlayer.ID)) {
                        bluePlayers[blueId].InitPlayerInfo (phonePlayer);
                        blueId++;
                    }
                }
            }
            // Virtual players only fill the slots real players left free, and any beyond the slot
            // count are not shown.
            foreach (var virtualPlayer in PhotonNetworkRoomManager.inst.virtualPlayers) {
                if (virtualPlayer.camp == Camps.Red && redId <= redPlayers.Length - 1) {
                    redPlayers[redId].InitPlayerInfo (virtualPlayer);
                    redId++;
                } else if (virtualPlayer.camp == Camps.Blue && blueId <= bluePlayers.Length - 1) {
                    bluePlayers[blueId].InitPlayerInfo (virtualPlayer);
                    blueId++;
                }

            }
            // Remaining slots are reset to the empty state so that players who left disappear.
            while (redId < redPlayers.Length) {
                redPlayers[redId].InitPlayerInfo ();
                redId++;
            }

            while (blueId < bluePlayers.Length) {
                bluePlayers[blueId].InitPlayerInfo ();
                blueId++;
            }
            // Counts real and virtual players against capacity; 2 real plus 1 virtual in a 4-seat
            // room reads "3/4".
            playerNumText.Text = PhotonNetwork.room.playerCount + PhotonNetworkRoomManager.inst.virtualPlayers.Count + "/" + PhotonNetwork.room.maxPlayers;
            //start
            if (PhotonNetwork.isMasterClient && ((PhotonNetwork.playerList.Length + PhotonNetworkRoomManager.inst.virtualPlayers.Count) == PhotonNetwork.room.maxPlayers)) {
                // Only the master client checks; real plus virtual players must fill the room. A
                // real player whose Scene property lacks "Level2" or whose isReady is missing or
                // false blocks the start. Virtual players are not checked.
                var isAllReady = true;
                foreach (var p in PhotonNetwork.playerList) {
                    if (p.customProperties.ContainsKey ("Scene")) {
                        var scene = p.customProperties["Scene"].ToString ();
                        if (!scene.Contains ("Level2")) {
                            isAllReady = false;
                            break;
                        }
                    }
                    if (p.customProperties.ContainsKey ("isReady")) {
                        // bool.Parse throws if the property is not a "True" or "False" string.
                        if (!bool.Parse (p.customProperties["isReady"].ToString ())) {
                            isAllReady = false;
                            break;
                        }
                    } else {
                        isAllReady = false;
                        break;
                    }
                }
                if (isAllReady) {
                    PhotonNetworkRoomManager.inst.StartGame ();
                }
            }
        }
    }

    void OnDestroy () {
        redTeamButton.RemoveInputDelegate (ButtonDelegate);
        blueTeamButton.RemoveInputDelegate (ButtonDelegate);
        startButton.RemoveInputDelegate (ButtonDelegate);
        backButton.RemoveInputDelegate (ButtonDelegate);
        Messenger.RemoveListener ("UpdateVirtualPlayers", UpdatePlayers);
        Messenger.RemoveListener ("UpdatePhotonPlayers", UpdatePlayers);
    }

    /// <summary>
    /// Dispatches taps by the tapped GameObject's name.
    /// </summary>
    private void ButtonDelegate (ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            switch (ptr.targetObj.name) {
                case "StartButton":
                    // Toggles the local ready flag; the label shows the action now available, so
                    // WAIT means the player is ready.
                    if (PhotonNetworkRoomManager.inst.isReady) {
                        PhotonNetworkRoomManager.inst.SetIsReady (false);
                        startButtonText.Text = "START";
                    } else {
                        PhotonNetworkRoomManager.inst.SetIsReady (true);
                        startButtonText.Text = "WAIT";
                    }
                    break;
                // The room-list panel is brought in even when no room is joined, so the button
                // always returns there.
                case "BackButton":
                    if (PhotonNetwork.room != null) {
                        PhotonNetwork.LeaveRoom ();
                    }
                    MenuOfFirshPanelControl._instance.BringInPhotonRoomListPanel ();
                    break;
                case "BlueButton":
                    // A camp change is requested only when the player is not already on the chosen
                    // side, so tapping one's own team does nothing.
                    if (PhotonNetwork.room != null && UserProfile.inst.myCamp != Camps.Blue) {
                        PhotonNetworkRoomManager.inst.ChangeCamp ();
                    }
                    break;
                case "RedButton":
                    if (PhotonNetwork.room != null && UserProfile.inst.myCamp != Camps.Red) {
                        PhotonNetworkRoomManager.inst.ChangeCamp ();
                    }
                    break;
            }
        }
    }

}
