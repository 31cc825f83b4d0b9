/*
 * Shows four leaderboards (fly time, NPC kills, versus kills, versus rating), each with an
 * all-players list and a friends list. Selecting a radio button sets sortField and then either
 * asks LeaderboardManager to refresh or redraws straight from its cached lists. UpdateLeaderboard,
 * also run by the "UpdateLeaderboard" message, fills both scroll lists from a shared pool of
 * LeaderboardItem objects, records the player's row index as their rank, and fills myItem through
 * SetUpMyItem.
 */
using UnityEngine;
using System.Collections.Generic;


public class MenuOfLeaderboardPage : MonoBehaviour {
	
	public UIScrollList scrollList_AllPlayers;
	
	public UIScrollList scrollList_Friends;
	
	
	public SpriteText friendsText;
	public SpriteText allPlayersText;
	
	public UIRadioBtn flownButton;
	public UIRadioBtn NPCKillsButton;
	public UIRadioBtn VSKillsButton;
	public UIRadioBtn VSRatingButton;
	
	/// <summary>
	/// The pool is only ever added to. All-players rows occupy the front of the list and friends
	/// rows follow them.
	/// </summary>
	public List<LeaderboardItem> leaderboardItems = new List<LeaderboardItem>(30);
	
	public LeaderboardItem myItem;
	
	public GameObject leaderboardItemPrefab;
	
	/// <summary>
	/// Written by ValueChangeDelegate and read by UpdateLeaderboard. It holds the enum's zero value
	/// until a button is selected.
	/// </summary>
	LeaderboardManager.SortField sortField;
	
	/// <summary>
	/// Set when the cached all-players list for the chosen field is empty, which forces a refresh.
	/// </summary>
	bool needUpdate;
	
	void Awake()
	{
		Messenger.AddListener("InitLeaderBoardPage", InitLeaderBoardPage);
		Messenger.AddListener("UpdateLeaderboard", UpdateLeaderboard);
	}
	
	// Use this for initialization
	void Start () 
	{	
		flownButton.AddValueChangedDelegate(ValueChangeDelegate);
		NPCKillsButton.AddValueChangedDelegate(ValueChangeDelegate);
		VSKillsButton.AddValueChangedDelegate(ValueChangeDelegate);
		VSRatingButton.AddValueChangedDelegate(ValueChangeDelegate);
		
		friendsText.Text = LanguageManager.inst.GetValue("FRIENDS");
		allPlayersText.Text = LanguageManager.inst.GetValue("ALL PLAYERS");
		
	}
	
	void OnDestroy()
	{
		flownButton.RemoveValueChangedDelegate(ValueChangeDelegate);
		NPCKillsButton.RemoveValueChangedDelegate(ValueChangeDelegate);
		VSKillsButton.RemoveValueChangedDelegate(ValueChangeDelegate);
		VSRatingButton.RemoveValueChangedDelegate(ValueChangeDelegate);
		
		Messenger.RemoveListener("UpdateLeaderboard", UpdateLeaderboard);
		Messenger.RemoveListener("InitLeaderBoardPage", InitLeaderBoardPage);
		
	}
	
	void InitLeaderBoardPage()
	{
		// Selecting the flown tab is what triggers the first leaderboard load.
		flownButton.Value = true;
	}
	
	private void ValueChangeDelegate(IUIObject obj)
	{
		if (((UIRadioBtn)obj).Value)
		{
			// Button GameObject names must match these cases exactly. An unmatched name keeps the
			// previous sortField and needUpdate.
			switch(obj.name)
			{
				case "VSKillsButton":

					sortField = LeaderboardManager.SortField.killsPlayerInBattle;
				
					if (LeaderboardManager.inst.leaderboard_AllPlayers_KillsPlayerInBattle.Count == 0)
					{
						needUpdate = true;
					}
					else
					{
						needUpdate = false;
					}
					break;
				
				case "VSRatingButton":

					sortField = LeaderboardManager.SortField.vsRating;
									
					if (LeaderboardManager.inst.leaderboard_AllPlayers_VSRating.Count == 0)
					{
						needUpdate = true;
					}
					else
					{
						needUpdate = false;
					}


					
					break;
					
				case "NPCKillsButton":
					
					sortField = LeaderboardManager.SortField.killsNpc;
					
					if (LeaderboardManager.inst.leaderboard_AllPlayers_KillsNpc.Count == 0)
					{
						needUpdate = true;
					}
					else
					{
						needUpdate = false;
					}
					
					break;
					
				case "FlownButton":
					
					sortField = LeaderboardManager.SortField.totleFlyTimes;
										
					if (LeaderboardManager.inst.leaderboard_AllPlayers_FlyTime.Count == 0)
					{
						needUpdate = true;
					}
					else
					{
						needUpdate = false;
					}
					
					break;
			}
			
			// The manager is asked to refresh when MenuUtil.CheckEventExec returns true for this
			// button name with 60 * 2, or when needUpdate is set. Otherwise the cached data is
			// redrawn at once.
			if (MenuUtil.CheckEventExec(obj.name, 60 * 2) || needUpdate)
			{
				LeaderboardManager.inst.RefershLeaderboard(sortField);
			}
			else
			{
				UpdateLeaderboard();
			}
		}
	}

	void UpdateLeaderboard()
	{
		scrollList_AllPlayers.ClearList(false);
		scrollList_Friends.ClearList(false);

		// iItem is the current pool size, and the loop below adds only the shortfall. For example,
		// with 25 pooled items, 20 all-players rows and 10 friends rows, 30 - 25 = 5 new items are
		// created. When the pool is larger, nothing is created.
		int iItem = leaderboardItems.Count;
		// These empty lists are replaced by the manager's lists. They stay empty only if sortField
		// matches none of the four cases.
		List<object> leaderboard_AllPlayers = new List<object>();
		List<object> leaderboard_Friends = new List<object>();
		switch(sortField)
		{
			case LeaderboardManager.SortField.totleFlyTimes:
				
				leaderboard_AllPlayers = LeaderboardManager.inst.leaderboard_AllPlayers_FlyTime;
				leaderboard_Friends = LeaderboardManager.inst.leaderboard_Friends_FlyTime;
				
				break;
			
			case LeaderboardManager.SortField.killsNpc:
				
				leaderboard_AllPlayers = LeaderboardManager.inst.leaderboard_AllPlayers_KillsNpc;
				leaderboard_Friends = LeaderboardManager.inst.leaderboard_Friends_KillsNpc;
								
				break;
			
			case LeaderboardManager.SortField.vsRating:
				
				leaderboard_AllPlayers = LeaderboardManager.inst.leaderboard_AllPlayers_VSRating;
				leaderboard_Friends = LeaderboardManager.inst.leaderboard_Friends_VSRating;
								
				break;
			
			case LeaderboardManager.SortField.killsPlayerInBattle:
				
				leaderboard_AllPlayers = LeaderboardManager.inst.leaderboard_AllPlayers_KillsPlayerInBattle;
				leaderboard_Friends = LeaderboardManager.inst.leaderboard_Friends_KillsPlayerInBattle;
								
				break;
			
		}
		
		for (int i = 0; i < (leaderboard_AllPlayers.Count + leaderboard_Friends.Count) - iItem; i ++)
		{
			GameObject g = Instantiate(leaderboardItemPrefab) as GameObject;
			leaderboardItems.Add(g.GetComponent<LeaderboardItem>());
		}
		
		// Pool indices 0 to A-1 serve the all-players rows, and the friends loop uses A to A+F-1,
		// where A and F are the two list counts.
		for (int i = 0; i < leaderboard_AllPlayers.Count; i ++)
		{
			leaderboardItems[i].gameObject.SetActiveRecursively(true);
			
			Dictionary<string, object> item = ((Dictionary<string, object>)leaderboard_AllPlayers[i]);
			
			// The player's own row is found by userId, and its zero-based position i is stored as
			// the rank for the current field. If the player is absent, the previously stored rank
			// is kept.
			if (item.ContainsKey("userId"))
			{
				if (item["userId"].ToString() == UserProfile.inst.UserId)
				{
					switch(sortField)
					{
						case LeaderboardManager.SortField.totleFlyTimes:
		
						LeaderboardManager.inst.myRank_totleFlyTimes = i;
						
							break;
						
						case LeaderboardManager.SortField.killsNpc:
		
						LeaderboardManager.inst.myRank_killsNpc = i;

							break;
						
						case LeaderboardManager.SortField.vsRating:
		
						LeaderboardManager.inst.myRank_vsRating = i;
						
							break;
						
						case LeaderboardManager.SortField.killsPlayerInBattle:
		
						LeaderboardManager.inst.myRank_killsPlayerInBattle = i;
						
							break;
						
					}
				}
			}
			
			leaderboardItems[i].SetUp(i, (Dictionary<string, object>)leaderboard_AllPlayers[i], false, sortField);
			scrollList_AllPlayers.AddItem(leaderboardItems[i].gameObject);
		}
		
		for (int i = 0; i < leaderboard_Friends.Count; i ++)
		{
			leaderboardItems[i + leaderboard_AllPlayers.Count].gameObject.SetActiveRecursively(true);
			leaderboardItems[i + leaderboard_AllPlayers.Count].SetUp(i, (Dictionary<string, object>)leaderboard_Friends[i], true, sortField);
			scrollList_Friends.AddItem(leaderboardItems[i + leaderboard_AllPlayers.Count].gameObject);
		}
		
		// myItem is refreshed only when the all-players list has rows, because the rank comes from
		// that list.
		if (leaderboard_AllPlayers.Count > 0)
		{
			SetUpMyItem(sortField);
		}
	}

	/// <summary>
	/// Builds the player's own row from UserProfile values. Fly time is cast to int and formatted
	/// by Utils, and the rank is whatever zero-based index UpdateLeaderboard last stored for the
	/// field. The parameter hides the field of the same name.
	/// </summary>
	void SetUpMyItem(LeaderboardManager.SortField sortField)
	{
		string myValueString = string.Empty;
		int rank = 0;
		switch(sortField)
		{
			case LeaderboardManager.SortField.totleFlyTimes:

				myValueString = Utils.TimeStringUseWordWhitHour((int)UserProfile.inst.TotleFlyTime);
				rank = LeaderboardManager.inst.myRank_totleFlyTimes;
			
				break;
			
			case LeaderboardManager.SortField.killsNpc:

				myValueString = UserProfile.inst.KillsNpc.ToString();
				rank = LeaderboardManager.inst.myRank_killsNpc;
				
				break;
			
			case LeaderboardManager.SortField.vsRating:

				myValueString = UserProfile.inst.VSRating.ToString();				
				rank = LeaderboardManager.inst.myRank_vsRating;

				break;
			
			case LeaderboardManager.SortField.killsPlayerInBattle:

				myValueString = UserProfile.inst.KillsPlayerInBattle.ToString();				
				rank = LeaderboardManager.inst.myRank_killsPlayerInBattle;

				break;
			
		}
		
		myItem.SetUp(rank, UserProfile.inst.UserAlias, false, UserProfile.inst.DeviceName, myValueString, true);
	}
}
