using UnityEngine;

/// <summary>
/// A plane in the match and the player it belongs to.
/// </summary>
public class GamePlayer
{
    public GameObject player;
    public UserInfo userInfo;

    public GamePlayer(GameObject player, UserInfo userInfo)
    {
        this.player = player;
        this.userInfo = userInfo;
    }
}
