/*
 * Runs one match of an aerial combat scene. It resets state, starts the round clock, spawns the
 * local fighter, AI waves and virtual players, keeps camp lists and per-player results, and ends
 * the game. StartGame runs once from Start: Reset clears everything, CountTime shares a start
 * time, then NextWave (survival modes only) and InitPlayer create the fighters. Every spawn is
 * mirrored to the other peers as a DataTransmission string RPC, sent over Photon or a GameKit
 * session according to netMode; the *_Remote handlers rebuild the objects locally. Destruction
 * events from Messenger feed the camp lists, the wave counters and Statistics, whose results
 * UpdateScore turns into kill and death totals. Wave AI and the shared start time come only from
 * the peer for which IsMasterServer is true, and GameOver runs its body once per match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonParse;
using System;
using System.Linq;
using System.Globalization;
using P31;

/// <summary>
/// The PhotonView on this object carries every RPC sent by SendMessageToAllPeersReliably,
/// SendMessageToPeers and KickOutVirtualPlayerInGame.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class GameManager : Photon.MonoBehaviour {
    #region 基础数据
    /// <summary>
    /// Seventeen spawn points, all at height 2000: the centre, eight points at 3500 along the axes
    /// and diagonals, and eight outer points at 3500/7000 offsets. Index 0, the centre, is the
    /// fallback of every selector below when no candidate qualifies.
    /// </summary>
    [HideInInspector]
    public Vector3[] birthPoints = new Vector3[]{
        new Vector3(0,2000,0), 
       
        new Vector3(0,2000,3500),
		new Vector3(3500,2000,0),
		new Vector3(0,2000,-3500),
		new Vector3(-3500,2000,0),
		new Vector3(3500,2000,3500),
		new Vector3(3500,2000,-3500),
		new Vector3(-3500,2000,-3500),
		new Vector3(-3500,2000,3500),
		new Vector3(3500,2000,7000),
		new Vector3(7000,2000,3500),
		new Vector3(7000,2000,-3500),
		new Vector3(3500,2000,-7000),
		new Vector3(-3500,2000,-7000),
		new Vector3(-7000,2000,-3500),
		new Vector3(-7000,2000,3500),
		new Vector3(-3500, 2000, 7000)
	};
	
	/// <summary>
	/// Planes hostile to the local camp, filled by SetFriendAndEnemy and InitPlayer. An entry turns
	/// null once Unity destroys its object, so readers test Enemys[0] before use and
	/// RemoveFriendAndEnemy prunes null entries.
	/// </summary>
	public List<GameObject> Enemys = new List<GameObject>(2);
	/// <summary>
	/// Planes on the local camp, excluding the local plane itself. It is kept under the same rules
	/// as Enemys.
	/// </summary>
	public List<GameObject> Friends = new List<GameObject>(2);
	/// <summary>
	/// Every player except the local one: remote humans, virtual players and wave or boss AI.
	/// gamePlayers holds the same entries plus localPlayer.
	/// </summary>
	public List<GamePlayer> otherGamePlayers = new List<GamePlayer>(3);
    public List<GamePlayer> gamePlayers = new List<GamePlayer>(4);
    /// <summary>
    /// Wave number in survival modes. It is 0 before the first NextWave and 1-based afterwards, so
    /// table lookups use CurrentWave - 1. Write it only through CurrentWave or AddCurrentWave,
    /// which keep currentWaveHashCode in step.
    /// </summary>
    private int currentWave;

    /// <summary>
    /// Cached instance behind inst and Exists; OnDestroy sets it back to null.
    /// </summary>
    private static GameManager _instance = null;
    /// <summary>
    /// Per-camp results keyed by user id. AddGameResult creates an entry; kick and disconnect
    /// handlers fold the entry into the matching Leave accumulator and remove it.
    /// </summary>
    public Dictionary<string, GameResult> RedCampGameResults = new Dictionary<string, GameResult>(2);
	public Dictionary<string, GameResult> BlueCampGameResults = new Dictionary<string, GameResult>(2);
	/// <summary>
	/// Summed results of players who left each camp. UpdateScore adds their deaths, so a departure
	/// does not lower the score.
	/// </summary>
	public GameResult RedCampLeaveGameResults = new GameResult();
	public GameResult BlueCampLeaveGameResults = new GameResult();
	/// <summary>
	/// Round length in seconds for versus modes, taken from the profile in Reset.
	/// </summary>
	public int roundTime;
	/// <summary>
	/// Local Time.time at Reset. GameOver measures the reported game time from it, not from the
	/// network clock.
	/// </summary>
	public float gameStartTime;
    /// <summary>
    /// Start time on the NetworkTime clock. The master sets it in CountTime and sends it to the
    /// others, and the versus countdown and GetTime are measured from it.
    /// </summary>
    public float realyStartTime;

    /// <summary>
    /// Local end time paired with gameStartTime; realyEndTime is the same moment on the network
    /// clock.
    /// </summary>
    public float gameEndTime;
    public float realyEndTime;
	public GameObject player;
	public GamePlayer localPlayer;
	public MenuOfGame menuOfGame;
	/// <summary>
	/// Number of wave and boss AI alive on this peer. Reaching 0 in AIDestroys starts the boss wave
	/// or the next wave.
	/// </summary>
	public int AICount;
    /// <summary>
    /// Both getter branches return currentWave. IsWaveDateCrack is called for its side effect: it
    /// reloads the menu level when the stored hash no longer matches. The setter writes only while
    /// that check passes and refreshes the hash along with the value.
    /// </summary>
    public int CurrentWave
    {
        get
        {
            if (!IsWaveDateCrack())
            {
                return currentWave;
            }
            return currentWave;
        }
        set
        {
            if (!IsWaveDateCrack())
            {
                this.currentWave = value;
                this.currentWaveHashCode = currentWave.GetHashCode();
            }
           
        }
    }
    /// <summary>
    /// Same guarded write as the setter, as an increment. NextWave advances waves only through this
    /// method.
    /// </summary>
    public void AddCurrentWave(int value) 
    {
        if (!IsWaveDateCrack())
        {
            currentWave += value;
            this.currentWaveHashCode = currentWave.GetHashCode();
        }
    }
	/// <summary>
	/// How many AI of the current wave have been spawned. NextWave resets it to 0, and
	/// InitAIByBrithPoint and the non-boss branch of InitAI_Remote_Co add one per spawn.
	/// </summary>
	public int InitAICountOfEachWave = 0;
	/// <summary>
	/// Entries of the current wave table still to spawn; it starts at the wave's count and falls by
	/// one per spawn. currentWaveRemainingAICount is copied from it after every spawn, and
	/// AIDestroys reads the copy to decide on a replacement.
	/// </summary>
	public int currentWaveAICount = 0;
	/// <summary>
	/// The wave's maxCount. InitWaveAI spawns up to this many at wave start, and the disconnect
	/// handlers spawn a replacement only while AICount is below it.
	/// </summary>
	public int currentWaveMaxAICount = 0;
	public int currentWaveRemainingAICount = 0;
    /// <summary>
    /// Set true by InitBossAI and reset to false by every other spawn path. AIDestroys uses it to
    /// avoid starting a second boss, and Statistics uses it to choose boss rewards.
    /// </summary>
    public bool isBossWave = false;
	public GameState gameState = GameState.WaitingForPlayers;
	public SpriteText roundTimeText;
	private string userId;
    private GameModes gameMode;
    private NetModes netMode;
	/// <summary>
	/// Once set by a disconnect handler, wave and AI-kill experience stop being shared with
	/// teammates.
	/// </summary>
	public bool copartnerDisconnected = false;
	public TrainingManager trainingManager;
	/// <summary>
	/// Refilled in Reset by GetRandomSelectedAI: two picks from the normal plane range and two from
	/// the expert range.
	/// </summary>
	public string[] randomSelectedAIFighter = new string[2];
	public string[] randomSelectedAIFighterExpert = new string[2];
	public UserInfo userInfo = null;
	/// <summary>
	/// Finds the scene's GameManager on first use and caches it. When none exists it logs a message
	/// and returns null, so callers outside this scene must be ready for null.
	/// </summary>
	public static GameManager inst
	{
		get
		{
			if (_instance == null){
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				if (_instance == null)
					Debug.Log("Could not locate a GameManager object. You have to have exactly one GameManager in the scene.");
			}		
			return _instance;
		}
	}
	
	/// <summary>
	/// Same lookup as inst without logging. It returns whether an instance now exists.
	/// </summary>
	public static bool Exists ()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
		}
		
		return _instance != null;
	}
    /// <summary>
    /// Hash of currentWave taken at each guarded write, compared by IsWaveDateCrack. Both start at
    /// 0, so the first check after scene load passes.
    /// </summary>
    private int currentWaveHashCode;
	/// <summary>
	/// Outcome of a versus match. It is Null until decided; GiveUp and the disconnect handlers
	/// overwrite only Null, while GiveUp_Remote always overwrites.
	/// </summary>
	public BattleSituation battleSituation = BattleSituation.Null;
	/// <summary>
	/// Seconds left in the versus round, shown in roundTimeText. Reset starts it at roundTime.
	/// </summary>
	private float showTime;
	/// <summary>
	/// Countdown to the next timer refresh in Update, reloaded from interval (one second) each time
	/// it reaches zero.
	/// </summary>
	private float updateInterval = 0;
	private float interval = 1;
	/// <summary>
	/// NetworkTime at which the local player gave up, or 0 if they never did. GiveUp_Remote treats
	/// 0 as "not given up".
	/// </summary>
	public float giveUpTime;
	public float giveUpTime_Remote;
	/// <summary>
	/// Set by OnDisconnectedFromPhoton. PlayerDestroy and the co-op check in OtherPlayerDestroys
	/// then stop ending the game, leaving that to the delayed GameOver.
	/// </summary>
	private bool disconnectedFromPhoton = false;
	private float disconnectedFromPhotonTime = 0.0f;
    /// <summary>
    /// Set on application quit and by LoadLevel. The destroy handlers then return at once while the
    /// scene tears down.
    /// </summary>
    private bool gameQuit;
	#endregion
	
	/// <summary>
	/// Reads the user id and the game and net modes before Start, because StartGame and all
	/// handlers branch on them. Every listener added here is removed in OnDestroy with the same
	/// name and signature.
	/// </summary>
	void Awake() {
        userId = UserProfile.inst.UserId;
        this.gameMode = UserProfile.inst.gameInfo.gameMode;
        this.netMode = UserProfile.inst.gameInfo.netMode;
		Messenger<GameObject, PlayerType, PersonType>.AddListener("OtherPlayerDestroys", OtherPlayerDestroys);
		Messenger.AddListener("PlayerDestroy", PlayerDestroy);
		Messenger<GameObject, PlayerType, PersonType>.AddListener("AIDestroys", AIDestroys);
		Messenger<VirtualPlayer>.AddListener("InitVirtualPlayer", InitVirtualPlayer);
		Messenger<string>.AddListener("KickOutVirtualPlayerInGame", KickOutVirtualPlayerInGame);
        Messenger<PhotonPlayer>.AddListener("InitVirtualPlayerToRemote", InitVirtualPlayerToRemote);
		GameKitManager.peerDisconnected += PlayerDisconnected;
		GameCenterMultiplayerManager.playerDisconnected += PlayerDisconnected;
		// Runs in Awake, so it precedes every AI spawn made from StartGame.
		AIProperty.initAIIntelligentProperty();
        // Music starts three seconds after the scene wakes; SetMusic picks the track by game mode.
        Invoke("SetMusic", 3f);
	}
	
	/// <summary>
	/// Removes the same listeners and events added in Awake. Clearing _instance makes inst search
	/// the next loaded scene again instead of returning this destroyed object.
	/// </summary>
	void OnDestroy() {
		Messenger<GameObject, PlayerType, PersonType>.RemoveListener("OtherPlayerDestroys", OtherPlayerDestroys);
		Messenger.RemoveListener("PlayerDestroy", PlayerDestroy);
		Messenger<GameObject, PlayerType, PersonType>.RemoveListener("AIDestroys", AIDestroys);
		Messenger<VirtualPlayer>.RemoveListener("InitVirtualPlayer", InitVirtualPlayer);
		Messenger<string>.RemoveListener("KickOutVirtualPlayerInGame", KickOutVirtualPlayerInGame);
        Messenger<PhotonPlayer>.RemoveListener("InitVirtualPlayerToRemote", InitVirtualPlayerToRemote);
		GameKitManager.peerDisconnected -= PlayerDisconnected;
		GameCenterMultiplayerManager.playerDisconnected -= PlayerDisconnected;
		clearObj();
		_instance = null;
	}
	
	void Start(){
       
      
        // StartGame is a coroutine because it waits for the remote level load and for camp
        // assignment.
        StartCoroutine(StartGame());
	}
	
	/// <summary>
	/// Returns every per-match field to its start value; StartGame calls it before anything spawns.
	/// Setting CurrentWave to 0 goes through the setter, so the hash is reset with the value.
	/// </summary>
	void Reset(){
		AICount = 0;
        CurrentWave = 0;
		Friends.Clear();
		Enemys.Clear();
		otherGamePlayers.Clear();
        gamePlayers.Clear();
		
		roundTime = UserProfile.inst.gameInfo.roundTime;
		showTime = roundTime;
		gameState = GameState.GameStart;
		gameStartTime = Time.time;
        // Local sample only. CountTime replaces it on the master, and CountTime_Remote replaces it
        // on the other peers.
        realyStartTime = NetworkTime();
		giveUpTime = 0.0f;
		giveUpTime_Remote = 0.0f;
		battleSituation = BattleSituation.Null;
		copartnerDisconnected = false;
		disconnectedFromPhoton = false;
		disconnectedFromPhotonTime = 0.0f;
		RedCampGameResults.Clear();
		BlueCampGameResults.Clear();
		RedCampLeaveGameResults.ClearResult();
		BlueCampLeaveGameResults.ClearResult();
		clearObj();
        // Shuffles the AI name pool for this match, then picks the random plane types for the
        // match.
        RandomAIName();
        // 随机取出2种机型 2种精英机型
        GetRandomSelectedAI();
	}

    /// <summary>
    /// Shuffles DataManager.AINames in place: Array.Sort orders the names by a parallel array of
    /// random bytes. For example, keys {200, 7, 90} over names {A, B, C} give {B, C, A}. Names
    /// whose bytes tie end in an unspecified relative order, because Array.Sort is not stable.
    /// </summary>
    void RandomAIName()
    {
        byte[] array = new byte[DataManager.AINames.Length];
        System.Random random = new System.Random();
        random.NextBytes(array);
        Array.Sort(array, DataManager.AINames);
    }

    /// <summary>
    /// Clears the static state of the AI state classes. It is called from both Reset and OnDestroy,
    /// so each match starts from cleared values.
    /// </summary>
    void clearObj(){
		#region 将静态字段改为实例字段
		FireState.clearObj();
		TargetNullState.clearObj();
		TargetNullStateSingle.clearObj();
		TargetNullStateNetworkAI.clearObj();
		TargetNullStateCoop.clearObj();
		TargetNullStateVER_1V1.clearObj();
		TargetNullStateVER_2V2.clearObj();
		ChangeTargetState.clearObj();
		SpecialMoveState.clearObj();
		#endregion
	}

    /// <summary>
    /// Sends one analytics report per match start. GameKit-style modes report co-op or 1v1; Photon
    /// reports 1v1, 2v2 or co-op; single survival is reported for any other net mode. Any other
    /// combination reports nothing.
    /// </summary>
    void AnalyticsUserEvent() 
    {
        if (netMode == NetModes.GAMECENTER || netMode == NetModes.BLUETOOTH || netMode == NetModes.WIFI) {
            if (gameMode == GameModes.SUR_COOP) {
                AnalyticsManager.inst.ReportGameCenterCoop();
            } else if (gameMode == GameModes.VER_1v1) {
                AnalyticsManager.inst.ReportGameCenterVersus();
            }
        } else if (netMode == NetModes.PHOTON) {
            if (gameMode == GameModes.VER_1v1) {
                AnalyticsManager.inst.ReportOnlineBattle1V1();
            } else if (gameMode == GameModes.VER_2v2) {
                AnalyticsManager.inst.ReportOnlineBattle2V2();
            } else if (gameMode == GameModes.SUR_COOP) {
                AnalyticsManager.inst.ReportOnlineCoop();
            }
        } else if (gameMode == GameModes.SUR_SINGLE) 
        {
            AnalyticsManager.inst.ReportSingle();
        }
    }
    #region 游戏流程控制
    /// <summary>
    /// Match start sequence. Reset first, then waits on the network, starts the clock, spawns
    /// virtual players and the local fighter, and for survival modes launches the wave loop.
    /// </summary>
    IEnumerator StartGame(){
		AnalyticsUserEvent();
		Reset();
		// Lets Photon dispatch incoming RPCs again, so the *_Remote handlers below start
		// receiving.
		PhotonNetwork.isMessageQueueRunning = true;
		if(netMode == NetModes.GAMECENTER || netMode == NetModes.BLUETOOTH || netMode == NetModes.WIFI){
            GKSessionController.inst.StartCheck(10, 5);
			// Waits frame by frame until the remote peer reports its level loaded, or until the
			// session drops.
			while(!GKSessionController.inst.levelLoaded_Remote && GKSessionController.inst.isConnected){
				yield return null;
			}
			// Only 1v1 ends on a dropped session here; co-op continues alone.
			if(!GKSessionController.inst.isConnected && gameMode == GameModes.VER_1v1){
			    GameOver();
			}
		}
		// The master sets the shared start time before any fighter spawns, so remote countdowns
		// start from the same moment.
		CountTime();
		if(netMode == NetModes.PHOTON){
			// Only the online master creates the room's virtual players; other peers receive them
			// through InitAI_Remote.
			if(!PhotonNetwork.offlineMode && PhotonNetwork.connected && PhotonNetwork.isMasterClient){
				InitVirtualPlayers();
			}
			// InitPlayer needs a camp to sort friends from enemies. The wait ends early if Photon
			// goes offline or disconnects, and the check below then ends the match.
			while(UserProfile.inst.myCamp == Camps.NULL && !PhotonNetwork.offlineMode && PhotonNetwork.connected){
				yield return null;
			}
			if(!PhotonNetwork.offlineMode && !PhotonNetwork.connected){
				GameOver();
			}
		} 
        // The wave loop starts before InitPlayer. Its first pass waits 2 + 4 seconds before
        // spawning AI, by which time the local plane exists.
        if (gameMode == GameModes.SUR_SINGLE || gameMode == GameModes.SUR_COOP) {
            StartCoroutine(NextWave());
        }
		// This field always holds the profile's current loadout. InitPlayer builds its own
		// UserInfo, which uses the training loadout in Training mode.
		userInfo = new UserInfo(UserProfile.inst.UserId, 
            UserProfile.inst.UserAlias, 
            UserProfile.inst.CurrentAvatar, 
            UserProfile.inst.CurrentFighter, 
            UserProfile.inst.CurrentMissile, 
            UserProfile.inst.CurrentCannon, 
            UserProfile.inst.Level, 
            UserProfile.inst.VSRating, 
            UserProfile.inst.myCamp, PersonType.realyPerson);
		InitPlayer();
		if (gameMode == GameModes.SUR_SINGLE || gameMode == GameModes.SUR_COOP) {
			// The survival banner appears 2.5 seconds after start, after the plane is spawned.
			yield return new WaitForSeconds(2.5f);
			if(gameMode == GameModes.SUR_SINGLE){
				TextManager.inst.ShowWaveInfo("Survival start!");
			} else {
				TextManager.inst.ShowWaveInfo("Co-op survival start!");
			}
		}
    }

	/// <summary>
	/// Only the master samples NetworkTime and sends it to all peers as an invariant-culture
	/// string. Late joiners get the same value from OnPhotonPlayerConnected.
	/// </summary>
	void CountTime(){
		if(IsMasterServer()){
			realyStartTime = NetworkTime();
			SendMessageToAllPeersReliably("CountTime_Remote", realyStartTime.ToString(CultureInfo.InvariantCulture));
		}
	}
	
	/// <summary>
	/// Parses with the invariant culture to match the sender. Otherwise a locale with a comma
	/// decimal separator would misread the value.
	/// </summary>
	[RPC]
	void CountTime_Remote(string param){
		realyStartTime = float.Parse(param, CultureInfo.InvariantCulture);
	}
    
    #endregion

    /// <summary>
    /// Seconds since the shared start on the network clock. Before the master's value arrives, it
    /// is measured from Reset's local sample.
    /// </summary>
    public float GetTime()
    {
        return NetworkTime() - realyStartTime;
    }
	
	/// <summary>
	/// The timer logic runs once per second, when updateInterval has counted down to zero; the
	/// scale pulse below runs every frame. Survival and training modes skip the countdown, so
	/// showTime keeps its Reset value there.
	/// </summary>
	void Update(){		
		if(updateInterval <= 0){
			if(gameState != GameState.GameOver){
		        if (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2) {
					// Offline or disconnected Photon freezes showTime at its last value, so the
					// countdown cannot end the match in that state.
					if(netMode == NetModes.PHOTON && (PhotonNetwork.offlineMode || !PhotonNetwork.connected)){
						
					} else {
						// Remaining time on the shared clock. For example, roundTime 180 with 30.4
						// s elapsed gives 149.6, shown as 149.
						showTime = roundTime - (NetworkTime() - realyStartTime);
						// A network time behind realyStartTime would give more than the full
						// round, so it is clamped to roundTime.
						if(showTime > roundTime){
							showTime = roundTime;
						}
					}
					
		            // In 2v2 the room closes to newcomers once half the round has passed. For
		            // example, with roundTime 300 it closes when less than 150 s remain.
		            if (PhotonNetwork.room != null && PhotonNetwork.room.open && showTime < (roundTime * 0.5f) && UserProfile.inst.gameInfo.gameMode == GameModes.VER_2v2){
		                PhotonNetwork.room.open = false;
		            }
		            // In the last ten seconds the clock sound plays at each one-second refresh and
		            // the text turns red.
		            if (showTime <= 10){
		                SoundManager.inst.PlayClockSound("ClockSound");
		                roundTimeText.Text = Color.red + Utils.TimeStringUseWord((int)showTime);
		            }
		            else {
		                roundTimeText.Text = Color.white + Utils.TimeStringUseWord((int)showTime);
		            }
					// The timeout ends the match; GameOver ignores repeat calls after the first.
					if(showTime <= 0){
						GameOver();
					}
		        }
		    }
			updateInterval = interval;
		} 
		updateInterval -= Time.deltaTime;
		// Pulses the clock in the last ten seconds. Just after a refresh updateInterval is about
		// 1, giving scale 1.3, and it shrinks toward 1.0 before the next refresh.
		if (showTime <= 10 && showTime > 0){
            roundTimeText.transform.localScale = Vector3.one + new Vector3(updateInterval * .3f, updateInterval * .3f, 0f);
        }
	}
	

	
	/// <summary>
	/// Random.Range with int bounds excludes the maximum. Normal picks therefore come from
	/// AIPlaneNames[0..6] and expert picks from [7..11]. The two picks in each pair may be the same
	/// plane.
	/// </summary>
	void GetRandomSelectedAI(){
		randomSelectedAIFighter = new string[] {
			DataManager.AIPlaneNames[UnityEngine.Random.Range(0,7)],
            DataManager.AIPlaneNames[UnityEngine.Random.Range(0,7)]
		};
		randomSelectedAIFighterExpert = new string[] {
			DataManager.AIPlaneNames[UnityEngine.Random.Range(7,12)],
            DataManager.AIPlaneNames[UnityEngine.Random.Range(7,12)]
		};
	}
	
	/// <summary>
	/// Spawns the local fighter and announces it to peers and local listeners. Used at match start,
	/// after a respawn delay in versus, and after 3 seconds in Training. It does nothing once the
	/// game is over.
	/// </summary>
	void InitPlayer(){
		if(gameState == GameState.GameOver){
			return;
		}
		Vector3 birthPosition = GetBitrthPosition(PersonType.realyPerson);
		// Training uses its own fighter, cannon and missile slots from the profile; every other
		// mode uses the current loadout.
		string currentFighter = (gameMode == GameModes.Training ? UserProfile.inst.trainingFighter : UserProfile.inst.CurrentFighter);
        string currentCannon = gameMode == GameModes.Training ? UserProfile.inst.trainingCannon : UserProfile.inst.CurrentCannon;
        string currentMissile = gameMode == GameModes.Training ? UserProfile.inst.trainingMissile : UserProfile.inst.CurrentMissile;
        UserInfo userInfo = new UserInfo(UserProfile.inst.UserId, UserProfile.inst.UserAlias, UserProfile.inst.CurrentAvatar, currentFighter,currentMissile,currentCannon ,
            UserProfile.inst.Level, UserProfile.inst.VSRating, UserProfile.inst.myCamp, PersonType.realyPerson);
		// The prefab is loaded by fighter name, and the object is named after the user id. Peers
		// locate it by that name with GameObject.Find.
		player = Instantiate(Resources.Load("Prefabs/FighterPrefabs/" + currentFighter 
		                                    , typeof(GameObject)), birthPosition, Quaternion.identity) as GameObject;
		player.name = userInfo.userId;
		FighterCommon userPlane = player.GetComponent<FighterCommon>();
		userPlane.Init(userInfo);
		PhotonView photonView_Mine = player.GetComponent<PhotonView>();
		// A view ID owned by this client. Its numeric ID goes into the message that
		// InitPlayer_Remote decodes on the other peers.
		photonView_Mine.viewID = PhotonNetwork.AllocateViewID();
		Fighter currentFighterInfo = player.GetComponent<Fighter>();
		float hp = currentFighterInfo.HP;
		float hpTemp = hp;
		// HP and HPTemp start equal. Grade and intelligence are 0 and the boss flag is false,
		// because this is a human player.
		DataTransmission dataTransmission = new DataTransmission(userInfo, 
		                                                         birthPosition, 
		                                                         photonView_Mine.viewID.ID, 
		                                                         PhotonNetwork.player.ID, 
		                                                         hp, 
		                                                         hpTemp, 
		                                                         0, 0, false, currentWave);
		SendMessageToAllPeersReliably("InitPlayer_Remote", dataTransmission.ToString());
		Messenger<GameObject>.Broadcast("PlayerInit", player);
		// Others that arrived while the local camp was still NULL were skipped by
		// SetFriendAndEnemy. They are classified here, now that the camp is known.
		foreach(GamePlayer otherPlayer in otherGamePlayers){
			if(otherPlayer.player){
				if(otherPlayer.userInfo.camp == UserProfile.inst.myCamp){
					if(!Friends.Contains(otherPlayer.player)){
						Friends.Add(otherPlayer.player);
					}
					otherPlayer.player.GetComponent<FighterCommon>().playerType = PlayerType.Friend;
				} else {
					if(!Enemys.Contains(otherPlayer.player)){
						Enemys.Add(otherPlayer.player);
					}
					otherPlayer.player.GetComponent<FighterCommon>().playerType = PlayerType.Enemy;
				}
				Messenger<GameObject, PlayerType>.Broadcast("OtherPlayerInit", otherPlayer.player, otherPlayer.userInfo.camp == UserProfile.inst.myCamp ? PlayerType.Friend : PlayerType.Enemy);
			}
		}
		// Registers the local player in gamePlayers and creates its result entry for its camp. A
		// repeat spawn keeps the existing entry, so stats carry over respawns.
		localPlayer = new GamePlayer(player, userInfo);
        AddGamePlayers(localPlayer);
		// InGame is the state OnApplicationPause checks before refreshing score or the wave guard.
		gameState = GameState.InGame;
		AddGameResult(UserProfile.inst.myCamp, player.name);
	}

    /// <summary>
    /// Inserts the player, or replaces the equal entry in place. Equality comes from GamePlayer's
    /// own Contains and IndexOf behaviour.
    /// </summary>
    public void AddGamePlayers(GamePlayer gamePlayer) 
    {
        if (!gamePlayers.Contains(gamePlayer))
        {
            gamePlayers.Add(gamePlayer);
        }
        else 
        {
            int IndexOfGamePlayers = gamePlayers.IndexOf(gamePlayer);
            gamePlayers[IndexOfGamePlayers] = gamePlayer;
        }
    }

    /// <summary>
    /// Same insert-or-replace rule for the list that excludes the local player.
    /// </summary>
    public void AddOtherGamePlayers(GamePlayer gamePlayer)
    {
        if (!otherGamePlayers.Contains(gamePlayer))
        {
            otherGamePlayers.Add(gamePlayer);
        }
        else
        {
            int IndexOfGamePlayers = otherGamePlayers.IndexOf(gamePlayer);
            otherGamePlayers[IndexOfGamePlayers] = gamePlayer;
        }
    }

    /// <summary>
    /// Creates an empty result for a Red or Blue player and keeps an existing one. A NULL camp adds
    /// nothing.
    /// </summary>
    public void AddGameResult(Camps camp, string playerId) 
	{
		if(camp == Camps.Red){
			if(!RedCampGameResults.ContainsKey(playerId)){
				RedCampGameResults.Add(playerId, new GameResult());
			}
		} else if(camp == Camps.Blue) {
			if(!BlueCampGameResults.ContainsKey(playerId)){
				BlueCampGameResults.Add(playerId, new GameResult());
			}
		}
	}
	
	[RPC]
	public void InitPlayer_Remote(string param){
		DataTransmission dataTransmission = new DataTransmission(param);
		if(GameObject.Find(dataTransmission.userInfo.userId)){
			FighterRemote fighterRemote = GameObject.Find(dataTransmission.userInfo.userId).GetComponent<FighterRemote>();
			fighterRemote.HP = dataTransmission.HP;
			fighterRemote.HPTemp = dataTransmission.HPTemp;
		} else {
			GameObject userPlane = Instantiate(Resources.Load("Prefabs/FighterPrefabs/" + dataTransmission.userInfo.currentFighter + "_O"
				), dataTransmission.birthPoint, Quaternion.identity) as GameObject;
			userPlane.name = dataTransmission.userInfo.userId;
			PhotonPlayer player = PhotonPlayer.Find(dataTransmission.idOfPlayer);
			// Converts the sender's combined view number back to a per-player number. For example,
			// player 2's combined ID 2 * MAX_VIEW_IDS + 5 yields 5, owned by PhotonPlayer 2.
			PhotonViewID viewID = new PhotonViewID(dataTransmission.idOfViewID - (dataTransmission.idOfPlayer * PhotonNetwork.MAX_VIEW_IDS), player);
			userPlane.GetComponent<PhotonView>().viewID = viewID;
			FighterRemote fighterRemote = userPlane.GetComponent<FighterRemote>();
			fighterRemote.HP = dataTransmission.HP;
			fighterRemote.HPTemp = dataTransmission.HPTemp;
			FighterCommon userPlaneCommon = userPlane.GetComponent<FighterCommon>();
			userPlaneCommon.Init(dataTransmission.userInfo);
			SetFriendAndEnemy(dataTransmission.userInfo.camp, userPlane);
			GamePlayer otherPlayer = new GamePlayer(userPlane,dataTransmission.userInfo);
            AddGamePlayers(otherPlayer);
			AddOtherGamePlayers(otherPlayer);
			AddGameResult(dataTransmission.userInfo.camp, dataTransmission.userInfo.userId);
		}
	}
	
	/// <summary>
	/// Messenger handler for a virtual player joining mid-game. It is ignored once the game is
	/// over.
	/// </summary>
	void InitVirtualPlayer(VirtualPlayer virtualPlayer){
		if(gameState == GameState.GameOver){
			return;
		}
		TextManager.inst.AddNetInfo(virtualPlayer.AIAlias + " connected to Game");
		InitAI(virtualPlayer);
	}
	
	/// <summary>
	/// Spawns every virtual player listed by the room manager. StartGame calls it only on the
	/// online master.
	/// </summary>
	void InitVirtualPlayers(){
		if(gameState == GameState.GameOver){
			return;
		}
		foreach(VirtualPlayer virtualPlayer in PhotonNetworkRoomManager.inst.virtualPlayers){
			InitAI(virtualPlayer);
		}
	}
	
	/// <summary>
	/// Spawns the opening batch of the current wave on the master. It goes from the already-spawned
	/// count up to maxCount, so a new master after a disconnect only fills the gap.
	/// </summary>
	void InitWaveAI(){
		if(gameState == GameState.GameOver)
		{
			return;
		}
		if(IsMasterServer()) 
		{			
            for (int i = InitAICountOfEachWave; i < currentWaveMaxAICount; i++)
            {
				Vector3 birthPoint = Vector3.zero;
				// The fourth slot (i == 3) spawns at the second-closest point to the local plane,
				// or else to the first friend. If neither exists, birthPoint stays at
				// Vector3.zero.
				if(i == 3)
				{
					if(player)
					{
                        birthPoint = GetSecondClosetPostion(player.transform.position, 2500);
					}
					else if(Friends.Count > 0 && Friends[0])
					{
						birthPoint = GetSecondClosetPostion(Friends[0].transform.position, 2500);
					}
				}
				else {
					birthPoint = GetBitrthPosition(PersonType.AI);
				}
				// The wave table is 0-based while CurrentWave is 1-based. Each call here increases
				// InitAICountOfEachWave, so after the loop it equals currentWaveMaxAICount.
				InitAIByBrithPoint(DataManager.AIWaves.waveDatas[CurrentWave - 1].fighterDatas[i], birthPoint);
			}
		}
		// Broadcast on every peer, master or not, once the wave's opening spawns are done.
		Messenger.Broadcast("NextWaveOver");
	}
	
	/// <summary>
	/// Builds a virtual player's AI plane with loadout-based stats from GetRobotProperty, and sends
	/// it to peers through InstantiateAI.
	/// </summary>
	void InitAI(VirtualPlayer virtualPlayer){
		Vector3 birthPoint = GetBitrthPosition(PersonType.virtualPerson);
		AIGradeProperty aiProperty = GetRobotProperty(new AIFighterData(virtualPlayer.currentFighter,virtualPlayer.currentMissile,virtualPlayer.currentCannon, virtualPlayer.AIGradeLevel, virtualPlayer.AIIntelligentLevel), virtualPlayer.AIGradeLevel);
		float hp = aiProperty.HP;
		float hpTemp = hp;
        GameObject virtualAI = InstantiateAI(new UserInfo(virtualPlayer), birthPoint, virtualPlayer.AIGradeLevel, virtualPlayer.AIIntelligentLevel, hp, hpTemp);
		AIFighterBase virtualAICurrentInfo = virtualAI.GetComponent<AIFighterBase>();
		EnemyAI2 aiScript = virtualAI.GetComponent<EnemyAI2>();
		virtualAICurrentInfo.HP = hp;
		virtualAICurrentInfo.HPTemp = hpTemp;
		virtualAICurrentInfo.setGrade(aiProperty);
		aiScript.setAttack(aiProperty.MissileLockDistance);
		aiScript.setAgility(aiProperty.Speed, aiProperty.RotateSpeed);
		aiScript.setRobotIntelligent(virtualPlayer.AIIntelligentLevel - 1);
        isBossWave = false;
		Messenger.Broadcast("Research"); 
	}

    /// <summary>
    /// Spawns one wave AI at a given point and updates all wave counters. The table's fighter name
    /// is replaced by a random plane of the matching tier.
    /// </summary>
    public void InitAIByBrithPoint(AIFighterData fighterData, Vector3 birthPoint)
    {
        isBossWave = false;
        // "AI" followed by a 32-digit hex GUID ("N" format, no hyphens). It becomes the object
        // name that peers look up.
        String userId = "AI" + Guid.NewGuid().ToString("N");
        // Name from the shuffled pool plus "0" and the spawn number. For example, wave 2, third
        // spawn (count 2 before this call) gives AINames[2] + "03".
        String Alias = DataManager.AINames[CurrentWave % DataManager.AINames.Length] + "0" + (InitAICountOfEachWave + 1);
        String fighterName = fighterData.fighterName;
        AIGradeProperty aiProperty = null;
        // Grades below 6 draw from planes 0..6; grade 6 and above draw from the expert planes
        // 7..11.
        if (fighterData.grade < 6)
        {
            int index = UnityEngine.Random.Range(0, 7);
            fighterName = DataManager.AIPlaneNames[index];
        }
        else
        {
            int index = UnityEngine.Random.Range(7, 12);
            fighterName = DataManager.AIPlaneNames[index];
        }
        aiProperty = GetAIProperty(new AIFighterData(fighterName, fighterData.missileName, fighterData.cannonName, fighterData.grade, fighterData.intelligence));
        float hp = aiProperty.HP;
        float hpTemp = hp;
        GameObject AI = InstantiateAI(new UserInfo(userId, Alias, fighterName, fighterData), birthPoint, fighterData.grade, fighterData.intelligence, hp, hpTemp);
        AIFighterBase AICurrentInfo = AI.GetComponent<AIFighterBase>();
        AICurrentInfo.HP = hp;
        AICurrentInfo.HPTemp = hpTemp;
        AICurrentInfo.setGrade(aiProperty);
        EnemyAI2 aiScript = AI.GetComponent<EnemyAI2>();
        aiScript.setAttack(aiProperty.MissileLockDistance);
        aiScript.setAgility(aiProperty.Speed, aiProperty.RotateSpeed);
        aiScript.setIntelligent(fighterData.intelligence - 1);
        // AICount counts the living AI. The other three counters advance the wave table by one
        // entry, and remaining mirrors the count left.
        AICount++;
        InitAICountOfEachWave++;
        currentWaveAICount--;
        currentWaveRemainingAICount = currentWaveAICount;
        Messenger.Broadcast("Research");
    }
	
	/// <summary>
	/// Spawns the given wave entry at a mode-dependent birth point. AIDestroys and the disconnect
	/// handlers use it for replacements.
	/// </summary>
	public void InitAI(AIFighterData fighterData){
		Vector3 birthPoint = GetBitrthPosition(PersonType.AI);
		InitAIByBrithPoint(fighterData, birthPoint);
	}

    /// <summary>
    /// Spawns the boss that follows every fifth wave. It sets isBossWave first, so InstantiateAI
    /// sends the flag to peers, and it leaves the wave-table counters untouched.
    /// </summary>
    public void InitBossAI(AIFighterData fighterData) 
	{
        isBossWave = true;
		// Random.value lies in [0, 1], so the boss is shifted by up to 300 on both x and z, on top
		// of GetBitrthPosition's own sideways offset.
		Vector3 birthPoint = GetBitrthPosition(PersonType.AI) + new Vector3(1, 0, 1) * UnityEngine.Random.value * (300);
        AIGradeProperty aiProperty = null;
        String FighterName = String.Empty;
        // CurrentWave 10 gives 2, which picks "FOCKE". Values outside 1..8 leave FighterName
        // empty.
        int wave = CurrentWave / 5;
        switch (wave) {
            case 1: FighterName = "P40"; break;
            case 2: FighterName = "FOCKE"; break;
            case 3: FighterName = "P38"; break;
            case 4: FighterName = "ME262"; break;
            case 5: FighterName = "JU87"; break;
            case 6: FighterName = "TBF"; break;
            case 7: FighterName = "MIGE15"; break;
            case 8: FighterName = "F86"; break;
        }
        String userId = "AI" + System.Guid.NewGuid().ToString("N");
        // Wave 2 gives AINames[1]. Abs keeps the index non-negative when wave is 0.
        String Alias = DataManager.AINames[Mathf.Abs(wave - 1) % DataManager.AINames.Length];
        // Bosses get loadout-based stats from GetRobotProperty, unlike wave AI, which use the
        // grade formulas of GetAIProperty.
        aiProperty = GetRobotProperty(new AIFighterData(FighterName, fighterData.missileName, fighterData.cannonName, fighterData.grade, fighterData.intelligence), fighterData.grade);
        float hp = aiProperty.HP;
        float hpTemp = hp;
        GameObject AI = InstantiateAI(new UserInfo(userId, Alias, FighterName, fighterData), birthPoint, fighterData.grade, fighterData.intelligence, hp, hpTemp);
        AIFighterBase AICurrentInfo = AI.GetComponent<AIFighterBase>();
        AICurrentInfo.HP = hp;
        AICurrentInfo.HPTemp = hpTemp;
        AICurrentInfo.setGrade(aiProperty);
        EnemyAI2 aiScript = AI.GetComponent<EnemyAI2>();
        aiScript.setAttack(aiProperty.MissileLockDistance);
        aiScript.setAgility(aiProperty.Speed, aiProperty.RotateSpeed);
        aiScript.setRobotIntelligent(fighterData.intelligence - 1);
        aiScript.setBossRobotSearchTime();
        // Only AICount rises: the boss is not an entry of the wave table.
        AICount++;
        Messenger.Broadcast("Research");
	}
	
	/// <summary>
	/// Adds the per-grade increments from robotGradeProperty[grade - 1] to the given object and
	/// returns that same object. Grade must be at least 1.
	/// </summary>
	private AIGradeProperty RobotAIProperty(AIGradeProperty aiProperty){
        int grade = aiProperty.Grade;
        RobotGradeProperty robotGradeProperty = AIProperty.robotGradeProperty[grade - 1];
		
        aiProperty.HP += robotGradeProperty.increaseOfHP;
        aiProperty.MissileDamage += robotGradeProperty.increaseOfMissleDamage;
        aiProperty.CannonDamage += robotGradeProperty.increaseOfCannonDamage;
        aiProperty.Speed += robotGradeProperty.increaseOfSpeed;
        aiProperty.RotateSpeed += robotGradeProperty.increaseOfSearchRotateSpeed;

        return aiProperty;
	}
	
	/// <summary>
	/// Builds wave-AI stats from the AIProperty tables by grade and plane class. The class index is
	/// 0 for Normal, 1 for Agile and 2 for Defense, and 0 for any other type. For example, an Agile
	/// grade-3 plane gets HP = base[0] * (1 + gradeTable[2][0]) * (1 + class[1][0] * 3).
	/// </summary>
	private AIGradeProperty GetAIProperty(AIFighterData fighterData){
        PlaneObject planeObject = DataManager.Planes[fighterData.fighterName];
		PlaneType planeType = planeObject.planeType;
		int index=0;
		if (planeType == PlaneType.Agile){
			index = 1;
		}else if (planeType == PlaneType.Normal){
			index = 0;
		}else if (planeType == PlaneType.Defense){
			index = 2;
		}
		int grade = fighterData.grade;
        AIGradeProperty aiProperty = new AIGradeProperty();
        aiProperty.Grade = grade;
		// Planes without missiles get twice the base cannon damage before the class scaling.
		if(!planeObject.hasMissile){
			aiProperty.CannonDamage = AIProperty.AIBaseProperty[2]*2* (1 + (AIProperty.AIFighterClassProperty[index][2] * grade));
		} else {
			aiProperty.CannonDamage = AIProperty.AIBaseProperty[2]* (1 + (AIProperty.AIFighterClassProperty[index][2] * grade));
		}
		aiProperty.HP = AIProperty.AIBaseProperty[0] * (1 + AIProperty.AIgradeProperty[grade - 1][0]) * (1 + (AIProperty.AIFighterClassProperty[index][0] * grade));
        aiProperty.MissileDamage = AIProperty.AIBaseProperty[1] * (1 + (AIProperty.AIFighterClassProperty[index][1] * grade)); 
        aiProperty.Speed = AIProperty.AIBaseProperty[3]* (1 + (AIProperty.AIFighterClassProperty[index][3] * grade));
        aiProperty.RotateSpeed = AIProperty.AIBaseProperty[4] * (1 + (AIProperty.AIFighterClassProperty[index][4] * grade));
        aiProperty.CannonContinueTime = 2.0f;
        aiProperty.CannonDamageRange = 40;
		// Missile tracking angle rises with grade: 2, 10, 25, 40, then 55 for grades 5 to 8. Other
		// grades keep the type's default.
		switch(grade){
			case 1: aiProperty.MissileTraceDegree = 2f; break;
			case 2: aiProperty.MissileTraceDegree = 10f; break;
			case 3: aiProperty.MissileTraceDegree = 25f; break;
			case 4: aiProperty.MissileTraceDegree = 40f; break;
			case 5: 
			case 6: 
			case 7:
			case 8: aiProperty.MissileTraceDegree = 55f; break;
		}
        // Every wave AI locks missiles at 2800 and fires the cannon for 2 s over a range of 40,
        // whatever its grade.
        aiProperty.MissileLockDistance = 2800;
		aiProperty.hasMissile = planeObject.hasMissile;
        return aiProperty;
	}
	
	/// <summary>
	/// Builds stats from the plane, missile and cannon data of a loadout. The grade argument is
	/// stored only as aiProperty.Grade. The Missiles and Cannons lookups require both names to
	/// exist in DataManager.
	/// </summary>
	private AIGradeProperty GetRobotProperty(AIFighterData fighterData, int grade){
        PlaneObject planeObject = DataManager.Planes[fighterData.fighterName];
        PlaneType planeType = planeObject.planeType;
		int index = 0;
		if (planeType == PlaneType.Agile){
			index = 1;
		}else if (planeType == PlaneType.Normal){
			index = 0;
		}else if (planeType == PlaneType.Defense){
			index = 2;
		}
		int planeGrade = grade;
        AIGradeProperty aiProperty = new AIGradeProperty();
        aiProperty.Grade = grade;

        // Runs before any add* field of the plane is read below.
        planeObject.GetAdditionProperty();        
        MissileObject missileObject = DataManager.Missiles[fighterData.missileName];
        CannonObject cannonObject = DataManager.Cannons[fighterData.cannonName];

        aiProperty.HP = Utils.GetProperty(planeObject.hp, 1, planeObject.addHp);
		aiProperty.Speed = Utils.GetProperty(planeObject.speed, 1, 0);
        aiProperty.RotateSpeed = Utils.GetProperty(planeObject.rotateSpeed, 1, planeObject.addRotateSpeed);
		aiProperty.MissileDamage = Utils.GetProperty(planeObject.missileDamage, 1, missileObject.addMissileDamage);
		aiProperty.MissileTraceDegree = Utils.GetProperty(missileObject.properties.missileDegree, 1, missileObject.addMissileDegree);
		aiProperty.MissileLockDistance = Utils.GetProperty(missileObject.properties.missileAttackDistance, 1, missileObject.addMissileAttackDistance);
        aiProperty.hasMissile = planeObject.hasMissile;
        aiProperty.X2Attack = planeObject.x2Attack + planeObject.addX2Attack;
        aiProperty.CannonContinueTime = Utils.GetProperty(cannonObject.properties.cannonContinueTime, 1, cannonObject.addCannonContinueTime);
        aiProperty.CannonDamageRange = Utils.GetProperty(cannonObject.properties.cannonRange, 1, cannonObject.aadCannonRange);
        aiProperty.CannonDamage = Utils.GetProperty(planeObject.cannonDamage, 1, cannonObject.addCannonDamage);
		return aiProperty;
	}
	
	/// <summary>
	/// Creates an AI or virtual-player plane on this peer, registers it in the lists and camps, and
	/// sends the spawn to all peers as InitAI_Remote.
	/// </summary>
	GameObject InstantiateAI(UserInfo userInfo, Vector3 birthPoint, int grade, int intelligence, float HP, float HPTemp){
		Quaternion quaternion = Quaternion.identity;
		// The plane faces the local plane when one exists; otherwise it keeps the identity
		// rotation.
		if(player != null){
			quaternion = Quaternion.LookRotation(player.transform.position - birthPoint);
		}
		GameObject AI = Instantiate(Resources.Load("Prefabs/AIFighterPrefabs/" + userInfo.currentFighter
			, typeof(GameObject)), birthPoint, quaternion) as GameObject;
        AI.name = userInfo.userId;
        FighterCommon planeScript = AI.GetComponent<FighterCommon>();
		planeScript.Init(userInfo, grade, intelligence);
		SetFriendAndEnemy(userInfo.camp, AI);
		GamePlayer otherPlayer = new GamePlayer(AI, userInfo);
        AddOtherGamePlayers(otherPlayer);
        AddGamePlayers(otherPlayer);
		PhotonView photonView = AI.GetComponent<PhotonView>();
		// A scene-owned view ID. Receivers rebuild it in InitAI_Remote_Co with no owner.
		photonView.viewID = PhotonNetwork.AllocateSceneViewID();
		Messenger<GameObject, PlayerType>.Broadcast("OtherPlayerInit", AI, planeScript.playerType);
        // Only virtual players get result entries. Wave AI kills are credited to the killer
        // through Statistics.
        if (userInfo.personType == PersonType.virtualPerson) {
            AddGameResult(userInfo.camp, userInfo.userId);
        }

        // The current wave goes into the message, so receivers in InitAI_Remote_Co hold the spawn
        // until their own wave matches.
        DataTransmission dataTransmission = new DataTransmission(userInfo, 
                                                                         birthPoint, 
                                                                         photonView.viewID.ID, 
                                                                         PhotonNetwork.player.ID, 
                                                                         HP, 
                                                                         HPTemp, 
                                                                         planeScript.grade, 
                                                                         planeScript.intelligence, 
                                                                         isBossWave,currentWave);
        SendMessageToAllPeersReliably("InitAI_Remote", dataTransmission.ToString());
		return AI;
	}
	
	[RPC]
	void InitAI_Remote(string param){
		if(gameState == GameState.GameOver){
			return;
		}
        StartCoroutine(InitAI_Remote_Co(param));
		
	}

    /// <summary>
    /// Rebuilds a remote AI or virtual player from its message, or refreshes the HP of an existing
    /// one with the same name.
    /// </summary>
    IEnumerator InitAI_Remote_Co(string param)
    {
        DataTransmission dataTransmission = new DataTransmission(param);
        // Waits every frame until this peer reaches the sender's wave, so a spawn for wave n + 1
        // is not created during wave n. If the waves never match, it keeps waiting.
        while (dataTransmission.currentWave != currentWave)
        {
            yield return null;
        }
        if(!GameObject.Find(dataTransmission.userInfo.userId)){
            GameObject AI = Instantiate(Resources.Load("Prefabs/AIFighterPrefabs/" + dataTransmission.userInfo.currentFighter
                , typeof(GameObject)), dataTransmission.birthPoint, Quaternion.identity) as GameObject;
            AI.name = dataTransmission.userInfo.userId;
            FighterCommon planeTarget = AI.GetComponent<FighterCommon>();
            planeTarget.Init(dataTransmission.userInfo, dataTransmission.grade, dataTransmission.intelligence, dataTransmission.isBossWave);
            // A null owner matches the scene view ID that InstantiateAI allocated on the sender.
            PhotonViewID viewID = new PhotonViewID(dataTransmission.idOfViewID, null);
            PhotonView photonView = AI.GetComponent<PhotonView>();
            photonView.viewID = viewID;
            AIFighterBase AICurrentInfo = AI.GetComponent<AIFighterBase>();
            EnemyAI2 aiScript = AI.GetComponent<EnemyAI2>();
            AICurrentInfo.HP = dataTransmission.HP;
            AICurrentInfo.HPTemp = dataTransmission.HPTemp;
            // Mirrors InitAIByBrithPoint's counters on this peer, so AIDestroys here knows when
            // the wave ends.
            if (dataTransmission.userInfo.personType == PersonType.AI)
            {
                isBossWave = dataTransmission.isBossWave;
                AIGradeProperty aiProperty = GetAIProperty(new AIFighterData(dataTransmission.userInfo.currentFighter, dataTransmission.userInfo.currentMissile, dataTransmission.userInfo.currentCannon, dataTransmission.grade, dataTransmission.intelligence));
                AICurrentInfo.setGrade(aiProperty);
                aiScript.setAttack(aiProperty.MissileLockDistance);
                aiScript.setAgility(aiProperty.Speed, aiProperty.RotateSpeed);
                aiScript.setIntelligent(dataTransmission.intelligence - 1);
                AICount++;
                // A boss raises AICount but, as in InitBossAI, leaves the wave-table counters
                // alone.
                if (!isBossWave)
                {
                    InitAICountOfEachWave++;
                    currentWaveAICount--;
                    currentWaveRemainingAICount = currentWaveAICount;
                }
            }
            else if (dataTransmission.userInfo.personType == PersonType.virtualPerson)
            {
                AIGradeProperty aiProperty = GetRobotProperty(new AIFighterData(dataTransmission.userInfo.currentFighter,dataTransmission.userInfo.currentMissile, dataTransmission.userInfo.currentCannon, dataTransmission.grade, dataTransmission.intelligence), dataTransmission.intelligence);
                AICurrentInfo.setGrade(aiProperty);
                aiScript.setAttack(aiProperty.MissileLockDistance);
                aiScript.setAgility(aiProperty.Speed, aiProperty.RotateSpeed);
                aiScript.setRobotIntelligent(dataTransmission.intelligence - 1);
            }
            SetFriendAndEnemy(dataTransmission.userInfo.camp, AI);
            GamePlayer otherPlayer = new GamePlayer(AI, dataTransmission.userInfo);
            // Added directly rather than through AddOtherGamePlayers; the name check above is what
            // prevents a second entry for the same object.
            otherGamePlayers.Add(otherPlayer);
            gamePlayers.Add(otherPlayer);

            if (dataTransmission.userInfo.personType == PersonType.virtualPerson)
            {
                AddGameResult(dataTransmission.userInfo.camp, dataTransmission.userInfo.userId);
            }
            Messenger.Broadcast("Research");
        } else {
            // The object already exists: only its HP is refreshed from the message.
            AIFighterBase AICurrentInfo = GameObject.Find(dataTransmission.userInfo.userId).GetComponent<AIFighterBase>();
            AICurrentInfo.HP = dataTransmission.HP;
            AICurrentInfo.HPTemp = dataTransmission.HPTemp;

        }
    }
	
	/// <summary>
	/// Classifies a plane relative to the local camp, records it and announces it once. It does
	/// nothing while the local camp is NULL; InitPlayer classifies those planes later.
	/// </summary>
	public void SetFriendAndEnemy(Camps camp, GameObject obj)
    {
        if (UserProfile.inst.myCamp != Camps.NULL){
            if (UserProfile.inst.myCamp == camp){
                obj.GetComponent<FighterCommon>().playerType = PlayerType.Friend;
				if(!Friends.Contains(obj)){
                	Friends.Add(obj);
				}
                Messenger<GameObject, PlayerType>.Broadcast("OtherPlayerInit", obj, PlayerType.Friend);
            }
            else {
                obj.GetComponent<FighterCommon>().playerType = PlayerType.Enemy;
				if(!Enemys.Contains(obj)){
                	Enemys.Add(obj);
				}
				Messenger<GameObject, PlayerType>.Broadcast("OtherPlayerInit", obj, PlayerType.Enemy);
            }
        }
    }
    
    /// <summary>
    /// Messenger handler for any other human player's plane being destroyed.
    /// </summary>
    void OtherPlayerDestroys(GameObject go, PlayerType playerType, PersonType personType)
    {
		if(gameQuit || Application.isLoadingLevel){
			return;
		}
        // The camp lists are updated even after game over; only the ending check below is skipped.
        RemoveFriendAndEnemy(go, playerType);
		if(gameState == GameState.GameOver){
            return;
		}
        // In co-op, losing any other plane while the local plane is already gone ends the match,
        // unless a Photon disconnect is already ending it.
        if (!disconnectedFromPhoton && gameMode == GameModes.SUR_COOP && !player)
        {
			GameOver();
        }
    }
    
    
    /// <summary>
    /// Handles the local plane's destruction: choose a plane to spectate, then respawn or end the
    /// match by mode.
    /// </summary>
    void PlayerDestroy()
    {
		if(gameState == GameState.GameOver){
			return;
		}
		if(gameQuit || Application.isLoadingLevel){
			return;
		}
        if (disconnectedFromPhoton)
        {
            return;
        }
        if (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2)
        {
            if (Enemys.Count > 0 && Enemys[0] != null)
            {
				MonoSingleton<CameraManager>.inst.LookOn(Enemys[0].transform);
            }
            else if (Friends.Count > 0 && Friends[0] != null)
            {
                MonoSingleton<CameraManager>.inst.LookOn(Friends[0].transform);
            }
			// Respawn happens only with at least 5 s left; InitPlayer_Coroutine then waits another
			// 5 s.
			if(showTime >= 5){
				StartCoroutine(InitPlayer_Coroutine());
			}		
        }
        else if (gameMode == GameModes.SUR_COOP)
        {
            if (Friends.Count > 0 && Friends[0] != null)
            {
                MonoSingleton<CameraManager>.inst.LookOn(Friends[0].transform);
                menuOfGame.DismissHUDPage();
                TextManager.inst.ShowSpectatorText(false); 
            }
            else if (Enemys.Count > 0 && Enemys[0] != null)
            {
                MonoSingleton<CameraManager>.inst.LookOn(Enemys[0].transform);
				GameOver();
            }
        }
        else if (gameMode == GameModes.SUR_SINGLE)
        {
            if (Enemys.Count > 0 && Enemys[0] != null)
            {
                MonoSingleton<CameraManager>.inst.LookOn(Enemys[0].transform);
            }
			GameOver();
		}
		else if (gameMode == GameModes.Training)
		{
			// Training always respawns after 3 seconds.
			Invoke("InitPlayer", 3.0f);
		}
        else
        {
			GameOver();
        }
    }
	
	/// <summary>
	/// Checks the state again after the wait, because the round may have ended meanwhile.
	/// </summary>
	IEnumerator InitPlayer_Coroutine(){
		yield return new WaitForSeconds(5f);
		if(gameState != GameState.GameOver){
			InitPlayer();
		}
	}

	/// <summary>
	/// Ends the match once: later calls return at the top. It closes the Photon room on the master,
	/// records the game time, removes the local plane and brings in the result page.
	/// </summary>
	public void GameOver() 
    {
		if(gameState == GameState.GameOver)
		{
			return;
		}
		AllowAutorotateToLandscape();
		PhotonNetworkRoomManager.inst.roomStatus = RoomStatus.Wait;
		// The master closes the room and publishes "RoomStatus" through the room's custom
		// properties.
		if(!PhotonNetwork.offlineMode && PhotonNetwork.connected && PhotonNetwork.isMasterClient && PhotonNetwork.room != null){
			PhotonNetwork.room.open = false;
			System.Collections.Hashtable table = new System.Collections.Hashtable();
			table = PhotonNetwork.room.customProperties;
			table["RoomStatus"] = PhotonNetworkRoomManager.inst.roomStatus.ToString();
			PhotonNetwork.room.SetCustomProperties(table);
		}
		// From here on the timer, spawns and destroy handlers stop acting.
		gameState = GameState.GameOver;
		gameEndTime = Time.time;
        realyEndTime = NetworkTime();
		
		float time = 0;
		if (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2)
        {
			// The +1 counts a partly played second. Versus caps the time at roundTime: for
			// example, 200 s elapsed on a 180 s round records 180. Survival is not capped.
			time = Mathf.Clamp(gameEndTime - gameStartTime + 1, 0, roundTime);
		} else {
			time = gameEndTime - gameStartTime + 1;
		}
		// The game time is stored only in the local user's entry.
		if(UserProfile.inst.myCamp == Camps.Red){
			if(RedCampGameResults.ContainsKey(userId)){
				RedCampGameResults[userId].GameTime = time;
			}
		} else if(UserProfile.inst.myCamp == Camps.Blue){
			if(BlueCampGameResults.ContainsKey(userId)){
				BlueCampGameResults[userId].GameTime = time;
			}
		}
		if(player){
			Destroy(player);
		}

        if (UserProfile.inst.gameInfo.gameMode != GameModes.Training)
        {
            UserProfile.inst.IsFinishSingle = true;
        }
		TextManager.inst.ShowSpectatorText(true);
		// With a spectator target, other planes are removed after 5 s so the ending can be
		// watched; without one, they are removed at once.
		if(MonoSingleton<CameraManager>.inst.lookOnController.Target){
            menuOfGame.BringInGameOverPage(5f);
            Invoke("DestroyOtherGamePlayer",5f);
		} else {
			menuOfGame.BringInGameOverPage(2f);
			DestroyOtherGamePlayer();
		}
		Enemys.Clear();
		Friends.Clear();
	}
    /// <summary>
    /// Destroys every other plane still alive on this peer. The list entries themselves stay.
    /// </summary>
    public void DestroyOtherGamePlayer()
    {
        foreach (GamePlayer otherPlayer in otherGamePlayers)
        {
            if (otherPlayer.player)
            {
                Destroy(otherPlayer.player);
            }
        }
    }
    
    /// <summary>
    /// Messenger handler for an AI or virtual-player plane being destroyed. It updates the lists,
    /// then advances the wave or respawns the virtual player.
    /// </summary>
    void AIDestroys(GameObject go, PlayerType playerType, PersonType personType)
    {
        if (gameQuit || Application.isLoadingLevel)
        {
            return;
        }
        // The name is captured for the virtual-player respawn lookup before the object is removed
        // from the lists.
        string name = go.name;
        RemoveFriendAndEnemy(go, playerType);
        RemoveAIPlayer(go);
		if(gameState == GameState.GameOver){
            return;
		}
		if (inst.gameMode != GameModes.Training && personType == PersonType.AI)
        {
			AICount--;
			// Spawns the next table entry on the master while any remain. For example, count 10
			// and maxCount 4: the opening batch leaves 6 remaining, so the first death spawns
			// fighterDatas[10 - 6] = fighterDatas[4].
			if(currentWaveRemainingAICount > 0){
				TextManager.inst.ShowGameInfo("A New Enemy Coming");
				if(IsMasterServer()){
                    InitAI(DataManager.AIWaves.waveDatas[CurrentWave - 1].fighterDatas[DataManager.AIWaves.waveDatas[CurrentWave - 1].count - currentWaveRemainingAICount]);
                }
			} 
			if(AICount == 0){
                // A cleared fifth wave brings a boss. After the boss dies isBossWave is true, so
                // the next zero moves on to NextWave.
                if (CurrentWave % 5 == 0 && !isBossWave)
                {
					StartCoroutine(NextBossWaveText());
                    if (IsMasterServer())
                    {
                        StartCoroutine(NextBossWave());
                        // In co-op the master starts NextBossWave twice, so two bosses spawn.
                        if (gameMode == GameModes.SUR_COOP) {
                            StartCoroutine(NextBossWave());
                        }
                    }
                }
                else
                {
                    StartCoroutine(NextWave());
                }
			}
			
        }
        else if (personType == PersonType.virtualPerson)
        {
			// The Photon master in versus brings a destroyed virtual player back after 5 s, if at
			// least 5 s remain.
			if (netMode == NetModes.PHOTON && PhotonNetwork.isMasterClient && (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2)){
				if(showTime>= 5.0f){
					StartCoroutine(InitVirtualPlayer(name));
				}
			} else if (netMode == NetModes.PHOTON && gameMode == GameModes.SUR_COOP && !player) {
				GameOver();			
			} 
        }
    }

    /// <summary>
    /// Removes the given plane from the list matching its type. It walks backwards so RemoveAt does
    /// not skip entries, and drops destroyed (null) entries on the way.
    /// </summary>
    void RemoveFriendAndEnemy(GameObject go, PlayerType playerType)
    {
        if (playerType == PlayerType.Friend)
        {
            for (int i = Friends.Count - 1; i >= 0; i--)
            {
				if(Friends[i] == null){
					Friends.RemoveAt(i);
				} else if(Friends[i] == go){
                    Friends.RemoveAt(i);
                }
            }
        }
        else if (playerType == PlayerType.Enemy)
        {
            for (int i = Enemys.Count - 1; i >= 0; i--)
            {
				if(Enemys[i] == null){
					Enemys.RemoveAt(i);
				} else if(Enemys[i] == go){
                    Enemys.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Removes entries of AI type whose plane is the given object or already destroyed. Human and
    /// virtual entries stay.
    /// </summary>
    void RemoveAIPlayer(GameObject go) 
    {
        for (int i = otherGamePlayers.Count - 1; i >= 0; i--)
        {
            if (otherGamePlayers[i].userInfo.personType == PersonType.AI)
            {
                if (otherGamePlayers[i].player == go || otherGamePlayers[i].player == null)
                {
                    otherGamePlayers.RemoveAt(i);
                }
            }
        }
        for (int i = gamePlayers.Count - 1; i >= 0; i--)
        {
            if (gamePlayers[i].userInfo.personType == PersonType.AI)
            {
                if (gamePlayers[i].player == go || gamePlayers[i].player == null)
                {
                    gamePlayers.RemoveAt(i);
                }
            }
        }
    }
	
	/// <summary>
	/// After the 5 s wait the virtual player is looked up by name; if it was kicked meanwhile,
	/// nothing spawns.
	/// </summary>
	IEnumerator InitVirtualPlayer(string name){
		yield return new WaitForSeconds(5);
		VirtualPlayer virtualPlayer = PhotonNetworkRoomManager.inst.Find(name);
		if(virtualPlayer != null){
			InitAI(virtualPlayer);
		}
	}

	/// <summary>
	/// The banner shows at 4 s and the boss spawns at 6 s.
	/// </summary>
	IEnumerator NextBossWaveText()
    {
        yield return new WaitForSeconds(4);
        TextManager.inst.ShowGameInfo("Boss is Coming!");
	}

    IEnumerator NextBossWave()
    {
        yield return new WaitForSeconds(6);
        // The boss table is 0-based per boss wave. For example, CurrentWave 15 reads waveDatas[2].
        InitBossAI(DataManager.AIBossWaves.waveDatas[CurrentWave / 5 - 1].fighterDatas[0]);
    }

    /// <summary>
    /// Wave loop step: save the best wave, award the cleared wave, advance CurrentWave and load its
    /// counts, wait, then spawn the wave or declare the win.
    /// </summary>
    IEnumerator NextWave()
    {
        #region 保存最好成绩
        // At this point CurrentWave is the wave just cleared, or 0 on the first call.
        if (CurrentWave > UserProfile.inst.MaxCompletedWaveOfSingle && UserProfile.inst.gameInfo.gameMode == GameModes.SUR_SINGLE)
        {
            UserProfile.inst.MaxCompletedWaveOfSingle = CurrentWave;
            Messenger.Broadcast("NewMaxWave");
        }
        else if (CurrentWave > UserProfile.inst.MaxCompleteWaveOfCoop && UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP)
        {
            UserProfile.inst.MaxCompleteWaveOfCoop = CurrentWave;
            Messenger.Broadcast("NewMaxWave");
        }
        #endregion
        // Spawn numbering restarts for each wave.
        InitAICountOfEachWave = 0;
		if(CurrentWave != 0){
			WaveCompleteAward(CurrentWave);
            // After the last wave only the number advances, without a table lookup; the win branch
            // below then ends the match.
            if (CurrentWave == DataManager.AIWaves.maxWave)
            {
                this.AddCurrentWave(1);
            }
            else
            {
                this.AddCurrentWave(1);
                currentWaveAICount = DataManager.AIWaves.waveDatas[CurrentWave - 1].count;
                currentWaveMaxAICount = DataManager.AIWaves.waveDatas[CurrentWave - 1].maxCount;
            }
			yield return new WaitForSeconds(3f);          
            // After clearing a fifth wave (boss included) there is an extra 2 s. For example,
            // clearing wave 5 makes currentWave 6, and (6 - 1) % 5 == 0.
            if (currentWave > 1 && (currentWave - 1) % 5 == 0)
            {
			    yield return new WaitForSeconds(2);
            }
            TextManager.inst.ShowWaveInfo("Wave Completed!");
		} else {
            this.AddCurrentWave(1);
            currentWaveAICount = DataManager.AIWaves.waveDatas[CurrentWave - 1].count;
            currentWaveMaxAICount = DataManager.AIWaves.waveDatas[CurrentWave - 1].maxCount;
			yield return new WaitForSeconds(2);
		}
		if (CurrentWave <= DataManager.AIWaves.maxWave){
			yield return new WaitForSeconds(4);

			// The match may have ended during the waits; no spawn happens then.
			if (gameState != GameState.GameOver){
				Messenger<int>.Broadcast("UpdateWaveText", CurrentWave);
				TextManager.inst.ShowWaveInfo("Wave" + CurrentWave);
				InitWaveAI();
			}
		} else {
			TextManager.inst.ShowWaveInfo("You Win");
			GameOver();
		}
	}

    /// <summary>
    /// Reports wave progress to analytics only at waves 5, 10, 15, 20, 25, 30 and 35.
    /// </summary>
    void AnalyticsUserEventWave(int currentCompletedWave) 
    {
        switch (currentCompletedWave) {
            case 5: {
                    if (gameMode == GameModes.SUR_COOP) {
                        AnalyticsManager.inst.ReportCoopWave(currentCompletedWave);
                    } else if (gameMode == GameModes.SUR_SINGLE) {
                        AnalyticsManager.inst.ReportSingWave(currentCompletedWave);
                    }
                    break;
                }
            case 10: {
                    if (gameMode == GameModes.SUR_COOP) {
                        AnalyticsManager.inst.ReportCoopWave(currentCompletedWave);
                    } else if (gameMode == GameModes.SUR_SINGLE) {
                        AnalyticsManager.inst.ReportSingWave(currentCompletedWave);
                    }
                    break;
                }
            case 15: {
                    if (gameMode == GameModes.SUR_COOP) {
                        AnalyticsManager.inst.ReportCoopWave(currentCompletedWave);
                    } else if (gameMode == GameModes.SUR_SINGLE) {
                        AnalyticsManager.inst.ReportSingWave(currentCompletedWave);
                    }
                    break;
                }
            case 20: {
                    if (gameMode == GameModes.SUR_COOP) {
                        AnalyticsManager.inst.ReportCoopWave(currentCompletedWave);
                    } else if (gameMode == GameModes.SUR_SINGLE) {
                        AnalyticsManager.inst.ReportSingWave(currentCompletedWave);
                    }
                    break;
                }
            case 25: {
                    if (gameMode == GameModes.SUR_COOP) {
                        AnalyticsManager.inst.ReportCoopWave(currentCompletedWave);
                    } else if (gameMode == GameModes.SUR_SINGLE) {
                        AnalyticsManager.inst.ReportSingWave(currentCompletedWave);
                    }
                    break;
                }
            case 30: {
                    if (gameMode == GameModes.SUR_COOP) {
                        AnalyticsManager.inst.ReportCoopWave(currentCompletedWave);
                    } else if (gameMode == GameModes.SUR_SINGLE) {
                        AnalyticsManager.inst.ReportSingWave(currentCompletedWave);
                    }
                    break;
                }
            case 35: {
                    if (gameMode == GameModes.SUR_COOP) {
                        AnalyticsManager.inst.ReportCoopWave(currentCompletedWave);
                    } else if (gameMode == GameModes.SUR_SINGLE) {
                        AnalyticsManager.inst.ReportSingWave(currentCompletedWave);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Rewards the cleared wave to the local user and, unless a teammate has disconnected, to each
    /// non-AI Red teammate. It reads Red entries only, and the dictionary indexer throws when an
    /// entry is missing.
    /// </summary>
    void WaveCompleteAward(int currentCompletedWave)
    {
        AnalyticsUserEventWave(currentCompletedWave);
        // 增加玩家xp
        RedCampGameResults[userId].AddExp(10);
        // Credit is wave × 10 up to wave 5, then 55 to 70 for waves 6 to 9, and 75 from wave 10.
        // For example, wave 3 gives 30, wave 8 gives 65 and wave 12 gives 75.
        int credit = currentCompletedWave * 10;
        switch (currentCompletedWave)
        {
            case 6: credit = 55;
                break;
            case 7: credit = 60;
                break;
            case 8: credit = 65;
                break;
            case 9: credit = 70;
                break;
        }
        if (currentCompletedWave > 9) {
            credit = 75;
        }
        RedCampGameResults[userId].AddCredit(credit);
        if (!copartnerDisconnected)
        {
            // 增加其他队友xp
            foreach (GamePlayer otherPlayer in otherGamePlayers)
            {
                if (otherPlayer.userInfo.camp == Camps.Red)
                {
                    if (otherPlayer.userInfo.personType != PersonType.AI)
                    {
                        RedCampGameResults[otherPlayer.userInfo.userId].AddExp(10);
                        RedCampGameResults[otherPlayer.userInfo.userId].AddCredit(credit);
                    }
                }
            }
        }
        Messenger<int>.Broadcast("UpdateCreditText", RedCampGameResults[userId].Credit);
    }
	
    #region 元数据传输相关
    /// <summary>
    /// Photon callback when a player joins. The master sends the newcomer the results and the start
    /// time; every peer sends its own plane so the newcomer can spawn it.
    /// </summary>
    void OnPhotonPlayerConnected(PhotonPlayer connectedPlayer)
    {
		if(PhotonNetwork.isMasterClient){
            // Four parts joined with '^': Red results JSON, Blue results JSON, Red leave result,
            // Blue leave result. SendGameResult_Remote splits on the same character.
            SendMessageToPeers(connectedPlayer, string.Empty, "SendGameResult_Remote",
                Json.Serialize(RedCampGameResults) + "^" +
				Json.Serialize(BlueCampGameResults) + "^" +
				RedCampLeaveGameResults.ToString() + "^" +
			    BlueCampLeaveGameResults.ToString());
			SendMessageToPeers(connectedPlayer, string.Empty, "CountTime_Remote", realyStartTime.ToString(CultureInfo.InvariantCulture));
		}
        TextManager.inst.AddNetInfo(connectedPlayer.name + " connected to Game");
        if (player)
        {
            float hp = player.GetComponent<Fighter>().HP;
            float hpTemp = player.GetComponent<Fighter>().HPTemp;
            PhotonView photonView_Mine = player.GetComponent<PhotonView>();
            FighterCommon fighterScript = player.GetComponent<FighterCommon>();
            DataTransmission dataTransmission = new DataTransmission(fighterScript.userInfo,
                                                                     player.transform.position,
                                                                     photonView_Mine.viewID.ID,
                                                                     PhotonNetwork.player.ID,
                                                                     hp,
                                                                     hpTemp,
                                                                     0, 0, false, currentWave);
            SendMessageToPeers(connectedPlayer, string.Empty, "InitPlayer_Remote", dataTransmission.ToString());
        }
    }
    [RPC]
    void SendGameResult_Remote(string param){
        string[] GameResultParam = param.Split('^');
		Dictionary<string, object> redCampgameresults = Json.Deserialize(GameResultParam[0]) as Dictionary<string, object>;
        Dictionary<string, object> blueCampgameresults = Json.Deserialize(GameResultParam[1]) as Dictionary<string, object>;

        foreach (KeyValuePair<string, object> item in redCampgameresults)
        {
            if (!RedCampGameResults.ContainsKey(item.Key))
            {
                RedCampGameResults.Add(item.Key, new GameResult(item.Value.ToString()));
            }
            else
            {
                RedCampGameResults[item.Key] = new GameResult(item.Value.ToString());
            }
        }
        foreach (KeyValuePair<string, object> item in blueCampgameresults)
        {
            if (!BlueCampGameResults.ContainsKey(item.Key))
            {
                BlueCampGameResults.Add(item.Key, new GameResult(item.Value.ToString()));
            }
            else
            {
                BlueCampGameResults[item.Key] = new GameResult(item.Value.ToString());
            }
        }
		RedCampLeaveGameResults = new GameResult(GameResultParam[2]);
		BlueCampLeaveGameResults = new GameResult(GameResultParam[3]);
		if(gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2){
        	UpdateScore();
		}
    }
    #endregion

    /// <summary>
    /// Kills for the local camp are the deaths of the opposing camp, including players who left;
    /// deaths are the local camp's own. For example, Red with Blue deaths 2 and 1 plus 1 from a
    /// player who left gets kills = 4.
    /// </summary>
    public void UpdateScore() {
		int kills = 0;
		int deaths = 0;
        if (UserProfile.inst.myCamp == Camps.Red) {
            foreach (GameResult result in BlueCampGameResults.Values) {
				kills += result.Deaths;
            }
            kills += BlueCampLeaveGameResults.Deaths;

			foreach (GameResult result in RedCampGameResults.Values) {
				deaths += result.Deaths;
			}
			deaths += RedCampLeaveGameResults.Deaths;
			
        } else if (UserProfile.inst.myCamp == Camps.Blue) {
			foreach (GameResult result in RedCampGameResults.Values) {
				kills += result.Deaths;
			}
			kills += RedCampLeaveGameResults.Deaths;

            foreach (GameResult result in BlueCampGameResults.Values) {
				deaths += result.Deaths;
            }
			deaths += BlueCampLeaveGameResults.Deaths;
        }
		Messenger<int>.Broadcast("UpdateKillsText", kills);
        Messenger<int>.Broadcast("UpdateDeathText", deaths);
        Messenger<int, int>.Broadcast("UpdateGameOverResult", kills, deaths);
    }

    /// <summary>
    /// Shorter overloads: no assists, then a zero position, forwarding to the full Statistics.
    /// </summary>
    public void Statistics(string name, string causeAlias, Camps causeCamp, PersonType personType, int AIFlightGrade, Camps myCamp, string deadName)
    {
        List<string> tempList = new List<string>();
        this.Statistics(name, causeAlias, causeCamp, personType, AIFlightGrade, myCamp, deadName, tempList);
    }

    public void Statistics(string name, string causeAlias, Camps causeCamp, PersonType personType, int AIFlightGrade, Camps myCamp, string deadName, List<string> assistPlayers)
    {
        this.Statistics(name, causeAlias, causeCamp, personType, AIFlightGrade, myCamp, deadName, assistPlayers, new Vector3(0, 0, 0));
    }
	
    /// <summary>
    /// Records one kill. It credits the killer's camp entry by victim type, pays experience and
    /// credits, records the victim's death, and refreshes versus scores.
    /// </summary>
    public void Statistics(string name, string causeAlias, Camps causeCamp, PersonType personType, int AIFlightGrade, Camps myCamp, string deadName, List<string> assistPlayers, Vector3 Pos)
    {
        if (causeCamp == Camps.Red) {
            if (RedCampGameResults.ContainsKey(name)){
                if (personType == PersonType.AI)
                {
					int AIXP = 0;
                    
                    // A normal AI kill is worth grade × 5 XP; for example, a grade-4 plane gives
                    // 20.
                    if (!isBossWave)
                    {
                        AIXP = AIFlightGrade * 5;
						TextManager.inst.AddXP(AIXP);						
                    }
                    else if (UserProfile.inst.gameInfo.gameMode != GameModes.Training && AICount == 1)
                    {
						string AwardType = String.Empty;
                        bool isCannonWave = false;
                        int AwardIndex = 0;
                        int wave = CurrentWave / 5;

                        switch (wave) {
                            case 1: AIXP = 20; break;
                            case 2: AIXP = 30; break;
                            case 3: AIXP = 35; break;
                            case 4: AIXP = 35; break;
                            case 5: AIXP = 40; break;
                            case 6: AIXP = 45; break;
                            case 7: AIXP = 50; break;
                            case 8: AIXP = 60; break;
                        }
                        AwardType = DataManager.GetBossAwardName(wave, ref AwardIndex, ref isCannonWave);
                        TextManager.inst.AddBossXP(AIXP, AwardIndex, AwardType);
                        if (isCannonWave)
                        {
                            Messenger<String, int>.Broadcast("AddRewardCannon", AwardType, AwardIndex);
                            Messenger.Broadcast("OwnerCannonChanged");
                        }
                        else
                        {
                            Messenger<String, int>.Broadcast("AddRewardMissile", AwardType, AwardIndex);
                            Messenger.Broadcast("OwnerMissileChanged");
                        }
                        Messenger.Broadcast("RefreshWeaponAward");
                    }
                        // The killer's entry gets the kill and the XP. A kill by someone else also
                        // gives the local user the same XP; a kill by the local user gives non-AI
                        // Red teammates grade × 5.
                        RedCampGameResults[name].AddKillsNpc(1);
                        RedCampGameResults[name].AddExp(AIXP);
                        if (name != UserProfile.inst.UserId)
                        {
                            RedCampGameResults[UserProfile.inst.UserId].AddExp(AIXP);
                        }
                        else 
                        {
                            if (!copartnerDisconnected) 
                            {
                                foreach (GamePlayer otherPlayer in otherGamePlayers)
                                {
                                    if (otherPlayer.userInfo.camp == Camps.Red)
                                    {
                                        if (otherPlayer.userInfo.personType != PersonType.AI)
                                        {
                                            RedCampGameResults[otherPlayer.userInfo.userId].AddExp(AIFlightGrade * 5);
                                        }
                                    }
                                }
                            }
                        }
                } 
                else if (personType == PersonType.virtualPerson || personType == PersonType.realyPerson)
                {
                    RedCampGameResults[name].AddKillsPlayerInBattle(1);
                    GamePlayer killPlayer = null;
                    GamePlayer deadPlayer = null;
                    int XP = 0;
                    int awardCredit = 0;
                    // Finds killer and victim among the local player and other players; both must
                    // be found for any reward.
                    if (name == UserProfile.inst.UserId)
                        killPlayer = localPlayer;
                    if (deadName == UserProfile.inst.UserId)
                        deadPlayer = localPlayer;
                    foreach (GamePlayer otherPlayer in inst.otherGamePlayers)
                    {
                        if (deadName == otherPlayer.userInfo.userId)
                            deadPlayer = otherPlayer;
                        if (name == otherPlayer.userInfo.userId)
                            killPlayer = otherPlayer;
                        if (deadPlayer != null && killPlayer != null)
                            break;
                    }
                    if (deadPlayer != null && killPlayer != null)
                    {
                        // Level bands: a victim more than 3 levels above the killer gives 25 XP
                        // and 50 credits, more than 4 below gives 15 and 30, otherwise 20 and 40.
                        // For example, killer 10 against 14 gives 25, against 5 gives 15, against
                        // 6 gives 20.
                        if (deadPlayer.userInfo.level > (killPlayer.userInfo.level + 3))
                        {
                            XP = 25;
                            awardCredit = 50;
                        }
                        else if (deadPlayer.userInfo.level < (killPlayer.userInfo.level - 4))
                        {
                            XP = 15;
                            awardCredit = 30;
                        }
                        else
                        {
                            XP = 20;
                            awardCredit = 40;
                        }
                        RedCampGameResults[name].AddExp(XP);
                        RedCampGameResults[name].AddCredit(awardCredit);
                        // Each assisting player other than the killer who has an entry in the same
                        // camp gets 10 XP, 15 credits and one assist.
                        foreach(string assistPlayerName in assistPlayers){
							if(assistPlayerName == name){
								continue;
							}
                            if (RedCampGameResults.ContainsKey(assistPlayerName)) {
                                RedCampGameResults[assistPlayerName].AddExp(10);
                                RedCampGameResults[assistPlayerName].AddCredit(15);
								RedCampGameResults[assistPlayerName].AddAssistPlayer(1);
                            }
                        }
                    }
                    if (name == UserProfile.inst.UserId) {
                        TextManager.inst.AddXP(XP);
                    }
                }
            }
        }else if (causeCamp == Camps.Blue) {
            if (BlueCampGameResults.ContainsKey(name)){
                if (personType == PersonType.virtualPerson || personType == PersonType.realyPerson)
                {
                    BlueCampGameResults[name].AddKillsPlayerInBattle(1);
                    GamePlayer killPlayer = null;
                    GamePlayer deadPlayer = null;
                    int XP = 0;
                    int awardCredit = 0;
                    if (name == UserProfile.inst.UserId)
                        killPlayer = localPlayer;
                    if (deadName == UserProfile.inst.UserId)
                        deadPlayer = localPlayer;
                    foreach (GamePlayer otherPlayer in inst.otherGamePlayers)
                    {
                        if (deadName == otherPlayer.userInfo.userId)
                            deadPlayer = otherPlayer;
                        if (name == otherPlayer.userInfo.userId)
                            killPlayer = otherPlayer;
                        if (deadPlayer != null && killPlayer != null)
                            break;
                    }
                    if (deadPlayer != null && killPlayer != null)
                    {
                        if (deadPlayer.userInfo.level > (killPlayer.userInfo.level + 3))
                        {
                            XP = 25;
                            awardCredit = 50;
                        }
                        else if (deadPlayer.userInfo.level < (killPlayer.userInfo.level - 4))
                        {
                            XP = 15;
                            awardCredit = 30;
                        }
                        else
                        {
                            XP = 20;
                            awardCredit = 40;
                        }
                        BlueCampGameResults[name].AddExp(XP);
                        BlueCampGameResults[name].AddCredit(awardCredit);
                        foreach(string assistPlayerName in assistPlayers){
							if(assistPlayerName == name){
								continue;
							}
                            if (BlueCampGameResults.ContainsKey(assistPlayerName)) {
                                BlueCampGameResults[assistPlayerName].AddExp(10);
                                BlueCampGameResults[assistPlayerName].AddCredit(15);
								BlueCampGameResults[assistPlayerName].AddAssistPlayer(1);
                            }
                        }
                    }
                    if (name == UserProfile.inst.UserId) {
                        TextManager.inst.AddXP(XP);
                    }
                }
            }
        }

        // For non-AI victims, the death goes to the victim's camp (myCamp here). It counts as
        // killed only when the cause had a camp.
        if (personType != PersonType.AI)
        {
            // myCamp 死亡玩家阵营
            if (myCamp == Camps.Red) {
                RedCampGameResults[deadName].AdddDeaths(1);
                if (causeCamp != Camps.NULL)
                {
                    RedCampGameResults[deadName].AddBeKilled(1);
                }
            } else if (myCamp == Camps.Blue){
                BlueCampGameResults[deadName].AdddDeaths(1);
                if (causeCamp != Camps.NULL)
                {
                    BlueCampGameResults[deadName].AddBeKilled(1);
                }
            }
        }
        if (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2) {
            UpdateScore();
        }
    }
	
	/// <summary>
	/// Counts a critical hit for the local user in the given camp, creating the entry if needed.
	/// From 15 hits onward, every further hit broadcasts the achievement count.
	/// </summary>
	public void AddCritCount(Camps camp){
		if(camp == Camps.Red){		
			if (RedCampGameResults.ContainsKey(UserProfile.inst.UserId)) {
				RedCampGameResults[UserProfile.inst.UserId].AddCritCount(1);
			} else {
				GameResult result = new GameResult();
				result.AddCritCount(1);
				RedCampGameResults.Add(UserProfile.inst.UserId, result);
			}
			if (RedCampGameResults[UserProfile.inst.UserId].CritCount >= 15) {
				Messenger<int>.Broadcast("ReportHeadshotAchievement", RedCampGameResults[UserProfile.inst.UserId].CritCount);
			}
		} else if (camp == Camps.Blue){			
			if (BlueCampGameResults.ContainsKey(UserProfile.inst.UserId)) {
				BlueCampGameResults[UserProfile.inst.UserId].AddCritCount(1);
			} else {
				GameResult result = new GameResult();
				result.AddCritCount(1);
				BlueCampGameResults.Add(UserProfile.inst.UserId, result);
			}
			if (BlueCampGameResults[UserProfile.inst.UserId].CritCount >= 15) {
				Messenger<int>.Broadcast("ReportHeadshotAchievement", BlueCampGameResults[UserProfile.inst.UserId].CritCount);
			}
		}
	}

    /// <summary>
    /// Resends every non-human other player to one peer as an InitAI_Remote spawn, with the boss
    /// flag cleared.
    /// </summary>
    void DestroyKickedPlayer(PhotonPlayer targetPlayer)
    {
        foreach (GamePlayer otherPlayer in otherGamePlayers)
        {
            if (otherPlayer.player && otherPlayer.userInfo.personType != PersonType.realyPerson)
            {
                float hp = otherPlayer.player.GetComponent<AIFighter>().HP;
                float hpTemp = otherPlayer.player.GetComponent<AIFighter>().HPTemp;
                PhotonView photonView_Target = otherPlayer.player.GetComponent<PhotonView>();
                FighterCommon AI_Plane = otherPlayer.player.GetComponent<FighterCommon>();
                DataTransmission dataTransmission = new DataTransmission(AI_Plane.userInfo,
                                                                         otherPlayer.player.transform.position,
                                                                         photonView_Target.viewID.ID,
                                                                         PhotonNetwork.player.ID,
                                                                         hp,
                                                                         hpTemp,
                                                                         AI_Plane.grade,
                                                                         AI_Plane.intelligence,
                                                                         false, currentWave);
                SendMessageToPeers(targetPlayer, string.Empty, "InitAI_Remote", dataTransmission.ToString());
            }
        }
    }

    /// <summary>
    /// Messenger handler that sends the same per-plane spawn messages to one peer, so that peer can
    /// rebuild the room's AI and virtual players.
    /// </summary>
    void InitVirtualPlayerToRemote(PhotonPlayer targetPlayer)
    {
        foreach (GamePlayer otherPlayer in otherGamePlayers)
        {
            if (otherPlayer.player!=null && otherPlayer.userInfo.personType != PersonType.realyPerson)
            {
                float hp = otherPlayer.player.GetComponent<AIFighter>().HP;
                float hpTemp = otherPlayer.player.GetComponent<AIFighter>().HPTemp;
                PhotonView photonView_Target = otherPlayer.player.GetComponent<PhotonView>();
                FighterCommon AI_Plane = otherPlayer.player.GetComponent<FighterCommon>();
                DataTransmission dataTransmission = new DataTransmission(AI_Plane.userInfo,
                                                                         otherPlayer.player.transform.position,
                                                                         photonView_Target.viewID.ID,
                                                                         PhotonNetwork.player.ID,
                                                                         hp,
                                                                         hpTemp,
                                                                         AI_Plane.grade,
                                                                         AI_Plane.intelligence,
                                                                         false, currentWave);
                SendMessageToPeers(targetPlayer, string.Empty, "InitAI_Remote", dataTransmission.ToString());
            }
        }
    }

    /// <summary>
    /// Kicks the first non-human player with the given id: announces it, destroys its networked
    /// plane and clears the entry's plane. It then tells every peer, this one included, to move the
    /// player's results.
    /// </summary>
    void KickOutVirtualPlayerInGame(string id)
    {
        foreach (GamePlayer otherPlayer in otherGamePlayers)
        {			
			if(otherPlayer.userInfo.personType != PersonType.realyPerson && otherPlayer.userInfo.userId 
				== id){
				bool isFriend = false;
				if(otherPlayer.userInfo.camp == UserProfile.inst.myCamp){
					isFriend = true;
				} 
				TextManager.inst.AddNetInfo(Utils.ProcLength(otherPlayer.userInfo.userAlias, isFriend) +" disconnected From Game");
				if(otherPlayer.player != null){
					PhotonNetwork.Destroy(otherPlayer.player.GetComponent<PhotonView>());
				}
				otherPlayer.player = null;
				photonView.RPC("KickVirtualPlayer", PhotonTargets.All, otherPlayer.userInfo.userId + "|" + otherPlayer.userInfo.camp);
                break;
            }	
        }
    }

	[RPC]
	void KickVirtualPlayer(string param){
		string[] paramList = param.Split('|');		
		Camps camp = (Camps)Enum.Parse(typeof(Camps), paramList[1],true);
		string userId = paramList[0]; 
		if(camp == Camps.Red){
			if(RedCampGameResults.ContainsKey(userId)){
				RedCampLeaveGameResults.AddResult(RedCampGameResults[userId]);
				RedCampGameResults.Remove(userId);
			}
		} else if(camp == Camps.Blue){
			if(BlueCampGameResults.ContainsKey(userId)){
				BlueCampLeaveGameResults.AddResult(BlueCampGameResults[userId]);
				BlueCampGameResults.Remove(userId);
			}
		}
	}
    #region 发送消息相关
    /// <summary>
    /// Local surrender. It marks a versus loss if undecided, tells the 1v1 opponent the time,
    /// leaves the room or session, and ends the match.
    /// </summary>
    public void GiveUp()
    {
		giveUpTime = NetworkTime();
		if(gameMode == GameModes.VER_1v1){
			if(battleSituation == BattleSituation.Null){
				battleSituation = BattleSituation.Failure;
			}
			SendMessageToAllPeersReliably("GiveUp_Remote", giveUpTime.ToString(CultureInfo.InvariantCulture));
		} else if(gameMode == GameModes.VER_2v2){
			if(battleSituation == BattleSituation.Null){
				battleSituation = BattleSituation.Failure;
			}
		}
        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.LeaveRoom();
        }
        if (GKSessionController.inst.isConnected)
        {
            GKSessionController.inst.Disconnect();
        }
		
		if(player != null){
			Fighter playerFighter = player.GetComponent<Fighter>();
			// Leaving with HP below half of HPTemp costs 50 durability outside Training. For
			// example, 400 of 1000 HP loses durability; 600 does not.
			if(playerFighter.HP < (playerFighter.HPTemp / 2) && gameMode != GameModes.Training){
				UserProfile.inst.AddFighterDurability(UserProfile.inst.CurrentFighter, -50);
			}
		}
		GameOver();
    }
	
	[RPC]
	public void GiveUp_Remote(string param){
		giveUpTime_Remote = float.Parse(param, CultureInfo.InvariantCulture);
		if(giveUpTime == 0){
			battleSituation = BattleSituation.Victory;
		} else if(giveUpTime > giveUpTime_Remote){
			battleSituation = BattleSituation.Victory;
		} else if(giveUpTime < giveUpTime_Remote){
			battleSituation = BattleSituation.Failure;
		} else {
			battleSituation = BattleSituation.Tie;
		}
	}

    /// <summary>
    /// Photon online sends an RPC to the others. GameKit-style modes send through the session to
    /// this object's name. Offline and local play send nothing.
    /// </summary>
    void SendMessageToAllPeersReliably(string methodName, string param)
    {
        if (netMode == NetModes.PHOTON && !PhotonNetwork.offlineMode && PhotonNetwork.connected)
        {
            photonView.RPC(methodName, PhotonTargets.Others, param);
        }
        else if (netMode == NetModes.BLUETOOTH || netMode == NetModes.GAMECENTER || netMode == NetModes.WIFI)
        {
            if (GKSessionController.inst.isConnected)
            {
                GKSessionBinding.SendMessageToAllPeersReliably(gameObject.name, methodName, param);
            }
        }
    }

    /// <summary>
    /// Sends to one peer: the Photon target, or the GameKit peer id wrapped in a one-element array.
    /// Callers here pass string.Empty as peerId.
    /// </summary>
    void SendMessageToPeers(PhotonPlayer target, string peerId, string methodName, string param)
    {
        if (netMode == NetModes.PHOTON && !PhotonNetwork.offlineMode && PhotonNetwork.connected)
        {
            photonView.RPC(methodName, target, param);
        }
        else if (netMode == NetModes.BLUETOOTH || netMode == NetModes.GAMECENTER || netMode == NetModes.WIFI)
        {
            if (GKSessionController.inst.isConnected) {
				string[] peers = new string[]{peerId};
                GKSessionBinding.sendMessageToPeersReliably(peers, gameObject.name, methodName, param);
            }
        }
    }

    #endregion

	/// <summary>
	/// True when the transport matching netMode has a live connection.
	/// </summary>
	public bool IsConnected(){
		if(netMode == NetModes.PHOTON && !PhotonNetwork.offlineMode && PhotonNetwork.connected){
			return true;
		} else if (netMode == NetModes.BLUETOOTH || netMode == NetModes.GAMECENTER || netMode == NetModes.WIFI){
			if (GKSessionController.inst.isConnected) {
				return true;
			}
		}
		return false;
	}
	
    /// <summary>
    /// GameKit callback when a peer leaves. It marks a versus win if undecided, announces the first
    /// other player with a non-empty alias, and in co-op makes this peer the master and takes over
    /// the AI.
    /// </summary>
    void PlayerDisconnected(string peerId)
    {
        if(gameState != GameState.GameOver && battleSituation == BattleSituation.Null){
			battleSituation = BattleSituation.Victory;
		}
        string playerAlias = String.Empty;
        bool isFriend = false;
        if (netMode == NetModes.GAMECENTER || netMode == NetModes.BLUETOOTH || netMode == NetModes.WIFI) {
            foreach (GamePlayer otherPlayer in otherGamePlayers) {
                if (otherPlayer.userInfo.userAlias.Length > 0) {
                    playerAlias = otherPlayer.userInfo.userAlias;
                    break;
                }
            }
        }
		if(gameState == GameState.GameOver){
			return;
		}
		if (gameMode == GameModes.SUR_COOP) {
			isFriend = true;
			copartnerDisconnected = true;
		}  
		TextManager.inst.AddNetInfo(Utils.ProcLength(playerAlias, isFriend) + " Disconnected ");

        // In co-op this peer becomes master: it takes local control of AI and virtual planes,
        // removes the departed human's plane, and keeps the wave going.
        if (gameMode == GameModes.SUR_COOP) {
            GKSessionController.inst.isMasterServer = true;
            foreach (GamePlayer otherPlayer in otherGamePlayers) {
                if (otherPlayer.player) {
                    if (otherPlayer.userInfo.personType == PersonType.AI || otherPlayer.userInfo.personType == PersonType.virtualPerson) {
                        otherPlayer.player.GetComponent<AIFighter>().ISLocal = true;
                    }
                    else if (otherPlayer.userInfo.personType == PersonType.realyPerson) {
                        Destroy(otherPlayer.player);
                    }
                }
            }
            if (player)
            {
                // Finishes the opening batch if it was cut short; otherwise it spawns the next
                // table entry. For example, count 8 with 3 remaining spawns fighterDatas[5].
                if (InitAICountOfEachWave < currentWaveMaxAICount)
                {
                    InitWaveAI();
                }
                else if (AICount < currentWaveMaxAICount && currentWaveRemainingAICount > 0)
                {
                    TextManager.inst.ShowGameInfo("A New Enemy Coming");
                    InitAI(DataManager.AIWaves.waveDatas[CurrentWave - 1].fighterDatas[DataManager.AIWaves.waveDatas[CurrentWave - 1].count - currentWaveRemainingAICount]);
                }
            }
            else
            {
                GameOver();
            }
        } else if (gameMode == GameModes.VER_1v1) {
            GameOver();
        }
    }
	
    /// <summary>
    /// Photon callback when a player leaves. It updates 2v2 results and may end the match; the
    /// master then takes local control of all AI and keeps co-op waves going.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer disconnectedPlayer)
    {
		if(gameState == GameState.GameOver){
			return;
		}
		bool isFriend = false;
		if(gameMode == GameModes.SUR_COOP){
			isFriend = true;
			copartnerDisconnected = true;
		}
		if(gameMode == GameModes.VER_2v2){
			System.Collections.Hashtable table = new System.Collections.Hashtable();
		    table = disconnectedPlayer.customProperties;
		    // The departed player's UserInfo is read from the "UserInfo" entry of their custom
		    // properties.
		    UserInfo userInfo = new UserInfo(table["UserInfo"].ToString());
		    if(userInfo.camp != Camps.NULL){
				if(userInfo.camp == UserProfile.inst.myCamp){
					isFriend = true;
				}
				if(userInfo.camp == Camps.Red){
					if(RedCampGameResults.ContainsKey(userInfo.userId)){
						RedCampLeaveGameResults.AddResult(RedCampGameResults[userInfo.userId]);
						RedCampGameResults.Remove(userInfo.userId);
					}
				} else if(userInfo.camp == Camps.Blue){
					if(BlueCampGameResults.ContainsKey(userInfo.userId)){
						BlueCampLeaveGameResults.AddResult(BlueCampGameResults[userInfo.userId]);
						BlueCampGameResults.Remove(userInfo.userId);
					}
				}
			}
			if(!PhotonNetwork.room.open){
				List<int> enemySide = null;
				if(UserProfile.inst.myCamp == Camps.Blue){
					enemySide = PhotonNetworkRoomManager.inst.RedSide;
				} else {
					enemySide = PhotonNetworkRoomManager.inst.BlueSide;
				}
				// && binds tighter than ||: the match ends when the enemy side is empty, or when
				// its only member is the player who just left.
				if(enemySide.Count == 0 || enemySide.Count == 1 && enemySide.Contains(disconnectedPlayer.ID)){
					GameOver();
				}
			}
		} else if(gameMode == GameModes.VER_1v1){
	        if(gameState != GameState.GameOver && battleSituation == BattleSituation.Null){
				battleSituation = BattleSituation.Victory;
			}
			// A 1v1 ends only when no virtual player remains to fight.
			if(PhotonNetworkRoomManager.inst.virtualPlayers.Count == 0){
				GameOver();
	        }
		}
		TextManager.inst.AddNetInfo(Utils.ProcLength(disconnectedPlayer.name,isFriend) + " Disconnected ");
		if(PhotonNetwork.player.isMasterClient){
			foreach (GamePlayer otherPlayer in otherGamePlayers) {
				if (otherPlayer.player) {
					if (otherPlayer.userInfo.personType == PersonType.AI || otherPlayer.userInfo.personType == PersonType.virtualPerson) {
						otherPlayer.player.GetComponent<AIFighter>().ISLocal = true;
					}
				}
			}
			if(gameMode == GameModes.SUR_COOP){
				if (player) {
					if(InitAICountOfEachWave < currentWaveMaxAICount){
						InitWaveAI();
					}
					else if (AICount < currentWaveMaxAICount && currentWaveRemainingAICount > 0) {
						InitAI(DataManager.AIWaves.waveDatas[CurrentWave - 1].fighterDatas[DataManager.AIWaves.waveDatas[CurrentWave - 1].count - currentWaveRemainingAICount]);
					}
				} else {
					GameOver();
				}
			}
		}
	}
	
	#region 辅助方法
	/// <summary>
	/// Chooses a spawn point by mode and spawn type, usually the nearest point at least 2500 away
	/// from the relevant planes. The result is then shifted sideways at random.
	/// </summary>
	Vector3 GetBitrthPosition(PersonType personType){
		Vector3 position = birthPoints[0];
		if (gameMode == GameModes.SUR_SINGLE) { // 单人生存
			if(personType == PersonType.realyPerson){
				position = birthPoints[0];
			}
			else if(personType == PersonType.AI){
				if(player){
					position = GetClosetPostion(player.transform.position, 2500);
				} 
			}
		} else if (gameMode == GameModes.SUR_COOP){  // 合作生存
			if(personType == PersonType.realyPerson || personType == PersonType.virtualPerson) { // 自己或房间内虚拟玩家
				position = birthPoints[0];
			}
			else if(personType == PersonType.AI){
				if(player && Friends.Count > 0 && Friends[0]) {  // 自己机存在并且有盟友
					position = GetClosetPostion(player.transform.position, Friends[0].transform.position, 2500);
				} else if(player) { //自己机存在且无盟友 
					position = GetClosetPostion(player.transform.position, 2500);
				} else if(Friends.Count > 0 && Friends[0]) { // 无自己机，有盟友
					position = GetClosetPostion(Friends[0].transform.position, 2500);
				} else { // 既无自己机，也无盟友
					position = birthPoints[0]; 
				} 
			}
		} else if (gameMode == GameModes.VER_1v1) { // 1v1
			if(personType == PersonType.realyPerson){
				if(Enemys.Count == 0){ // 敌机不在
					position = birthPoints[0];
				} else if(Enemys.Count > 0 && Enemys[0]) {  // 敌机在
					position = GetClosetPostion(Enemys[0].transform.position, 2500);
				}
			} else if(personType == PersonType.virtualPerson){ // 房间内虚拟玩家
				if(player){  // 自己机在
					position = GetClosetPostion(player.transform.position, 2500);
				} else { // 自己机不在
					position = birthPoints[0];
				}
			}
		} else if (gameMode == GameModes.VER_2v2) { // 2v2
			if(personType == PersonType.realyPerson){ // 自己
				if(Enemys.Count == 2 && Enemys[0] && Enemys[1]){  // 两架敌机都在
					position = GetClosetPostion(Enemys[0].transform.position, Enemys[1].transform.position, 2500);
				} else if(Enemys.Count == 1 && Enemys[0]){  // 有一架敌机在
					position = GetClosetPostion(Enemys[0].transform.position, 2500);
				} else if(Enemys.Count == 0){  // 无敌机
					if(Friends.Count > 0 && Friends[0]){  // 盟友机在
						position = GetClosetPostion(Friends[0].transform.position, 2500);
					} else {  // 盟友机不在
						position = birthPoints[0];
					}
				}
			} else if(personType == PersonType.virtualPerson){ // 自己、盟友、敌机之外的虚拟玩家
				if(player){  //自己在
					if(Friends.Count > 0 && Friends[0]){  // 盟友机在
						position = GetClosetPostion(player.transform.position, Friends[0].transform.position, 2500);
					} else{ // 盟友机不在
						if(Enemys.Count == 2 && Enemys[0] && Enemys[1]){  // 两架敌机都在
							position = GetClosetPostion(Enemys[0].transform.position, Enemys[1].transform.position, 2500);
						} else if(Enemys.Count == 1 && Enemys[0]){  // 有一架敌机在
							position = GetClosetPostion(player.transform.position, Enemys[0].transform.position, 2500);
						}else if(Enemys.Count == 0 && player){  // 无敌机
							position = GetClosetPostion(player.transform.position, 2500);
						}
					}
				} else { // 自己机不在
					if(Friends.Count > 0 && Friends[0]){  // 盟友机在
						position = GetClosetPostion(Friends[0].transform.position, 2500);
					} else { // 盟友机不在
						if(Enemys.Count == 2 && Enemys[0] && Enemys[1]){  // 两架敌机都在
							position = GetClosetPostion(Enemys[0].transform.position, Enemys[1].transform.position, 2500);
						} else if(Enemys.Count == 1 && Enemys[0]){  // 有一架敌机在
							position = GetClosetPostion(Enemys[0].transform.position, 2500);
						}else{
							position = birthPoints[0];
						}
					}
				}
			}
		} else if (gameMode == GameModes.Training) { 
			if(player){
				position = GetClosetBackPosition(MonoSingleton<CameraManager>.inst.CurrentCamera, player.transform.position, 2500);
			} else if(Enemys.Count > 0 && Enemys[0]){
				position = GetClosetBackPosition(MonoSingleton<CameraManager>.inst.CurrentCamera, Enemys[0].transform.position, 2500);
			} else {
				position = birthPoints[0];
			}
		}
        // Random.Range(-1, 2) on ints returns -1, 0 or 1, so the point moves by -300, 0 or +300
        // along x.
        return position + new Vector3(300 * UnityEngine.Random.Range(-1, 2), 0, 0);
	}
	
	/// <summary>
	/// Like GetClosetPostion, but the first candidate seeds the minimum even if the camera can see
	/// it. A later, nearer candidate replaces it only if it lies behind the camera (viewport z &lt;
	/// 0).
	/// </summary>
	Vector3 GetClosetBackPosition(Camera camera, Vector3 position, float distance){
		distance *= distance;
		Dictionary<Vector3, float> distanceList = new Dictionary<Vector3, float>();
		for(int i =0; i < birthPoints.Length; i++){
			float dis = (birthPoints[i] - position).sqrMagnitude;
			if(dis > distance){
				distanceList.Add(birthPoints[i], dis);
			}
		}
		float minDis = -1;
		foreach(KeyValuePair<Vector3, float> item in distanceList){
			if(minDis == -1){
				minDis = item.Value;
			}
			if(item.Value < minDis){
				Vector3 point = camera.WorldToViewportPoint(item.Key);
				if(point.z < 0){
					minDis = item.Value;
				}
			}
		}
		foreach(Vector3 key in distanceList.Keys){
			if(distanceList[key] == minDis){
				return key;
			}
		}
		return birthPoints[0];
	}
	/// <summary>
	/// Returns the nearest point more than the given distance away, comparing squared lengths. For
	/// example, from (0,2000,0) with 2500 (6,250,000 squared), the centre is excluded and one of
	/// the axis points at 12,250,000 wins over the diagonals at 24,500,000. With no candidate it
	/// returns birthPoints[0].
	/// </summary>
	Vector3 GetClosetPostion(Vector3 position, float distance){
		distance *= distance;
		Dictionary<Vector3, float> distanceList = new Dictionary<Vector3, float>();
		for(int i =0; i < birthPoints.Length; i++){
			float dis = (birthPoints[i] - position).sqrMagnitude;
			if(dis > distance){
				distanceList.Add(birthPoints[i], dis);
			}
		}
		float minDis = -1;
		foreach(float dis in distanceList.Values){
			if(minDis == -1){
				minDis = dis;
			}
			if(dis < minDis){
				minDis = dis;
			}
		}
		foreach(Vector3 key in distanceList.Keys){
			if(distanceList[key] == minDis){
				return key;
			}
		}
		return birthPoints[0];
	}
	/// <summary>
	/// Returns the point at the second-smallest distinct distance among those beyond the limit.
	/// From (0,2000,0) the axis points tie at 12,250,000, so a diagonal point at 24,500,000 is
	/// chosen. With fewer than two distinct distances it returns birthPoints[0].
	/// </summary>
	Vector3 GetSecondClosetPostion(Vector3 position, float distance)
	{
		distance *= distance;
		Dictionary<Vector3, float> distanceList = new Dictionary<Vector3, float>();
		for (int i = 0; i < birthPoints.Length; i++)
		{
			float dis = (birthPoints[i] - position).sqrMagnitude;
			if (dis > distance)
			{
				distanceList.Add(birthPoints[i], dis);
			}
		}
		float minDis = -1;
		float secondMinDis = -1;
		foreach (float dis in distanceList.Values)
		{
			if (minDis == -1)
			{
				minDis = dis;
			}
			if (dis < minDis)
			{
                secondMinDis = minDis;
				minDis = dis;
			}
			else if (dis > minDis && (secondMinDis == -1 || dis < secondMinDis))
			{
				secondMinDis = dis;
			}
		}
		foreach (Vector3 key in distanceList.Keys)
		{
			if (distanceList[key] == secondMinDis)
			{
				return key;
			}
		}
		return birthPoints[0];
	}
	/// <summary>
	/// A point must be beyond the limit from both positions; among those, the smallest sum of
	/// squared distances wins, and birthPoints[0] is the fallback.
	/// </summary>
	Vector3 GetClosetPostion(Vector3 position1, Vector3 position2, float distance){
		distance *= distance;
		Dictionary<Vector3, float> distanceList = new Dictionary<Vector3, float>();
		for(int i =0; i < birthPoints.Length; i++){
			float dis1 = (birthPoints[i] - position1).sqrMagnitude;
			float dis2 = (birthPoints[i] - position2).sqrMagnitude;
			if(dis1 > distance && dis2 > distance){
				distanceList.Add(birthPoints[i], dis1 + dis2);
			}
		}
		float minDis = -1;
		foreach(float dis in distanceList.Values){
			if(minDis == -1){
				minDis = dis;
			}
			if(dis < minDis){
				minDis = dis;
			}
		}
		foreach(Vector3 key in distanceList.Keys){
			if(distanceList[key] == minDis){
				return key;
			}
		}
		return birthPoints[0];
	}
	
	/// <summary>
	/// The peer that spawns wave AI and sets the start time: the Photon master, the GameKit session
	/// master, or always in local play.
	/// </summary>
	public bool IsMasterServer(){
		if((netMode == NetModes.PHOTON && PhotonNetwork.isMasterClient) 
			|| ((netMode == NetModes.GAMECENTER || netMode == NetModes.BLUETOOTH || netMode == NetModes.WIFI) && GKSessionController.inst.isMasterServer)
			|| netMode == NetModes.LOCAL){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shared clock: Photon time when online, otherwise the GameKit session clock when connected,
	/// otherwise time since the level loaded.
	/// </summary>
	public float NetworkTime(){
		if(!PhotonNetwork.offlineMode && PhotonNetwork.connected){
			return (float)PhotonNetwork.time;
		} else if(GKSessionController.inst.isConnected){
			return GKSessionController.NetworkTime();
		}
		return Time.timeSinceLevelLoad;
	}
    #endregion

    /// <summary>
    /// Photon only. It marks the loss if undecided and ends the match after 3 s, while the flag
    /// keeps destroy handlers from ending it sooner.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        if(netMode != NetModes.PHOTON){
			return;
		}
        disconnectedFromPhoton = true;
        if(gameState != GameState.GameOver){
			if(battleSituation == BattleSituation.Null){
				battleSituation = BattleSituation.Failure;
			}
			disconnectedFromPhotonTime = Time.realtimeSinceStartup;			
		}
		TextManager.inst.ShowNetworkInfo("You Disconnected!");
        Invoke("GameOver",3);
    }

    void OnApplicationQuit()
    {
        gameQuit = true;
    }
	
	/// <summary>
	/// Shows the disconnect popup over the current menu page; without a page nothing is shown.
	/// </summary>
	void PopupDisconnectInfo(string info){
		if(menuOfGame.currentPage){
			MenuOfPopupPage.inst.BringIn(menuOfGame.currentPage.gameObject);
			MenuOfPopupPage.inst.userName = info;
			MenuOfPopupPage.inst.Pop = Popups.Disconnected;
		}
    }

    /// <summary>
    /// Compares currentWave's hash with the stored one. On mismatch it loads the menu level and
    /// returns true, so every caller that checks it stops writing the wave.
    /// </summary>
    public bool IsWaveDateCrack()
    {     
        if (currentWave.GetHashCode() != currentWaveHashCode) 
        {
            LoadLevel();
            return true;
        }
        return false;
    }

    /// <summary>
    /// On resume during play, versus modes refresh the score and survival modes rerun the wave hash
    /// check.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            if (gameState ==GameState.InGame) 
            {
                if (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2)
                {
                    UpdateScore();
                } 
                else if (gameMode == GameModes.SUR_COOP || gameMode == GameModes.SUR_SINGLE) 
                {
                    this.IsWaveDateCrack();

                    if (RedCampGameResults[userId].Credit == 0) 
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaves the match for "Level1" plus the device suffix. gameQuit is set first so the destroy
    /// events raised during unloading are ignored, then both transports are disconnected.
    /// </summary>
    public void LoadLevel() 
    {
        gameQuit = true;
        if (GKSessionController.inst.isConnected)
        {
            GKSessionController.inst.Disconnect();
        }
        if (!PhotonNetwork.offlineMode && PhotonNetwork.connected) {
            PhotonNetwork.Disconnect();
        }
        LevelData.isPlayAgain = false;
        GKSessionController.inst.levelLoaded_Remote = false;
        LevelData.level = "Level1" + AppController.inst.deviceGen;
        Application.LoadLevel("Level1" + AppController.inst.deviceGen);
    }

    /// <summary>
    /// Versus modes get the versus track; every other mode gets the survival track.
    /// </summary>
    public void SetMusic() 
    {
        if (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2)
        {
            MonoSingleton<MusicManager>.inst.PlayMusic(MusicType.Versu);
        }
        else 
        {
            MonoSingleton<MusicManager>.inst.PlayMusic(MusicType.Survice);
        }
    }

    /// <summary>
    /// Re-enables both landscape orientations at game over.
    /// </summary>
    void AllowAutorotateToLandscape()
    {
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
    }
}
