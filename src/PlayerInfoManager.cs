/*
 * Shows one room slot: avatar, name, level, ready and host markers, filled from a networked
 * player's custom properties, from an AI player, or cleared to an empty slot. The slot keeps
 * whichever player it shows, so a tap opens that player's info page; Hide and the empty-slot path
 * clear both references. A repeating timer toggles a loading icon while online.
 */
using UnityEngine;

/// <summary>
/// Player info manager.
/// </summary>

public class PlayerInfoManager : MonoBehaviour
{
    public UIButton playerAvatarBox;
	public PackedSprite playerAvatar;
	public PackedSprite masterClient;
    public PackedSprite readyIcon;
	public SpriteText playerNameText;
	public SpriteText LevelText;
	public UIButton button;
	private UserInfo userInfo;
	private VirtualPlayer virtualPlayer;
	private PhotonPlayer player;
	public Camps camp;
	bool isPlayerInfoPageEnable=false;
	/** load icon, in model */
    public GameObject loadIcon; 

	void Start()
	{
		button.AddInputDelegate(ButtonDelegate);
        // Runs every 0.7 s from the start, so the loading icon follows the slot's state without a
        // per-frame check.
        InvokeRepeating("LoadIconHide", 0f, 0.7f);
        loadIcon.SetActiveRecursively(false);
	}
    void LoadIconHide()
    {
        // Online in a room, the icon shows only while the button is visible but the avatar box is
        // hidden.
        if(PhotonNetwork.connected && !PhotonNetwork.offlineMode && PhotonNetwork.room!=null)//online mode
        {
            if(button.IsHidden())
            {
                loadIcon.SetActiveRecursively(false);
            }else{
                loadIcon.SetActiveRecursively(playerAvatarBox.IsHidden());
            }
        }else{//offline mode
            if(loadIcon.active)
                loadIcon.SetActiveRecursively(false);
        }
    }
	void OnDestroy()
	{
		button.RemoveInputDelegate(ButtonDelegate);
	}
	/// <summary>
	/// Inits the player info.
	/// </summary>
	public void InitPlayerInfo(PhotonPlayer photonPlayer)
	{	
		// A player without "UserInfo" is treated as an empty slot.
		if(photonPlayer.customProperties.ContainsKey("UserInfo"))
		{
            if (photonPlayer.customProperties.ContainsKey("isReady"))
            {
                // "isReady" is parsed from its string form; a missing key counts as not ready.
                bool isReady = bool.Parse(photonPlayer.customProperties["isReady"].ToString());              
                if (isReady)
                {
                    readyIcon.Hide(false);
                }
                else
                    readyIcon.Hide(true);
            }else{
                readyIcon.Hide(true);
            }
			// Hide(false) clears the stored players, so player must be assigned after it.
			Hide(false);
			player = photonPlayer;
			// UserInfo is rebuilt from the serialized property; the local user's name is yellow,
			// others green.
			UserInfo userInfo = new UserInfo(player.customProperties["UserInfo"].ToString());
	        if (userInfo.userId == MonoSingleton<UserProfile>.inst.UserId)
	        {
	            playerNameText.SetColor(Color.yellow);
	        }
	        else
	            playerNameText.SetColor(new Color(0f, 245f, 0f, 1f));
			if(playerAvatar!=null)
                playerAvatar.PlayAnim(userInfo.userAvatar);
	        // Child components also receive the avatar name.
	        BroadcastMessage("UpdateAvatar_Param", userInfo.userAvatar);
			playerNameText.Text = userInfo.userAlias;
			LevelText.Text = "Level "+ userInfo.level;
			if(photonPlayer.isMasterClient)
			{
				masterClient.Hide(false);
			}else{
				masterClient.Hide(true);
			}
		}else{
			InitPlayerInfo();
		}
	}
	/// <summary>
	/// Inits the player info.
	/// </summary>
	public void InitPlayerInfo(VirtualPlayer virtualPlayer)
	{
        		
        playerNameText.SetColor(new Color(0f, 245f, 0f, 1f));
        // AI players always show as ready and never as host.
        readyIcon.Hide(false);
		// Same order as above: Hide(false) runs before virtualPlayer is stored.
		Hide(false);
		this.virtualPlayer = virtualPlayer;
		if(playerAvatar!=null)
			playerAvatar.PlayAnim(virtualPlayer.AIAvatar);
        BroadcastMessage("UpdateAvatar_Param", virtualPlayer.AIAvatar);
		playerNameText.Text = virtualPlayer.AIAlias;
		LevelText.Text = "Level "+ virtualPlayer.level;
		masterClient.Hide(true);

	}
	
	public void InitPlayerInfo()
	{	
        if(playerAvatar!=null)
            playerAvatar.Hide(true);
        BroadcastMessage("HideAvatar", true);
		playerNameText.Hide(true);
		LevelText.Hide(true);
		masterClient.Hide(true);
		playerAvatarBox.Hide(true);
		// The button keeps its current visibility.
		button.Hide(button.IsHidden());
		virtualPlayer = null;
		player = null;
        readyIcon.Hide(true);
	}
	
	public void Hide(bool hide)
	{
        if(playerAvatar!=null){
		    playerAvatar.Hide(hide);
        }
        BroadcastMessage("HideAvatar", hide);
		playerNameText.Hide(hide);
		LevelText.Hide(hide);
		masterClient.Hide(hide);
		playerAvatarBox.Hide(hide);
		button.Hide(hide);
		// Showing and hiding both drop the stored players, so a tap after Hide does nothing until
		// an Init stores one again.
		virtualPlayer = null;
		player = null;
	}
	
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
				// A networked player takes priority over an AI player; both open the same panel.
				if(player != null)
				{
					Messenger<PhotonPlayer>.Broadcast("InitPlayerInfoPage_PhotonPlayer",player);
					MenuOfSecondPanelControl._instance.BringInPhotonPlayerInfoShowPanel();
				}else if(virtualPlayer != null){
					Messenger<VirtualPlayer>.Broadcast("InitPlayerInfoPage_VirtualPlayer",virtualPlayer);
					MenuOfSecondPanelControl._instance.BringInPhotonPlayerInfoShowPanel();
				}
		}
	}
}
