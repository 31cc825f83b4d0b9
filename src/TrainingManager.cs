/*
 * Runs the in-game tutorial as a chain of numbered steps, and only in Training mode. Each StepN
 * shows localized text and flashing hint objects, then starts a coroutine that polls a flag until
 * a Messenger handler or an input check sets it. When the flag is set, the next step is scheduled
 * with Invoke. The main chain runs 1, 2, 3, 6, 7, 11 to 18; Step8 leads through Step9 and Step10
 * into Step11. PauseGame freezes time during several waits. A watcher started in Step15 runs
 * alongside the later steps, and it or the skip button ends everything through Step19.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainingManager : MonoBehaviour {
	
	public GameManager gameManager;
	/// <summary>
	/// Number of the tutorial step now running; each StepN sets it as its first action.
	/// </summary>
	public int step;
	
	private GameModes gameMode;
	/// <summary>
	/// These flags are set by the Messenger handlers below and polled every frame by the wait
	/// coroutines. ClearTextures resets only isMissileFired and isCannonFired. The other flags stay
	/// true once set, except isDfm, which DFMAction can set back to false.
	/// </summary>
	private bool isAutoView;
	private bool isCockpitView;
	private bool isMissileFired;
	private bool isCannonFired;
	private bool isMissileChanged;
	private bool isCannonChanged;

	private bool isHorizontalSpecialMoveDown;
	private bool isVerticalSpecialMoveDown;
	public PackedSprite back1;
	public PackedSprite back2;
	public GameObject gravitySensor;
	public GameObject fickerDfm;
	public GameObject flickerWeaponBtn1;
	public GameObject flickerWeaponBtn2;
	public GameObject flickerSwitchBtn1;
	public GameObject flickerSwitchBtn2;
	public GameObject slider1;
	public GameObject slider2;
	public UIPanel myStartPanel;
	public GameObject fingerVer;
	public GameObject fingerHor;
	public GameObject touch2;
	private GameObject RadioGroup;
	private GameObject ControlText;
	private GameObject CameraButton;
	/// <summary>
	/// Starting positions of the two finger hints, recorded in Start so that ClearTextures can move
	/// the animated fingers back.
	/// </summary>
	private Vector3 fingerPosVer;
	private Vector3 fingerPosHor;
	private MenuOfGame menuOfGame;
	private FighterBaseClass fighterBaseClass;
	
	private ExecuteOrder executeOrder;
	private bool isLockedEnemy;
	private bool isDfm;
	private bool fireMissile;
	private bool isAIDestroy;
	
	/// <summary>
	/// Set once by the continue button and never reset.
	/// </summary>
	private System.Boolean isContinue = false;
	public bool isPause = false;
    /// <summary>
    /// Shared result flag of the wait coroutines: each one sets it to false on entry and reads it
    /// after its loop.
    /// </summary>
    private bool complete;


	void Awake()
	{
		// The mode is read once here, and both Start and OnDestroy branch on it.
		gameMode = UserProfile.inst.gameInfo.gameMode;
	}
	
	void Start()
	{

        fighterBaseClass = (FighterBaseClass)FindObjectOfType(typeof(FighterBaseClass));
		menuOfGame = (MenuOfGame)FindObjectOfType(typeof(MenuOfGame));		
		fingerPosVer = fingerVer.transform.position;
		fingerPosHor = fingerHor.transform.position;
		ClearBack();
		ClearTextures();
		
		// Outside Training mode the component is disabled and no step is ever scheduled. In
		// Training mode, Step1 starts after 2 seconds of scaled time.
		if(gameMode == GameModes.Training)
		{
			CameraButton = GameObject.Find("CameraButton");
			CameraButton.SetActiveRecursively(false);
			Messenger.AddListener("ClearTrainingText",ClearBack);

			this.enabled = true;
			this.Invoke("Step1",2f);
		}else{
           this.enabled = false;
		}
	}

    void OnDestroy()
    {
        if (gameMode == GameModes.Training)
        {
            Messenger.RemoveListener("ClearTrainingText", ClearBack);
        }

        // The event table keys are copied into a list first, so removals that change the table
        // cannot disturb the enumeration. The loop then removes any handler of this component that
        // is still registered. An example is one left behind by a wait coroutine that
        // StopAllCoroutines ended before its cleanup ran.
        Dictionary<string, System.Delegate>.KeyCollection allKey = MessengerInternal.eventTable.Keys;
        List<string> allKeys =new List<string>();;
        foreach (string key in allKey)
        {
            allKeys.Add(key);
        }

        foreach (string key in allKeys)
        {
            switch (key)
            {
                case "ClearTrainingText":
                    Messenger.RemoveListener("ClearTrainingText", ClearBack);
                    break;
                case "OnSkipButton":
                    Messenger<POINTER_INFO>.RemoveListener("OnSkipButton", OnSkipButton);
                    break;
                case "OnContinueButton":
                    Messenger<POINTER_INFO>.RemoveListener("OnContinueButton", OnContinueButton);
                    break;
                case "MissileButtonAction":
                    Messenger<POINTER_INFO>.RemoveListener("MissileButtonAction", MissileButtonAction);
                    break;
                case "CannonButtonAction":
                    Messenger<POINTER_INFO>.RemoveListener("CannonButtonAction", CannonButtonAction);
                    break;
                case "ChangeMissile":
                    Messenger<string>.RemoveListener("ChangeMissile", ChangeMissile);
                    break;
                case "ChangeCannon":
                    Messenger<string>.RemoveListener("ChangeCannon", ChangeCannon);
                    break;
                case "HorizonSpecailMove":
                    Messenger.RemoveListener("HorizonSpecailMove", HorizonSpecailMove);
                    break;
                case "VerticalSpecailMove":
                    Messenger.RemoveListener("VerticalSpecailMove", VerticalSpecailMove);
                    break;
                case "BeLockedMessage":
                    Messenger.RemoveListener("BeLockedMessage", BeLockedMessage);
                    break;
                case "DFMFlyAction":
                    Messenger<bool>.RemoveListener("DFMFlyAction", DFMAction);
                    break;
                case "MissileFire":
                    Messenger.RemoveListener("MissileFire", MissileFire);
                    break;
                case "AIDestroy":
                    Messenger.RemoveListener("AIDestroy", AIDestory);
                    break;
                
            }
        }
    }
	
	void Step1()
	{
		step=1;
        myStartPanel.BringIn();
		// The time argument is not read; the wait ends only through the continue or skip button.
		StartCoroutine(WaitCompleteForStep1(4.0f));
	}
	
	/// <summary>
	/// Skip jumps straight to Step19. Step19 stops the Step1 wait coroutine before its own listener
	/// removal runs, so the continue listener is left for OnDestroy to remove.
	/// </summary>
	void OnSkipButton(POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            
            PauseGame(false);
            Messenger<POINTER_INFO>.RemoveListener("OnSkipButton", OnSkipButton);
			myStartPanel.Dismiss();
			Step19();
		}
	}
	
	/// <summary>
	/// This only records the tap. WaitCompleteForStep1 sees it on its next frame and schedules
	/// Step2.
	/// </summary>
	void OnContinueButton(POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			isContinue = true;
			myStartPanel.Dismiss();
		}
	}
	
	IEnumerator WaitCompleteForStep1(float time)
	{
        // The game stays paused until continue or skip. Coroutines still advance every frame while
        // timeScale is 0, but Invoke delays do not.
        PauseGame(true);
        Messenger<POINTER_INFO>.AddListener("OnSkipButton", OnSkipButton);
        Messenger<POINTER_INFO>.AddListener("OnContinueButton", OnContinueButton);

		complete = false;
		while(!complete)
		{
			if(isContinue)
			{
				complete = true;
				break;
			}
			yield return null;
		}
        Messenger<POINTER_INFO>.RemoveListener("OnContinueButton", OnContinueButton);
		Messenger<POINTER_INFO>.RemoveListener("OnSkipButton", OnSkipButton);
		if (complete)
		{
            PauseGame(false);
            this.Invoke("Step2", 3.0f);
		}
	}
	
	void ShowGravitySensor()
	{
		gravitySensor.SetActiveRecursively(true);
	}

	void Step2()
	{
		step=2;
		gravitySensor.SetActiveRecursively(false); 
		ShowText(LanguageManager.inst.GetValue("step2"), 5.0f);
		StartCoroutine(WaitCompleteForStep2(8.0f));
	}
	
	IEnumerator WaitCompleteForStep2(float time)
	{
		// The gravity sensor hint appears after 5 seconds, when the 5-second text ends.
		this.Invoke("ShowGravitySensor", 5.0f);
		complete = false;
		// The loop always runs the full 8 seconds, even after a tilt is seen. A squared
		// acceleration above 0.25 means an acceleration magnitude above 0.5.
		while(time > 0.0f)
		{
			if(Input.acceleration.sqrMagnitude > 0.25f)
			{
				complete = true;
			}
			yield return null;
			time -= Time.deltaTime;
		}
		
		if(complete)
		{
			this.Invoke("Step3", 2.0f);
		}else{
			// With no tilt, Step2 runs again after 2 seconds, which shows the text again and
			// reschedules the sensor hint.
			this.Invoke("Step2", 2.0f);
		}
		
	}

	void Step3()
	{
		step=3;
		ClearTextures();
		// A true third argument shows the text without a backdrop.
		ShowText(LanguageManager.inst.GetValue("step3"), 2.0f, true);
		this.Invoke("Step6", 4.0f);
	}

	void Step6()
	{
		step=6;
		// Clearing here resets both fired flags, so only taps made during this step count.
		ClearTextures();
		flickerWeaponBtn1.SetActiveRecursively(true);
		flickerWeaponBtn2.SetActiveRecursively(true);
		ShowText(LanguageManager.inst.GetValue("step6"), 4.0f);
		StartCoroutine(WaitCompleteForStep6(8.0f));
	}
	
	IEnumerator WaitCompleteForStep6(float time)
	{
        // MissileButtonAction resumes the game on any pointer event, tap or not, while
        // CannonButtonAction never does. The pause therefore lasts until the missile button is
        // touched.
        PauseGame(true);
        Messenger<POINTER_INFO>.AddListener("MissileButtonAction", MissileButtonAction);
        Messenger<POINTER_INFO>.AddListener("CannonButtonAction", CannonButtonAction);
		complete = false;
		// There is no timeout: the loop ends only once complete is set, so the success branch
		// below always runs.
		while(!complete)
		{
			if(isMissileFired && isCannonFired)
			{
				complete = true;
				break;
			}
			yield return null;
		}
		Messenger<POINTER_INFO>.RemoveListener("MissileButtonAction", MissileButtonAction);
		Messenger<POINTER_INFO>.RemoveListener("CannonButtonAction", CannonButtonAction);
		if (complete)
        {
            PauseGame(false);
            this.Invoke("Step7", 2.0f);
		}
	}

	void Step7()
	{
		step=7;
		ClearTextures();
		ShowText(LanguageManager.inst.GetValue("step7"), 2.0f, true);
		// Step7 moves on to Step11 after 4 seconds.
		this.Invoke("Step11", 4.0f);
	}

	void Step8()
	{
		step=8;
		ClearTextures();
		flickerSwitchBtn1.SetActiveRecursively(true);
		flickerSwitchBtn2.SetActiveRecursively(true);
		ShowText(LanguageManager.inst.GetValue("step8"), 4.0f);
		StartCoroutine(WaitCompleteForStep8(8.0f));
	}
	
	IEnumerator WaitCompleteForStep8(float time)
	{
        PauseGame(true);
        Messenger<string>.AddListener("ChangeMissile", ChangeMissile);
        Messenger<string>.AddListener("ChangeCannon", ChangeCannon);
		complete = false;
		
		// The countdown uses Time.deltaTime, which is 0 while paused, so the 8 seconds count only
		// unpaused time.
		while(time > 0.0f)
		{
			if(isMissileChanged && isCannonChanged)
			{
				complete = true;
				break;
			}
	
			yield return null;
			time -= Time.deltaTime;
		}
	
        Messenger<string>.RemoveListener("ChangeMissile", ChangeMissile);
        Messenger<string>.RemoveListener("ChangeCannon", ChangeCannon);
		
		if (complete)
        {
            PauseGame(false);
            this.Invoke("Step9", 2.0f);
		}else{
			// On timeout Step8 runs again at once, flashing the buttons again and re-adding the
			// listeners just removed. Flags already set stay set, because ClearTextures does not
			// reset them.
			this.Step8();
		}
	}

	void Step9()
	{
		step=9;
		ClearTextures();
		ShowText(LanguageManager.inst.GetValue("step9"), 2.0f, true);
		this.Invoke("Step10", 2.0f);
	}

	void Step10()
	{
		step=10;
		ShowText(LanguageManager.inst.GetValue("step10"), 4.0f);
		// Step11 runs at once, and its own text replaces the step10 text.
		Step11();
	}

	void Step11()
	{
		step=11;
		ClearTextures();
		ShowText(LanguageManager.inst.GetValue("step11"), 4.0f);
		StartCoroutine(WaitCompleteForStep11(8.0f));
		// If the move is done within 4 seconds, the coroutine cancels this call and the slider
		// hint never appears.
		this.Invoke("ShowSlider1",4.0f);

	}
	
	void ShowSlider1()
	{
		// Resumes any tweens paused on this finger, then restarts the finger motion.
		iTween.Resume(fingerHor);
		BeginMoveFinger();
		slider1.SetActiveRecursively(true);
	}
	
	IEnumerator WaitCompleteForStep11(float time)
	{
        Messenger.AddListener("HorizonSpecailMove", HorizonSpecailMove);
		complete = false;
		while(!complete)
		{
			if(isHorizontalSpecialMoveDown)
			{
				complete = true;
				break;
			}
			yield return null;
		}
        Messenger.RemoveListener("HorizonSpecailMove", HorizonSpecailMove);
		this.CancelInvoke("ShowSlider1");
		if(complete)
		{
			this.Invoke("Step12", 2.0f);
		}
	}

	void Step12()
	{
		step=12;
		ClearTextures();
		ShowText(LanguageManager.inst.GetValue("step12"), 2.0f, true);
		this.Invoke("Step13", 4.0f);
	}

	void Step13()
	{
		step=13;
		ClearTextures();
		ShowText(LanguageManager.inst.GetValue("step13"), 4.0f);
		StartCoroutine(WaitCompleteForStep13(8.0f));
		this.Invoke("ShowSlider2",4.0f);

	}
	
	void ShowSlider2()
	{
		iTween.Resume(fingerVer);
		BeginMoveFinger();
		slider2.SetActiveRecursively(true);
	}

	IEnumerator WaitCompleteForStep13(float time)
	{        
        Messenger.AddListener("VerticalSpecailMove", VerticalSpecailMove);
		// This local complete hides the shared field, so the field keeps whatever value it had
		// before.
		bool complete = false;
		while(!complete)
		{

			if(isVerticalSpecialMoveDown)
			{
				complete = true;
				break;
			}
			yield return null;
		}
		this.CancelInvoke("ShowSlider2");
        Messenger.RemoveListener("VerticalSpecailMove", VerticalSpecailMove);
		if(complete)
		{
			this.Invoke("Step14", 2.0f);
		}
	}

	void Step14()
	{
		step=14;
		ClearTextures();
		ShowText(LanguageManager.inst.GetValue("step14"), 2.0f, true);
		this.Invoke("Step15", 4.0f);
	}

	void Step15()
	{
		step=15;
        ShowText(LanguageManager.inst.GetValue("step15"), 2.0f);
		// Spawns one AI fighter for the lock-on and destroy exercise. If the ExecuteOrder lookup
		// returns null here, WaitForLockEnemy repeats it.
		AIFighterData aiData=new AIFighterData("P47","V10","G230",1,1);
        executeOrder = (ExecuteOrder) FindObjectOfType(typeof(ExecuteOrder));
		gameManager.InitAI(aiData);
		this.Invoke("Step16", 2.0f);
		// The destroy watcher runs alongside the remaining steps and can end the tutorial from any
		// of them.
		StartCoroutine(WaitForAIDestroy());
    }

	void Step16()
	{
		step=16;
		ShowText(LanguageManager.inst.GetValue("step16"), 4.0f);
		StartCoroutine(WaitForLockEnemy(8.0f));
	}
	
	IEnumerator WaitForLockEnemy(float time)
	{
        Messenger.AddListener("BeLockedMessage", BeLockedMessage);
		complete = false;
		float showTextTime=0.0f;
		// The wait ends only after BeLockedMessage has arrived and executeOrder.fighterBase has a
		// target. Meanwhile the step16 text is shown again after every 8 seconds of scaled time.
		while(!complete)
		{
			if(isLockedEnemy)
			{
				if(executeOrder==null)
				{
					executeOrder = (ExecuteOrder) FindObjectOfType(typeof(ExecuteOrder));
				}
				if(executeOrder.fighterBase.targetFighter!=null)
				{
					complete = true;
					break;
				}
			}
			showTextTime+=Time.deltaTime;
			if(showTextTime>8.0f)
			{
				showTextTime=0.0f;
				ShowText(LanguageManager.inst.GetValue("step16"), 4.0f);
			}
			yield return null;
		}
        Messenger.RemoveListener("BeLockedMessage", BeLockedMessage);
		if (complete)
        {
            // The game is paused here, and Step17 and Step18 both run while it stays paused.
            PauseGame(true);
			Step17();
		}else{
			Step16();
		}
	}

	void BeLockedMessage()
	{
		isLockedEnemy = true;
	}

	void Step17()
	{
		step=17;
		ClearTextures();
		ClearBack();
		ClearText();
		fickerDfm.SetActiveRecursively(true);
		touch2.SetActiveRecursively(true);
		ShowText(LanguageManager.inst.GetValue("step17"), 4.0f);
		StartCoroutine(WaitForDfm(8.0f));
	}
	
	IEnumerator WaitForDfm(float time)
	{
        Messenger<bool>.AddListener("DFMFlyAction", DFMAction);
		complete = false;
		// time is never decremented, so this waits until DFMFlyAction delivers true.
		while(time > 0.0f)
		{
			if(isDfm)
			{
				complete = true;
				break;
			}
			yield return null;
		}
        Messenger<bool>.RemoveListener("DFMFlyAction", DFMAction);
		if (complete)
        {
            PauseGame(true);
			Step18();
		}
	}

	/// <summary>
	/// A false value clears isDfm again, so WaitForDfm needs a true value while it is polling.
	/// </summary>
	void DFMAction(bool val)
	{
		isDfm = val;
	}

	public void Step18()
	{
		step = 18;
		ClearTextures();
		ClearBack();
		ClearText();
		ShowText(LanguageManager.inst.GetValue("step18"), 4.0f);
		flickerWeaponBtn2.SetActiveRecursively(true);
		StartCoroutine(WaitForMissileAgain(8.0f));
	}
	
	IEnumerator WaitForMissileAgain(float time)
	{
        Messenger.AddListener("MissileFire", MissileFire);
		complete = false;
		// Waits for a MissileFire message, then resumes the game and hides the hints.
		while(time > 0.0f)
		{
			if(fireMissile)
			{
				complete = true;
				break;
			}
			yield return null;
		}
        Messenger.RemoveListener("MissileFire", MissileFire);

		if (complete)
        {
			complete = false;
			PauseGame(false);
			ClearTextures();
		}
	}
	
	IEnumerator WaitForAIDestroy()
	{
        Messenger.AddListener("AIDestroy", AIDestory);
		while(!isAIDestroy) 
		{
			yield return null;
        }
       
        // When the AI is destroyed and the game is not over, StopAllCoroutines cancels whichever
        // step is waiting. The step19 text then shows, and Step19 follows after 5 seconds of
        // scaled time. StopAllCoroutines does not cancel Invokes that were already scheduled.
        if (GameManager.inst.gameState != GameState.GameOver)
        {
            ClearBack();
            ClearText();
            this.StopAllCoroutines();
            Messenger.RemoveListener("AIDestroy", AIDestory);
            ShowText(LanguageManager.inst.GetValue("step19"), 4.0f);
            this.Invoke("Step19", 5.0f);

            Messenger.Broadcast("ReportFirstTackOffAchievement");
        }
	}
	
	void MissileFire()
	{
		fireMissile = true;
	}

	void AIDestory()
	{
		isAIDestroy = true;
	}

	/// <summary>
	/// Reached from the skip button or after the AI is destroyed. It stops the wait coroutines,
	/// ends the game and marks training finished, and reports completion to analytics only when
	/// IsNewer is true.
	/// </summary>
	void Step19()
	{
		step=19;
		ClearBack();
		ClearText();
        this.StopAllCoroutines();
		GameManager.inst.GameOver();

        if (UserProfile.inst.IsNewer)
        {
            AnalyticsManager.inst.CompleteTraining();
        }
        UserProfile.inst.IsFinishTrain = true;
	}
	
	/// <summary>
	/// With isWonder the text shows without a backdrop. Otherwise any backdrop is hidden and one
	/// chosen by text length is shown first.
	/// </summary>
	void ShowText(string text, float time, bool isWonder=false)
	{
		if (isWonder)
		{
			TextManager.inst.ShowTrainingText(text, time, true);		
		}else{
			ClearBack();
			EnableBack(text);
			TextManager.inst.ShowTrainingText(text, time, false);
		}
	}

	/// <summary>
	/// AutoFly and CockpitFly only ever turn their view flag on; a false argument leaves the flag
	/// unchanged.
	/// </summary>
	void AutoFly(bool isAuto)
	{
		if(isAuto)
		{
			isAutoView = true;
		}
	}
	
	void CockpitFly(bool isCockpit)
	{
		if(isCockpit)
		{
			isCockpitView = true;
		}
	}

	void MissileButtonAction(POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			isMissileFired = true;
			flickerWeaponBtn2.SetActiveRecursively(false);
		}
        PauseGame(false);
	}
	
	void CannonButtonAction(POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			isCannonFired = true;
			flickerWeaponBtn1.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// The weapon name argument is ignored; any change counts and hides its flashing hint.
	/// </summary>
	void ChangeMissile(string name)
	{
		isMissileChanged = true;
		flickerSwitchBtn1.SetActiveRecursively(false);
	}
	
	void ChangeCannon(string name)
	{
		isCannonChanged = true;
		flickerSwitchBtn2.SetActiveRecursively(false);
	}

	void HorizonSpecailMove()
	{
		isHorizontalSpecialMoveDown = true;
	}
	
	void VerticalSpecailMove()
	{
		isVerticalSpecialMoveDown = true;
	}

	void EnableBack(string text)
	{
		int textLength = text.Length;
		// Text under 80 characters gets back1 and longer text gets back2. For example, 79
		// characters shows back1 and 80 shows back2.
		if(textLength < 80)
		{
			back1.gameObject.SetActiveRecursively(true);
		}else{
			back2.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void ClearBack()
	{
		back1.gameObject.SetActiveRecursively(false);
		back2.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Hides every hint object, resets the two fired flags and returns the fingers to the positions
	/// recorded in Start. The change, move, lock and DFM flags are not reset here.
	/// </summary>
	public void ClearTextures()
	{
		isMissileFired = false;
		isCannonFired = false;
		gravitySensor.SetActiveRecursively(false);
		fickerDfm.SetActiveRecursively(false);
		flickerWeaponBtn1.SetActiveRecursively(false);
		flickerWeaponBtn2.SetActiveRecursively(false);
		flickerSwitchBtn1.SetActiveRecursively(false);
		flickerSwitchBtn2.SetActiveRecursively(false);
		slider1.SetActiveRecursively(false);
		slider2.SetActiveRecursively(false);
		touch2.SetActiveRecursively(false);
		fingerVer.transform.position = fingerPosVer;
		fingerHor.transform.position = fingerPosHor;
	}
	
	public void ClearText()
	{
		TextManager.inst.ShowTrainingText(string.Empty, 10.0f, false);
	}
	
	void BeginMoveFinger()
	{
		// Each finger moves linearly over 0.8 seconds to where it is now: the horizontal finger
		// starts 80 units lower in x and the vertical finger 80 units higher in y. The completion
		// of each tween calls BeginMoveFinger again, which restarts both moves.
		iTween.MoveFrom(fingerHor, iTween.Hash("position",fingerHor.transform.position - new Vector3(80.0f,0.0f,0.0f), "time", 0.8, "easetype", iTween.EaseType.linear, "oncomplete", "BeginMoveFinger", "oncompletetarget", gameObject));
		iTween.MoveFrom(fingerVer, iTween.Hash("position",fingerVer.transform.position + new Vector3(0.0f, 80.0f, 0.0f), "time", 0.8, "easetype", iTween.EaseType.linear, "oncomplete", "BeginMoveFinger", "oncompletetarget", gameObject));
	}
	
	void InvokeBeginMoveFinger()
	{
		// Starts the finger motion after 0.2 seconds of scaled time.
		this.Invoke("BeginMoveFinger", 0.2f);
	}

    /// <summary>
    /// 暂停游戏和音乐
    /// </summary>
    private void PauseGame(bool val)
    {
        // A timeScale of 0 freezes Time.deltaTime and Invoke delays, so timed waits and scheduled
        // steps hold until PauseGame(false). The fly sound pauses and resumes together with the
        // game.
        if (val)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
       
        isPause = val;
        if (isPause)
        {
            SoundManager.inst.PauseFlySound();
        }
        else
        {
            SoundManager.inst.ResumeFlySound();
        }
    }
}
