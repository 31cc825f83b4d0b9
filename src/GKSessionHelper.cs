/*
 * Keeps one scene object that ties game progress to Game Center and GameKit. The object is found
 * lazily through inst. Awake subscribes to GameCenterManager result events and to Messenger
 * progress messages, and OnDestroy removes each of those subscriptions. Loaded players and
 * achievements are cached in public lists along with their ids. Progress handlers compare counters
 * against thresholds and pass achievement ids to UserProfile.inst.AddAchievements, and some also
 * send partial percentages straight to GameCenterBinding. Achievement, matchmaking and
 * friend-request UI calls first check guest login against authentication, and show a localized
 * alert instead when the player is not signed in.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class GKSessionHelper : MonoBehaviour
{
	// Lazy initialize for messy but easy initialize
	static GKSessionHelper _instance = null;

	/// <summary>
	/// Awake normally sets _instance before any lookup, so the scene search only runs when inst is
	/// read before Awake or after OnDestroy. If no object is found, the message is logged and null
	/// is returned, so callers must handle a null result.
	/// </summary>
	public static GKSessionHelper inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GKSessionHelper)) as GKSessionHelper;
				if(_instance == null)
				{
					Debug.Log("Could not locate a GKSessionHelper object. You have to have exactly one GKSessionHelper in the scene.");
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Set only by achievementsLoaded and never cleared here. A true value means achievements and
	/// achievementIds have been filled at least once.
	/// </summary>
	public bool achievementLoaded = false;
	public List<GameCenterAchievementMetadata> achievementMetadatas = new List<GameCenterAchievementMetadata>();
	public List<GameCenterAchievement> achievements = new List<GameCenterAchievement>();
	/// <summary>
	/// Appended on every achievementsLoaded call and never cleared, so a second load repeats each
	/// identifier.
	/// </summary>
	public List<string> achievementIds = new List<string>();
	
	/// <summary>
	/// Replaced wholesale by playerDataLoaded. The capacity of 4 is only an initial allocation.
	/// </summary>
	public List<GameCenterPlayer> players = new List<GameCenterPlayer>(4);
	/// <summary>
	/// Appended on every playerDataLoaded call and never cleared, so loading the same players twice
	/// repeats their ids.
	/// </summary>
	public List<string> friendIds = new List<string>();

    void Awake()
	{
		// Overwrites any earlier instance, so with two helpers in a scene the last one to wake
		// wins.
		_instance = this;
		// Listen to all the events.
		GameCenterManager.playerDataLoaded += playerDataLoaded;
		GameCenterManager.loadPlayerDataFailed += loadPlayerDataFailed;
		GameCenterManager.reportAchievementFailed += reportAchievementFailed;
		GameCenterManager.reportAchievementFinished += reportAchievementFinished;
		GameCenterManager.loadAchievementsFailed += loadAchievementsFailed;
		GameCenterManager.achievementsLoaded += achievementsLoaded;
		GameCenterManager.resetAchievementsFailed += resetAchievementsFailed;
		GameCenterManager.resetAchievementsFinished += resetAchievementsFinished;
		GameCenterManager.retrieveAchievementMetadataFailed += retrieveAchievementMetadataFailed;
		GameCenterManager.achievementMetadataLoaded += achievementMetadataLoaded;

        // Each message name and generic signature must match the sender exactly. For example,
        // weapon buys use Messenger<int, int>, and a listener with a different type is never
        // called for that name.
        Messenger<int>.AddListener("ReportRankAchievement", ReportRankAchievement);
        Messenger.AddListener("ReportFirstTackOffAchievement", ReportFirstTackOffAchievement);
        Messenger<int>.AddListener("ReportFirstKillAchievement", ReportFirstKillAchievement);		
        Messenger<int>.AddListener("ReportWinAchievement", ReportWinAchievement);		
        Messenger<float>.AddListener("ReportFlyTimeAchievement", ReportFlyTimeAchievement);
        Messenger<int>.AddListener("ReportHeadshotAchievement", ReportHeadshotAchievement);		
        Messenger<int>.AddListener("ReportLevelUpAchievement", ReportLevelUpAchievement);		
        Messenger<int>.AddListener("ReportCoopWaveAchievement", ReportCoopWaveAchievement);		
        Messenger<int, int>.AddListener("ReportWeaponBuyAchievement", ReportWeaponBuyAchievement);     	
        Messenger.AddListener("ReportCompleteTech", ReportCompleteTech);		
        Messenger<int>.AddListener("ReportPlaneRepair", ReportPlaneRepair);
		Messenger.AddListener("ReportWiseChoiceAchievement", ReportWiseChoiceAchievement);
		Messenger<int>.AddListener("ReportPlaneBuyAchievement", ReportPlaneBuyAchievement);		
		Messenger.AddListener("ReportExchangeAchievement", ReportExchangeAchievement);		
		Messenger.AddListener("ReportEarlyUnlockAchievement", ReportEarlyUnlockAchievement);
		Messenger<int>.AddListener("ReportWaveAchievement", ReportWaveAchievement);		
	}

	/// <summary>
	/// Every removal mirrors an Awake subscription with the same name and type. Removing them keeps
	/// the static events from calling handlers on this destroyed object.
	/// </summary>
	void OnDestroy()
	{
        GameCenterManager.playerDataLoaded -= playerDataLoaded;
        GameCenterManager.loadPlayerDataFailed -= loadPlayerDataFailed;
        GameCenterManager.reportAchievementFailed -= reportAchievementFailed;
        GameCenterManager.reportAchievementFinished -= reportAchievementFinished;
        GameCenterManager.loadAchievementsFailed -= loadAchievementsFailed;
        GameCenterManager.achievementsLoaded -= achievementsLoaded;
        GameCenterManager.resetAchievementsFailed -= resetAchievementsFailed;
        GameCenterManager.resetAchievementsFinished -= resetAchievementsFinished;
        GameCenterManager.retrieveAchievementMetadataFailed -= retrieveAchievementMetadataFailed;
        GameCenterManager.achievementMetadataLoaded -= achievementMetadataLoaded;

        Messenger<int>.RemoveListener("ReportRankAchievement", ReportRankAchievement);
		Messenger.RemoveListener("ReportFirstTackOffAchievement", ReportFirstTackOffAchievement);
		Messenger<int>.RemoveListener("ReportFirstKillAchievement", ReportFirstKillAchievement);
		Messenger<int>.RemoveListener("ReportWinAchievement", ReportWinAchievement);
		Messenger<float>.RemoveListener("ReportFlyTimeAchievement", ReportFlyTimeAchievement);
		Messenger<int>.RemoveListener("ReportHeadshotAchievement", ReportHeadshotAchievement);
		Messenger<int>.RemoveListener("ReportLevelUpAchievement", ReportLevelUpAchievement);
		Messenger<int>.RemoveListener("ReportCoopWaveAchievement", ReportCoopWaveAchievement);
        Messenger<int, int>.RemoveListener("ReportWeaponBuyAchievement", ReportWeaponBuyAchievement);
        Messenger.RemoveListener("ReportCompleteTech", ReportCompleteTech);		
		Messenger<int>.RemoveListener("ReportPlaneRepair", ReportPlaneRepair);
		Messenger.RemoveListener("ReportWiseChoiceAchievement", ReportWiseChoiceAchievement);		
		Messenger<int>.RemoveListener("ReportPlaneBuyAchievement", ReportPlaneBuyAchievement);		
		Messenger.RemoveListener("ReportExchangeAchievement", ReportExchangeAchievement);		
		Messenger.RemoveListener("ReportEarlyUnlockAchievement", ReportEarlyUnlockAchievement);		
		Messenger<int>.RemoveListener("ReportWaveAchievement", ReportWaveAchievement);
		
		// Clearing the field lets the next inst read search the scene again instead of returning a
		// destroyed object.
		_instance = null;
	}
	/// <summary>
	/// Adopts the caller's list as players, then appends each playerId to friendIds.
	/// </summary>
	public void playerDataLoaded( List<GameCenterPlayer> players )
	{
		this.players = players;

		for(int i=0;i<players.Count;i++)
		{
			friendIds.Add(players[i].playerId);
		}
	}
	public void loadPlayerDataFailed( string error )
	{
		Debug.LogError(error);
	}
	
	public void reportAchievementFailed( string error )
	{
	}

	public void reportAchievementFinished( string param )
	{
	}

	public void loadAchievementsFailed( string error )
	{
	}

	/// <summary>
	/// Stores the list, copies each identifier into achievementIds, and only then sets the flag.
	/// Anything polling achievementLoaded therefore sees the ids already filled.
	/// </summary>
	public void achievementsLoaded( List<GameCenterAchievement> achievements )
	{
		this.achievements = achievements;
		foreach ( GameCenterAchievement achieve in achievements )
		{
			achievementIds.Add(achieve.identifier);
		}
		achievementLoaded = true;
	}
	
	
	public void resetAchievementsFailed( string error )
	{		
		Debug.LogError(error);
	}

	public void resetAchievementsFinished()
	{
        Debug.Log("resetAchievementsFinished");
	}

	public void retrieveAchievementMetadataFailed( string error )
	{
        
	}

	public void achievementMetadataLoaded( List<GameCenterAchievementMetadata> achievementMetadatas )
	{
		this.achievementMetadatas = achievementMetadatas;
	}
	
	/// <summary>
	/// The report is dropped silently unless the player chose Game Center login and is
	/// authenticated. The progress reports further down call GameCenterBinding directly and skip
	/// this check.
	/// </summary>
	public void ReportAchievement( string identifier, float percent )
	{
        if (LoadGames.inst.loginWithGameCenter && GameCenterBinding.isPlayerAuthenticated())
        {
          GameCenterBinding.reportAchievement(identifier, percent);
        }
	}

    /// <summary>
    /// The alert only replaces the call for guest logins. A non-guest who is not authenticated
    /// still reaches showAchievements.
    /// </summary>
    public void ShowAchievement()
    {
        if (LoadGames.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated())
        {
            ShowGameCenterMessage();
            return;
        }

        GameCenterBinding.showAchievements();
    }

    public void FindMatchWithFilters(uint playerGroup, uint playerAttributes)
    {
        if (LoadGames.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated())
        {
            ShowGameCenterMessage();
            return;
        }

        // Uses the same 2, 2 leading arguments as ShowMatchWithFilters, so changing them in one
        // place needs the same change in the other.
        GameCenterMultiplayerBinding.findMatchProgrammaticallyWithFilters(2, 2, playerGroup, playerAttributes);
    }

    public void ShowMatchWithFilters(uint playerGroup, uint playerAttributes)
    {
        if (LoadGames.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated())
        {
            ShowGameCenterMessage();
            return;
        }

        GameCenterMultiplayerBinding.showMatchmakerWithFilters(2, 2, playerGroup, playerAttributes);
    }

    public void AddFriend(string playerId)
    {
        if (LoadGames.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated())
        {
            ShowGameCenterMessage();
            return;
        }

        // Wraps the single id in a one-element array and titles the request with the localized
        // "AddFriend" text.
        GameCenterMultiplayerBinding.showFriendRequestController(LanguageManager.inst.GetValue("AddFriend"), new string[] { playerId });
    }

    public void AddFriends(string[] playerIds)
    {
        if (LoadGames.inst.loginWithGuest && !GameCenterBinding.isPlayerAuthenticated())
        {
            ShowGameCenterMessage();
            return;
        }

        GameCenterMultiplayerBinding.showFriendRequestController(LanguageManager.inst.GetValue("AddFriend"), playerIds);
    }

    public void ShowMatchWithFilters_Battle(uint levelGroups)
    {
        // ORs the Battle mode flag with the caller's level bits to form the player group, so only
        // requests with the same combined value share a group. Any level bit that overlaps a mode
        // bit would merge groups.
        ShowMatchWithFilters((uint)GameModeGroups.Battle | levelGroups, 0);
    }

    public void FindMatchWithFilters_Battle(uint levelGroups)
    {
        FindMatchWithFilters((uint)GameModeGroups.Battle | levelGroups, 0);
    }

    /// <summary>
    /// Passes no level bits, so every cooperation request shares one group.
    /// </summary>
    public void FindMatchWithFilters_Coop()
    {
        FindMatchWithFilters((uint)GameModeGroups.Cooperation, 0);
    }

    public void ShowMatchWithFilters_Coop()
    {
        ShowMatchWithFilters((uint)GameModeGroups.Cooperation, 0);
    }
    /// <summary>
    /// Unlike the match methods, this one has no guest or authentication check.
    /// </summary>
    public void FindAllActivity()
    {
        GameCenterMultiplayerBinding.findAllActivity();
    }

    public void FindAllActivityForPlayerGroup(int playerGroup)
    {
        GameCenterMultiplayerBinding.findAllActivityForPlayerGroup(playerGroup);
    }
	public void ShowPeerPicker()
    {
        // The auto-connect flag is set before the picker opens. InitializeSessionForOnlineOnly
        // sets it back to false.
        GameKitBinding.setAutoConnectPeers(true);
        GameKitBinding.showPeerPicker(false);
    }

    public void InitializeSessionForOnlineOnly()
    {
        GameKitBinding.setAutoConnectPeers(false);
        GameKitBinding.initializeSessionForOnlineOnly();
    }

    public void ConnectToPeer( string peerId )
    {
        GameKitBinding.connectToPeer(peerId);
    }
	
	public string DisplayPeerName(string peerId)
	{
		return GameKitBinding.displayNameForPeer(peerId);
	}

    public void AcceptConnectionFromPeer(string peerId)
    {
        GameKitBinding.acceptConnectionFromPeer(peerId);
    }

    public void SetSessionMode(GameKitSessionMode mode)
    {
        GameKitBinding.setSessionMode(mode);
    }

	public GameKitSessionMode GetSessionMode()
	{
		return GameKitBinding.currentSessionMode();
	}

    public void CancelProgrammaticMatchRequest()
    {
        GameCenterMultiplayerBinding.cancelProgrammaticMatchRequest();
    }

    /// <summary>
    /// The checks are independent rather than else-if, so level 60 adds "19", "18" and "17".
    /// Repeated calls pass the same ids again, and UserProfile decides what a repeat does.
    /// </summary>
    public void ReportLevelUpAchievement(int level)
    {
        if (level >= 60)
            UserProfile.inst.AddAchievements("19");
        if (level >= 35)
            UserProfile.inst.AddAchievements("18");
        if (level >= 15)
            UserProfile.inst.AddAchievements("17");
    }

    /// <summary>
    /// Only exact ranks match. Rank 4 adds nothing, and a jump from 2 to 4 never adds "1".
    /// </summary>
    public void ReportRankAchievement(int rank)
    {
        if (rank == 3)
            UserProfile.inst.AddAchievements("1");
        if (rank == 5)
			UserProfile.inst.AddAchievements("2");
        if (rank == 7)
			UserProfile.inst.AddAchievements("3");
        if (rank == 9)
			UserProfile.inst.AddAchievements("4");
        if (rank == 11)
			UserProfile.inst.AddAchievements("5");
    }

    /// <summary>
    /// Each threshold is checked separately, so wave 12 adds "31" and "30".
    /// </summary>
    public void ReportWaveAchievement(int wave)
    {
        if (wave >= 25)
			UserProfile.inst.AddAchievements("34");
        if (wave >= 20)
			UserProfile.inst.AddAchievements("33");
        if (wave >= 15)
			UserProfile.inst.AddAchievements("32");
        if (wave >= 10)
			UserProfile.inst.AddAchievements("31");
        if (wave >= 5)
			UserProfile.inst.AddAchievements("30");
    }

    /// <summary>
    /// Awards "16" only once the reported count reaches 15. Lower counts send no progress.
    /// </summary>
    public void ReportHeadshotAchievement(int num)
    {		
		if (num >= 15)
			UserProfile.inst.AddAchievements("16");        
    }

    public void ReportEarlyUnlockAchievement()
    {
        UserProfile.inst.AddAchievements("29");
    }

    /// <summary>
    /// For num 30, only "8" is added. Progress is then sent as 30/500*100 = 6 for "10" and 30*2 =
    /// 60 for "9"; num*2 equals num/50*100. "8" gets no progress because 30 is not below 10.
    /// </summary>
    public void ReportWinAchievement(int num)
    {		
		if (num >= 500)
			UserProfile.inst.AddAchievements("10");
		if (num >= 50)
			UserProfile.inst.AddAchievements("9");
		if (num >= 10)
			UserProfile.inst.AddAchievements("8");

        // report progress
		if(num < 500)
			GameCenterBinding.reportAchievement("10", (float)num / 500 * 100);
		if(num < 50)
			GameCenterBinding.reportAchievement("9", (float)num * 2);
		if(num < 10)
			GameCenterBinding.reportAchievement("8", (float)num * 10);
    }

    /// <summary>
    /// The upper three thresholds use &gt; and the lower two use &gt;=. At exactly 72000, "13" is
    /// neither added nor given progress, because the progress check requires &lt; 72000. For
    /// flyTime 9000, "11" is added and progress is 2.5 for "15", 5 for "14", 12.5 for "13" and 25
    /// for "12".
    /// </summary>
    public void ReportFlyTimeAchievement(float flyTime)
    {
        if (flyTime > 360000)
			UserProfile.inst.AddAchievements("15");
        if (flyTime > 180000)
			UserProfile.inst.AddAchievements("14");
        if (flyTime > 72000)
			UserProfile.inst.AddAchievements("13");
        if (flyTime >= 36000)
			UserProfile.inst.AddAchievements("12");
        if (flyTime >= 3600)
			UserProfile.inst.AddAchievements("11");
        
        // report progress
		if(flyTime < 360000)
        	GameCenterBinding.reportAchievement("15", flyTime / 360000 * 100);
		if(flyTime < 180000)
			GameCenterBinding.reportAchievement("14", flyTime / 180000 * 100);
		if(flyTime < 72000)
			GameCenterBinding.reportAchievement("13", flyTime / 72000 * 100);
		if(flyTime < 36000)
			GameCenterBinding.reportAchievement("12", flyTime / 36000 * 100);
		if(flyTime < 3600)
			GameCenterBinding.reportAchievement("11", flyTime / 3600 * 100);
    }

    /// <summary>
    /// Thresholds are cumulative. A count of 30 adds "39" down through "35", and a count of 9 adds
    /// nothing.
    /// </summary>
    public void ReportCoopWaveAchievement(int times)
    {
        if (times >= 30)
			UserProfile.inst.AddAchievements("39");
        if (times >= 25)
			UserProfile.inst.AddAchievements("38");
        if (times >= 20)
			UserProfile.inst.AddAchievements("37");
        if (times >= 15)
			UserProfile.inst.AddAchievements("36");
        if (times >= 10)
			UserProfile.inst.AddAchievements("35");
    }

    public void ReportFirstTackOffAchievement()
    {
        UserProfile.inst.AddAchievements("6");
    }

    /// <summary>
    /// Any positive count adds "7". Zero and negative counts are ignored.
    /// </summary>
    public void ReportFirstKillAchievement(int num)
    {
        if (num > 0)
            UserProfile.inst.AddAchievements("7");
    }

    public void ReportWiseChoiceAchievement()
    {
        UserProfile.inst.AddAchievements("27");
    }

	/// <summary>
	/// Each achievement needs both counts at its threshold. Progress averages the two clamped
	/// ratios and is sent even when the achievement is complete. For num1 10 and num2 2: "21" gets
	/// (0.5*0.5 + 0.1*0.5)*100 = 30, and "20" gets (1*0.5 + 0.4*0.5)*100 = 70.
	/// </summary>
	public void ReportWeaponBuyAchievement(int num1, int num2)
    {			
		if (num1 >= 20 && num2 >= 20)
			UserProfile.inst.AddAchievements("21");
			
		if (num1 >= 5 && num2 >= 5)
			UserProfile.inst.AddAchievements("20");
			
	    GameCenterBinding.reportAchievement("21", (Mathf.Clamp01((float)num1 / 20) * 0.5f + Mathf.Clamp01((float)num2 / 20) * 0.5f) * 100);
	    GameCenterBinding.reportAchievement("20", (Mathf.Clamp01((float)num1 / 5) * 0.5f + Mathf.Clamp01((float)num2 / 5) * 0.5f) * 100);
    }

    /// <summary>
    /// For num 2, "25" is added and "26" gets 2*25 = 50 percent, since 25 is 100/4. At 4 or more,
    /// "26" is added and no progress is sent.
    /// </summary>
    public void ReportPlaneBuyAchievement(int num)
    {
		if(num >= 4)
			UserProfile.inst.AddAchievements("26");
		if (num >= 1)
			UserProfile.inst.AddAchievements("25");
	
		if(num < 4)
	    	GameCenterBinding.reportAchievement("26", (float)num * 25f);
    }

    public void ReportExchangeAchievement()
    {
        UserProfile.inst.AddAchievements("28");
    }

    public void ReportCompleteTech()
    {
        UserProfile.inst.AddAchievements("22");
    }

    /// <summary>
    /// One repair adds "23", and 20 or more repairs also add "24". Zero adds nothing.
    /// </summary>
    public void ReportPlaneRepair(int repairTimes)
    {       
		if (repairTimes >= 20)
			UserProfile.inst.AddAchievements("24");
		if (repairTimes >= 1)
			UserProfile.inst.AddAchievements("23");	
    }

	/// <summary>
	/// Title, message and button text are all looked up through LanguageManager, so each key needs
	/// an entry there.
	/// </summary>
	void ShowGameCenterMessage()
	{
		EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton(LanguageManager.inst.GetValue("Failed to Sign In to Game Center"),
			LanguageManager.inst.GetValue("Please sign in from the Game Center app."),
			LanguageManager.inst.GetValue("OKay"));
	}
}
