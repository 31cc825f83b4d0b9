/*
 * Builds the end-of-match screen for versus games. Scores arrive through the UpdateGameOverResult
 * message, and SetUp turns them into a victory, tie or failure state. It fills one row per player
 * in the team and enemy scroll lists and plays the matching banner animation. OverReward computes
 * rating, experience and credit for each listed player whose opponent info is known, but adds them
 * to the profile and uploads it only for the local player. The continue button hands control back
 * to MenuOfGame. SetUp reads the stored scores, so it needs the score message to have arrived
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOfVersusGameOverPage : MonoBehaviour {
	public PackedSprite win;
	public SpriteText scoreText;
	public GameObject versusScore;
	public UIScrollList scrollListOfMyTeam;
	public UIScrollList scrollListOfEnemyTeam;
	public UIButton continueButton;
	/// <summary>
	/// Row components created in SetUp and indexed by x: index 0 is the local player, followed by
	/// teammates, then enemies.
	/// </summary>
	List<MenuOfVersusScore> versusScores = new List<MenuOfVersusScore>(4);
	int myTeamScore;
	/// <summary>
	/// Scores stored by UpdateGameOverResult and compared in SetUp; both start at 0, so SetUp
	/// without the message yields a tie when no situation is set.
	/// </summary>
	int enemyTramScore;
		
	MenuOfGame menu;
	/// <summary>
	/// The local player's result; OverReward compares its argument against this to decide whether
	/// rewards go into the profile.
	/// </summary>
	GameResult playerGameResult;
	
	void Awake()
	{
		// Registering in Awake means a broadcast made between this object's Awake and Start is
		// still received.
		Messenger<int,int>.AddListener("UpdateGameOverResult",UpdateGameOverResult);
	}
	
	void OnDestroy()
	{
		Messenger<int,int>.RemoveListener("UpdateGameOverResult",UpdateGameOverResult);
		continueButton.RemoveInputDelegate(ButtonDelegate);
	}
	
	// Use this for initialization
	void Start () 
	{
		scoreText.Text = "0-0";
		continueButton.AddInputDelegate(ButtonDelegate);
		// Finds the root object named UI by absolute path; menu is used only by the continue
		// button.
		menu = transform.Find("/UI").GetComponent<MenuOfGame >();
	}
	
	void ButtonDelegate( ref POINTER_INFO ptr )
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// Taps that MenuUtil.CheckEventExec rejects for this button name are ignored.
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}
			switch( ptr.targetObj.name )
			{
			case "ContinueButton":
				menu.GameOverPageBringIn();
				break;
			}
		}
	}
	
	void UpdateGameOverResult(int myTeamScore, int enemyTramScore)
	{
		this.myTeamScore = myTeamScore;
		this.enemyTramScore = enemyTramScore;
	}
	
	public void SetUp()
	{
		if(MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.VER_1v1 || MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.VER_2v2){
			// A battleSituation already set before SetUp is kept; only an unset one is derived
			// from the scores, e.g. 3 to 1 gives Victory and 2 to 2 gives Tie.
			if(GameManager.inst.battleSituation == BattleSituation.Null)
			{
				if(myTeamScore > enemyTramScore){
					GameManager.inst.battleSituation = BattleSituation.Victory;
				}else if(myTeamScore == enemyTramScore){
					GameManager.inst.battleSituation = BattleSituation.Tie;
				}else{
					GameManager.inst.battleSituation = BattleSituation.Failure;
				}
			}
		}else{
			if(GameManager.inst.battleSituation == BattleSituation.Null)
			{
				if(myTeamScore > enemyTramScore){
					GameManager.inst.battleSituation = BattleSituation.Victory;
				}else if(myTeamScore == enemyTramScore){
					GameManager.inst.battleSituation = BattleSituation.Tie;
				}else{
					GameManager.inst.battleSituation = BattleSituation.Failure;
				}
			}
		}
		Dictionary<string,GameResult> myResults;
		Dictionary<string,GameResult> enemyResults;
		// The local camp decides which result table counts as ours; both tables are keyed by user
		// id.
		if(MonoSingleton<UserProfile>.inst.myCamp == Camps.Red)
		{
			myResults = GameManager.inst.RedCampGameResults;
			enemyResults = GameManager.inst.BlueCampGameResults;
		}
		else
		{
			myResults = GameManager.inst.BlueCampGameResults;
			enemyResults = GameManager.inst.RedCampGameResults;
		}
		GameResult gr = default(GameResult);
		playerGameResult = new GameResult();
		UserInfo otherUserInfo = null;
		// If our camp's table has no entry for the local user id, the else branch shows a
		// Disconnect screen with a single empty row and gives no rewards.
		if(myResults.ContainsKey(MonoSingleton<UserProfile>.inst.UserId))
		{
			playerGameResult = myResults[MonoSingleton<UserProfile>.inst.UserId];
			// The loop breaks after its first pass, so only the first enemy entry becomes the
			// opponent result gr; its info is set only if that player is in otherGamePlayers,
			// otherwise otherUserInfo stays null.
			foreach(KeyValuePair<string,GameResult> kvp in enemyResults)
			{
				gr = kvp.Value;
				foreach(GamePlayer gp in GameManager.inst.otherGamePlayers)
				{
					if(kvp.Key == gp.userInfo.userId)
					{
						otherUserInfo = gp.userInfo;
						break;
					}
				}	
				break;
			}
			string ftName = MonoSingleton<UserProfile>.inst.CurrentFighter;
			scoreText.Text = myTeamScore + "  -  " + enemyTramScore;
			// One row is instantiated per entry in both camp tables, e.g. 2 red plus 2 blue gives
			// 4 rows; entries skipped below leave their rows unused.
			for(int i = 0;i<GameManager.inst.RedCampGameResults.Count + GameManager.inst.BlueCampGameResults.Count;i++){
				GameObject go = Instantiate(versusScore) as GameObject;
				versusScores.Add(go.GetComponent<MenuOfVersusScore>());
			}
			int x = 0;
			// Rewards for the local player are computed against the first enemy's result;
			// OverReward does nothing when no opponent info was found.
			OverReward(playerGameResult,gr,GameManager.inst.userInfo,otherUserInfo);
			versusScores[x].SetUp(GameManager.inst.userInfo,playerGameResult);
			scrollListOfMyTeam.AddItem(versusScores[0].gameObject);
			// Teammate rows: each teammate found in otherGamePlayers is rewarded against the
			// opponent result gr and opponent info, then listed under my team.
			foreach(KeyValuePair<string,GameResult> kvp in myResults)
			{
				string userId = kvp.Key;
				GameResult otherUserGr = kvp.Value;
				GameResult myUserGr = gr;
				GamePlayer otherGamePlayer = null;
				foreach(GamePlayer gp in GameManager.inst.otherGamePlayers)
				{
					if(userId == gp.userInfo.userId)
					{
						otherGamePlayer = gp;
						break;
					}
				}
				if(otherGamePlayer == null)
					continue;
				OverReward(otherUserGr,myUserGr,otherGamePlayer.userInfo,otherUserInfo);
				x++;
				versusScores[x].SetUp(otherGamePlayer.userInfo,otherUserGr);
				scrollListOfMyTeam.AddItem(versusScores[x].gameObject);
			}
			// Enemy rows: each enemy is rewarded against the local player's result and info;
			// OverReward flips their outcome because their camp differs.
			foreach(KeyValuePair<string,GameResult> kvp in enemyResults)
			{
				string userId = kvp.Key;
				GameResult otherUserGr = kvp.Value;
				GameResult myUserGr = playerGameResult;
				GamePlayer otherGamePlayer = null;
				foreach(GamePlayer gp in GameManager.inst.otherGamePlayers)
				{
					if(userId == gp.userInfo.userId)
					{
						otherGamePlayer = gp;
						break;
					}
				}
				if(otherGamePlayer == null)
					continue;
				OverReward(otherUserGr,myUserGr,otherGamePlayer.userInfo,GameManager.inst.userInfo);
				x++;
				versusScores[x].SetUp(otherGamePlayer.userInfo,otherUserGr);
				scrollListOfEnemyTeam.AddItem(versusScores[x].gameObject);
			}
			// Disconnect can reach this switch only when it was set before SetUp, since the code
			// above changes only a Null situation.
			switch(GameManager.inst.battleSituation){
				case BattleSituation.Victory:
					win.PlayAnim("WIN");
					break;
				case BattleSituation.Failure:
					win.PlayAnim("LOSE");
					break;
				case BattleSituation.Tie:
					win.PlayAnim("DRAW");
					break;
				case BattleSituation.Disconnect:
					win.PlayAnim("OVER");
					break;
			}
		}
		else
		{
			GameManager.inst.battleSituation = BattleSituation.Disconnect;
			win.PlayAnim("OVER");
			UserInfo myUserInfo = new UserInfo(MonoSingleton<UserProfile>.inst);
			GameObject go = Instantiate(versusScore) as GameObject;
			versusScores.Add(go.GetComponent<MenuOfVersusScore>());
			versusScores[0].SetUp(myUserInfo,new GameResult());
			scrollListOfMyTeam.AddItem(versusScores[0].gameObject);
		}
	}
	/// <summary>
	/// Computes one player's rating change, experience and credit, and writes experience and credit
	/// back into playerGameResult. When that result is the page's local one, it also adds them to
	/// the profile and uploads it.
	/// </summary>
	void OverReward(GameResult playerGameResult,GameResult enemyGameResult,UserInfo thisUserInfo,UserInfo enemyUserInfo)
	{
		if(enemyUserInfo == null)
			return;
		Camps myCamp =  thisUserInfo.camp;
		BattleSituation b = BattleSituation.Null;
		// battleSituation is from the local camp's view. For a player of the other camp, Victory
		// and Failure swap and Tie stays, while any other value leaves b as Null, giving rateValue
		// 0.
		if(MonoSingleton<UserProfile>.inst.myCamp == myCamp)
		{
			b = GameManager.inst.battleSituation;
		}
		else
		{
			if(GameManager.inst.battleSituation == BattleSituation.Failure)
			{
				b = BattleSituation.Victory;
			}
			else if(GameManager.inst.battleSituation == BattleSituation.Victory)
			{
				b = BattleSituation.Failure;
			}
			else if(GameManager.inst.battleSituation == BattleSituation.Tie)
			{
				b = BattleSituation.Tie;
			}
		}
		int kills = 0;
		int deaths = 0;
		int rateValue = 0;
		int deltaRate = 0;
		int exp = 0;
		int credit = 0;
		switch(b){
			case BattleSituation.Victory:
				rateValue = 10;
				break;
			case BattleSituation.Failure:
				rateValue = -5;
				break;
			case BattleSituation.Tie:
				rateValue = 5;
				break;
		}
		kills = playerGameResult.KillsPlayerInBattle;
		deaths = playerGameResult.Deaths;
		float gameTime = GameManager.inst.GetTime();
		int LevelPlus = 0;
		// 1v1 example: a victory with 3 kills and 1 death against a higher-level opponent gives
		// deltaRate 10 + 6 - 1 + 5 = 20. If that opponent never died, exp and credit are a flat 25
		// and 20; otherwise 25 + EXP + 50 and 20 + Credit + 40.
		if(MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.VER_1v1){
			
			if(enemyUserInfo.level <= thisUserInfo.level)
			{
				LevelPlus = 0;
			}
			else
			{
				LevelPlus = 5;
			}
			deltaRate = rateValue + kills*2 - deaths + LevelPlus;
			if(enemyGameResult.Deaths == 0 && b == BattleSituation.Victory)
			{
				exp = 25;
				credit = 20 ;
			}
			else
			{
				exp = 25 + playerGameResult.EXP + 5*rateValue;
				credit = 20 + playerGameResult.Credit + 4*rateValue;
			}
		}else{
			// Team modes: 2 kills and 1 death give deltaRate 6 - 1 = 5; a failure gives exp 25 +
			// EXP - 25, and credit is 10 + Credit whatever the outcome.
			deltaRate = kills * 3 - deaths ;
			exp = 25 + playerGameResult.EXP + 5 * rateValue;
			credit = 10 + playerGameResult.Credit ;
		}
		playerGameResult.Credit = credit;
		playerGameResult.EXP = exp;
		if(playerGameResult == this.playerGameResult)
		{
			string ftName = MonoSingleton<UserProfile>.inst.CurrentFighter;
			float inBattleTime = playerGameResult.GameTime;
			float flyTime = playerGameResult.GameTime;
			MonoSingleton<UserProfile>.inst.VSRating += deltaRate;
			MonoSingleton<UserProfile>.inst.TempVSRating += deltaRate;
			Messenger<int>.Broadcast("NotifyAddVsPoint",deltaRate);
			MonoSingleton<UserProfile>.inst.KillsPlayerInBattle += kills;
			MonoSingleton<UserProfile>.inst.AddFighterKillsPlayerInBattle(ftName,kills);
			// A positive owned xp prop doubles the experience added, e.g. exp 60 adds 120.
			if(MonoSingleton<UserProfile>.inst.OwnerProps["xp"] > 0)
			{
				MonoSingleton<UserProfile>.inst.Experience += exp * 2;
			}
			else
			{
				MonoSingleton<UserProfile>.inst.Experience += exp;
			}	
			MonoSingleton<UserProfile>.inst.TotleFlyTime += playerGameResult.GameTime;
			MonoSingleton<UserProfile>.inst.AddCredit(credit);
			MonoSingleton<UserProfile>.inst.UploadUserProfile();	
		}
	}
}
