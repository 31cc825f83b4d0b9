/*
 * Runs the two-player session handshake for Game Center matches and GameKit peer sessions, and
 * keeps the link alive with a heartbeat. A connection callback marks the session connected, stamps
 * connectedTime and calls ExchangeMasterInfo. The peers then agree which side is master, the
 * master aligns network time and pushes its GameInfo, each side picks its camp in SetMyCamp and
 * sends its UserInfo, and two seconds later the Level4 scene loads. Peer messages are delivered by
 * method name to this object's name through GKSessionBinding, so the receiving methods must keep
 * their names. Failure and disconnect callbacks restore the defaults: master role, Red camp,
 * unblocked input and a zero time offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

public class GKSessionController : MonoBehaviour
{
	public GKSessionHelper GKhelper;
	/// <summary>
	/// Set by the connection callbacks and cleared by Disconnect and the disconnect callbacks. The
	/// disconnect handlers return early while it is false, and the heartbeat wrapper sends only
	/// while it is true.
	/// </summary>
	public bool isConnected;

	/// <summary>
	/// Bucket from GetLevelGroup, stored before battle matchmaking and passed to the helper's
	/// filter calls.
	/// </summary>
	public uint levelGroups;

	/// <summary>
	/// Set when the peer's LoadLevelNotification arrives; cleared on disconnect and when the Level2
	/// scene loads.
	/// </summary>
	public bool levelLoaded_Remote;

	/// <summary>
	/// Decides who owns shared state: only the master starts the clock sync and sends GameInfo, and
	/// the master always takes the Red camp. Reset to true when a session ends.
	/// </summary>
	public bool isMasterServer = true;

	/// <summary>
	/// Raised by SetMasterInfo_Remote once the peer's verdict has arrived. SetMyCamp waits for it
	/// and lowers it again, so the next handshake waits afresh.
	/// </summary>
	public bool isMasterServerConfirm;

	public UserInfo remoteUserInfo;

	public UserInfo userInfo;

	/// <summary>
	/// Awake overwrites this and OnDestroy clears it, so the getter's scene search runs only when
	/// no instance has woken yet.
	/// </summary>
	static GKSessionController _instance;
	
	/// <summary>
	/// PlayerDisconnected reads this to decide whether the connecting panel is shown again.
	/// </summary>
	public bool wantToConnect;


    /// <summary>
    /// Realtime at which the current link came up; NetworkTime counts from here.
    /// </summary>
    public static float connectedTime = 0;

	/// <summary>
	/// Finds the controller in the scene lazily if Awake has not run yet. When none exists it logs
	/// and returns null, so callers get null.
	/// </summary>
	public static GKSessionController inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GKSessionController)) as GKSessionController;
				if (_instance == null)
				{
					Debug.Log("Could not locate a GKSessionController object. You have to have exactly one GKSessionController in the scene.");
				}
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	void OnDestroy()
	{
		_instance = null;
	}

	/// <summary>
	/// Seconds since the link was made, plus the offset learned in the clock sync. Example:
	/// connected at 100 s, now 130 s and timeDifference 0.2 gives 30.2.
	/// </summary>
	public static float NetworkTime()
	{
		return  Time.realtimeSinceStartup - connectedTime + timeDifference;
	}

    /// <summary>
    /// Realtime when the master sent its sync probe; half the round trip measured from here is
    /// taken as the one-way delay.
    /// </summary>
    static float adjustmentTime;

    /// <summary>
    /// Offset added to NetworkTime by the side that ran the sync. It is zeroed on disconnect and
    /// when Level2 loads.
    /// </summary>
    public static float timeDifference = 0;

    /// <summary>
    /// Counts ticks in a row that found the last ping unanswered; reaching heartbeatMaxCount drops
    /// the link.
    /// </summary>
    public int heartbeatCount = 0;
    /// <summary>
    /// True when no ping is outstanding. Heartbeat clears it when it sends a ping, and
    /// Heartbeat_Pass sets it again on the echo.
    /// </summary>
    public bool heartbeatPassed = true;
    int heartbeatMaxCount = 2;

    
    /// <summary>
    /// True on the side that received an invite; the handshake makes that side the non-master.
    /// Cleared on disconnect and on every level load.
    /// </summary>
    public bool acceptedInvite = false;



    #region Exchange Info
    /// <summary>
    /// Last handshake step on each side. It snapshots the profile, including the camp SetMyCamp
    /// just chose, and sends it as a string that the peer parses back with the UserInfo string
    /// constructor.
    /// </summary>
    void ExchangeUserInfo()
    {
        Debug.Log("ExchangeUserInfo");
        userInfo = new UserInfo(
        UserProfile.inst.UserId,
        UserProfile.inst.UserAlias,
        UserProfile.inst.CurrentAvatar,
        UserProfile.inst.CurrentFighter,
        UserProfile.inst.CurrentMissile,
        UserProfile.inst.CurrentCannon,
        UserProfile.inst.Level,
        UserProfile.inst.VSRating,
		UserProfile.inst.myCamp,
		PersonType.realyPerson
        );
        GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, "ExchangeUserInfo_Remoet", userInfo.ToString());
    }

    /// <summary>
    /// Parsing and showing the peer's UserInfo leads straight into the level load.
    /// </summary>
    void ExchangeUserInfo_Remoet(string param)
    {
        remoteUserInfo = new UserInfo(param);
        DisplayRemoteUserInfo();
    }

    /// <summary>
    /// Starts the heartbeat (first tick after 5 s, then every 5 s) and takes a provisional role
    /// from acceptedInvite. It then sends acceptedInvite and this device's peer id joined by a
    /// comma, which the peer splits in ExchangeMasterInfo_Remote.
    /// </summary>
    void ExchangeMasterInfo()
    {
        Debug.Log("ExchangeMasterInfo");
        StartCheck(5, 5);
		if(acceptedInvite)
		{
			isMasterServer = false;
		}
		else
		{
			isMasterServer = true;
		}
		GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, "ExchangeMasterInfo_Remote", acceptedInvite + "," + GetPeerId());
    }
    void ExchangeMasterInfo_Remote(string param)
    {
        Debug.Log("ExchangeMasterInfo_Remote : " + param);
        string[] param_ = param.Split(',');
        bool acceptedInvite_Remote = bool.Parse(param_[0]);
        string peerId_Remote = param_[1];

        string peerId = GetPeerId();

        Debug.Log("peerId_Remote : " + peerId_Remote + "   peerId : " + peerId);
        Debug.Log("acceptedInvite :" + acceptedInvite);

        // A remote invite wins first, then a local invite. Only when neither side accepted an
        // invite do the peer id hash codes decide, and the larger hash becomes master. Both sides
        // run this with swapped inputs, so their verdicts are opposite unless the hashes are
        // equal.
        if (acceptedInvite_Remote)
        {
            isMasterServer = true;
        }
        else if (acceptedInvite)
        {
            isMasterServer = false;
        }
        else
        {
            Debug.Log("peerId.GetHashCode () > peerId_Remote.GetHashCode () :" + (peerId.GetHashCode() > peerId_Remote.GetHashCode()));
            if (peerId.GetHashCode() > peerId_Remote.GetHashCode())
            {
                isMasterServer = true;
            }
            else
            {
                isMasterServer = false;
            }
        }

        // The verdict is also sent to the peer, negated, as the peer's role.
        SetMasterInfo(isMasterServer);
    }

	/// <summary>
	/// Stores the local role and tells the peer to take the opposite one.
	/// </summary>
	void SetMasterInfo(bool isMaster)
	{
        Debug.Log("SetMasterInfo :" + isMaster);
        isMasterServer = isMaster;
        GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, "SetMasterInfo_Remote", (!isMasterServer).ToString());
	}

    /// <summary>
    /// Adopts the role the peer assigned, overwriting the one computed locally. It then marks the
    /// role confirmed so SetMyCamp can go on, and moves to the game info step.
    /// </summary>
    void SetMasterInfo_Remote(string param)
    {
        Debug.LogError("SetMasterInfo_Remote : "+param);
        isMasterServer = bool.Parse(param);
        Debug.Log("isMasterServer : "+ isMasterServer);
        isMasterServerConfirm = true;
		ExchangeGameInfo();
    }

    /// <summary>
    /// Only the master acts here. It starts the clock sync, sends its GameInfo and applies the same
    /// string locally, so both sides build GameInfo from identical text and each starts SetMyCamp.
    /// </summary>
    void ExchangeGameInfo()
    {
        Debug.Log("ExchangeGameInfo");
        if (isMasterServer)
        {
            AdjustmentNetworkTime();
            GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, "ExchangeGameInfo_Remote", UserProfile.inst.gameInfo.ToString());
            ExchangeGameInfo_Remote(UserProfile.inst.gameInfo.ToString());
        }
    }

    /// <summary>
    /// Replaces the local GameInfo with the parsed one; SetMyCamp then waits until the role is
    /// confirmed before it picks a camp.
    /// </summary>
    void ExchangeGameInfo_Remote(string param)
    {
        Debug.Log("ExchangeGameInfo_Remote :" + param);
        UserProfile.inst.gameInfo = new GameInfo(param);

		StartCoroutine(SetMyCamp());
    }

    /// <summary>
    /// Clock sync probe: records the send time and sends the master's NetworkTime as
    /// invariant-culture text, so the decimal separator parses the same in every locale. Raw
    /// messages are addressed to the name "GKSessionController", not to this object's name.
    /// </summary>
    void AdjustmentNetworkTime()
    {
        adjustmentTime = Time.realtimeSinceStartup;
        string time = NetworkTime().ToString(CultureInfo.InvariantCulture);
        GKSessionBinding.SendRawMessageToAllPeersReliably("GKSessionController", "AdjustmentNetworkTime_Remote", time);
    }

    /// <summary>
    /// Runs on the receiving peer. It replies with its own NetworkTime minus the master's stamp,
    /// which is the clock offset plus the one-way delay. Being static, it reads only static state.
    /// </summary>
    public static void AdjustmentNetworkTime_Remote(byte[] bytes)
    {
        string timeStr = System.Text.Encoding.UTF8.GetString(bytes);
        float time_origin = float.Parse(timeStr, CultureInfo.InvariantCulture);
        string timeDifference_ = (NetworkTime() - time_origin).ToString(CultureInfo.InvariantCulture);
        GKSessionBinding.SendRawMessageToAllPeersReliably("GKSessionController", "AdjustmentNetworkTime_Local", timeDifference_);
    }

    /// <summary>
    /// Subtracts half the measured round trip from the returned difference. Example: the master
    /// sends 10.0, the peer reads 10.3 and returns 0.3, and the reply lands 0.2 s after sending.
    /// The delay is then 0.1, so timeDifference becomes 0.2, which moves this side's NetworkTime
    /// onto the peer's clock.
    /// </summary>
    public static void AdjustmentNetworkTime_Local(byte[] bytes)
    {
        float delayTime = (Time.realtimeSinceStartup - adjustmentTime) / 2;
        string timeStr = System.Text.Encoding.UTF8.GetString(bytes);

        timeDifference = float.Parse(timeStr, CultureInfo.InvariantCulture);
        timeDifference -= delayTime;
    }


    /// <summary>
    /// Locks input and shows the opponent panel, then loads the Level4 scene for this device
    /// generation through LoadLevel, which waits two seconds first.
    /// </summary>
    void DisplayRemoteUserInfo()
    {
        Debug.Log("DisplayRemoteUserInfo");
        UIManager.instance.LockInput();
        Messenger<UserInfo>.Broadcast("InitPlayerInfoPage_UserInfo", remoteUserInfo);
        MenuOfSecondPanelControl._instance.BringInGameCenterPlayerInfoShowPanel();

        StartCoroutine(LoadLevel("Level4" + AppController.inst.deviceGen));
    }
    #endregion





   
    #region Check connection

    #region Check
    /// <summary>
    /// The single-argument form repeats every 10 s after the first delay.
    /// </summary>
    public void StartCheck(float time)
    {
        StartCheck(time, 10);
    }

    /// <summary>
    /// Cancelling first keeps a single Heartbeat schedule running; both times are in seconds.
    /// </summary>
    public void StartCheck(float time, float repeatTime)
    {
        CancelCheck();
        Debug.Log("startCheck");
        heartbeatPassed = true;
        InvokeRepeating("Heartbeat", time, repeatTime);
    }

    public void CancelCheck()
    {
        Debug.Log("CancelCheck");
        heartbeatPassed = true;
        heartbeatCount = 0;
        CancelInvoke("Heartbeat");
    }

    /// <summary>
    /// A tick that finds the last ping unanswered counts a miss and sends nothing; the next tick
    /// pings again. With StartCheck(5, 5) and no replies: ping at 5 s, first miss at 10 s, ping at
    /// 15 s, second miss at 20 s, which reaches heartbeatMaxCount 2 and disconnects.
    /// </summary>
    void Heartbeat()
    {
        if (!heartbeatPassed)
        {
            heartbeatCount++;
            heartbeatPassed = true;
            if (heartbeatCount >= heartbeatMaxCount)
            {
                Disconnect();

                // Stops further ticks and resets the counters for the next session.
                CancelCheck();
            }
        }
        else
        {
            heartbeatPassed = false;
            // Sent through the wrapper, which drops the ping while not connected; the timestamp is
            // only echoed back and never read.
            SendMessageToAllPeersReliably("Heartbeat_Remote", Time.realtimeSinceStartup.ToString());
        }
    }

    /// <summary>
    /// Peer side: echoes the ping back unchanged as Heartbeat_Pass.
    /// </summary>
    [RPC]
    public void Heartbeat_Remote(string param)
    {
        SendMessageToAllPeersReliably("Heartbeat_Pass", param);
    }

    /// <summary>
    /// Any echo clears the miss count, so the link drops only after heartbeatMaxCount misses in a
    /// row.
    /// </summary>
    [RPC]
    public void Heartbeat_Pass(string param)
    {
        heartbeatCount = 0;
        heartbeatPassed = true;
    }
    #endregion

    #endregion
    


	/// <summary>
	/// Cancelling the heartbeat before the scene change means no tick can count misses and
	/// disconnect while the level loads.
	/// </summary>
	IEnumerator LoadLevel(string levelName)
	{
        yield return new WaitForSeconds(2);

        CancelCheck();

        Utils.LoadLevel(levelName);
	}

    /// <summary>
    /// Records that the peer sent its load notification through SendLoadLevelNotification.
    /// </summary>
    private void LoadLevelNotification(string param)
    {
        Debug.Log("Remote Level Loaded");
        levelLoaded_Remote = true;
    }

    
    #region GameKit

    /// <summary>
    /// Restores the pre-match defaults so a later attempt starts as master on the Red camp.
    /// </summary>
    private void MatchmakerCancelled()
    {
        Debug.Log(gameObject.name + " MatchmakerCancelled ");
        isMasterServer = true;
        acceptedInvite = false;
        timeDifference = 0;
        UserProfile.inst.myCamp = Camps.Red;
        UIManager.instance.blockInput = false;
    }

    /// <summary>
    /// Same reset as a cancelled matchmaker.
    /// </summary>
    private void MatchmakerFailedEvent(string error)
    {
        Debug.Log(gameObject.name + " MatchmakerFailedEvent : " + error);
        isMasterServer = true;
        acceptedInvite = false;
        timeDifference = 0;
        UserProfile.inst.myCamp = Camps.Red;
        UIManager.instance.blockInput = false;
    }

    /// <summary>
    /// Accepts the match only while the Level2 scene (with the deviceGen suffix) is loaded or set
    /// in LevelData; anywhere else it disconnects at once.
    /// </summary>
    private void MatchmakerFoundMatch(int expectedPlayerCount)
    {
        Debug.Log("MatchmakerFoundMatch : " + expectedPlayerCount + "   " + Time.realtimeSinceStartup);

        if (Application.loadedLevelName == "Level2" + AppController.inst.deviceGen || LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            UIManager.instance.blockInput = false;


            isConnected = true;
            connectedTime = Time.realtimeSinceStartup;
            ExchangeMasterInfo();


            Messenger<string, bool>.Broadcast("InitConnectingPage", "CONNECTING...", true);
            MenuOfFirshPanelControl._instance.BringInGameCenterConnectingPanel();
        }
        else
        {
            Disconnect();
        }
    }
    #region GameCenter
    /// <summary>
    /// Unlike MatchmakerFoundMatch, this starts the handshake whatever scene is loaded; only the
    /// connecting panel depends on Level2.
    /// </summary>
    private void PlayerConnected(string playerId)
    {
        Messenger<bool>.Broadcast("InitAutoMatchPage", true);
        Messenger<string, bool>.Broadcast("InitConnectingPage", "CONNECTING...", true);


        if (Application.loadedLevelName == "Level2" + AppController.inst.deviceGen || LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            MenuOfFirshPanelControl._instance.BringInGameCenterConnectingPanel();
        }


        UIManager.instance.blockInput = false;
        Debug.Log("playerConnected : " + playerId);
        isConnected = true;
        connectedTime = Time.realtimeSinceStartup;
        ExchangeMasterInfo();


    }

    private void PlayerConnectionFailed(string error)
    {
        Debug.Log("playerConnectionFailed: " + error);

        UIManager.instance.blockInput = false;

        if (Application.loadedLevelName == "Level2" + AppController.inst.deviceGen || LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            Messenger<bool>.Broadcast("InitAutoMatchPage", false);
        }
    }

    /// <summary>
    /// Marks this side as the invitee before the connection completes, so ExchangeMasterInfo keeps
    /// it non-master. In co-op both players are Red; otherwise the invitee is Blue.
    /// </summary>
    private void InviteRequestWasReceived()
    {
        Debug.Log("inviteRequestWasReceived : " + Time.realtimeSinceStartup);

        isMasterServer = false;
        acceptedInvite = true;
        if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP)
        {
            UserProfile.inst.myCamp = Camps.Red;
        }
        else
        {
            UserProfile.inst.myCamp = Camps.Blue;
        }
    }
    #endregion
    #region GameKit

    /// <summary>
    /// The isConnected guard makes repeated disconnect callbacks do nothing. It resets role, invite
    /// flag, time offset and the remote load flag; the camp is reset only when LevelData.level is
    /// Level2.
    /// </summary>
    private void PlayerDisconnected(string playerId)
    {
        if (!isConnected) return;

        CancelCheck();

        timeDifference = 0;

        isConnected = false;

        isMasterServer = true;
		acceptedInvite = false;

        if (LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            UserProfile.inst.myCamp = Camps.Red;
        }

        levelLoaded_Remote = false;




        UIManager.instance.blockInput = false;

        if (Application.loadedLevelName == "Level2" + AppController.inst.deviceGen || LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            Messenger<string, bool>.Broadcast("InitConnectingPage", "CONNECTION FAILED", false);

            // The connecting panel comes back only when wantToConnect is set.
            if (wantToConnect)
            {
                MenuOfFirshPanelControl._instance.BringInGameCenterConnectingPanel();
            }
        }
    }
    #endregion
    private void FriendRequestControllerFinished()
    {
        Debug.Log("friendRequestControllerFinished");
    }

    #region GameCenter

    public void PlayerBeganSpeaking(string playerId)
    {
        Debug.Log("playerBeganSpeaking: " + playerId);
    }


    public void PlayerStoppedSpeaking(string playerId)
    {
        Debug.Log("playerStoppedSpeaking: " + playerId);
    }
    #endregion

    #region GameCenter
    /*
	 * Called when a match could not be found
	 */
    public void FindMatchFailed(string error)
    {
        Debug.Log("findMatchFailed: " + error);

        // Role, camp and input are reset only on Level2; elsewhere the failure is just logged.
        if (Application.loadedLevelName == "Level2" + AppController.inst.deviceGen || LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            Messenger<bool>.Broadcast("InitAutoMatchPage", false);

            isMasterServer = true;
            UserProfile.inst.myCamp = Camps.Red;
            UIManager.instance.blockInput = false;
        }
    }
    #endregion
    #region GameCenter
    /*
	 * Called when matchmaking finished
	 */
    public void FindMatchFinished(int count)
    {
        Debug.Log ("findMatchFinished with expected count: " + count);
    }
    #endregion

    #region GameCenter
    /*
	 * Called when a request to add players to a match has failed
	 */
    public void AddPlayersToMatchFailed(string error)
    {
        Debug.Log ("addPlayersToMatchFailed: " + error);
    }
    #endregion

    #region GameCenter 
    /**
	 * Retrieved callbacks from matchmaking after the activity was created. NOT for quick match/invite take matches.
	 */
    public void FindActivityFailed(string error)
    {
        Debug.Log ("findActivityFailed: " + error);
    }


    public void FindActivityFinished(int count)
    {
        Debug.Log ("findActivityFinished with count: " + count);
    }
    #endregion

    #region GameCenter
    /**
	 * Retrieved callbacks from matchmaking after the group activity was created.
	 */
    public void FindActivityForGroupFailed(string error)
    {
        Debug.Log ("findActivityForGroupFailed: " + error);
    }


    public void FindActivityForGroupFinished(int count)
    {
        Debug.Log ("findActivityForGroupFinished with count: " + count);
    }
    #endregion

    #region GameCenter
    /**
	 * Called with the requested scores when retrieveMatchesBestScores is called
	 */
    public void RetrieveMatchesBestScoresFailed(string error)
    {
        Debug.Log ("retrieveMatchesBestScoresFailed: " + error);
    }
    #endregion

    #region GameCenter
    /// <summary>
    /// Only logs each returned score.
    /// </summary>
    public void RetrieveMatchesBestScoresFinished(List<GameCenterScore> scores)
    {
        foreach (var score in scores)
        {
            Debug.Log(score);
        }
    }
    #endregion

    #endregion

    #region GameKit
    #region Delegates

    /// <summary>
    /// Hides the activity indicator; no session state changes.
    /// </summary>
    private void AcceptConnectionWithPeerFailed(string peerId)
    {
        EtceteraPlatformBinding.HideActivityView();
    }

    private void PeerBecameAvailable(string peerId)
    {

    }



    private void PeerBecameUnavailable(string peerId)
    {

    }

    /// <summary>
    /// Turns off automatic peer connection, then picks a role from the helper's session mode: in
    /// Peer mode the larger peer id hash is master, Server is master and Client is not.
    /// ExchangeMasterInfo then sets the role again from acceptedInvite before the peers negotiate.
    /// </summary>
    private void PeerConnected(string peerId)
    {
        GameKitBinding.setAutoConnectPeers(false);

        isConnected = true;
        connectedTime = Time.realtimeSinceStartup;
        EtceteraPlatformBinding.HideActivityView();

        if (GKhelper.GetSessionMode() == GameKitSessionMode.Peer)
        {
            if (GameKitBinding.getPeerId().GetHashCode() > peerId.GetHashCode())
            {
                isMasterServer = true;
            }
            else
            {
                isMasterServer = false;
            }
        }
        else if (GKhelper.GetSessionMode() == GameKitSessionMode.Server)
        {
            isMasterServer = true;
        }
        else if (GKhelper.GetSessionMode() == GameKitSessionMode.Client)
        {
            isMasterServer = false;
        }

        ExchangeMasterInfo();
    }

    /// <summary>
    /// GameKit counterpart of PlayerDisconnected. It leaves acceptedInvite unchanged and also hides
    /// the activity view.
    /// </summary>
    private void PeerDisconnected(string peerId)
    {
        if (!isConnected) return;

        CancelCheck();

        timeDifference = 0;

        isConnected = false;

        isMasterServer = true;


        if (LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            UserProfile.inst.myCamp = Camps.Red;
        }


        levelLoaded_Remote = false;


        EtceteraPlatformBinding.HideActivityView();

        UIManager.instance.blockInput = false;
    }

    /// <summary>
    /// Peer of the most recent connection request; a later request overwrites it before the alert
    /// is answered.
    /// </summary>
    private string acceptPeerId;

    private void ReceivedConnectionRequestFromPeer(string peerId)
    {
        acceptPeerId = peerId;
        EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButtons("Message", GKhelper.DisplayPeerName(peerId) + " want to connect to you!", "Accept", "Cancel");
    }


    /// <summary>
    /// Matches the button captions passed in ReceivedConnectionRequestFromPeer. Cancel ignores the
    /// request, and any other text does nothing.
    /// </summary>
    private void AlertButtonClicked(string text)
    {
        switch (text)
        {
            case "Accept":
                GKhelper.AcceptConnectionFromPeer(acceptPeerId);
                break;
            case "Cancel":
                break;
        }
    }

    private void PeerPickerCancelled()
    {
        EtceteraPlatformBinding.HideActivityView();

        UIManager.instance.blockInput = false;
    }
    #endregion
    #endregion

    #region Controller
    Vector2 vector2 = new Vector2(500, 500);


    /// <summary>
    /// Each entry point below resets to master on Red, writes the GameInfo the master later sends,
    /// and then opens matchmaking or the picker. Random.Range with int bounds returns 1 to 6, and
    /// that value is used for both room ids.
    /// </summary>
    public void AutoMatchForBattle_GameCenter()
    {
        string roomId = UnityEngine.Random.Range(1, 7).ToString();

        ResetMyCamp();

        levelGroups = GetLevelGroup();
        UserProfile.inst.gameInfo = new GameInfo(GameModes.VER_1v1, NetModes.GAMECENTER, roomId, roomId, HIDList._150, false);
        GKhelper.FindMatchWithFilters_Battle(levelGroups);
    }

    public void AutoMatchForCoop_GameCenter()
    {
        UIManager.instance.blockInput = true;

        string roomId = UnityEngine.Random.Range(1, 7).ToString();

        ResetMyCamp();
        UserProfile.inst.gameInfo = new GameInfo(GameModes.SUR_COOP, NetModes.GAMECENTER, roomId, roomId, HIDList.II, false);
        GKhelper.FindMatchWithFilters_Coop();
    }

    public void InviteFriendsForBattle_GameCenter()
    {
        UIManager.instance.blockInput = true;
        string roomId = UnityEngine.Random.Range(1, 7).ToString();

        ResetMyCamp();
        levelGroups = GetLevelGroup();
        UserProfile.inst.gameInfo = new GameInfo(GameModes.VER_1v1, NetModes.GAMECENTER, roomId, roomId, HIDList._180, false);
        GKhelper.ShowMatchWithFilters_Battle(levelGroups);
    }


    public void InviteFriendsForCoop_GameCenter()
    {
        UIManager.instance.blockInput = true;
        string roomId = UnityEngine.Random.Range(1, 7).ToString();

        ResetMyCamp();
        UserProfile.inst.gameInfo = new GameInfo(GameModes.SUR_COOP, NetModes.GAMECENTER, roomId, roomId, HIDList.II, false);
        GKhelper.ShowMatchWithFilters_Coop();
    }



    public void Battle_GameKit()
    {
        UIManager.instance.blockInput = true;


        string roomId = UnityEngine.Random.Range(1, 7).ToString();

        ResetMyCamp();

        UserProfile.inst.gameInfo = new GameInfo(GameModes.VER_1v1, NetModes.BLUETOOTH, roomId, roomId, HIDList._150, false);
        GKhelper.ShowPeerPicker();
    }

    public void Coop_GameKit()
    {
        UIManager.instance.blockInput = true;


        string roomId = UnityEngine.Random.Range(1, 7).ToString();

        ResetMyCamp();
        UserProfile.inst.gameInfo = new GameInfo(GameModes.SUR_COOP, NetModes.BLUETOOTH, roomId, roomId, HIDList.II, false);
        GKhelper.ShowPeerPicker();
    }

    /// <summary>
    /// Default role before matchmaking; the handshake may change both values later.
    /// </summary>
    void ResetMyCamp()
    {
        isMasterServer = true;
        UserProfile.inst.myCamp = Camps.Red;
    }

    /// <summary>
    /// Tells the peer to run LoadLevelNotification. It calls the binding directly, bypassing the
    /// isConnected check in the wrapper.
    /// </summary>
    public void SendLoadLevelNotification()
    {
        GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, "LoadLevelNotification", string.Empty);
    }

    /// <summary>
    /// Buckets the profile level in bands of eight: 1–8 gives 1, 9–16 gives 2, 17–24 gives 3 and 25
    /// and up gives 4; zero or a negative level stays 0. Example: level 12 gives 2.
    /// </summary>
    public uint GetLevelGroup()
    {
        int level = UserProfile.inst.Level;
        uint levelGroup = 0;

        if (level >= 1 && level <= 8)
        {
            levelGroup = 1;
        }
        else if (level >= 9 && level <= 16)
        {
            levelGroup = 2;
        }
        else if (level >= 17 && level <= 24)
        {
            levelGroup = 3;
        }
        else if (level >= 25)
        {
            levelGroup = 4;
        }

        return levelGroup;
    }
    #endregion

    /// <summary>
    /// Ends the binding session and clears the connection state. Unlike the disconnect callbacks,
    /// it leaves isMasterServer and the camp unchanged and does not cancel the heartbeat itself.
    /// </summary>
    public void Disconnect()
    {
        Debug.Log("Manual Disconnect");

        Messenger<string, bool>.Broadcast("InitConnectingPage", "CONNECTION FAILED", false);

        GKSessionBinding.Disconnect();

        timeDifference = 0;

        isConnected = false;


        acceptedInvite = false;
        levelLoaded_Remote = false;
        UIManager.instance.blockInput = false;
    }

    /// <summary>
    /// Every scene load drops the invite flag; loading Level2 also clears the remote load flag and
    /// the time offset. heartbeatMaxCount is set to 2 in both branches.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        acceptedInvite = false;
        if (Application.loadedLevelName == "Level2" + AppController.inst.deviceGen || LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            levelLoaded_Remote = false;

            heartbeatMaxCount = 2;

            timeDifference = 0;
        }
        else
        {
            heartbeatMaxCount = 2;
        }
    }

    /// <summary>
    /// Drops the message silently while not connected.
    /// </summary>
    public void SendMessageToAllPeersReliably(string methodName, string param)
    {
        if (isConnected)
        {
            GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, methodName, param);
        }
    }
    /// <summary>
    /// Ends the session on quit only if one is open.
    /// </summary>
    void OnApplicationQuit()
    {
        if (isConnected)
        {
            Disconnect();
        }
    }

    /// <summary>
    /// Uses the GameKit peer id while a GameKit session is connected, otherwise the Game Center
    /// player identifier; ExchangeMasterInfo compares hashes of these ids.
    /// </summary>
    string GetPeerId()
    {
        string peerId = string.Empty;

        if (GameKitManager.isConnected ())
        {
            peerId = GameKitBinding.getPeerId();
        }
        else
        {
            peerId = GameCenterBinding.playerIdentifier();
        }

        return peerId;
    }

	/// <summary>
	/// Polls once per frame until SetMasterInfo_Remote has confirmed the role, then consumes the
	/// flag. The master is Red, both sides are Red in co-op, and otherwise the non-master is Blue.
	/// It then sends this side's UserInfo.
	/// </summary>
	IEnumerator SetMyCamp()
	{
        while(!isMasterServerConfirm)
        {
            yield return null;
        }

        isMasterServerConfirm = false;

		Debug.Log("SetMyCamp :" + isMasterServer);
		if (isMasterServer)
		{
			UserProfile.inst.myCamp = Camps.Red;
		}
		else if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP)
		{
			UserProfile.inst.myCamp = Camps.Red;
		}
		else
		{
			UserProfile.inst.myCamp = Camps.Blue;
		}

		ExchangeUserInfo();
	}
}
