/*
 * Runs the root menu layer. Awake loads the device-specific top and bottom panels, and Start waits
 * briefly before giving one shared click sound to every button found in the scene. The public
 * BringIn methods switch between the main, hangar and leaderboard panels through the base class's
 * DismissCurrentPanel/BringInCurrentPanel pair, sending Messenger broadcasts that other menu parts
 * listen for. HangarPopController decides whether the daily weapon gift page or the repair prompt
 * appears, using dates stored in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

public class MenuOfRootPanelControl : MenuOfPanelControl
{
    public UIPanel mainPanel;
    public UIPanel hangarPanel;
    public UIPanel topPanel;
    public UIPanel bottomPanel;
    public UIPanel leaderBoardPanel;
    public UIPanel maskPanel;

    public AudioSource clickSoundSource;

    public bool inHangar;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other menu code can reach this controller only
    /// while it is alive.
    /// </summary>
    public static MenuOfRootPanelControl _instance = null;

    void Awake()
    {
        _instance = this;
        this.LoadBottomPanel();
        this.LoadTopPanel();
    }

    private void LoadBottomPanel()
    {
        // A panel already assigned in the inspector is kept; otherwise the prefab name is built
        // from realDeviceGen, so each device generation gets its own page.
        if (bottomPanel == null)
            bottomPanel = MenuUtil.LoadMenuPanel("BottomPage_" + AppController.inst.realDeviceGen, transform, new Vector3(0, 0, 200));
    }

    private void LoadTopPanel()
    {
        if (topPanel == null)
            topPanel = MenuUtil.LoadMenuPanel("TopPage_" + AppController.inst.realDeviceGen, transform, new Vector3(0, 0, 200));
    }

    private IEnumerator Start()
    {
        currentPanel = mainPanel;
        UIManager.instance.numTouches = 1;

        MonoSingleton<MusicManager>.inst.PlayMusic(MusicType.Menu);

        // The lookup runs after a 0.1 second wait, so only buttons that exist at that moment get
        // clickSoundSource; buttons created later keep whatever sound they already had.
        yield return new WaitForSeconds(0.1f);
        clickSoundSource = GameObject.Find("ButtonClickSource2").GetComponent<AudioSource>();
        Object[] uibuttons = GameObject.FindObjectsOfType(typeof(UIButton));
        foreach (Object bu in uibuttons)
        {
            ((UIButton)bu).soundOnClick = clickSoundSource;
        }

        Object[] radioBtns = GameObject.FindObjectsOfType(typeof(UIRadioBtn));
        foreach (Object btns in radioBtns)
        {
            ((UIRadioBtn)btns).soundToPlay = clickSoundSource;
        }

        Object[] stateToggleBtns = GameObject.FindObjectsOfType(typeof(UIStateToggleBtn));
        foreach (Object btns in stateToggleBtns)
        {
            ((UIStateToggleBtn)btns).soundToPlay = clickSoundSource;
        }
    }

    public void BringInMainPanel()
    {
        inHangar = false;

        // The mask panel appears on every device generation except X1, and only if one is
        // assigned; the delegate added here is temporary.
        if (AppController.inst.deviceGen != DeviceGen.X1)
        {
            if(maskPanel != null)
            {
                maskPanel.AddTempTransitionDelegate(TransitionDelegate);
                maskPanel.BringIn();
            }
        }

        PlaneManager.inst.InitPlane(MonoSingleton<UserProfile>.inst.CurrentFighter);

        Messenger<string>.Broadcast("ChangeTarget", "Plane");
        Messenger<bool>.Broadcast("HideBottomButon", false);
        Messenger<bool>.Broadcast("HideAvatar", false);


        MonoSingleton<HangarCamera>.inst.blockInput = false;

        // The current panel is dismissed before the main panel becomes current; the bottom panel
        // is brought back because the leaderboard dismisses it.
        DismissCurrentPanel();
        BringInCurrentPanel(mainPanel);
        BringInBottomPanel();
    }

    public void BringInHangarPanel()
    {
        inHangar = true;

        if (AppController.inst.deviceGen != DeviceGen.X1)
        {
            if (maskPanel != null)
            {
                maskPanel.AddTempTransitionDelegate(TransitionDelegate);
                maskPanel.BringIn();
            }
        }

        // This temporary delegate broadcasts HangarPanelTransitionComplete when the hangar panel's
        // transition ends.
        hangarPanel.AddTempTransitionDelegate(HangarPanelTransitionDelegate);
        Messenger<bool>.Broadcast("HideBottomButon", true);
        Messenger<bool>.Broadcast("HideAvatar", true);
        Messenger.Broadcast("InitPlanePage");
        Messenger<string>.Broadcast("ChangeTarget", "Plane");

        DismissCurrentPanel();
        BringInCurrentPanel(hangarPanel);

        // The ad is popped only after the single mode has been finished.
        if (!MonoSingleton<UserProfile>.inst.IsFinishSingle)
            return;

        MonoSingleton<ADManager>.inst.PopAD2();
    }

    public void DismissMaskPanel()
    {
        if(maskPanel != null)
            maskPanel.Dismiss();
    }

    public void HangarPopController()
    {
        // The repair prompt is considered only when the weapon gift page did not open, so at most
        // one of the two pops per call.
        if(!PopWeaponGiftPage())
        {
            PopRepairPage();
        }
    }

    private bool PopWeaponGiftPage()
    {
        if(!MonoSingleton<UserProfile>.inst.IsFinishBuy)
            return false;

        // The gift opens when no date is stored or when the stored string differs from today;
        // saving today afterwards limits it to once per distinct today value.
        if(!PlayerPrefs.HasKey(PlayerPrefsManager.WEAPONGIFTDATE) || (PlayerPrefs.HasKey(PlayerPrefsManager.WEAPONGIFTDATE) &&
            PlayerPrefs.GetString(PlayerPrefsManager.WEAPONGIFTDATE) != MonoSingleton<UserProfile>.inst.today))
        {
            MonoSingleton<MenuOfWeaponGiftShowPage>.inst.PopupWeaponGiftShowPage();
            PlayerPrefs.SetString(PlayerPrefsManager.WEAPONGIFTDATE, MonoSingleton<UserProfile>.inst.today);
            return true;
        }
        return false;
    }

    private void PopRepairPage()
    {
        string currentFighter = MonoSingleton<UserProfile>.inst.CurrentFighter;
        // Scans plane names from the last down to index 1, and the first owned one replaces the
        // current fighter. With names [A, B, C] and only B owned, B is chosen. If none is owned,
        // CurrentFighter stays.
        for (int j = DataManager.planeNames.Length - 1; j > 0; j--)
        {
            if (MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(DataManager.planeNames[j]))
            {
                currentFighter = DataManager.planeNames[j];
                break;
            }
        }
        var currentPlane = DataManager.Planes[currentFighter];

        // No prompt while durability is at least 70% of the plane's maximum; with a maximum of
        // 100, a durability of 70 returns and 69 continues.
        if (MonoSingleton<UserProfile>.inst.Durability(currentFighter) >= currentPlane.durability * 0.7f)
            return;

        if(!PlayerPrefs.HasKey(PlayerPrefsManager.REPAIRPOPDATE))
        {
            Messenger<string>.Broadcast("InitRepairPage", currentFighter);
            MenuOfFirshPanelControl._instance.BringInRepairPanel();
            // The date is stored as a string and read back with DateTime.Parse, so it must be
            // written and parsed in the same culture format.
            PlayerPrefs.SetString(PlayerPrefsManager.REPAIRPOPDATE, System.DateTime.Now.Date.ToString());
        }
        else
        {
            System.DateTime oldDate = System.DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsManager.REPAIRPOPDATE));
            System.TimeSpan diff = System.DateTime.Now - oldDate;
            // Days counts whole days only: 9 days and 23 hours gives 9, so no prompt yet.
            if(diff.Days >= 10)
            {
                Messenger<string>.Broadcast("InitRepairPage", currentFighter);
                MenuOfFirshPanelControl._instance.BringInRepairPanel();
                PlayerPrefs.SetString(PlayerPrefsManager.REPAIRPOPDATE, System.DateTime.Now.Date.ToString());
            }
        }
    }

    public void BringInLeaderboardPanel()
    {
        Messenger.Broadcast("InitLeaderBoardPage");
        Messenger<bool>.Broadcast("HideAvatar", true);

        DismissCurrentPanel();
        BringInCurrentPanel(leaderBoardPanel);
        DismissBottomPanel();
    }

    /// <summary>
    /// Each show/dismiss helper calls the loader first, so the panel is created if it is still
    /// null.
    /// </summary>
    private void BringInTopPanel()
    {
        LoadTopPanel();
        topPanel.BringIn();
    }
    private void BringInBottomPanel()
    {
        LoadBottomPanel();
        bottomPanel.BringIn();
    }

    private void DismissTopPanel()
    {
        LoadTopPanel();
        topPanel.Dismiss();
    }

    private void DismissBottomPanel()
    {
        LoadBottomPanel();
        bottomPanel.Dismiss();
    }

    void TransitionDelegate(UIPanelBase panel, EZTransition transition)
    {
        // Moving the mask panel to y 1000 and setting its "Mask" child sprite's alpha to 0 hides
        // it once its transition runs; the panel must have a child named "Mask".
        panel.transform.localPosition = new Vector3(0, 1000, 10);
        
        ((panel.transform.Find("Mask")).GetComponent<SimpleSprite>()).SetColor(new Color(1, 1, 1, 0));
    }

    private void HangarPanelTransitionDelegate(UIPanelBase panel, EZTransition transition)
    {
        Messenger.Broadcast("HangarPanelTransitionComplete");
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
