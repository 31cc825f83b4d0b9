/*
 * Shows one existing Photon room in the lobby list and joins it on tap. SetRoomInfo keeps the
 * RoomInfo for JoinRoom and fills in the player count and name. Only rooms that carry a "GameInfo"
 * property are activated, typed as survival or versus, and added to the scroll list.
 */
using UnityEngine;

public class RoomIcon : MonoBehaviour 
{
	RoomInfo roomInfo;
    GameInfo gameInfo;


    public SpriteText roomNameText;
    public SpriteText playerNumText;
    public SpriteText roomTypeText;
    public UIButton button;

    public PackedSprite icon;
    public PackedSprite ring;

    public UIScrollList scrollList;

    public PackedSprite roomStateIcon;

    


	void Start () 
    {
        button.AddInputDelegate(ButtonDelegate);
	}

    public void SetRoomInfo(RoomInfo roomInfo)
	{
		this.roomInfo = roomInfo;

        // Every room shows its real player count.
        if(roomInfo.maxPlayers == 2)
        {
            playerNumText.Text = roomInfo.playerCount + "/" + roomInfo.maxPlayers;
        }
        else if(roomInfo.playerCount == 4)
        {
            playerNumText.Text = roomInfo.playerCount + "/" + roomInfo.maxPlayers;
        }
        else
        {
            playerNumText.Text = roomInfo.playerCount + "/" + roomInfo.maxPlayers;
        }

		roomNameText.Text = roomInfo.name;

        

        // Rooms without GameInfo are neither activated nor added, although their alpha is still
        // reset below.
        if (roomInfo.customProperties.ContainsKey("GameInfo"))
        {
            this.gameObject.SetActiveRecursively(true);
            // This parses the string RoomFadeIcon stored with GameInfo.ToString(). A RoomStatus
            // entry is expected alongside it and is played as the state icon's animation.
            GameInfo gameInfo = new GameInfo(roomInfo.customProperties["GameInfo"].ToString());


            roomStateIcon.PlayAnim(roomInfo.customProperties["RoomStatus"].ToString());
            // Every mode other than SUR_COOP gets the versus art.
            if (gameInfo.gameMode == GameModes.SUR_COOP)
            {
                icon.PlayAnim("survival");
                ring.PlayAnim("survival");
                roomTypeText.Text = string.Empty;
            }
            else
            {
                icon.PlayAnim("versus");
                ring.PlayAnim("versus");
                roomTypeText.Text = string.Empty;
            }

            // Names the GameObject after the room.
            name = roomInfo.name;
            scrollList.AddItem(gameObject);
        }

        Color temp = roomNameText.color;
        temp.a = 1f;
        roomNameText.SetColor(temp);

        temp = playerNumText.color;
        temp.a = 1f;
        playerNumText.SetColor(temp);

        temp = button.color;
        temp.a = 1f;
        button.SetColor(temp);

        temp = icon.color;
        temp.a = 1f;
        icon.SetColor(temp);

        temp = ring.color;
        temp.a = 1f;
        ring.SetColor(temp);
	}

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            JoinRoom();
        }
    }

    void OnDestroy()
    {

        button.RemoveInputDelegate(ButtonDelegate);
    }

	void JoinRoom()
	{
		// Outside the lobby a tap is ignored. Inside, the platform activity indicator appears
		// before the join request is sent.
		if(PhotonNetwork.insideLobby)
		{
			EtceteraPlatformBinding.ShowActivityView();
			PhotonNetwork.JoinRoom(roomInfo);
		} 
	}
}
