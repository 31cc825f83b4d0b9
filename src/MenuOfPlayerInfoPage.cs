/*
 * Fills a player profile page from one of three sources, each arriving through its own message: a
 * UserInfo, a Photon room member or a VirtualPlayer. Awake uses isPhoton to choose which messages
 * to listen for, and OnDestroy removes the same set, so the flag must not change between them. The
 * Photon and virtual inits remember the shown player so ReopenButtonAction can kick that player
 * from the room; both close the panel when no room exists. Every source ends in SetPlayerInfoPage,
 * which writes the labels, avatar and rank.
 */
using UnityEngine;

public class MenuOfPlayerInfoPage : MonoBehaviour
{

	public SpriteText titleText;
	public SpriteText vsRatingValueText;
	public SpriteText planeValueText;
	public SpriteText levelValueText;
	public SpriteText playerNameText;
	public PackedSprite avatar;
	public PackedSprite rankIcon;
	public UIButton reopenButton;

    public bool isPhoton;

    /// <summary>
    /// The Photon and virtual inits each set one of these two fields and null the other; the
    /// UserInfo init leaves both as they are.
    /// </summary>
    private PhotonPlayer photonPlayer;
	private VirtualPlayer virtualPlayer;

    private void Awake()
    {
        if (isPhoton)
        {
            Messenger<PhotonPlayer>.AddListener("InitPlayerInfoPage_PhotonPlayer", InitPlayerInfoPage);
			Messenger<VirtualPlayer>.AddListener("InitPlayerInfoPage_VirtualPlayer", InitPlayerInfoPage);
        }
        else
        {
            Messenger<UserInfo>.AddListener("InitPlayerInfoPage_UserInfo", InitPlayerInfoPage);
        }
    }

    private void OnDestroy()
    {
        if (isPhoton)
        {
            Messenger<PhotonPlayer>.RemoveListener("InitPlayerInfoPage_PhotonPlayer", InitPlayerInfoPage);
			Messenger<VirtualPlayer>.RemoveListener("InitPlayerInfoPage_VirtualPlayer", InitPlayerInfoPage);
        }
        else
        {
            Messenger<UserInfo>.RemoveListener("InitPlayerInfoPage_UserInfo", InitPlayerInfoPage);
        }
    }

    public void InitPlayerInfoPage(UserInfo userInfo)
    {
        // titleText is optional; the title depends on whether the game mode is SUR_COOP.
        if (titleText)
        {
            if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP)
            {
                titleText.Text = "YOUR PARTNER";
            }
            else
            {
                titleText.Text = "YOUR OPPONENT";
            }
        }
        SetPlayerInfoPage(userInfo.userId, userInfo.level, userInfo.vsRating, userInfo.userAlias, userInfo.currentFighter, userInfo.userAvatar);
    }

	public void InitPlayerInfoPage(VirtualPlayer virtualPlayer)
	{
		if (PhotonNetwork.room != null)
		{
			this.virtualPlayer = virtualPlayer;
			this.photonPlayer = null;
			SetPlayerInfoPage (virtualPlayer.gameObjectName, virtualPlayer.level, virtualPlayer.vsRating, virtualPlayer.AIAlias, virtualPlayer.currentFighter, virtualPlayer.AIAvatar);
			// The reopen button for a virtual player is shown only on the master client.
			if( PhotonNetwork.isMasterClient )
				reopenButton.Hide(false);
			else
				reopenButton.Hide(true);
		}
		else
		{
			MenuOfSecondPanelControl._instance.DismissCurrentPanel();
			this.virtualPlayer = null;
			this.photonPlayer = null;
		}
	}

    public void InitPlayerInfoPage(PhotonPlayer photonPlayer)
    {
		if( PhotonNetwork.room != null )
		{
	        // A member without a "UserInfo" custom property leaves the page, the stored players
	        // and the button unchanged.
	        if (photonPlayer.customProperties.ContainsKey("UserInfo"))
	        {
				this.photonPlayer = photonPlayer;
				this.virtualPlayer = null;
	            UserInfo userInfo = new UserInfo(photonPlayer.customProperties["UserInfo"].ToString());
	            SetPlayerInfoPage(userInfo.userId, userInfo.level, userInfo.vsRating, userInfo.userAlias, userInfo.currentFighter, userInfo.userAvatar);
				// Shown only when this client is master and the viewed player is not, so the
				// master never sees the option for itself.
				if( PhotonNetwork.isMasterClient && !photonPlayer.isMasterClient )
					reopenButton.Hide(false);
				else
					reopenButton.Hide(true);
	        }
		}
		else
		{
			MenuOfSecondPanelControl._instance.DismissCurrentPanel();
			this.virtualPlayer = null;
			this.photonPlayer = null;
		}
    }

	public void SetPlayerInfoPage(string userId, int level, int vsRating, string userAlias, string currentFighter, string userAvatar)
	{
        vsRatingValueText.Text = vsRating.ToString();
        planeValueText.Text = DataManager.Planes[currentFighter].showName;
        levelValueText.Text = level.ToString();
        playerNameText.Text = userAlias;
        
        if (avatar != null)
        {
            avatar.PlayAnim(userAvatar);
        }
        if (rankIcon != null)
        {
            // The VS rating is converted to a rank index that selects an animation name from
            // DataManager.rankNames.
            rankIcon.PlayAnim(DataManager.rankNames[UserProfile.VsRatingToRank(vsRating)]);
        }

        // Unity's BroadcastMessage also passes the avatar and rank names to any method of these
        // names on this object or its children.
        BroadcastMessage("UpdateAvatar_Param", userAvatar);
        BroadcastMessage("UpdateRank_Param", DataManager.rankNames[UserProfile.VsRatingToRank(vsRating)]);
	}

	/// <summary>
	/// Kicks whichever player was last shown, checking the Photon player first, and closes the
	/// panel even when neither is set.
	/// </summary>
	void ReopenButtonAction()
	{
		if( photonPlayer != null )
		{
			PhotonNetworkRoomManager.inst.KickedOutRoom(photonPlayer);
		}
		else if( virtualPlayer != null )
		{
			PhotonNetworkRoomManager.inst.KickedOutRoom(virtualPlayer);
		}
		MenuOfSecondPanelControl._instance.DismissCurrentPanel();
	}
}
