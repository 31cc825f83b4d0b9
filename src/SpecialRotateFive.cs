/*
 * Drives three scripted flight maneuvers for a player aircraft: a horizontal roll with a sideways
 * model swing, a vertical pitch through 180 degrees that then turns toward a precomputed balance
 * orientation, and a 70-degree vertical pitch with a camera pull-back. initTransfomrAndScript must
 * run first to cache the transforms and scripts, and specialInit must run before each maneuver to
 * set starting state from playerControl flags. Each public per-frame entry point first moves the
 * aircraft root, model and playerTemp helper, then moves the camera offset. In the vertical paths
 * the camera offset is detached from the hierarchy and later reparented. Progress lives in the
 * inherited specialRotated vector and in many SmoothDamp velocity fields, which the reset helpers
 * zero before calling playerControl.setSpecialReset.
 */
using UnityEngine;

[System.Serializable]
public class SpecialRotateFive : SpecialRotate
{
    /// <summary>
    /// Aircraft root; every maneuver moves it with Translate in local space, and the vertical paths
    /// also pitch it with Rotate.
    /// </summary>
    public Transform thisTransform;
    Transform playerTempTF;
    Transform modelTF;
    Transform cameraOffsetTF;
    
    /// <summary>
    /// x caps the total pitch of the upward path (180 degrees), and half of z (360) is the roll
    /// angle at which the horizontal roll stops being driven; y is not read here.
    /// </summary>
    public Vector3 specialMoveScale = new Vector3(180.0f, 0.0f, 720.0f);
    /// <summary>
    /// SmoothDamp velocities for specialRotated; each reset zeroes them so the next maneuver starts
    /// from rest.
    /// </summary>
    private Vector3 specialRotateVelocity = Vector3.zero;

    Transform cameraOffsetTempTF;
    PlayerControl5 playerControl;
    FlyControl flyControl;
    ZoomCameraCombine zoomCameraCombine;

    Vector3 srcVelocity;//y方向上的水平和垂直转动    
    /// <summary>
    /// Separate velocity for setModelPositionTwo so the second position phase does not inherit the
    /// first phase's momentum.
    /// </summary>
    Vector3 srcVelocity2;
    public bool isSpecialRotateAngleRun;//是否在横转过程中

    bool isFirst=true;
    public bool isAutoAdjustOver=true;//平衡状态
    /// <summary>
    /// SmoothDamp velocity used while leftSpeed decays to zero during the roll.
    /// </summary>
    float playerTempSpeedVelocity;
    /// <summary>
    /// Angular SmoothDamp velocity shared by the camera-rotation blends of both vertical paths; it
    /// is zeroed whenever one blend hands over to another.
    /// </summary>
    Vector3 srcAngleVelocity=Vector3.zero;
    public bool isCameraOffsetPositionOneOver=true;
    
    /// <summary>
    /// World Euler target that the upward path turns the aircraft and playerTempTF toward once the
    /// pitch is complete.
    /// </summary>
    public Vector3 balanceRotate = Vector3.zero;
    public bool isVerticleSpecialRotateAngleOver=false;
    /// <summary>
    /// The start times are compared with Time.time: isVerticalRotateStaticTime is true for 1 s
    /// after the upward pitch ends, and isVerticalSpeedStaticTime is true for 0.5 s after the
    /// downward pitch ends.
    /// </summary>
    float verticalRotateStartTime;
    float verticalRotateStaticTime=1.0f;
    float verticalSpeedStartTime;
    float verticalSpeedStaticTime=0.5f;
    /// <summary>
    /// Turn rate in degrees per second passed to RotateTowards; updateAutoAdjustTime smooths it
    /// toward 120 or 100.
    /// </summary>
    float autoAdjustTime=120.0f;
    float autoAdjustTimeVelocity;
    Vector3 autoAdjustVelocity = Vector3.zero;

    /// <summary>
    /// Zoom velocities shared by every maneuver: x for right, y for up and z for forward.
    /// </summary>
    Vector3 cameraZoomVelocity = Vector3.zero;
    /// <summary>
    /// Both flags must be true before the downward path finishes, and setCameraVerticleDownReset
    /// sets both back to false for the next run.
    /// </summary>
    bool isSetVerticalPullCameraRotateResetOver=false;
    /// <summary>
    /// Camera offset local rotation captured just before detaching; only its x angle is used, as
    /// the camera pitch during the downward path.
    /// </summary>
    Quaternion cameraLocalQuaWhenSeparate = Quaternion.identity;
    bool cameraOffsetResetOver = false;

    #region 横向

    /// <summary>
    /// x is the largest sideways model offset and z the largest forward offset used by the roll's
    /// position curve.
    /// </summary>
    public Vector3 playerOffset = new Vector3(85.0f, 0.0f, 85.0f);
    /// <summary>
    /// Roll angle at which the sideways offset reaches playerOffset.x: 85/180 units per degree with
    /// the defaults.
    /// </summary>
    public float testAngle = 180.0f;
    /// <summary>
    /// Local model position that the roll settles back to in setModelPositionTwo.
    /// </summary>
    public Vector3 modelDestPosOne = new Vector3(0.0f, 0.0f, 10.0f);

    /// <summary>
    /// Tripled in doPlayerVerticleUp to a 0.768 s smoothing time for the pitch.
    /// </summary>
    float playerUpRotateNeedTime = 0.256f;//正常上升角度
    public float testNeedTime = 0.4f;
    #endregion

    #region 纵向
    Vector3 playerMoveVector = Vector3.zero;
    /// <summary>
    /// Aircraft world position at the end of the previous camera update, so a detached camera can
    /// be moved by the same per-frame displacement.
    /// </summary>
    Vector3 lastPlayerPosition = Vector3.zero;
    /// <summary>
    /// x is the sideways drift speed and z the forward drift speed of the detached camera, in units
    /// per second.
    /// </summary>
    Vector3 currentTest = Vector3.zero;//垂直上升时
    public bool isBreak = true;

    Vector3 cameraDeviateDestPos = new Vector3(30.0f, 10.0f, -15.0f);
    Vector3 currentDeviatePos = Vector3.zero;
    Vector3 currentDeviateVelocity = Vector3.zero;
    Vector3 cameraOffsetStartPos = Vector3.zero;
    /// <summary>
    /// Working copy of the camera offset's local Euler angles for the downward reset; it is
    /// captured at reparenting and smoothed toward zero each frame.
    /// </summary>
    Vector3 cameraOffsetlocalEuler = Vector3.zero;//摄像机偏移的欧拉角
    Vector3 cameraOffsetResetVelocity = Vector3.zero;
    #endregion

    /// <summary>
    /// Caches references from ExecuteOrder. Transform.Find returns null if no child named
    /// "CameraOffsetTemp" exists under the aircraft root, and the upward path then fails when it
    /// uses cameraOffsetTempTF.
    /// </summary>
    public override void initTransfomrAndScript(ExecuteOrder executeOrderPara)
    {
        executeOrder = executeOrderPara;
        thisTransform = executeOrder.thisTransform;
        playerTempTF = executeOrder.playerTempTF;
        modelTF = executeOrder.modelTF;
        cameraOffsetTF = executeOrder.cameraOffsetTF;
        cameraOffsetTempTF = thisTransform.Find("CameraOffsetTemp");
        
        playerControl = executeOrder.playerControl;
        // flyControl is read from playerControl, so executeOrder.playerControl must already be
        // set.
        flyControl = playerControl.flyControl;
        zoomCameraCombine = executeOrder.zoomCameraCombine;
    }
    
    /// <summary>
    /// Chooses a setup from playerControl flags: horizontal move, vertical with isLeftMove (fields
    /// used by the upward path), or vertical without it (fields used by the downward path).
    /// </summary>
    public override void specialInit()
    {
        if(playerControl.isHorizonMove)
        {
            // Initial sideways speed in local x units per second, negative for left;
            // doPlayerHorizonRotate damps it to zero over about 0.5 s.
            if (playerControl.isLeftMove)
            { playerControl.leftSpeed = -300.0f; }
            else
            { playerControl.leftSpeed = 300.0f; }
            setChangePlayerTempRotation();
         
        }
        else if (playerControl.isLeftMove)//垂直转向地面
        {
            // Pitching 180 degrees about local x and then adding 180 to z reverses the heading
            // while keeping the aircraft upright. For level flight at yaw 0, the product's Euler
            // angles come out as (0,180,180); adding 180 to z gives (0,180,360), which is level
            // flight facing the other way.
            balanceRotate = (thisTransform.rotation * Quaternion.Euler(180.0f,0.0f,0.0f)).eulerAngles+ new Vector3(0.0f, 0.0f, 180.0f);
            isVerticleSpecialRotateAngleOver = false;
           
            
            autoAdjustTime = 120.0f;//初始化autoAdjustTime
            autoAdjustTimeVelocity = 0.0f;

            // With no parent, the camera offset keeps its world pose while the aircraft pitches;
            // setVerticalRotateUpward reparents it later.
            cameraOffsetTF.parent = null;
            lastPlayerPosition = thisTransform.position;
            currentDeviatePos = Vector3.zero;
            cameraOffsetStartPos = cameraOffsetTF.position;
            currentDeviateVelocity = Vector3.zero;  
         
            // playerTempTF is set to the final orientation, and cameraOffsetTempTF gets the
            // camera's current world pose as its child. Its local rotation is then the camera's
            // rotation relative to the target, which setVerticleCameraRotation damps to zero.
            playerTempTF.rotation = Quaternion.Euler(balanceRotate);
            cameraOffsetTempTF.parent = playerTempTF;
            cameraOffsetTempTF.position = cameraOffsetTF.position;
            cameraOffsetTempTF.rotation = cameraOffsetTF.rotation;
        }
        else//垂直转向空中
        {
            // Must be read before detaching, because with no parent localRotation becomes the
            // world rotation.
            cameraLocalQuaWhenSeparate = cameraOffsetTF.localRotation;
            isVerticleSpecialRotateAngleOver = false;
            
            
            cameraOffsetTF.parent = null;
            lastPlayerPosition = thisTransform.position;
        }       
    }

    #region 水平方向左右横转

    public override void setHorizenSpecialRotate()
    {
        doPlayerHorizon();
        doCameraHorizon();
    }

    private void doPlayerHorizon()
    {
        doPlayerHorizonRotate();
        doPlayerHorizonPosition();
        // Local-space move: sideways by leftSpeed and forward by playerSpeed, scaled by frame
        // time.
        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0.0f, playerControl.playerSpeed * Time.deltaTime);
    }    

    void doPlayerHorizonRotate()
    {
        Vector3 currentAcceleration = playerControl.currentAcceleration;
        flyControl.setGravityMove(currentAcceleration, true);
        // While the roll is at or below 360 degrees it is driven here. Its target is 365 because
        // SmoothDamp only approaches its target, so aiming past 360 guarantees the threshold is
        // crossed and the else branch takes over.
        if (specialRotated.z <= specialMoveScale.z/2)
        {
            flyControl.setFighterLocal(playerTempTF, currentAcceleration);
            playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, 0.5f);
            specialRotated.z = Mathf.SmoothDamp(specialRotated.z, specialMoveScale.z / 2.0f+5.0f, ref specialRotateVelocity.z, 0.68f);
            // The model's roll is the helper's Euler angles minus the accumulated roll for left
            // and plus it for right, so the two directions roll opposite ways.
            if(playerControl.isLeftMove)
            { modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0.0f, 0.0f,specialRotated.z); }
            else
            { modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0.0f, 0.0f, specialRotated.z); }            

        }
        else
        {
            // After the roll, flyControl.setFighterLocal drives the model instead of playerTempTF.
            flyControl.setFighterLocal(modelTF, currentAcceleration);
        }
    }

    void doPlayerHorizonPosition()
    {
        // Up to 320 degrees of roll the model follows the sideways curve with the camera raised by
        // -10; after that it settles back to modelDestPosOne and the up zoom returns to 0.
        if (specialRotated.z <= 320.0f)
        { 
            setModelPositionOffsetOne();
            setZoomCameraUp(-10.0f,0.5f);
        }
        else
        {
            setModelPositionTwo();
            setZoomCameraUp(0.0f, 0.5f);
        }   
    }

    void doCameraHorizon()
    {
        flyControl.DoGeneralFollow();
    }
    

    /// <summary>
    /// Starts the roll from the model's current visual pose and clears both position velocities so
    /// the smoothing begins from rest.
    /// </summary>
    void setChangePlayerTempRotation()
    {
        isCameraOffsetPositionOneOver = false;
        
        srcVelocity = Vector3.zero;//于最后的归零动作有联系        
        srcVelocity2 = Vector3.zero;
        playerTempTF.rotation = modelTF.rotation;
        playerTempTF.position = modelTF.position;
    }

    void setModelPositionOffsetOne()
    {
        // Only x and z are smoothed here, and both share srcVelocity with a 0.2 s smoothing time;
        // y is left as it was.
        Vector3 modelDestOffsetOne = getModelDestOffsetOne(specialRotated.z);
        Vector3 currentModelPos = modelTF.localPosition;
        float needTime = 0.2f;
        currentModelPos.x = Mathf.SmoothDamp(currentModelPos.x, modelDestOffsetOne.x, ref srcVelocity.x, needTime);
        currentModelPos.z = Mathf.SmoothDamp(currentModelPos.z, modelDestOffsetOne.z, ref srcVelocity.z, needTime);
        modelTF.localPosition = currentModelPos;  
    }

    void setModelPositionOffsetTwo()
    {
        Vector3 modelDestOffsetTwo = getModelDestOffsetTwo(specialRotated.z);
        Vector3 currentModelPos = modelTF.localPosition;
        float needTime = 0.3f;
        currentModelPos.x = Mathf.SmoothDamp(currentModelPos.x, modelDestOffsetTwo.x, ref srcVelocity.x, needTime);
        currentModelPos.z = Mathf.SmoothDamp(currentModelPos.z, modelDestOffsetTwo.z, ref srcVelocity.z, needTime);
        modelTF.localPosition = currentModelPos;        
    }
    
    Vector3 getModelDestOffsetOne(float specialRotatedZ)
    {
        Vector3 destOffsetOne = Vector3.zero;
        // Offset curve as a parabola. With defaults, a roll of 90 gives x = 85/180*90 = 42.5
        // (-42.5 for left); k = 85/85² ≈ 0.01176, so z ≈ 0.01176*42.5² = 21.25. From 180 degrees
        // on, x clamps to ±85 and z reaches 85.
        destOffsetOne.x = (playerOffset.x / testAngle) * specialRotatedZ;
        if (playerControl.isLeftMove)
        {
            destOffsetOne.x = -destOffsetOne.x;
        }
        destOffsetOne.x = Mathf.Clamp(destOffsetOne.x, -playerOffset.x, playerOffset.x);

        float k = playerOffset.z / Mathf.Pow(playerOffset.x, 2);        
        destOffsetOne.z = k * Mathf.Pow(destOffsetOne.x, 2);
        destOffsetOne.z = Mathf.Clamp(destOffsetOne.z, -playerOffset.z, playerOffset.z);        
        return destOffsetOne;
    }

    Vector3 getModelDestOffsetTwo(float specialRotatedZ)
    {
        Vector3 destOffsetTwo = Vector3.zero;
        destOffsetTwo.x = playerOffset.x/120.0f*(360-specialRotatedZ);
        destOffsetTwo.x = Mathf.Clamp(destOffsetTwo.x, 0, playerOffset.x);

        float k = playerOffset.x / (Mathf.Pow(playerOffset.z-20f, 2));
        destOffsetTwo.z = Mathf.Sqrt(destOffsetTwo.x/k)+20f;
        destOffsetTwo.z = Mathf.Clamp(destOffsetTwo.z, 0, playerOffset.z);
        if (playerControl.isLeftMove)
        {
            destOffsetTwo.x = -destOffsetTwo.x;
        }
        return destOffsetTwo;
    }

    void setModelPositionOne()
    {
        float needTime = 0.38f;
        Vector3 currentModelPos = modelTF.localPosition;
        currentModelPos.x = Mathf.SmoothDamp(currentModelPos.x, modelDestPosOne.x, ref srcVelocity.x, needTime);
        currentModelPos.y = Mathf.SmoothDamp(currentModelPos.y, modelDestPosOne.y, ref srcVelocity.y, needTime);
        currentModelPos.z = Mathf.SmoothDamp(currentModelPos.z, modelDestPosOne.z, ref srcVelocity.z, needTime);
        modelTF.localPosition = currentModelPos;
        

        if (Mathf.Abs(currentModelPos.x - modelDestPosOne.x) < 2.0f && Mathf.Abs(currentModelPos.y - modelDestPosOne.y) < 2.0f)
        {
            setHozirontalReset();
        }       
    }

    void setModelPositionTwo()
    {
        float needTime = 0.48f;
        // The z axis uses 1.5 times the smoothing time (0.72 s), so forward settles more slowly
        // than sideways and height.
        Vector3 currentModelPos = modelTF.localPosition;
        currentModelPos.x = Mathf.SmoothDamp(currentModelPos.x, modelDestPosOne.x, ref srcVelocity2.x, needTime);
        currentModelPos.y = Mathf.SmoothDamp(currentModelPos.y, modelDestPosOne.y, ref srcVelocity2.y, needTime);
        currentModelPos.z = Mathf.SmoothDamp(currentModelPos.z, modelDestPosOne.z, ref srcVelocity2.z, needTime*1.5f);
        modelTF.localPosition = currentModelPos;


        // Completion tests only x and y, within 2 units; z may still be further off when the
        // maneuver ends.
        if (Mathf.Abs(currentModelPos.x - modelDestPosOne.x) < 2.0f && Mathf.Abs(currentModelPos.y - modelDestPosOne.y) < 2.0f)
        { 
            flyControl.fighterLocalPositionVelocity = srcVelocity2;//用此值对后面的位置设置进行赋值
            setHozirontalReset(); 
        }
    }

    /// <summary>
    /// Camera helper, then maneuver state, then playerControl.setSpecialReset, which ends the
    /// special move.
    /// </summary>
    void setHozirontalReset()
    {        
        setCameraHorizonReset();        
        setPlayerHorizonReset();
        playerControl.setSpecialReset();
    }
    
    void setCameraHorizonReset()
    {
        srcVelocity = Vector3.zero;
        // Returns playerTempTF to its parent's pose, undoing the copy made in
        // setChangePlayerTempRotation.
        playerTempTF.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
    }

    void setPlayerHorizonReset()
    {
        // Zeroing the accumulated roll also lets the next roll start from the first phase of
        // doPlayerHorizonRotate.
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
        isAutoAdjustOver = true;
        playerTempSpeedVelocity = 0.0f;
    }
    #endregion
    #region 垂直方向横转

    /// <summary>
    /// Called once the camera is back under the aircraft after the upward path; the order matches
    /// the horizontal reset.
    /// </summary>
    private void setVerticleReset()
    {
        setCameraVerticleReset();       
        setPlayerVerticleReset();
        playerControl.setSpecialReset();
    }

    void setCameraVerticleReset()
    {
        srcAngleVelocity = Vector3.zero;
        srcVelocity = Vector3.zero;
        cameraZoomVelocity = Vector3.zero;//有摄像机后退效果，需要初始化

        // Restores the zoom lower limits to -40.
        zoomCameraCombine.zoomForwardMin = -40.0f;
        zoomCameraCombine.zoomUpMin = -40.0f;
        
    }

    void setPlayerVerticleReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;  
        isAutoAdjustOver = true;
    }

    public override void setVerticalRotateBySpecialUpward()
    {
        doPlayerVerticleUp();
        doCameraVerticleUp();
    } 

    #region 垂直方向上升

    /// <summary>
    /// Three phases. First the pitch accumulates to exactly 180 degrees. Then, for 1 s, the
    /// aircraft flies at double forwardForce and turns toward balanceRotate. After that it flies at
    /// normal speed until it is within 0.5 degrees and snaps to balanceRotate.
    /// </summary>
    void doPlayerVerticleUp()
    {
        flyControl.setFighterPosition(modelTF,0.5f);//此句代码，无法适应不同速度的飞机
        if (specialRotated.x <= specialMoveScale.x)
        {
            float needTime = 0.0f;
            needTime = playerUpRotateNeedTime * 3.0f;
            // The smoothing target is 270 so that 180 is surely crossed, and the delta is clamped
            // so the total applied rotation is exactly 180. For example, from 170 a step to 185
            // applies only 10.
            float specialRotateTempX = Mathf.SmoothDamp(specialRotated.x, specialMoveScale.x + 90.0f, ref specialRotateVelocity.x, needTime);
            float specialRotateDeltaX = 0.0f;
            if (specialRotateTempX >= specialMoveScale.x)
            { specialRotateDeltaX = specialMoveScale.x - specialRotated.x; }
            else
            { specialRotateDeltaX = specialRotateTempX - specialRotated.x; }

            specialRotated.x = specialRotateTempX;            
                               
            thisTransform.Rotate(-specialRotateDeltaX, 0.0f, 0.0f);
            // Crossing the cap starts the auto-adjust and the 1 s hold that
            // isVerticalRotateStaticTime measures.
            if (specialRotated.x > specialMoveScale.x)
            { 
                isAutoAdjustOver = false; 
                isVerticleSpecialRotateAngleOver = true; 
                verticalRotateStartTime = Time.time; 
            }
        }
        else if(isVerticalRotateStaticTime())
        {
            updateAutoAdjustTime();
            playerControl.playerSpeed = playerControl.forwardForce*2;
            if (!isAutoAdjustOver)
            {               
                autoAdjustPlayer2(autoAdjustTime);
                autoAdjustModel(modelTF, 0.3f);                
            }            
        }
        else
        {   
            updateAutoAdjustTime();
            playerControl.playerSpeed = playerControl.forwardForce;
            
            if (!isAutoAdjustOver)
            {
                // The angle is measured before this frame's turn, so the snap uses the pre-step
                // gap.
                float TestAngle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));                
                autoAdjustModel(modelTF, 0.3f);
                autoAdjustPlayer2(autoAdjustTime);
                // Snapping removes the last fraction that RotateTowards and SmoothDampAngle would
                // otherwise take several frames to close.
                if (Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0.0f)) < 0.5 && TestAngle<0.5)
                { 
                    isAutoAdjustOver = true;
                    modelTF.localRotation = Quaternion.identity;
                    thisTransform.rotation = Quaternion.Euler(balanceRotate);
                }
            }
            else if(cameraOffsetTF.parent==thisTransform)
            {
                Vector3 currentAcceleration = playerControl.currentAcceleration;
                flyControl.setGravityMove(currentAcceleration, true);
                flyControl.setFighterLocal(modelTF, currentAcceleration);
            }
        }
        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0.0f, playerControl.playerSpeed * Time.deltaTime);
    }

    void autoAdjustModel(Transform modelTF,float needTime)
    {
        Vector3 modelEuler = modelTF.localEulerAngles;
        // SmoothDampAngle takes the short way around, so a roll of 350 moves up through 360 to 0
        // rather than back down through 180.
        modelEuler.z = Mathf.SmoothDampAngle(modelEuler.z, 0.0f, ref autoAdjustVelocity.z, needTime);
        
        modelTF.localRotation = Quaternion.Euler(modelEuler);
    }

    public bool isVerticalRotateStaticTime()
    {
        if (verticalRotateStartTime + verticalRotateStaticTime > Time.time)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first three branches all give 120, so the target is 120 degrees per second below 120
    /// degrees of error and 100 from there on; the initial 760 is always overwritten.
    /// </summary>
    void updateAutoAdjustTime()
    {
        float angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
        float autoAdjustTimeTemp=760.0f;
        if (angle < 30.0f)              autoAdjustTimeTemp = 120.0f;
        else if (angle < 60.0f)         autoAdjustTimeTemp = 120.0f;
        else if (angle < 120.0f)        autoAdjustTimeTemp = 120.0f;
        else                            autoAdjustTimeTemp = 100.0f;
        autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, autoAdjustTimeTemp, ref autoAdjustTimeVelocity, 0.2f);
    }

    void autoAdjustPlayer2(float needTime)
    {
        Quaternion destRotation = Quaternion.Euler(balanceRotate);
        // The step is in degrees: at 120 degrees per second and 60 fps, about 2 degrees per frame,
        // so a 180-degree gap takes roughly 1.5 s.
        thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, destRotation, Time.deltaTime * needTime);
    }



    #endregion

    #region 摄像机方向上升   

    private void doCameraVerticleUp()
    {
        setVerticalRotateUpward();//垂直方向变化 
        setVerticalPositionUpward();//水平方向变化         
    }

    /// <summary>
    /// playerTempTF is pinned to balanceRotate every frame. Until the pitch passes 70 degrees the
    /// camera rotation is left alone, then it blends toward the target. After the pitch, the camera
    /// rides under playerTempTF until auto-adjust ends, and is then returned to the aircraft.
    /// </summary>
    void setVerticalRotateUpward()
    {
        playerTempTF.rotation = Quaternion.Euler(balanceRotate);
        if (!isVerticleSpecialRotateAngleOver)//摄像机进入模型移动周期
        {
            if (specialRotated.x <= 70)     return;
            setVerticleCameraRotation();  
        }
        else//摄像机进入偏离跟随周期        
        {           
            playerTempTF.rotation = Quaternion.Euler(balanceRotate);
            if (!isAutoAdjustOver)
            {                
                if (cameraOffsetTF.parent == null)
                {
                    // Runs once: parenting keeps the world pose, and the next call carries the
                    // camera by this frame's aircraft displacement.
                    cameraOffsetTF.parent = playerTempTF;
                    setCameraOffsetEqualPlayer();
                }                
                setVerticleCameraOffsetRotationOne();
            }
            else if (cameraOffsetTF.parent != thisTransform)//此段为跳转条件
            {                
                cameraOffsetTF.parent = thisTransform;
                playerTempTF.localEulerAngles = Vector3.zero;
                
                // Passes the camera's current local pitch so following resumes from where the
                // camera is rather than jumping.
                flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x,0.0f,0.0f));
                flyControl.setCameraOffsetParaReset();
                flyControl.setGravityMoveParaReset();
                // Returning here skips the rest of the frame's rotation work once the maneuver has
                // been reset.
                setVerticleReset();
                return;
            }
        }
    }

    /// <summary>
    /// Damps the helper's local Euler angles to zero over about 1 s. The camera's world rotation is
    /// the target orientation times that local rotation, so it turns from where it started toward
    /// the balance orientation.
    /// </summary>
    void setVerticleCameraRotation()
    {
        float needTime = 1.0f;        
        Vector3 tempLocalEuler = cameraOffsetTempTF.localEulerAngles;
        Vector3 srcLocalEuler = Vector3.zero;
        
        tempLocalEuler.x = Mathf.SmoothDampAngle(tempLocalEuler.x, srcLocalEuler.x, ref srcAngleVelocity.x, needTime);
        tempLocalEuler.y = Mathf.SmoothDampAngle(tempLocalEuler.y, srcLocalEuler.y, ref srcAngleVelocity.y, needTime);
        tempLocalEuler.z = Mathf.SmoothDampAngle(tempLocalEuler.z, srcLocalEuler.z, ref srcAngleVelocity.z, needTime);
        
        cameraOffsetTempTF.localEulerAngles = tempLocalEuler;
        
        cameraOffsetTF.rotation = playerTempTF.rotation * cameraOffsetTempTF.localRotation;        
    }

    void setVerticleCameraOffsetRotationOne()
    {
        float needTime = 0.4f;
        Vector3 currentOffsetLocalEuler = cameraOffsetTF.localEulerAngles;
        Vector3 srcOffsetLocalEuler = Vector3.zero;
        // Once the yaw is within 5 degrees of zero, a shorter smoothing time closes the remainder
        // quickly.
        if (Mathf.Abs(Mathf.DeltaAngle(currentOffsetLocalEuler.y, srcOffsetLocalEuler.y)) < 5.0f)
        {
            needTime = 0.2f;        
        }
        currentOffsetLocalEuler.x = Mathf.SmoothDampAngle(currentOffsetLocalEuler.x, srcOffsetLocalEuler.x, ref srcAngleVelocity.x, needTime);
        currentOffsetLocalEuler.y = Mathf.SmoothDampAngle(currentOffsetLocalEuler.y, srcOffsetLocalEuler.y, ref srcAngleVelocity.y, needTime);
        currentOffsetLocalEuler.z = Mathf.SmoothDampAngle(currentOffsetLocalEuler.z, srcOffsetLocalEuler.z, ref srcAngleVelocity.z, needTime);
        cameraOffsetTF.localEulerAngles = currentOffsetLocalEuler;
    }

    /// <summary>
    /// During the pitch the detached camera follows the aircraft's displacement plus a drift. After
    /// the pitch the drift stops, and while auto-adjust runs the camera's local position and zoom
    /// are damped.
    /// </summary>
    void setVerticalPositionUpward()
    {
        
        if (!isVerticleSpecialRotateAngleOver)
        {                       
            setCameraOffsetEqualPlayer();
            if (specialRotated.x > 70)
            {
                // Lerp with deltaTime*4 approaches 80 and 100 at a frame-rate-dependent pace. At
                // 60 fps the factor is about 0.067, so the first frame gives x ≈ 5.3.
                currentTest.x = Mathf.Lerp(currentTest.x, 80.0f, Time.deltaTime * 4);
                currentTest.z = Mathf.Lerp(currentTest.z, 100.0f, Time.deltaTime * 4);
            }            
            // The drift pushes the camera along playerTempTF's negative right axis and positive
            // forward axis.
            cameraOffsetTF.position -= playerTempTF.right.normalized *Time.deltaTime*currentTest.x;
            cameraOffsetTF.position += playerTempTF.forward.normalized * Time.deltaTime * currentTest.z;
            
            setZoomCameraRight(0.0f, 1.0f);
        }
        else
        {
            currentTest = Vector3.zero;
            if (!isAutoAdjustOver)
            {               
                setVerticleCameraOffsetPositionOne();                
                setZoomCameraForward(-60.0f,0.256f);
                setZoomCameraRight(0.0f, 0.2f);
            }
        }
        // Recorded after the aircraft's Translate in doPlayerVerticleUp, so the next frame's delta
        // covers exactly one frame of motion.
        lastPlayerPosition = thisTransform.position;
    }

    void setCameraOffsetEqualPlayer()
    {
        // Does not update lastPlayerPosition itself; setVerticalPositionUpward does that at its
        // end.
        playerMoveVector = thisTransform.position - lastPlayerPosition;
        cameraOffsetTF.position += playerMoveVector;
    }

    void setVerticleCameraOffsetPositionOne()
    {
        float needTime = 0.3f;
        Vector3 currentOffsetPos = cameraOffsetTF.localPosition;
        // The target is one unit above the parent's origin, the same rest position the downward
        // reset uses.
        Vector3 srcOffsetPos = new Vector3(0.0f, 1.0f, 0.0f);
        currentOffsetPos.x = Mathf.SmoothDamp(currentOffsetPos.x, srcOffsetPos.x, ref srcVelocity.x, needTime);
        currentOffsetPos.y = Mathf.SmoothDamp(currentOffsetPos.y, srcOffsetPos.y, ref srcVelocity.y, needTime);
        currentOffsetPos.z = Mathf.SmoothDamp(currentOffsetPos.z, srcOffsetPos.z, ref srcVelocity.z, needTime);        
        cameraOffsetTF.localPosition = currentOffsetPos;
    }
    #endregion
    #endregion 

    #region 垂直方向下降
    public override void setVerticalRotateBySpecialDownward()
    {
        doPlayerVerticleDown();
        doCameraVerticlDown();
    }       

    
    #region 飞机俯仰
    /// <summary>
    /// Each frame, the gravity move uses only a third of the vertical acceleration with a 1.5 s z
    /// time. The pitch accumulates to exactly 70 degrees, and after the 0.5 s hold a second call
    /// with the full acceleration and 0.64 s follows the first.
    /// </summary>
    void doPlayerVerticleDown()
    {
        flyControl.accelerationNeedTime.z = 1.5f;
        Vector3 currentAcceleration = playerControl.currentAcceleration;
        flyControl.setGravityMove(new Vector3(0.0f, currentAcceleration.y / 3.0f, 0.0f), true);

        flyControl.setFighterLocal(modelTF, currentAcceleration);
        Debug.Log("currentAcceleration=" + currentAcceleration);
        if (specialRotated.x <= 70.0f)
        {            
            // As in the upward path, the target of 90 exceeds the 70 cap so the cap is crossed,
            // and the clamp makes the total applied rotation exactly 70.
            float specialRotateTempX = Mathf.SmoothDamp(specialRotated.x, 90f, ref specialRotateVelocity.x, 0.5f);
            float specialRotateDeltaX = 0.0f;
            if (specialRotateTempX >= 70.0f)
            { specialRotateDeltaX = 70.0f - specialRotated.x; }
            else
            { specialRotateDeltaX = specialRotateTempX - specialRotated.x; }

            specialRotated.x = specialRotateTempX;
            thisTransform.Rotate(-specialRotateDeltaX, 0.0f, 0.0f);
            if (specialRotated.x > 70.0f) 
            { 
                verticalSpeedStartTime = Time.time;
                isVerticleSpecialRotateAngleOver = true; 
            }
        }
        else
        {
            if (!isVerticalSpeedStaticTime())
            {
                flyControl.accelerationNeedTime.z = 0.64f;
                flyControl.setGravityMove(currentAcceleration, true);          
            }          
        }
        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0.0f, playerControl.playerSpeed * Time.deltaTime);
    }


    public bool isVerticalSpeedStaticTime()
    {
        if (verticalSpeedStartTime + verticalSpeedStaticTime > Time.time)
        {
            return true;
        }
        return false;
        
    }
    #endregion

    #region 摄像机俯仰

    private void doCameraVerticlDown()
    {
        setVerticalPullRotationUpward();//垂直方向变化 
        setVerticalPullPositionUpward();//水平方向变化         
    }

    /// <summary>
    /// During the pitch and the hold, the camera's world rotation combines the captured local pitch
    /// with the aircraft's yaw and roll. After that it resets until both reset flags are set.
    /// </summary>
    void setVerticalPullRotationUpward()
    {
        if (!isVerticleSpecialRotateAngleOver)
        {
            Vector3 destEuler= new Vector3(cameraLocalQuaWhenSeparate.eulerAngles.x, thisTransform.eulerAngles.y, thisTransform.eulerAngles.z);
            cameraOffsetTF.rotation = Quaternion.Euler(destEuler);
        }                 
        else if (isVerticalSpeedStaticTime())//飞机加速静止
        {
            Vector3 destEuler = new Vector3(cameraLocalQuaWhenSeparate.eulerAngles.x, thisTransform.eulerAngles.y, thisTransform.eulerAngles.z);
            cameraOffsetTF.rotation = Quaternion.Euler(destEuler);
        }         
        else if(!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
        {
            setVerticalPullPlayerRotateReset(0.5f);            
        }
    }

    void setVerticalPullPlayerRotateReset(float needTime)
    {
        // Does nothing until setCameraOffsetReset has reparented the camera. That happens later in
        // the same frame, so this blend starts one frame after the reparenting.
        if (cameraOffsetTF.parent != thisTransform)     return;
        Vector3 destOffsetEuler = Vector3.zero;

        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x,destOffsetEuler.x)) < 5.0f
            && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.y, destOffsetEuler.y)) < 5.0f
            && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destOffsetEuler.z)) < 2.0f)
        {
            needTime = 0.2f;            
        }
        cameraOffsetlocalEuler.x = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.x, destOffsetEuler.x, ref srcAngleVelocity.x, needTime);
        cameraOffsetlocalEuler.y = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.y, destOffsetEuler.y, ref srcAngleVelocity.y, needTime);
        cameraOffsetlocalEuler.z = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.z, destOffsetEuler.z, ref srcAngleVelocity.z, needTime);
        cameraOffsetTF.localEulerAngles = cameraOffsetlocalEuler;

        // Completion checks only x and z; y is not required to be near zero.
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, destOffsetEuler.x)) < 0.5f
            && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destOffsetEuler.z)) < 0.5f)//这里要注意角度切换问题
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
            flyControl.setCameraFollowParaReset(Vector3.zero);
        }
        
    }

    void setVerticalPullPositionUpward()
    {
        // The zoom time is set to 1.0 every frame and lowered to 0.26 only in the final branch
        // before the reset.
        flyControl.zoomCameraTime.y = 1.0f;
        flyControl.setCameraOffset();
        if (!isVerticleSpecialRotateAngleOver)
        {            
            setZoomCameraUp(-40.0f, 1.0f);
            setZoomCameraForward(-20f, 1.0f);
            setVerticlePullCameraRelativePosition();
            lastPlayerPosition = thisTransform.position;
        }
        else if (isVerticalSpeedStaticTime())//飞机加速静止            
        {
            setZoomCameraUp(-40.0f, 1.0f);
            setVerticlePullCameraRelativePosition();
            lastPlayerPosition = thisTransform.position;
        }        
        else if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)//未完成归位
        {
            setCameraOffsetReset(0.4f);
            setZoomCameraUp(0.0f, 0.2f);
            setZoomCameraForward(0.0f, 0.5f);
        }
        else
        {
            flyControl.zoomCameraTime.y = 0.26f;
            // Reached only when both the position reset and the rotation reset have finished.
            setVerticlePullReset();//归位完成，进入初始化
        }        
    }

    void setVerticlePullCameraRelativePosition()
    {        
        Vector3 distanceChanged = thisTransform.position - lastPlayerPosition;
        // Carries the camera with the aircraft's displacement and pulls it back 10 units per
        // second along the aircraft's forward axis; at 60 fps that is about 0.17 units per frame.
        cameraOffsetTF.position += distanceChanged - thisTransform.forward.normalized * Time.deltaTime * 10.0f;
    }

    void setCameraOffsetReset(float needTime)
    {
        // The first call only reparents, applies one more displacement step, captures the local
        // Euler angles and zeroes velocities; smoothing starts on the next call.
        if (cameraOffsetTF.parent != thisTransform)
        {
            cameraOffsetTF.parent = thisTransform;
            setVerticlePullCameraRelativePosition();
            cameraOffsetlocalEuler = cameraOffsetTF.localEulerAngles;
            srcAngleVelocity = Vector3.zero;
            cameraOffsetResetVelocity = Vector3.zero;
            return;
        }

        Vector3 destLocalPosition = new Vector3(0.0f, 1.0f, 0.0f);
        Vector3 currentLocalPosition = cameraOffsetTF.localPosition;
        // The faster 0.1 s time applies once all three components are within 1 unit of the origin,
        // not of the target.
        if (Mathf.Abs(currentLocalPosition.x) < 1.0f && Mathf.Abs(currentLocalPosition.y) < 1.0f && Mathf.Abs(currentLocalPosition.z) < 1.0f)
        {
            needTime = 0.1f;            
        }
        currentLocalPosition.x = Mathf.SmoothDampAngle(currentLocalPosition.x, destLocalPosition.x, ref cameraOffsetResetVelocity.x, needTime);
        currentLocalPosition.y = Mathf.SmoothDampAngle(currentLocalPosition.y, destLocalPosition.y, ref cameraOffsetResetVelocity.y, needTime);
        currentLocalPosition.z = Mathf.SmoothDampAngle(currentLocalPosition.z, destLocalPosition.z, ref cameraOffsetResetVelocity.z, needTime);

        cameraOffsetTF.localPosition = currentLocalPosition;
        // Done when x and z are within 0.1 of zero and y is within 0.1 of 1.
        if (Mathf.Abs(currentLocalPosition.x) < 0.1f && Mathf.Abs(currentLocalPosition.y-destLocalPosition.y) < 0.1f 
            && Mathf.Abs(currentLocalPosition.z) < 0.1f)
        {
            cameraOffsetResetOver = true;
        } 
    }

    /// <summary>
    /// Clearing both reset flags in setCameraVerticleDownReset lets the next downward maneuver run
    /// its full sequence.
    /// </summary>
    void setVerticlePullReset()
    {
        setCameraVerticleDownReset();
        setPlayerVerticleDownReset();
        playerControl.setSpecialReset();
    }

    void setCameraVerticleDownReset()
    {
        isSetVerticalPullCameraRotateResetOver = false;
        cameraOffsetResetOver = false;
        zoomCameraCombine.zoomForwardMin = -40.0f;
        zoomCameraCombine.zoomUpMin = -40.0f;
    }

    void setPlayerVerticleDownReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;        
    }  
    #endregion
    #endregion

    #region 通用方法
    void setZoomCameraUp(float zoomDest,float needTime)
    {
        // Unlike setZoomCameraRight, the up target is not clamped to the zoom limits.
        zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
    }

    public void setZoomCameraRight(float targetZoomRight, float needTime)
    {
        // The target is clamped to zoomCameraCombine's right limits before damping, so requests
        // outside that range stop at the nearest limit.
        targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);
        zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
    }

    public void setZoomCameraForward(float targetZoomForward, float needTime)
    {
        zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
    }
    #endregion
}
