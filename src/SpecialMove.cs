/*
 * Turns touch input into the fighter's special moves. A drag tracked each frame by
 * UpdateOfSpecialMoveGUI, or a fast swipe reported by FingerGestures, becomes either a horizontal
 * roll costing 25 power or a vertical move costing 20. StartOfSpecialMoveGUI must run first,
 * because it caches the controllers from ExecuteOrder and the inverse screen sizes that every
 * later step reads. Each move writes its flags into AutoFly when autoFly.isAuto is set and into
 * PlayerControl otherwise, mirrors the special flag to the fighter, and spends power through
 * minusPower.
 */
using UnityEngine;

public class SpecialMove : MonoBehaviour
{
    int i = 0;
    public int tapCount;
    private float tapTimeWindow;
	static float tapTimeDelta = 0.3f;
	private PlayerControl5 playerControl;
    private AutoFly autoFly;
	public Transform myTransform;
	public FighterBaseClass playerScript;
    public PackedSprite air_R;
    public PackedSprite air_L;

    int lastFingerId = -1;

    /// <summary>
    /// Reciprocal of the screen width, so multiplying converts pixels to a fraction of the screen;
    /// for example, width 1000 gives 0.001, and x = 500 becomes 0.5.
    /// </summary>
    float screenWidthModule;
    float screenHeighModule;
    //Position area where touching is valid
    private Vector2 canTouchAreaRate = new Vector2(0.2f, 0.8f);
    /// <summary>
    /// Here x and y are the lower and upper screen-width fractions where a drag may begin; this
    /// default band is copied into canTouchAreaRate at the start of each update.
    /// </summary>
    private Vector2 canTouchAreaRateSimu = new Vector2(0.2f, 0.8f);
    /// <summary>
    /// Narrower band, used instead whenever the joystick's front stick is being rendered.
    /// </summary>
    private Vector2 canTouchAreaRateJoy = new Vector2(0.3f, 0.75f);
    /// <summary>
    /// Last frame's drag delta as fractions of screen width and height; Reset clears it.
    /// </summary>
    private Vector2 normalizedFingerMoved = Vector2.zero;

    private JoyStickControl joyStickControl;
    ExecuteOrder executeOrder;
    MenuOfGame menu;
	/// <summary>
	/// The single finger being followed, or -1 when none is tracked.
	/// </summary>
	int fingerId = -1;	
	int count;	
    bool beginTouchInArea = false;

    private void Awake()
    {
        myTransform = transform;
        // FingerGestures.OnFingerSwipe is a static event, so OnDestroy removes this handler to
        // stop it being called on a destroyed component.
        FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
    }
    void OnDestroy()
    {
        FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
    }

    /// <summary>
    /// Finds and hides the two air sprites under Fighter and caches ExecuteOrder's controllers;
    /// menu may remain null, which the pause checks allow for.
    /// </summary>
    public void StartOfSpecialMoveGUI()
    {
        air_L = myTransform.Find("Fighter/Air-L").GetComponent<PackedSprite>();
        air_R = myTransform.Find("Fighter/Air-R").GetComponent<PackedSprite>();
        air_L.Hide(true);
        air_R.Hide(true);

        executeOrder = myTransform.GetComponent<ExecuteOrder>();
        playerControl = executeOrder.playerControl;
        autoFly = executeOrder.autoFly;
        playerScript = executeOrder.fighterBase;
        screenWidthModule = 1.0f / Screen.width;
        screenHeighModule = 1.0f / Screen.height;

        joyStickControl = executeOrder.stickControl;

        menu = FindObjectOfType(typeof(MenuOfGame)) as MenuOfGame;
    }
    /// <summary>
    /// Follows one finger that begins inside the allowed band and fires at most one move, on that
    /// finger's first Moved frame.
    /// </summary>
    public void UpdateOfSpecialMoveGUI()
    {
        if (isSpecialMove() || (!canSpecialMove()) || (menu != null && menu.isPause == true))
        {
            return;
        }

        // The band is reselected every frame so that it tracks whether the joystick is currently
        // visible.
        canTouchAreaRate = canTouchAreaRateSimu;
        if (joyStickControl != null && joyStickControl.frontStickTF.renderer.enabled)
        {
            canTouchAreaRate = canTouchAreaRateJoy;
        }

            // Get the touch count
        count = Input.touchCount;

        // No fingers, no point going any further
        if (count == 0)
        {
            // Make sure we know we have no fingers on the screen
            Reset();

            return;
        }

        // Go through the touches
        foreach (Touch touch in Input.touches)
        {
            // Check if this is a new finger
            if ((fingerId == -1) && (touch.phase == TouchPhase.Began))
            {
                // A return here also abandons the remaining touches of this frame.
                if (isSpecialMove() || (!canSpecialMove()))
                {
                    return;
                }
                // For example, with width 1000 a touch at x = 150 gives 0.15, which is below 0.2,
                // so it is skipped and the following touches are checked.
                float normalizedFingerPosition = touch.position.x * screenWidthModule;
                if (normalizedFingerPosition < canTouchAreaRate.x || normalizedFingerPosition > canTouchAreaRate.y)
                {
                    continue;
                }

                // The finger is adopted in its Began frame; since that phase is not Moved, the
                // block below does nothing until a later frame.
                fingerId = touch.fingerId;               
            }

            // Finger movement?
            if (fingerId == touch.fingerId)
            {
                if (touch.phase == TouchPhase.Moved)
                {
                    if (isSpecialMove() || (!canSpecialMove()))
                    {
                        return;
                    }
                    normalizedFingerMoved.x = touch.deltaPosition.x * screenWidthModule;
                    normalizedFingerMoved.y = touch.deltaPosition.y * screenHeighModule;

                    // The dominant axis picks the move; equal magnitudes go to the vertical
                    // branch.
                    if (Mathf.Abs(touch.deltaPosition.x) > Mathf.Abs(touch.deltaPosition.y))
                    {
                        // With width 1000, any horizontal delta under 1 pixel is discarded and the
                        // finger is dropped.
                        if (Mathf.Abs(normalizedFingerMoved.x) < 0.001f)
                        {
                            Reset();
                            return;
                        } 

                        // Checking before spending guarantees that minusPower(25) starts from at
                        // least 25.
                        if (playerScript.power < 25)
                        {
                            Messenger.Broadcast("UpdatePowerStateWarn");
                            Reset();
                            normalizedFingerMoved = Vector2.zero;
                            return;
                        }

                        setSpecialMove(true);
                        setHorizonMove(true);
                        // A negative x delta means the finger moved left.
                        if (normalizedFingerMoved.x < 0)
                        {
                            setLeftMove(true);
                        }
                        else
                        {
                            setLeftMove(false);
                        }

                        minusPower(25);
                        
                        // Clearing fingerId means the same drag cannot fire again; a new touch
                        // must begin.
                        Reset();
                    }
                    else
                    {
                        // In auto mode, vertical drags are ignored but the finger stays tracked,
                        // so a later horizontal frame can still fire.
                        if (autoFly.isAuto) continue;

                        // The threshold is 0.005 of the height; on an 800-pixel screen, deltas
                        // under 4 pixels are discarded.
                        if (Mathf.Abs(normalizedFingerMoved.y) < 0.005f)
                        {
                            Reset();
                            return;
                        }

                        if (playerScript.power < 20)
                        {
                            Messenger.Broadcast("UpdatePowerStateWarn");
                            Reset();
                            normalizedFingerMoved = Vector2.zero;
                            return;
                        } 

                        setSpecialMove(true);
                        setHorizonMove(false);
                        // Touch y grows upward, so a negative value is a downward drag, which is
                        // passed as isLeftMove = true.
                        if (normalizedFingerMoved.y < 0)
                        {
                            setLeftMove(false, true);
                        }
                        else
                        {
                            setLeftMove(false, false);
                            // Only upward moves play the air effect.
                            PlayAir();
                        }

                        minusPower(20);

                        Reset();
                    }
                }
                else if ((touch.phase == TouchPhase.Canceled) || (touch.phase == TouchPhase.Ended))
                {
                    Reset();
                }
            }

        }
    }
    /// <summary>
    /// The cost picks the broadcast: 20 announces a vertical move and 25 a horizontal one, while
    /// any other value only plays the sound and subtracts.
    /// </summary>
    private void minusPower(float powerValue)
    {
        SoundManager.inst.PlaySpecialMoveSound("SpecialMoveSound");      
                
        if (powerValue == 20)
        {
            Messenger.Broadcast("VerticalSpecailMove");
        }
        else if (powerValue == 25)
        {
            Messenger.Broadcast("HorizonSpecailMove");
        }
        playerScript.power -= powerValue;
    }
    void Reset()
    {
        // Forget the finger down since we didn't catch it
        fingerId = -1;

        // Forget movement vector
        if (normalizedFingerMoved != Vector2.zero)
        {
            normalizedFingerMoved = Vector2.zero;
        }
    }

    /// <summary>
    /// Shows both sprites at zero size, then tweens from 0 to 1 over 0.9 s, resizing on each update
    /// and hiding them when the tween completes.
    /// </summary>
    private void PlayAir()
    {
        air_R.SetSize(0, 0);
        air_L.SetSize(0, 0);
        air_R.Hide(false);
        air_L.Hide(false);

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "time", 0.9, "from", 0, "to", 1,
            "onupdate", "UpdateAirSize", "onupdatetarget", this.gameObject,
            "oncomplete", "CompletePlayAir", "oncompletetaregt", this.gameObject));
    }
    private void UpdateAirSize(float newValue)
    {
        // For example, 0.5 gives 15 × 15, and the end value gives 30 × 30.
        air_R.SetSize( 30 * newValue, 30 * newValue);
        air_L.SetSize(30 * newValue, 30 * newValue);
    }
    private void CompletePlayAir()
    {
        air_R.Hide(true);
        air_L.Hide(true);
    }

    //return isSpecial
    private bool isSpecialMove()
    {
        // Returns the special-move flag of whichever controller is active.
        bool isSpe = false;
        if (autoFly.isAuto)
        {
            if (autoFly.isSpecialMove)
            {
                isSpe = true;
            }
            else
            {
                isSpe = false;
            }
            return isSpe;
        }
        else
        {
            if (playerControl.isSpecialMove)
            {
                isSpe = true;
            }
            else
            {
                isSpe = false;
            }
            return isSpe;
        }
    }
    private bool canSpecialMove()
    {
        // Manual control always allows a move; auto mode needs an enemyTF and requires that both
        // isStopTime and duUp return false.
        if (autoFly.isAuto)
        {
            if (autoFly.enemyTF && !autoFly.isStopTime() && !autoFly.duUp())
            {
                return true;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    private void setSpecialMove(bool isSpecial)
    {
        if (autoFly.isAuto)
        {
            autoFly.isSpecialMove = isSpecial;
        }
        else
        {
            playerControl.isSpecialMove = isSpecial;
        }
        
        // The fighter is told in both modes, so its state matches the active controller.
        playerScript.SetIsSpecailMove(isSpecial);
    }
    /// <summary>
    /// In auto mode only horizontal requests are applied; a vertical request returns false and
    /// leaves all flags untouched.
    /// </summary>
    private bool setSpecialMove(bool isSpecial, bool isHorizon)
    {
        if (autoFly.isAuto)
        {
            if (isHorizon)
            {
                autoFly.isSpecialMove = isSpecial;
                autoFly.isHorizonMove = isHorizon;
            }
            else
            {
                return false;
            }
            
        }
        else
        {
            playerControl.isSpecialMove = isSpecial;
        }

        playerScript.SetIsSpecailMove(isSpecial);
        return true;
    }
    private void setHorizonMove(bool isHorizon)
    {
        if (autoFly.isAuto)
        {
            autoFly.isHorizonMove = isHorizon;
        }
        else
        {
            playerControl.isHorizonMove = isHorizon;
        }
    }
    private void setLeftMove(bool isLeftMove)
    {
        if (autoFly.isAuto)
        {
            autoFly.isLeftMove = isLeftMove;
        }
        else
        {
            playerControl.isLeftMove = isLeftMove;
        }
    }
    /// <summary>
    /// Vertical moves reuse isLeftMove as a downward flag; in auto mode a non-horizontal call
    /// always stores true, and only manual mode keeps the passed value.
    /// </summary>
    private void setLeftMove(bool isHorizon, bool isLeftMove)
    {
        if (autoFly.isAuto)
        {
            if (isHorizon)
            {
                autoFly.isLeftMove = isLeftMove;
            }
            else
            {
                autoFly.isLeftMove = true;
            }
        }
        else
        {
            playerControl.isLeftMove = isLeftMove;
        }
    }
    /// <summary>
    /// Swipe counterpart of the drag roll, with the same checks and 25 energy cost; a left swipe
    /// passes true here.
    /// </summary>
    private void EF3SetLeftMove(bool isLeftMove)
    {
        if (isSpecialMove() || (!canSpecialMove()))
        {
            return;
        }

        if (playerScript.power < 25)
        {
            Messenger.Broadcast("UpdatePowerStateWarn");
            return;
        }
        // Unlike the drag path, this changes no finger tracking state.
        setLeftMove(isLeftMove);
        setSpecialMove(true);
        setHorizonMove(true);
    
        minusPower(25);
    }

    /// <summary>
    /// Swipe version of the vertical drag with a cost of 20; unlike the drag path, it runs in auto
    /// mode too and never plays the air effect.
    /// </summary>
    private void EF3SetUpMove(bool isUpMove)
    {
        if (isSpecialMove() || (!canSpecialMove()))
        {
            return;
        }

        if (playerScript.power < 20)
        {
            Messenger.Broadcast("UpdatePowerStateWarn");
            return;
        }

        if(!isUpMove)
        {
            setLeftMove(false, true);
        }
        else
        {
            setLeftMove(false, false);
        } 
        setSpecialMove(true);
        setHorizonMove(false);
        minusPower(20);
    }
    void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (menu != null && menu.isPause == true) return;
        // Swipes slower than 200 are ignored.
        if (velocity < 200) return;
        Ray ray = MonoSingleton<CameraManager>.inst.HUDCamera.ScreenPointToRay(startPos);
        // Casts from the HUD camera against layer 8 only (mask 1 << 8), up to 20000 units; a swipe
        // that starts over such an object triggers nothing.
        if (Physics.Raycast(ray, 20000, 1 << 8))
        {
            return;
        }
        if (direction == FingerGestures.SwipeDirection.Up)
        {
            EF3SetUpMove(true);
        }
        else if(direction == FingerGestures.SwipeDirection.Down)
        {
            EF3SetUpMove(false);
        }
        else if (direction == FingerGestures.SwipeDirection.Right)
        {
            EF3SetLeftMove(false);
        }
        else if (direction == FingerGestures.SwipeDirection.Left)
        {
            EF3SetLeftMove(true);
        }
    }
}
