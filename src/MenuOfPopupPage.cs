using UnityEngine;
using System.Collections.Generic;
#if REPEATED_IN_POPUP_UITYPE // the fuller Popups stands in Popup_UIType.cs
public enum Popups
{
    None = -1,
    LevelUp,
    AchievementUnlock,
    PhotonInfo,
    Waiting,
    WaitingNoCancel,
    CancelWaiting,
    Disconnected,
    PlayAgain,
    CancelPlayAgain,
    ConnectFailed,
}
#endif



/// <summary>
/// Singleton popup controller. Level-up and achievement messages queue in popList and show one at a
/// time; network popups are shown directly through Pop or PopupPhotonInfo.
/// </summary>
public class MenuOfPopupPage:MonoBehaviour
{
	

	public UIButton OKButton;
	public UIButton OKButtonLarge;
	public UIButton cancelButton;
	public Popups pop;

	private GameObject currentSuspendedGameObject;
	
	#region  panels

	public MenuOfPopupAchievementUnlockPage menuOfPopupAchievementUnlockPage;

	public MenuOfPopupLevelUpPage menuOfPopupLevelUpPage;

	public MenuOfPopupNetworkInfoPage menuOfPopupNetworkInfoPage;
    public MenuOfPopupConnectInfoPage menuOfPopupConnectInfoPage;

	public UIPanel reviewPanel;
    public UIPanel myPanel;
    public MenuOfTransparentBKGPage myBKG;

    private Transform myTransform;
	#endregion
	public int indexOfTotay;
    private bool bDismissing;

    #region variables
    public SpriteText myNameText;

    public SimpleSprite popupBox;
    public SimpleSprite largePopupBox;

	public SimpleSprite avatarLarge;
	public GameObject backLight;

    public string userName;
    public string photonInfo;
    public string popListInfo;

    public GameObject popListGameObject;

    private List<GameObject> gameObjects = new List<GameObject>(5);

    public List<PopItem> popList = new List<PopItem>(5);

    #endregion


    #region SINGLETON PATTERN

    /// <summary>
    /// Singleton
    /// </summary>
    private static MenuOfPopupPage _instance = null;

    /// <summary>
    /// Listeners are added in Awake rather than Start so messages broadcast before this object's
    /// Start are still queued.
    /// </summary>
    void Awake()
    {
        Messenger<string>.AddListener("PopAchievement", AddAchievementPopList);
        Messenger<string>.AddListener("PopLevelup", AddPopLevelupList);
    }

    /// <summary>
    /// Lazily finds the scene instance on first access and returns null with a warning if none
    /// exists. OnDestroy clears the cache so a later scene can find its own instance.
    /// </summary>
    public static MenuOfPopupPage inst
    {
        get
        {
            if (_instance == null)
            {
                _instance =  FindObjectOfType(typeof(MenuOfPopupPage)) as MenuOfPopupPage;
                if (_instance == null)
                {
                    Debug.LogWarning("MenuOfPopupPage not exit in this scene");
                }
            }

            return _instance;
        }
    }

    #endregion

    #region Popups 



    /// <summary>
    /// Setting Pop also shows it, so assigning the same value again redraws the popup.
    /// </summary>
    public Popups Pop
    {
        set
        {
            pop = value;
            Popup(pop);
        }
        get
        {
            return pop;
        }

    }

	public void PopupPhotonInfo(string info,GameObject gameObject)
	{
		photonInfo = info;
		pop = Popups.PhotonInfo;
		Popup(pop);

		BringIn(gameObject);
	}

    #endregion

    #region Unity Method

    void Start()
    {
        myTransform = transform;

        OKButton.AddInputDelegate(ButtonDelegate);
		OKButtonLarge.AddInputDelegate(ButtonDelegate);
        cancelButton.AddInputDelegate(ButtonDelegate);

        bDismissing = false;
        Hide(true);
		backLight.SetActiveRecursively (false);
    }

    #endregion

    #region public method

    /// <summary>
    /// Places this popup 20 units in front of obj on z so it draws over it. For example, obj at z
    /// 100 puts the popup at z 80. The list records each object only once.
    /// </summary>
    public void BringIn(GameObject obj)
    {
        Vector3 pos = myTransform.position;
        pos.z = obj.transform.position.z - 20f;
        myTransform.position = pos;

		currentSuspendedGameObject = obj;

        if (!gameObjects.Contains(currentSuspendedGameObject))
        {
            gameObjects.Add(currentSuspendedGameObject);
        }

        BringIn();
    }

    public void DismissSuspendedPanel(string panelName)
    {
		
        // Only reacts when the given name matches this GameObject's name; any other name is
        // ignored.
        if (panelName == gameObject.name)
        {
            Dismiss();
            myBKG.Dismiss();
        }
        

    }

    private void DismissBKG()
    {
        myBKG.Dismiss();
    }

    public void Dismiss()
    {
        // Every dismissal broadcasts UpdateMoney, whatever popup was shown.
        Messenger.Broadcast("UpdateMoney");
        myPanel.Dismiss();
    }


    #endregion

    #region private method
    private void CheckReview()
    {
        // Offers the review panel on every fifth level (5, 10, 15...) until the reviewed key
        // exists in PlayerPrefs.
        if (MonoSingleton<UserProfile>.inst.Level % 5 == 0 && !PlayerPrefs.HasKey(PlayerPrefsManager.REVIEWED))
        {
            reviewPanel.BringIn();
            MenuOfTransparentBKGPage.inst.BringIn(reviewPanel.gameObject);
        }
    }
    private void BringIn()
    {

		myPanel.BringIn();
		myBKG.BringIn(this.gameObject);
    }

    //hide all panels except NetInfo panel
    private void HideExceptNetInfo()
    {
        this.avatarLarge.gameObject.SetActiveRecursively(false);
        this.menuOfPopupAchievementUnlockPage.Hide(true);
        this.menuOfPopupLevelUpPage.Hide(true);
        this.backLight.SetActiveRecursively(false);
    }

	public void LoadLevel(string levelData)
	{
		// Ignores repeat calls while a level is already loading.
		if (Application.isLoadingLevel) {
			return;
		}
        MonoSingleton<MusicManager>.inst.StopMusic ();

		// Photon messages are paused before the scene switch so none are handled until the new
		// scene resumes the queue.
		PhotonNetwork.isMessageQueueRunning = false;
		GKSessionController.inst.levelLoaded_Remote = false;


        LevelData.level = levelData;

        // The scene name is built from a fixed prefix plus deviceGen. The levelData argument only
        // goes into LevelData.level.
        Application.LoadLevel ("Level3"+AppController.inst.deviceGen);
	}
    /// <summary>
    /// Resets to the small box with avatar and backlight shown, then each case adjusts. Network
    /// cases call HideExceptNetInfo, which hides the avatar and backlight again. None shows nothing
    /// new beyond that reset.
    /// </summary>
    private void Popup(Popups pop)
    {
        popupBox.Hide(false);
        largePopupBox.Hide(true);
        OKButtonLarge.Hide(true);
        OKButton.Hide(false);

		avatarLarge.gameObject.SetActiveRecursively (true);
		myNameText.Hide (true);
		backLight.SetActiveRecursively (true);

        switch (pop)
        {
			

            case Popups.AchievementUnlock:
				
				this.menuOfPopupLevelUpPage.Hide(true);
                this.menuOfPopupNetworkInfoPage.Hide(true);

				myNameText.Hide (false);
	            popupBox.Hide(true);
	            largePopupBox.Hide(false);
	            OKButtonLarge.Hide(false);
	            OKButton.Hide(true);
				avatarLarge.gameObject.SetActiveRecursively (true);

				this.menuOfPopupAchievementUnlockPage.Hide(false);

				this.menuOfPopupAchievementUnlockPage.SetUp(popListInfo);

				MonoSingleton<LevelUpSoundManager>.inst.PlayMusic();

                break;
            case Popups.LevelUp:
                this.menuOfPopupNetworkInfoPage.Hide(true);
				this.menuOfPopupAchievementUnlockPage.Hide(true);

				myNameText.Hide (false);
				popupBox.Hide(true);
	            largePopupBox.Hide(false);
	            OKButtonLarge.Hide(false);
	            OKButton.Hide(true);

				avatarLarge.gameObject.SetActiveRecursively (true);

                this.menuOfPopupLevelUpPage.Hide(false);

                this.menuOfPopupLevelUpPage.SetUp(popListInfo);

				MonoSingleton<LevelUpSoundManager>.inst.PlayMusic();

                break;
            

			case Popups.Waiting:
                HideExceptNetInfo();
                this.menuOfPopupNetworkInfoPage.SetUp(pop, string.Empty);
                break;
            case Popups.WaitingNoCancel:
                HideExceptNetInfo();
                this.menuOfPopupNetworkInfoPage.SetUp(pop, string.Empty);
                break;
            case Popups.CancelWaiting:
                HideExceptNetInfo();
                this.menuOfPopupNetworkInfoPage.SetUp(pop, userName);
                break;
            case Popups.Disconnected:
                HideExceptNetInfo();
                this.menuOfPopupNetworkInfoPage.SetUp(pop, userName);
                break;
            case Popups.PlayAgain:
                HideExceptNetInfo();
                this.menuOfPopupNetworkInfoPage.SetUp(pop, userName);
                break;
            case Popups.CancelPlayAgain:
                HideExceptNetInfo();
                this.menuOfPopupNetworkInfoPage.SetUp(pop, userName);
                break;
            case Popups.ConnectFailed:
                HideExceptNetInfo();
                this.menuOfPopupNetworkInfoPage.Hide(true);
                this.menuOfPopupConnectInfoPage.SetUp(pop);
                break;
            
        }
        
    }
	
	void ButtonDelegate(ref POINTER_INFO ptr)
    {
        
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {

			// Stops here when MenuUtil.CheckEventExec refuses this button name.
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}

            // Dispatches on the tapped object's name, so button GameObjects must keep these exact
            // names.
            switch (ptr.targetObj.name)
            {
                case "CancelButton":
                   

					if (this.pop == Popups.PlayAgain)
					{
						Messenger.Broadcast("CancelPlayAgain");
					}
					else if (this.pop == Popups.Waiting)
					{
						Messenger.Broadcast("CancelWaiting");
				
					}
					else if (this.pop == Popups.Disconnected)
					{ 
						LevelData.isPlayAgain = true;
						LoadLevel("Level2" + AppController.inst.deviceGen);
					}
					this.Dismiss();
					this.myBKG.Dismiss();
					break;
                case "OKButton":
                    
                    if (this.pop == Popups.PlayAgain)
                    {
                        Messenger.Broadcast("AgreePlayAgain");
                    }

					this.Dismiss();
					this.myBKG.Dismiss();

					// Removes the shown item and brings in the next queued one, if any.
					DismissPopupList();
                 
                    break;
				case "OKButtonLarge":
					
					if (this.pop == Popups.PlayAgain)
					{
						Messenger.Broadcast("AgreePlayAgain");
					}
					// Only the last queued item triggers the review check, so it runs once after
					// the whole queue is dismissed.
					if (popList.Count == 1)
					{
						this.Dismiss();
						this.myBKG.Dismiss();

						CheckReview();
					}
					else{
						this.Dismiss();
						this.myBKG.Dismiss();
					}
                  
					DismissPopupList();
                    break;
            }
        }
    }

	/// <summary>
	/// Remembers obj so later queue items reopen over the same object. With an empty queue nothing
	/// happens and obj is not stored.
	/// </summary>
	public void BringInPopupList(GameObject obj)
	{
		if (popList.Count > 0) {

            popListGameObject = obj;

			BringIn (obj);
			popListInfo = popList[0].itemInfo;
			Popup(popList[0].pop);
		}
		
	}

    private void BringInPopupList()
    {
        if (popList.Count > 0)
        {
            BringIn(popListGameObject);
            popListInfo = popList[0].itemInfo;
            Popup(popList[0].pop);
        }
    }

    /// <summary>
    /// Removes the head of the queue even when the popup showing is not from the queue, then shows
    /// whatever is next.
    /// </summary>
    public void DismissPopupList()
    {
        Debug.Log(popList.Count);
		if (popList.Count > 0) {
			popList.RemoveAt (0);

			BringInPopupList ();

		}

    }

    void AddAchievementPopList(string str)
    {
        popList.Add(new PopItem(Popups.AchievementUnlock, str));
    }

    void AddPopLevelupList(string str)
    {
        popList.Add(new PopItem(Popups.LevelUp, str));
    }

	public void Hide(bool hide)
	{
		menuOfPopupAchievementUnlockPage.Hide (hide);
		menuOfPopupLevelUpPage.Hide (hide);
		menuOfPopupNetworkInfoPage.Hide (hide);
		menuOfPopupConnectInfoPage.Hide (hide);
	}

    #endregion
    #region OnDestroy

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("PopAchievement", AddAchievementPopList);
        Messenger<string>.RemoveListener("PopLevelup", AddPopLevelupList);

        OKButton.RemoveInputDelegate(ButtonDelegate);
		OKButtonLarge.RemoveInputDelegate(ButtonDelegate);
        cancelButton.RemoveInputDelegate(ButtonDelegate);

        _instance = null;
    }

    #endregion

}
