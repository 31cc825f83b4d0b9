/*
 * Fills one scoreboard row with a player's name, plane display name, kills and deaths, colouring
 * the local user yellow and others green, and keeps the user id for AddFriend's friend request.
 */
using UnityEngine;

public class MenuOfVersusScore : MonoBehaviour {
	public SpriteText killsText;
	public SpriteText deathsText;
	public SpriteText planeNameText;
	public SpriteText nameText;
	public UIButton addFriend;
	string userId;
	// Use this for initialization
	void Start () {
		
	}
	public void SetUp(UserInfo userInfo,GameResult gameResult)
	{
		nameText.Text = userInfo.userAlias;
		if(userInfo.userId == MonoSingleton<UserProfile>.inst.UserId){
			nameText.SetColor(Color.yellow);
		}else{
			nameText.SetColor(Color.green);
		}
		planeNameText.Text = DataManager.Planes[userInfo.currentFighter].showName;
		killsText.Text = gameResult.KillsPlayerInBattle.ToString();
		deathsText.Text = gameResult.Deaths.ToString();
		// Stored for AddFriend, which sends a request to this single id.
		userId = userInfo.userId;
		if(MonoSingleton<UserProfile>.inst.gameInfo.netMode == NetModes.GAMECENTER &&!GKSessionHelper.inst.friendIds.Contains(userId) && MonoSingleton<UserProfile>.inst.UserId != userId && userId.Contains("G:"))
		{
			addFriend.SetSize(0f , 0f);
		}
		else
		{
			addFriend.SetSize(0f , 0f);
		}
	}
	
	void AddFriend()
	{
		GameCenterMultiplayerBinding.showFriendRequestController ("Let's play Ace Wings:Online!", new string[] {userId});
	}
}
