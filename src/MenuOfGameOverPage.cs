/*
 * Handles the post-match choice between returning to the menu and a rematch. Local and internet
 * modes reload at once. Bluetooth and Game Center sessions instead run a handshake over
 * GKSessionBinding: each step sends a message naming a _Remote method to all peers and shows a
 * popup, while agreePlayAgain records whether this side still wants the rematch. The Cancel and
 * Agree steps can also be triggered through Messenger events. Every exit ends in LoadLevel, which
 * refuses to start a second load.
 */
using UnityEngine;

public class MenuOfGameOverPage : MonoBehaviour {

    public UIButton menuButton;
    public UIButton playAgainButton;

    /// <summary>
    /// True from this side's PlayAgain until it cancels, receives a cancel or loads a level. It is
    /// checked when peer messages arrive.
    /// </summary>
    public bool agreePlayAgain = false;

	void Start () {
        menuButton.AddInputDelegate(ButtonDelegate);
        playAgainButton.AddInputDelegate(ButtonDelegate);
        GameKitManager.peerDisconnected += PlayerDisconnected;
        GameCenterMultiplayerManager.playerDisconnected += PlayerDisconnected;
        Messenger.AddListener("CancelWaiting", CancelWaiting);
        Messenger.AddListener("CancelPlayAgain", CancelPlayAgain);
        Messenger.AddListener("AgreePlayAgain", AgreePlayAgain);
	}

    void OnDestroy() {
        menuButton.RemoveInputDelegate(ButtonDelegate);
        playAgainButton.RemoveInputDelegate(ButtonDelegate);
        GameKitManager.peerDisconnected -= PlayerDisconnected;
        GameCenterMultiplayerManager.playerDisconnected -= PlayerDisconnected;
        Messenger.RemoveListener("CancelWaiting", CancelWaiting);
        Messenger.RemoveListener("CancelPlayAgain", CancelPlayAgain);
        Messenger.RemoveListener("AgreePlayAgain", AgreePlayAgain);
    }

    private void ButtonDelegate(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name)) {
                return;
            }
            switch (ptr.targetObj.name) {
                case "MenuButton":
                    // Turns off reconnect intent and closes whichever sessions are open, then
                    // loads Level2 with isPlayAgain cleared.
                    PhotonNetworkRoomManager.inst.wantToConnect = false;
                    if (PhotonNetwork.connected) {
                        PhotonNetwork.Disconnect();
                    }
                    if (GKSessionController.inst.isConnected) {
                        GKSessionController.inst.Disconnect();
                    }
                    LevelData.isPlayAgain = false;
                    LoadLevel("Level2");
                    break;
                case "PlayAgainButton":
                    // Peer session modes (Bluetooth, Game Center) need a live GK session to
                    // negotiate a rematch. Other modes skip the handshake and reload directly.
                    if (UserProfile.inst.gameInfo.netMode == NetModes.BLUETOOTH || UserProfile.inst.gameInfo.netMode == NetModes.GAMECENTER) {
                        if (GKSessionController.inst.isConnected) {
                            PlayAgain();
                        } else {
                            // With the session gone, a Disconnected popup with no user name
                            // replaces the handshake.
                            MenuOfPopupPage.inst.BringIn(this.gameObject);
                            MenuOfPopupPage.inst.userName = string.Empty;
                            MenuOfPopupPage.inst.Pop = Popups.Disconnected;
                        }
                    } else {
                        LevelData.isPlayAgain = true;
                        if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_SINGLE) {
                            // Random.Range with int bounds excludes the upper one, so the map is
                            // "1" to "5". A fresh local SUR_SINGLE GameInfo on the red camp is
                            // built before loading Level4.
                            string mapData = UnityEngine.Random.Range(1, 6).ToString();
                            UserProfile.inst.myCamp = Camps.Red;
                            UserProfile.inst.gameInfo = new GameInfo(GameModes.SUR_SINGLE, NetModes.LOCAL, mapData, mapData, 0, false);
                            LoadLevel("Level4");
                        } else {
                            LoadLevel("Level2");
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Starts the handshake: marks this side as agreeing, sends PlayAgain_Remote with the local
    /// alias and shows a Waiting popup.
    /// </summary>
    public void PlayAgain() {
        agreePlayAgain = true;
        GKSessionBinding.SendMessageToAllPeersReliably(this.gameObject.name, "PlayAgain_Remote", UserProfile.inst.UserAlias);
        MenuOfPopupPage.inst.BringIn(this.gameObject);
        MenuOfPopupPage.inst.Pop = Popups.Waiting;
    }

    /// <summary>
    /// If this side has already asked too, both want a rematch and it goes straight to agreement.
    /// Otherwise the popup asks the user, naming the requester.
    /// </summary>
    public void PlayAgain_Remote(string userName) {
        if (agreePlayAgain) {
            AgreePlayAgain();
        } else {
            MenuOfPopupPage.inst.BringIn(this.gameObject);
            MenuOfPopupPage.inst.userName = userName;
            MenuOfPopupPage.inst.Pop = Popups.PlayAgain;
        }
    }

    /// <summary>
    /// Withdraws this side's request. The peer gets a CancelWaiting popup but keeps its own
    /// agreePlayAgain value.
    /// </summary>
    public void CancelWaiting() {
        agreePlayAgain = false;
        GKSessionBinding.SendMessageToAllPeersReliably(this.gameObject.name, "CancelWaiting_Remote", UserProfile.inst.UserAlias);
    }

    public void CancelWaiting_Remote(string userName) {
        MenuOfPopupPage.inst.BringIn(this.gameObject);
        MenuOfPopupPage.inst.userName = userName;
        MenuOfPopupPage.inst.Pop = Popups.CancelWaiting;
    }

    public void CancelPlayAgain() {
        agreePlayAgain = false;
        GKSessionBinding.SendMessageToAllPeersReliably(this.gameObject.name, "CancelPlayAgain_Remote", UserProfile.inst.UserAlias);
    }

    /// <summary>
    /// Clears the flag so that a later AgreePlayAgain_Remote here replies with a cancel instead of
    /// loading.
    /// </summary>
    public void CancelPlayAgain_Remote(string userName) {
        agreePlayAgain = false;
        MenuOfPopupPage.inst.BringIn(this.gameObject);
        MenuOfPopupPage.inst.userName = userName;
        MenuOfPopupPage.inst.Pop = Popups.CancelPlayAgain;
    }

    /// <summary>
    /// Sends agreement and shows a popup without a cancel option. It does not set agreePlayAgain
    /// itself, so the final load rests on the flag the requesting side holds.
    /// </summary>
    public void AgreePlayAgain() {
        GKSessionBinding.SendMessageToAllPeersReliably(this.gameObject.name, "AgreePlayAgain_Remote", UserProfile.inst.UserAlias);
        MenuOfPopupPage.inst.BringIn(this.gameObject);
        MenuOfPopupPage.inst.Pop = Popups.WaitingNoCancel;
    }

    /// <summary>
    /// Usually received by the side that asked first. If it still wants the rematch, it tells every
    /// peer to load Level4 and loads it too. If it withdrew in the meantime, it sends
    /// CancelPlayAgain_Remote back.
    /// </summary>
    public void AgreePlayAgain_Remote(string userName) {
        if (agreePlayAgain) {
            GKSessionBinding.SendMessageToAllPeersReliably(this.gameObject.name, "LoadLevel", "Level4");
            LoadLevel("Level4");
        } else {
            GKSessionBinding.SendMessageToAllPeersReliably(this.gameObject.name, "CancelPlayAgain_Remote", UserProfile.inst.UserAlias);
        }
    }

    /// <summary>
    /// The scene actually loaded is always Level3 plus the device suffix, while the requested name
    /// plus that suffix goes to LevelData.level. A load already in progress makes this a no-op.
    /// Pausing Photon's message queue stops network messages from being dispatched during the scene
    /// change, and both the rematch flag and the remote-loaded flag are reset.
    /// </summary>
    public void LoadLevel(string levelData) {
        if (Application.isLoadingLevel) {
            return;
        }
        MonoSingleton<MusicManager>.inst.StopMusic();
        PhotonNetwork.isMessageQueueRunning = false;
        GKSessionController.inst.levelLoaded_Remote = false;
        agreePlayAgain = false;
        levelData = levelData + AppController.inst.deviceGen;
        LevelData.level = levelData;
        Application.LoadLevel("Level3" + AppController.inst.deviceGen);
    }

    private void PlayerDisconnected(string playerId) {
    }
}
