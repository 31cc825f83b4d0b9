/*
 * Runs the pop-up page with another player's level, rating, rank, plane and avatar, plus an OK
 * button and a kick button. Callers fill it with SetPlayerInfoPage and show it with
 * BringInUIPanel, which also raises a transparent backdrop; DismissUIPanel hides both. The page
 * closes itself on a "DismissSuspendedPanel" message naming this object and on "OnLeftRoom" while
 * shown. The kick button removes the stored networked or AI player through the room manager.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Player info page manager.
/// </summary>
public class PlayerInfoPageManager : MonoBehaviour
{
	public UIButton reOpenBtn;
    public UIButton okBtn;
	public VirtualPlayer virtualPlayer;
	public PhotonPlayer player;
	private UIPanel playerInfoPanel;
	public SpriteText levelText;
    public SpriteText vsRatingText;

    public PackedSprite rankIcon;
    public PackedSprite avatarPs;
    public SysFontText nameText;
    public SpriteText planeText;
	/// <summary>
	/// Set by BringInUIPanel and cleared by DismissUIPanel, so leaving a room dismisses only a
	/// visible page.
	/// </summary>
	private bool isPanelShow = false;
    static Dictionary<string, int> dr;

	private static PlayerInfoPageManager _instance = null;
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static PlayerInfoPageManager inst
    {	
        get
        {			
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(PlayerInfoPageManager)) as PlayerInfoPageManager;
                if (_instance == null)
                {
                    Debug.Log("Could not locate a PlayerInfoPageManager "			                          + "object. You have to have exactly one PlayerInfoPageManager in the scene.");
                }
            }
            return _instance;
        }
    }
	void Start()
	{
		// Widgets are looked up by child name, replacing anything assigned in the inspector;
		// renaming a child breaks the lookup.
		playerInfoPanel = transform.GetComponent<UIPanel>();
		levelText = transform.Find("levelText").GetComponent<SpriteText>();
        vsRatingText = transform.Find("vsRatingText").GetComponent<SpriteText>();
        nameText = transform.Find("nameText").GetComponent<SysFontText>();
        planeText = transform.Find("planeText").GetComponent<SpriteText>();
        rankIcon = transform.Find("RankIcon").GetComponent<PackedSprite>();
        avatarPs = transform.Find("avatarPs").GetComponent<PackedSprite>();
		// Each listener here is removed in OnDestroy.
		Messenger<string>.AddListener("DismissSuspendedPanel", DismissPlayerInfoPanel);
		Messenger.AddListener("OnLeftRoom", OnLeftRoom);
		playerInfoPanel = transform.GetComponent<UIPanel>();
		reOpenBtn.AddInputDelegate(ButtonDelegate);
        okBtn.AddInputDelegate(ButtonDelegate);
 	}
	void OnDestroy()
	{
		reOpenBtn.RemoveInputDelegate(ButtonDelegate);
        okBtn.RemoveInputDelegate(ButtonDelegate);
		Messenger<string>.RemoveListener("DismissSuspendedPanel", DismissPlayerInfoPanel);
		Messenger.RemoveListener("OnLeftRoom", OnLeftRoom);
		//Clear the global reference.
        _instance = null;
	}
	
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            // Taps rejected by MenuUtil.CheckEventExec for this button name with 0.2 are dropped.
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name, 0.2f))
            {
                return;
            }
            // Both buttons share this delegate and are told apart by object name.
            switch (ptr.targetObj.name)
            {
                case "reOpenButton":
                    // The local player is never kicked; a networked player is checked before an AI
                    // one.
                    if (player != null && player != PhotonNetwork.player)
                    {
                        PhotonNetworkRoomManager.inst.KickedOutRoom(player);
                    }
                    else if (virtualPlayer != null)
                    {
                        PhotonNetworkRoomManager.inst.KickedOutRoom(virtualPlayer);
                    }
                    else
                    {
                        // Nothing to kick: the page stays open.
                        return;
                    }
                    DismissUIPanel();
                    break;
                case "okButton":
                    DismissUIPanel();
                    break;
            }
        }
	}
    public void SetPlayerInfoPage(string userId, int level, int vsRating, string userAlias, string currentFighter, string avatar, PhotonPlayer player, VirtualPlayer virtualPlayer)
    {	
		this.levelText.Text = level.ToString();
        this.vsRatingText.Text = vsRating.ToString();
        this.nameText.Text = userAlias;
        // The local user's name is green, anyone else's yellow.
        if (userId == MonoSingleton<UserProfile>.inst.UserId)
        {
            this.nameText.FontColor = Color.green;
        }
        else
            this.nameText.FontColor = Color.yellow;
        // Plane name and rank sprite come from DataManager; the rank index is derived from the
        // rating by UserProfile.VsRatingToRank.
        this.planeText.Text = DataManager.Planes[currentFighter].showName;
        this.avatarPs.PlayAnim(avatar);
        this.rankIcon.PlayAnim(DataManager.rankNames[UserProfile.VsRatingToRank(vsRating)]);
        // Stores whom the kick button acts on; the kind not shown is passed as null.
        this.player = player;
		this.virtualPlayer = virtualPlayer;
	}
	private void DismissPlayerInfoPanel(string name)
	{
		// Only a message naming this object closes the page.
		if(name == gameObject.name)
		{
			DismissUIPanel();
		}
	}
	public void DismissUIPanel()
	{
		isPanelShow = false;
		playerInfoPanel.Dismiss();
        MenuOfTransparentBKGPage.inst.Dismiss();
	}
	public void BringInUIPanel()
	{
		isPanelShow = true;
		playerInfoPanel.BringIn();
        MenuOfTransparentBKGPage.inst.BringIn(gameObject);
	}
    /// <summary>
    /// These toggle the whole button object, so a disabled button neither shows nor takes taps.
    /// </summary>
    public void DisableReOpenBtn() {
        reOpenBtn.gameObject.SetActiveRecursively(false);
    }
    public void EnableReOpenBtn() {
        reOpenBtn.gameObject.SetActiveRecursively(true);
    }
    public void DisableOkBtn()
    {
        okBtn.gameObject.SetActiveRecursively(false);
    }
    public void EnableOkBtn()
    {
        okBtn.gameObject.SetActiveRecursively(true);
    }
    void OnLeftRoom()
    {
        if (isPanelShow)
        {
            DismissUIPanel();
        }
    }
}
