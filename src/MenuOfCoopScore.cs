/*
 * Shows one player's name, plane display name and NPC kills in a co-op score row, offering an
 * add-friend button for Game Center players not yet on the friend list.
 */
using UnityEngine;

public class MenuOfCoopScore : MonoBehaviour {

    public SpriteText killsText;
    public SpriteText planeNameText;
    public SpriteText nameText;
    public UIButton addFriend;

    private string userId;

    void Start() {
        nameText.Text = string.Empty;
        planeNameText.Text = string.Empty;
        killsText.Text = string.Empty;
        if (addFriend) {
            addFriend.Hide(true);
        }
    }

    public void SetUp(UserInfo userInfo, GameResult gameResult) {
        nameText.Text = userInfo.userAlias;
        planeNameText.Text = DataManager.Planes[userInfo.currentFighter].showName;
        killsText.Text = gameResult.KillsNpc.ToString();
        userId = userInfo.userId;
        // The button appears only when it exists, the session is Game Center, the id is not among
        // the friend ids and the id contains "G:".
        if (addFriend != null && UserProfile.inst.gameInfo.netMode == NetModes.GAMECENTER && !GKSessionHelper.inst.friendIds.Contains(userId) && userId.Contains("G:")) {
            addFriend.Hide(false);
        }
    }

    private void AddFriend() {
        GameCenterMultiplayerBinding.showFriendRequestController("Let's play Ace Wings:Online!", new string[] { userId });
    }
}
