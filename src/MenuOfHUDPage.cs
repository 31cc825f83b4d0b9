/*
 * Drives the in-flight HUD by turning button input into Messenger broadcasts and turning Messenger
 * updates into gauges, counters, bars and effects. Start wires both directions and sets the layout
 * from the current game mode and control type. OnDestroy removes the same delegates and listeners,
 * including the two missile listeners registered in Awake. A power warning briefly takes over
 * powerBar_1 while later power values are stored for restoring. Glass-hole effects are shown two
 * at a time from preset orderings and hidden one second later, oldest first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script is for the HUD page (including all the buttons on the top level HUD).
/// </summary>
public class MenuOfHUDPage : MonoBehaviour
{
    // Controls
    public UIButton pauseButton;
    public UIButton speedUpButton;
    public UIButton speedDownButton;
    public UIButton DFMButton;
    public UIButton cameraButton;
    public UIButton cannonChangeButton;
    public UIButton missileChangeButton;
    public UIButton cannonButton;
    public UIButton missileButton;
    public UIProgressBar HPBar;
    public UIProgressBar powerBar_0;
    public UIProgressBar powerBar_1;
    public SpriteText wave;
	public SpriteText killText;
	public SpriteText credit;
	public PackedSprite icon1;
	public PackedSprite icon2;
	public PackedSprite waveIcon;
	public PackedSprite creditIcon;
    public PackedSprite upBtnBack;
    public PackedSprite downBtnBack;
    public PackedSprite speedBtnBack;
    public SpriteText roundTime;
    public SpriteText cannonCount;
    public SpriteText missileCount;
    public SpriteText cannonName;
    public SpriteText missileName;
    public PackedSprite cannonCountInfinity;
    public PackedSprite missileCountInfinity;
    public Transform speedPoint;
    public Transform altPoint;
    public UIButton joystickBack;
    public PackedSprite joystickFront;
    public UIButton joystickUpButton;
    public UIButton joystickDownButton;
    public MenuOfChangeWeapon cannonChange;
    public MenuOfChangeWeapon missileChange;

	public MenuOfGame menu;

    /// <summary>
    /// Selects what the camera button broadcasts. Start resets it to NORMAL, and being static it is
    /// shared by every instance of this HUD.
    /// </summary>
    public static int cameraButtonCount;
    public static int CameraButtonCount_NORMAL = 0;
    public static int CameraButtonCount_AUTO = 1;
    public static int CameraButtonCount_COCK = 2;

    /// <summary>
    /// Gauge scale factors in degrees per unit, assigned in Start.
    /// </summary>
    private float altToDegree;
    private float speedToDegree;
    private bool isWarning;
    private float warmTime;
    /// <summary>
    /// Latest power value received, kept so the bar can be restored after a warning.
    /// </summary>
    private float powerValue;

    public PackedSprite[] glassHoles;
    /// <summary>
    /// Resting local positions of each glass hole, captured in Start so the random offsets do not
    /// build up.
    /// </summary>
    public Vector3[] glassHolesPositions;
    /// <summary>
    /// Position inside the current ordering. It advances by two per shot, so an ordering of eight
    /// gives four shots: 0, 2, 4, 6, then 8 starts a new ordering.
    /// </summary>
    private int glassHoleCount;
    /// <summary>
    /// Which row of glassHotIndexs is in use.
    /// </summary>
    private int glasshole;
    /// <summary>
    /// Holes now visible, oldest first. HideGlassHole always removes the front entry.
    /// </summary>
    public List<int> glassHoleIndex = new List<int>(8);
    /// <summary>
    /// Three orderings of indices 0 to 7, so glassHoles needs at least eight entries.
    /// </summary>
    private int[][] glassHotIndexs  = new int[3][]{  new int[]{0,2,4,1,5,3,6,7},  new int[]{5,6,0,2,4,3,1,7},  new int[]{3,1,5,2,4,7,0,6}  };

    public GameObject missileBGK;
    public GameObject missileChangeBGK;
    public GameObject missileCenterBGK;
    public PackedSprite M1;
    public PackedSprite M2;

    public SpriteText speedText;

    // compare wich one is cheaper
    private bool IsCheaper(Price a, Price b)
    {
		// Gold is weighted as 50 credits. For example, 1 gold and 10 credits costs 60, which beats
		// 0 gold and 70 credits. Equal costs return false.
		int aCost = a.gold * 50 + a.credit;
        int bCost = b.gold * 50 + b.credit;
        
        if (aCost < bCost)
        {
            return true;
        }
        return false;
    }
	
	void Awake() {
        // Registered in Awake, not Start, so they are in place before any Start in the scene runs.
        Messenger<bool>.AddListener("MissileHideLeft", MissileHideLeft);
        Messenger<bool>.AddListener("MissileHideRight", MissileHideRight);
	}

    // Use this for initialization
    void Start()
    {
        string fighter = (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.Training) ? MonoSingleton<UserProfile>.inst.trainingFighter : MonoSingleton<UserProfile>.inst.CurrentFighter;

        // Always starts in the normal camera state, however the last round ended.
        cameraButtonCount = CameraButtonCount_NORMAL;

        glassHolesPositions = new Vector3[glassHoles.Length];
        for (int i = 0; i < glassHolesPositions.Length; i++)
        {
            glassHolesPositions[i] = glassHoles[i].transform.localPosition;

        }

        // MenuOfGame is expected on the root object. The pause and DFM paths use it.
        menu = transform.root.GetComponent<MenuOfGame>();

		cannonButton.AddInputDelegate(this.WeaponAction);
        missileButton.AddInputDelegate(this.WeaponAction);
        cannonChangeButton.AddInputDelegate(ChangeCannonDelegate);
        missileChangeButton.AddInputDelegate(ChangeMissileDelegate);
        // The joystick up and down buttons share the speed delegate, so both control modes send
        // the same speed messages.
        speedDownButton.AddInputDelegate(SpeedButtonDelegate);
        speedUpButton.AddInputDelegate(SpeedButtonDelegate);
        joystickUpButton.AddInputDelegate(SpeedButtonDelegate);
        joystickDownButton.AddInputDelegate(SpeedButtonDelegate);
        pauseButton.AddInputDelegate(this.ButtonDelegate);
        cameraButton.AddInputDelegate(this.ButtonDelegate);
        DFMButton.AddInputDelegate(this.ButtonDelegate);

        Messenger<int, bool>.AddListener("UpdateCannonCount", UpdateCannonCount);
        Messenger<int, bool>.AddListener("UpdateMissileCount", UpdateMissileCount);

        Messenger<float>.AddListener("UpdateHPValue", UpdateHPValue);
        Messenger<float>.AddListener("UpdatePowerValue", UpdatePowerValue);
        Messenger<int>.AddListener("UpdateRoundTime", UpdateRoundTime);
        Messenger<float>.AddListener("UpdateSpeedometer", UpdateSpeedometer);
        Messenger<float>.AddListener("UpdateAltimeter", UpdateAltimeter);
        Messenger<int>.AddListener("UpdateWaveText", UpdateWaveText);
        Messenger<int>.AddListener("UpdateCreditText", UpdateCreditText);
        Messenger<int>.AddListener("UpdateKillsText", UpdateKillsText);
        Messenger<int>.AddListener("UpdateDeathText", UpdateDeathText);

        Messenger<ControlType>.AddListener("ChangeControlMode", ChangeControlMode);
        Messenger.AddListener("ShowGlassHole", ShowGlassHole);
        Messenger<bool>.AddListener("ShowAutopilot", ShowAutopilot);
        Messenger.AddListener("ShowX2DamageMessage", ShowX2DamageMessage);
        Messenger<bool>.AddListener("isAuto", IsInAutoFly);
        Messenger<bool>.AddListener("IsInCock", IsInCock);
        Messenger.AddListener("UpdatePowerStateWarn", UpdatePowerStateWarn);
        Messenger<bool>.AddListener("LightDFMButton", LightDFMButton);


        HPBar.Value = 1;
        powerBar_1.Value = 1f;
        // Blue resting colour for the power bar. TransitionDelegate restores the same colour after
        // a warning.
        powerBar_1.SetColor(new Color(29f/255, 93f/255, 169f/255, 1f));

        speedToDegree = 0.45f;
        altToDegree = 0.018f;

        // Training forces acceleration control before ChangeControlMode runs, so training always
        // shows the speed buttons and hides the joystick.
        if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.Training)
        {
            MonoSingleton<UserProfile>.inst.Control = global::ControlType.ACCELERATION;
        }

        ChangeControlMode(MonoSingleton<UserProfile>.inst.Control);

        
        SetGameMode(MonoSingleton<UserProfile>.inst.gameInfo.gameMode);

        // Runs after SetGameMode so training starts its wave counter at "0".
        if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.Training)
        {
            wave.Text = "0";
        }
    }

    private void SetGameMode(GameModes gameMode)
    {
        // Survival and training show the wave counter. Versus modes show credit, round time and
        // kills. Any other mode leaves visibility unchanged.
        switch (gameMode)
        {
            case GameModes.SUR_SINGLE:
            case GameModes.SUR_COOP:
            case GameModes.Training:
			icon1.Hide(true);
			icon2.Hide(true);
			waveIcon.Hide(false);
			creditIcon.Hide(true);
			credit.Hide(true);
			roundTime.Hide(true);
			killText.Hide(true);
            wave.Hide(false);
            break;
            
            case GameModes.VER_1v1:
            case GameModes.VER_2v2:

			icon1.Hide(false);
			icon2.Hide(false);
			waveIcon.Hide(true);
			creditIcon.Hide(true);
			credit.Hide(false);
			roundTime.Hide(false);
			killText.Hide(false);
            wave.Hide(true);
            break;
        }
    }

    void LightDFMButton(bool light)
    {
        if (light)
        {
            DFMButton.SetColor(new Color(1f, 1f, 1f, 1f));
        }
        else
        {
            // Same white tint at 30% alpha, which dims the button.
            DFMButton.SetColor(new Color(1f, 1f, 1f, 0.3f));
        }
    }
    
    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			// Taps go on only when MenuUtil.CheckEventExec accepts the button's name.
			if (!MenuUtil.CheckEventExec(ptr.targetObj.name)) {
				return;
			}
            switch (ptr.targetObj.name)
            {
                case "PauseButton":
                    menu.BringIn("PausePageBringIn");
                    menu.PauseGame(true);
                    break;
                case "DFMButton":
                    // While the auto camera is active the tap is dropped and nothing is broadcast.
                    if (MonoSingleton<CameraManager>.inst.inAutoCameraPerspective) {
                        // cannot switch to missile camera when auto-fly
                        return;
                    }
                    Messenger.Broadcast("DFMAction");
                    break;

                case "CameraButton":
                    // NORMAL toggles auto-fly. AUTO toggles auto-fly and then switches to the
                    // cockpit. COCK switches the cockpit view only.
                    if (cameraButtonCount == CameraButtonCount_NORMAL)
                    {
                        Messenger.Broadcast("AutoFlyAction");
                    }
                    else if (cameraButtonCount == CameraButtonCount_AUTO)
                    {
                        Messenger.Broadcast("AutoFlyAction");
                        Messenger.Broadcast("ChangeCockpitAction");
                    }
                    else if (cameraButtonCount == CameraButtonCount_COCK)
                    {
                        Messenger.Broadcast("ChangeCockpitAction");
                    }


                    break;
            }
        }
    }

    private void WeaponAction(ref POINTER_INFO ptr)
    {
        // Every pointer event is forwarded, not only taps. Events are held back while that
        // weapon's change animation plays.
        if (ptr.targetObj.name == "CannonButton" && !cannonChange.isAnimating)
        {
            Messenger<POINTER_INFO>.Broadcast("CannonButtonAction", ptr);
        }
        else if (ptr.targetObj.name == "MissileButton" && !missileChange.isAnimating)
        {
            Messenger<POINTER_INFO>.Broadcast("MissileButtonAction", ptr);
        }

        // NO_CHANGE and PRESS count as held. Any other event, including TAP and RELEASE, marks the
        // player inactive, and this runs even during the change animation.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (ptr.targetObj.name == "CannonButton")
            {
                cannonChange.PlayerActive(true);
            }
            else if (ptr.targetObj.name == "MissileButton")
            {
                missileChange.PlayerActive(true);
            }
        }
        else
        {
            if (ptr.targetObj.name == "CannonButton")
            {
                cannonChange.PlayerActive(false);
            }
            else if (ptr.targetObj.name == "MissileButton")
            {
                missileChange.PlayerActive(false);
            }
        }
    }
    
    private void ChangeCannonDelegate(ref POINTER_INFO ptr)
    {
        // A change is only animated when a player object exists.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && GameManager.inst.player != null)
        {
            cannonChange.PlayAnim();
        }
    }
    
    private void ChangeMissileDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && GameManager.inst.player != null)
        {
            missileChange.PlayAnim();
        }
    }

    private void UpdateMissileCount(int count, bool isBaseType)
    {
        // Base weapons show the infinity sprite and an empty count. Others show the number and
        // hide the sprite.
        if (isBaseType)
        {
            missileCount.Text = string.Empty;
            missileCountInfinity.Hide(false);
        }
        else
        {
            missileCount.Text = count.ToString();
            missileCountInfinity.Hide(true);
        }
    }

    private void UpdateCannonCount(int count, bool isBaseType)
    {
        if (isBaseType)
        {
            cannonCount.Text = string.Empty;
            cannonCountInfinity.Hide(false);
        }
        else
        {
            cannonCount.Text = count.ToString();
            cannonCountInfinity.Hide(true);
        }
    }

    private void SpeedButtonDelegate(ref POINTER_INFO ptr)
    {
        // Forwards every pointer event so listeners can track press and release. Both
        // "SpeedUpbutton" and "UpButton" spellings are matched by name.
        switch (ptr.targetObj.name)
        {
            case "SpeedDownButton":
            case "DownButton":
                Messenger<POINTER_INFO>.Broadcast("DownSpeedAction", ptr);
                break;

            case "SpeedUpbutton":
            case "UpButton":
                Messenger<POINTER_INFO>.Broadcast("UpSpeedAction", ptr);
                break;
        }
    }

    private void JoystickButtonDelegate(ref POINTER_INFO ptr)
    {
        // Matches by object name, as the other delegates do.
        switch (ptr.targetObj.name)
        {
            case "LeftButton":
                Messenger<POINTER_INFO>.Broadcast("LeftMoveAction", ptr);
                break;

            case "RightButton":
                Messenger<POINTER_INFO>.Broadcast("RightMoveAction", ptr);
                break;
        }
    }

    private void UpdateHPValue(float newValue)
    {
        HPBar.Value = newValue;
    }

    private void UpdatePowerStateWarn()
    {
        // A warning already running is not restarted. Power updates keep being stored in the
        // meantime.
        if (isWarning) return;

        isWarning = true;
        
        // Shows a full red bar, then plays the panel's bring-in transition. TransitionDelegate
        // ends the warning when that transition fires.
        powerBar_1.SetColor(Color.red);
        powerBar_1.Value = 1;

        powerBar_1.GetComponent<UIPanel>().AddTempTransitionDelegate(TransitionDelegate);
        powerBar_1.GetComponent<UIPanel>().BringIn();
    }

    /// <summary>
    /// Clears the warning and puts back the latest stored power value and blue colour. The scale is
    /// reset because the transition may have changed it.
    /// </summary>
    void TransitionDelegate(UIPanelBase panel, EZTransition transition)
    {
        isWarning = false;

        powerBar_1.Value = powerValue;
        powerBar_1.SetColor(new Color(29f/255, 93f/255, 169f/255, 1f));
        powerBar_1.transform.localScale = Vector3.one;
    }

    private void UpdatePowerValue(float newValue)
    {
        powerValue = newValue;
        // During a warning the value is only stored, so the red full bar stays until
        // TransitionDelegate restores it.
        if (isWarning) return;
        powerBar_1.Value = newValue;
    }

    private void UpdateRoundTime(int time)
    {
        roundTime.Text = time.ToString();
    }

    private void UpdateSpeedometer(float speed)
    {
        // The needle turns clockwise at 0.45 degrees per unit, clamped to 238 degrees. Speed 200
        // gives -90. Speed 600 would give -270 and is clamped to -238.
        speedPoint.localEulerAngles = new Vector3(0, 0, Mathf.Clamp(-speed * speedToDegree, -238, 0));
        // The readout is the speed plus 80 with no decimals, so 200 shows "280".
        speedText.Text = (speed + 80f).ToString("F0");
    }

    private void UpdateAltimeter(float alt)
    {
        // Not clamped. Altitude 1000 turns the needle to -18 degrees.
        altPoint.localEulerAngles = new Vector3(0, 0, -alt * altToDegree);
    }

    private void UpdateWaveText(int value)
    {
        // The literal "-40" is appended, so 5 shows "5-40".
        wave.Text = value.ToString() + "-40";
    }

    private void UpdateCreditText(int value)
    {
        credit.Text = value.ToString();
    }

    private void UpdateKillsText(int value)
    {
        killText.Text = value.ToString();
    }

    private void UpdateDeathText(int value)
    {
        credit.Text = value.ToString();
    }

    private void ChangeControlMode(ControlType control)
    {
        // Acceleration shows the speed buttons. Joystick shows the joystick. Any other value
        // changes nothing.
        switch (control)
        {
            case global::ControlType.ACCELERATION:
                HideJoystick(true);
                HideSpeedButton(false);
                break;

            case global::ControlType.JOYSTICK:
                HideJoystick(false);
                HideSpeedButton(true);
                break;
        }
    }

    void HideSpeedButton(bool hide)
    {
        speedUpButton.Hide(hide);
        speedDownButton.Hide(hide);
        upBtnBack.Hide(hide);
        downBtnBack.Hide(hide);
        speedText.Hide(hide);
    }

    void HideJoystick(bool hide)
    {
        joystickUpButton.Hide(hide);
        joystickDownButton.Hide(hide);
        joystickBack.Hide(hide);
        joystickFront.Hide(hide);
        // speedBtnBack belongs to the joystick group, not the speed buttons.
        speedBtnBack.Hide(hide);
    }

    void ShowGlassHole()
    {
        // Stops new holes once as many are visible as there are positions.
        if (glassHoleIndex.Count >= glassHolesPositions.Length)
            return;

        int idx = 0;
        // Shows the next two entries of the current ordering and moves on by two. With
        // glassHoleCount at 6 it shows entries 6 and 7 and ends at 8, which sends the next call to
        // the reshuffle branch.
        if (glassHoleCount < glassHotIndexs[glasshole].Length)
        {
            idx = glassHotIndexs[glasshole][glassHoleCount];
            ShowGlassHole(idx);
            glassHoleIndex.Add(idx);

            idx = glassHotIndexs[glasshole][++glassHoleCount];
            ShowGlassHole(idx);
            glassHoleIndex.Add(idx);
            glassHoleCount++;
        }
        else
        {
            // An ordering is used up. A random one is picked, possibly the same one, and showing
            // starts again from its first two entries.
            glassHoleCount = 0;
            glasshole = Random.Range(0, glassHotIndexs.Length);

            idx = glassHotIndexs[glasshole][glassHoleCount];
            ShowGlassHole(idx);
            glassHoleIndex.Add(idx);

            idx = glassHotIndexs[glasshole][++glassHoleCount];
            ShowGlassHole(idx);
            glassHoleIndex.Add(idx);
            glassHoleCount++;

        }

    }

    void ShowGlassHole(int i)
    {
        // Random.Range with int bounds excludes the top value, so the animation name is "0" or "1"
        // here and "0" to "3" below.
        glassHoles[i].DoAnim(Random.Range(0, 2).ToString());
        glassHoles[i].transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        // The offset is 0 to 29 units on each axis, added to the stored resting position.
        glassHoles[i].transform.localPosition = glassHolesPositions[i] + new Vector3(Random.Range(0, 30), Random.Range(0, 30), 0);
        glassHoles[i].Hide(false);
        glassHoles[i].PlayAnim(Random.Range(0,4).ToString());
        // Each hole shown schedules exactly one hide a second later. Because the delay is fixed,
        // hides run in the order holes were added.
        Invoke("HideGlassHole", 1);
    }

    void HideGlassHole()
    {
        // Hides and removes the oldest visible hole, which is the one whose one-second timer ends
        // first.
        glassHoles[glassHoleIndex[0]].Hide(true);
        glassHoleIndex.RemoveAt(0);
    }

    void ShowAutopilot(bool hide)
    {
        TextManager.inst.ShowAutopilotText(hide);
    }

    void ShowX2DamageMessage()
    {
        TextManager.inst.ShowX2DamageMessage();
    }

    void IsInAutoFly(bool isAuto)
    {
        if (isAuto)
        {
        }
            
    }

    void IsInCock(bool isCock)
    {
        if (isCock)
        {
        }
            
    }

    void MissileHideLeft(bool hide)
    {
        M1.Hide(hide);
    }

    void MissileHideRight(bool hide)
    {
        M2.Hide(hide);
    }

    void OnDestroy()
    {
        // Mirrors the registrations made in Start and Awake so destroyed HUDs receive no more
        // messages.
        cannonChangeButton.RemoveInputDelegate(ChangeCannonDelegate);
        missileChangeButton.RemoveInputDelegate(ChangeMissileDelegate);
        speedDownButton.RemoveInputDelegate(SpeedButtonDelegate);
        speedUpButton.RemoveInputDelegate(SpeedButtonDelegate);
        joystickUpButton.RemoveInputDelegate(SpeedButtonDelegate);
        joystickDownButton.RemoveInputDelegate(SpeedButtonDelegate);
        pauseButton.RemoveInputDelegate(this.ButtonDelegate);
        cameraButton.RemoveInputDelegate(this.ButtonDelegate);
        DFMButton.RemoveInputDelegate(this.ButtonDelegate);
		cannonButton.RemoveInputDelegate(this.WeaponAction);
        missileButton.RemoveInputDelegate(this.WeaponAction);

        Messenger<int, bool>.RemoveListener("UpdateCannonCount", UpdateCannonCount);
        Messenger<int, bool>.RemoveListener("UpdateMissileCount", UpdateMissileCount);

        Messenger<float>.RemoveListener("UpdateHPValue", UpdateHPValue);
        Messenger<float>.RemoveListener("UpdatePowerValue", UpdatePowerValue);
        Messenger<int>.RemoveListener("UpdateRoundTime", UpdateRoundTime);
        Messenger<float>.RemoveListener("UpdateSpeedometer", UpdateSpeedometer);
        Messenger<float>.RemoveListener("UpdateAltimeter", UpdateAltimeter);
        Messenger<int>.RemoveListener("UpdateWaveText", UpdateWaveText);
        Messenger<int>.RemoveListener("UpdateCreditText", UpdateCreditText);
        Messenger<int>.RemoveListener("UpdateKillsText", UpdateKillsText);
        Messenger<int>.RemoveListener("UpdateDeathText", UpdateDeathText);
        
        Messenger<ControlType>.RemoveListener("ChangeControlMode", ChangeControlMode);
        Messenger.RemoveListener("ShowGlassHole", ShowGlassHole);
        Messenger<bool>.RemoveListener("ShowAutopilot", ShowAutopilot);
        Messenger.RemoveListener("ShowX2DamageMessage", ShowX2DamageMessage);
        Messenger<bool>.RemoveListener("isAuto", IsInAutoFly);
        Messenger<bool>.RemoveListener("IsInCock", IsInCock);
        Messenger.RemoveListener("UpdatePowerStateWarn", UpdatePowerStateWarn);

        Messenger<bool>.RemoveListener("MissileHideLeft", MissileHideLeft);
        Messenger<bool>.RemoveListener("MissileHideRight", MissileHideRight);
        
        Messenger<bool>.RemoveListener("LightDFMButton", LightDFMButton);
    }

    void OnApplicationPause(bool isPause)
    {
        // Leaving the app mid-round opens the pause page and pauses the game, except once the game
        // is over.
        if (isPause && GameManager.inst.gameState != GameState.GameOver)
        {
            menu.BringIn("PausePageBringIn");
            menu.PauseGame(true);
        }
    }
}
