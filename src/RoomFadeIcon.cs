/*
 * Builds a fixed "Quick Play" lobby entry for its gameMode; a tap creates a new Photon room as
 * master rather than joining one. SetRoomInfo labels the entry, adds it to the given scroll list
 * and makes its parts fully opaque. CreateRoom stores a GameInfo in the profile and sets
 * PhotonNetworkRoomManager.playerMaxNum. It then publishes room properties that RoomIcon later
 * reads on other clients.
 */
using UnityEngine;
using System.Collections;
public class RoomFadeIcon : MonoBehaviour
{
    Hashtable roomProperty;

	public SpriteText roomNameText;
    public SpriteText roomTypeText;
    public SpriteText playerNumText;
    public UIButton button;
    public PackedSprite icon;
    public PackedSprite ring;

    public UIScrollList scrollList;

    public GameModes gameMode = GameModes.SUR_COOP;

    public PackedSprite roomStateIcon;

    /// <summary>
    /// These are the room property keys the lobby exposes. Each must match a key added in
    /// CreateRoom, or other clients won't see that value in room lists.
    /// </summary>
    string[] listToLobby =  { 
        "RequireLevel",
        "RoomStatus",
        "Platform",
        "GameInfo",
        "MasterLevel",
         "showTime" 
    };


	void Start ()
    {
        button.AddInputDelegate(ButtonDelegate);
	}

    public void SetRoomInfo(UIScrollList scrollList)
    {
        this.scrollList = scrollList;
        roomStateIcon.PlayAnim("Wait");
        // Only these three modes set labels. The player count mirrors the cap CreateRoom uses: 2
        // for coop and 1v1, 4 for 2v2.
        if (gameMode == GameModes.SUR_COOP)
        {
			playerNumText.Text = "0/2";
            roomNameText.Text = "Quick Play 01";
            icon.PlayAnim("survival");
            ring.PlayAnim("survival");
            roomTypeText.Text = string.Empty;
        }
        else if (gameMode == GameModes.VER_1v1)
        {
			playerNumText.Text = "0/2";
            roomNameText.Text = "Quick Play 02";
            icon.PlayAnim("versus");
            ring.PlayAnim("versus");
            roomTypeText.Text =  string.Empty;
        }
        else if (gameMode == GameModes.VER_2v2)
        {
			playerNumText.Text = "0/4";
            roomNameText.Text = "Quick Play 03";
            icon.PlayAnim("versus");
            ring.PlayAnim("versus");
            roomTypeText.Text =  string.Empty;
        }

        scrollList.AddItem(gameObject);

        // Only alpha is raised to 1; each element keeps its own RGB, and roomTypeText is not
        // touched.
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
			CreateRoom();
			
        }
    }

    void OnDestroy()
    {
       
        button.RemoveInputDelegate(ButtonDelegate);
    }

    void CreateRoom()
    {
        // Outside the lobby the tap does nothing.
        if (!PhotonNetwork.insideLobby)
        {
            return;
        }

        Hashtable properties = new Hashtable();

        if (gameMode == GameModes.SUR_COOP)
        {
            MonoSingleton<AnalyticsManager>.inst.ReportOnlineCoopMaster();
            MonoSingleton<UserProfile>.inst.gameInfo = new GameInfo(GameModes.SUR_COOP, NetModes.PHOTON, "1", "3", 0, false);
            PhotonNetworkRoomManager.inst.playerMaxNum = 2;
        }
        else if (gameMode == GameModes.VER_1v1)
        {

            MonoSingleton<AnalyticsManager>.inst.ReportOnlineBattle1V1_Master();
            MonoSingleton<UserProfile>.inst.gameInfo = new GameInfo(GameModes.VER_1v1, NetModes.PHOTON, "3", "1", 180, false);
            PhotonNetworkRoomManager.inst.playerMaxNum = 2;
        }
        else if (gameMode == GameModes.VER_2v2)
        {
            MonoSingleton<AnalyticsManager>.inst.ReportOnlineBattle2V2_Master();
            MonoSingleton<UserProfile>.inst.gameInfo = new GameInfo(GameModes.VER_2v2, NetModes.PHOTON, "2", "2", 240, false);

            PhotonNetworkRoomManager.inst.playerMaxNum = 4;
        }



        // RoomStatus is written as the enum name, and RoomIcon plays that string as its state
        // animation.
        properties.Add("Platform", Application.platform.ToString());
        properties.Add("RequireLevel", "0");
        properties.Add("RoomStatus", RoomStatus.Wait.ToString());
        properties.Add("GameInfo", MonoSingleton<UserProfile>.inst.gameInfo.ToString());
        // MasterLevel is stored as the level value itself, while RequireLevel is a string.
        properties.Add("MasterLevel", MonoSingleton<UserProfile>.inst.Level);
        properties.Add("showTime", string.Empty);
        // Random.Range with int arguments excludes the maximum, so names run from Room0 to
        // Room9998.
        string name = "Room" + Random.Range(0, 9999);
        // The two true flags make the room visible and open. It is capped at the playerMaxNum set
        // above, and its properties are listed in the lobby by listToLobby.
        PhotonNetwork.CreateRoom(name,  true, true, PhotonNetworkRoomManager.inst.playerMaxNum,   properties, listToLobby);
    }
}
