/*
 * Steers the player's fighter each frame from the active control mode. StartOfPlayerControl must
 * run before UpdateOfPlayerControl: it pulls shared references from ExecuteOrder, seeds speed and
 * rotation rates from fighterBase, and builds the flyControl used by every update. A special move
 * suspends normal steering: its first frame initialises specialRotate, later frames rotate through
 * it, and setSpecialReset re-arms that first-frame step. Update separately broadcasts speed and
 * altitude readings once fighterBase is set.
 */
using UnityEngine;

public class PlayerControl5 : MonoBehaviour
{
    public float forwardForce = 180f;

    public float playerSpeed = 180f;

    public Vector3 originRotateSpeed = new Vector3(40f, 40f, 0f);

    public Vector3 rotateSpeed = new Vector3(40f, 40f, 0f);

    public Vector3 currentAcceleration = Vector3.zero;

    public Vector3 gravityRotateValue = new Vector3(0.4f, 0.375f, 0f);

    public bool fighterLocalOpen = true;

    public bool fighterPosOpen = true;

    public bool cameraForwardOpen = true;

    private bool isFirst = true;

    public Vector3 specialMoveScale = new Vector3(180f, 0f, 720f);

    private Transform thisTransform;

    private Transform modelTF;

    private ExecuteOrder executeOrder;

    private SpeedControl speedControl;

    private FighterBaseClass fighterBase;

    private DFMFly dfmFly;

    public FlyControl flyControl;

    public SpecialRotate specialRotate;

    public float leftSpeed;

    public Vector3 gravityRotateSpeed;

    public bool isSpecialMove;

    public bool isHorizonMove;

    public bool isLeftMove;
    
    private void Awake()
    {
        thisTransform = base.transform;
    }

    public void StartOfPlayerControl()
    {
        executeOrder = thisTransform.GetComponent<ExecuteOrder>();
        modelTF = executeOrder.modelTF;
        fighterBase = executeOrder.fighterBase;
        speedControl = executeOrder.speedControl;
        dfmFly = executeOrder.dfmFly;
        // Switching control mode later rebuilds flyControl through the same initControl path.
        Messenger<ControlType>.AddListener("ChangeControlMode", initControl);
        initAgilityData();
        initControl(MonoSingleton<UserProfile>.inst.Control);
    }

    private void OnDestroy()
    {
        flyControl.removeListener();
        Messenger<ControlType>.RemoveListener("ChangeControlMode", initControl);
    }

    private void initControl(ControlType control)
    {
        flyControl = null;
        if (control == ControlType.ACCELERATION)
        {
            flyControl = new FlyControlMain(thisTransform);
            if (specialRotate == null)
            {
                specialRotate = new SpecialRotateTen();
            }
        }
        else
        {
            flyControl = new FlyControlJoystick(thisTransform);
            if (specialRotate == null)
            {
                specialRotate = new SpecialRotateTen();
            }
        }
        flyControl.initTransfomrAndScript(executeOrder);
        flyControl.addListener();
        specialRotate.initTransfomrAndScript(executeOrder);
    }

    public void UpdateOfPlayerControl()
    {
        // flyControl must update first so the acceleration copied below is this frame's.
        flyControl.OnUpdate();
        dfmFly.OnUpdate();
        currentAcceleration = flyControl.currentAcceleration;
        // During a special move the normal steering, translation and follow below are all skipped.
        if (isSpecialMove)
        {
            if (isFirst)
            {
                isFirst = false;
                specialRotate.specialInit();
            }
            else
            {
                setRotateBySpecial();
            }
            return;
        }
        flyControl.setGravityMove(currentAcceleration, true);
        if (fighterLocalOpen)
        {
            flyControl.setFighterLocal(modelTF, currentAcceleration);
        }
        if (fighterPosOpen)
        {
            flyControl.setFighterPosition(modelTF, 0.5f);
        }
        if (isCameraAdjust() && cameraForwardOpen)
        {
            flyControl.setCameraFowwardPosition(0.5f);
        }
        // Moves in local space, sideways by leftSpeed and forward by playerSpeed units per second.
        thisTransform.Translate(leftSpeed * Time.deltaTime, 0f, playerSpeed * Time.deltaTime);
        flyControl.DoGeneralFollow();
    }

    private void Update()
    {
        // fighterBase is null until StartOfPlayerControl runs, so nothing is broadcast before
        // then.
        if (fighterBase == null)
        {
            return;
        }
        
        // The speedometer receives playerSpeed offset by 80.
        Messenger<float>.Broadcast("UpdateSpeedometer", playerSpeed - 80);
        Messenger<float>.Broadcast("UpdateAltimeter", thisTransform.position.y);
    }

    public void initAgilityData()
    {
        // Forward force starts equal to the fighter's base speed.
        playerSpeed = fighterBase.fighterSpeed;
        forwardForce = playerSpeed;
        updateGravityRotateSpeed();
    }

    private void updateGravityRotateSpeed()
    {
        originRotateSpeed.x = fighterBase.rotateSpeed;
        originRotateSpeed.y = fighterBase.rotateSpeed;
        // Components of gravityRotateValue act as divisors, so smaller values turn faster: with a
        // rotateSpeed of 40, x becomes 40 / 0.4 = 100 and y becomes 40 / 0.375 ≈ 106.7.
        rotateSpeed = originRotateSpeed;
        gravityRotateSpeed.x = rotateSpeed.x / gravityRotateValue.x;
        gravityRotateSpeed.y = rotateSpeed.y / gravityRotateValue.y;
    }

    public Vector3 getDeltaTimeAcceleration(Vector3 currentAcceleration)
    {
        // Scales input by frame time and rotation rate; for example, x = 0.5 at 0.02 s with a rate
        // of 100 gives 0.5 × 0.02 × 100 = 1.
        Vector3 vector = currentAcceleration * Time.deltaTime;
        vector.x *= gravityRotateSpeed.x;
        vector.y *= gravityRotateSpeed.y;
        return vector;
    }

    private bool isCameraAdjust()
    {
        // The camera is adjusted only while speedControl reports it is released.
        if (speedControl.isReleased)
        {
            return true;
        }
        return false;
    }

    private void setRotateBySpecial()
    {
        // Horizontal special moves ignore isLeftMove; vertical ones use it to choose upward or
        // downward.
        if (isHorizonMove)
        {
            specialRotate.setHorizenSpecialRotate();
        }
        else
        {
            setVerticalRotateBySpecial();
        }
    }

    private void setVerticalRotateBySpecial()
    {
        if (isLeftMove)
        {
            specialRotate.setVerticalRotateBySpecialUpward();
        }
        else
        {
            specialRotate.setVerticalRotateBySpecialDownward();
        }
    }

    public void setSpecialReset()
    {
        isSpecialMove = false;
        // Resetting isFirst makes the next special move call specialInit again.
        isFirst = true;
        fighterBase.SetIsSpecailMove(isSpecialMove);
    }   
}
