/*
 * Drives three scripted flight maneuvers and the camera that follows them: a full sideways roll,
 * an upward pitch that then turns toward balanceRotate, and a 70-degree downward pitch.
 * specialInit prepares state for the chosen maneuver, and one of the three public per-frame
 * methods is then called repeatedly. Each of those moves the player (thisTransform) and model
 * first, then the camera offset and zoom, so the camera step reads flags and positions set in the
 * same frame. Progress is kept in the inherited specialRotated vector plus several completion
 * flags. Each maneuver ends by zeroing its state and calling playerControl.setSpecialReset, and
 * values are eased with SmoothDamp whose velocity fields persist between frames.
 */
using UnityEngine;

public class SpecialRotateThird : SpecialRotate
{    
    /// <summary>
    /// Only the x component is read here: the number of degrees the upward maneuver pitches
    /// thisTransform before auto-adjusting.
    /// </summary>
    public Vector3 specialMoveScale = new Vector3(180,0,720);
    public Transform thisTransform;
    private Transform playerTempTF;

    private Transform modelTF;
    private Transform cameraOffsetTF;
    private PlayerControl5 playerControl;
    private FlyControl flyControl;
    private Vector3 specialRotateVelocity = Vector3.zero;
    private ZoomCameraCombine zoomCameraCombine;
    private bool isFirst = true;
    private Vector3 srcVelocity;
    public bool isAutoAdjustOver = true;
    private Vector3 srcAngleVelocity = Vector3.zero;
    public bool isSpecialRotateAngleRun = false;
    private float playerTempSpeedVelocity = 0;
    public bool isModelRotateOver = true;
    /// <summary>
    /// Target world rotation, as Euler angles, that the upward maneuver turns thisTransform to
    /// after its pitch; only the isLeftMove branch of specialInit computes it.
    /// </summary>
    public Vector3 balanceRotate = Vector3.zero;
    public bool isVerticleSpecialRotateAngleOver = false;    //滚动的运动角度是否运动完毕
    private float verticalRotateStartTime;
    /// <summary>
    /// Seconds after the upward pitch completes during which forward speed is doubled (see
    /// isVerticalRotateStaticTime).
    /// </summary>
    private float verticalRotateStaticTime = 1.0f;

    /// <summary>
    /// Seconds after the downward pitch completes before the camera reset and tilt steering begin.
    /// </summary>
    private float verticalSpeedStaticTime = 0.5f;
    private float verticalSpeedStartTime;
    /// <summary>
    /// Current degrees per second used by autoAdjustPlayer2; eased toward 100 to 150 by
    /// updateAutoAdjustTime.
    /// </summary>
    private float autoAdjustTime = 120;
    private float autoAdjustTimeVelocity;
    private Vector3 autoAdjustVelocity =  Vector3.zero;
    /// <summary>
    /// SmoothDamp velocities for the zoom helpers: x for right, y for up, z for forward.
    /// </summary>
    private Vector3 cameraZoomVelocity = Vector3.zero;
    private bool isSetVerticalPullCameraRotateResetOver = false;
    /// <summary>
    /// Local position that setCameraOffsetPositionOne eases modelTF to once the horizontal roll
    /// passes 360 degrees.
    /// </summary>
    private Vector3 cameraOffsetPositionOneDestPos = new Vector3(0,0,20);
    public float positionOneNeedTime = 0.5f;
    private bool cameraOffsetResetOver = false;
    private Vector3 cameraOffsetResetVelocity = Vector3.zero;
    /// <summary>
    /// Caches the transforms and scripts from executeOrderPara; it must run before specialInit or
    /// any per-frame method, since they all dereference these fields.
    /// </summary>
    public override void initTransfomrAndScript(ExecuteOrder executeOrderPara)
    {
        executeOrder = executeOrderPara;
        thisTransform = executeOrder.thisTransform;
        playerTempTF = executeOrder.playerTempTF;
        modelTF = executeOrder.modelTF;
        cameraOffsetTF = executeOrder.cameraOffsetTF;
        playerControl = executeOrder.playerControl;
        flyControl = playerControl.flyControl;
        
        zoomCameraCombine = executeOrder.zoomCameraCombine;
    }

    /// <summary>
    /// Horizontal: starts a sideways speed of 300 units per second (negative when moving left) and
    /// aligns playerTempTF with the model. Otherwise the camera offset is detached so it stays put
    /// in world space, and lastPlayerPosition is seeded so the first follow step only covers that
    /// frame's motion.
    /// </summary>
    public override void specialInit()
    {
       if (playerControl.isHorizonMove)
        {
            isModelRotateOver = false;
            if (playerControl.isLeftMove)
            {
                playerControl.leftSpeed = -300;
            }
            else
            {
                playerControl.leftSpeed = 300;
            }
            setChangePlayerTempRotation();
        }
        else if (playerControl.isLeftMove)
        {            
            // thisTransform's rotation after a half turn about its local x axis, with 180 added to
            // the z roll; the upward maneuver ends at this rotation.
            balanceRotate =  (thisTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0, 0, 180);
            isVerticleSpecialRotateAngleOver = false;
            // Restarts the adjust rate at 120 degrees per second with zero damping velocity for
            // this run.
            autoAdjustTime = 120;
            autoAdjustTimeVelocity = 0;
            cameraOffsetTF.parent = null;
            lastPlayerPosition = thisTransform.position;
        }
        else 
        {
            isVerticleSpecialRotateAngleOver = false;
            cameraOffsetTF.parent = null;
            lastPlayerPosition = thisTransform.position;
        }
    }
    /// <summary>
    /// Player step first, so the camera reads this frame's specialRotated.z.
    /// </summary>
    public override void setHorizenSpecialRotate()
    {
        doPlayerHorizon();
        doCameraHorizon();
    }
    private void doPlayerHorizon()
    {
        doPlayerHorizonRotate();
        doPlayerHorizonPosition();
        // Sideways motion uses leftSpeed, which doPlayerHorizonRotate eases to zero, and forward
        // motion uses playerSpeed, both per second in local space.
        thisTransform.Translate(
            playerControl.leftSpeed * Time.deltaTime,
            0,
            playerControl.playerSpeed * Time.deltaTime
            );
    }
    private void doPlayerHorizonRotate()
    {
        Vector3 l = playerControl.currentAcceleration;
        flyControl.setGravityMove(l, true);
        // While the roll is at most 360 degrees the tilt input drives playerTempTF and the model
        // is drawn rolled by specialRotated.z relative to it; afterwards the input drives the
        // model directly.
        if (specialRotated.z <= 360)
        {
            flyControl.setFighterLocal(playerTempTF, l);
            playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, 0.3f);
            // The target is 380, past the 360 end, because SmoothDamp only approaches its target;
            // aiming beyond it makes z actually exceed 360 and leave this branch.
            specialRotated.z = Mathf.SmoothDamp(specialRotated.z, 380, ref specialRotateVelocity.z, 0.5f); 
            if (playerControl.isLeftMove)
            {
                // Left moves roll the model negatively and others positively, matching the sign of
                // the initial sideways push.
                modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0, 0, specialRotated.z);
            }
            else
            {
                modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0, 0, specialRotated.z);
            }
        }
        else
        {
            flyControl.setFighterLocal(modelTF, l);
        }

    }
   
    Vector3 cameraOffsetlocalEuler = Vector3.zero;
    Vector3 playerMoveVector = Vector3.zero;
    Vector3 lastPlayerPosition = Vector3.zero;
    /// <summary>
    /// Nothing happens during the roll; after it the model is eased to its rest position, which
    /// also triggers the reset.
    /// </summary>
    private void doPlayerHorizonPosition()
    {

        if (specialRotated.z <= 360)
        {
        }
        else
        {
            setCameraOffsetPositionOne();            
        }
    }
    /// <summary>
    /// During the roll the camera follows rotation and swings on a circle via
    /// setCameraHorizonOffset; after it, general following resumes.
    /// </summary>
    private void doCameraHorizon()
    {
        if (specialRotated.z <= 360)
        {
            flyControl.setCameraFollowRotate();
            setCameraHorizonOffset();
        }
        else
        {
            flyControl.DoGeneralFollow();
        }
    }
    /// <summary>
    /// srcVelocity is cleared here because setCameraOffsetPositionOne and the vertical position
    /// easing reuse it.
    /// </summary>
    private void setChangePlayerTempRotation()
    {
        srcVelocity = Vector3.zero;
        playerTempTF.rotation = modelTF.rotation;
        playerTempTF.position = modelTF.position;
    }
    private void setCameraHorizonOffset()
    {
        Vector3 destPos = getDestPos();
        float needTime = 0.1f;
        Debug.Log(" specialRotated.z=" + specialRotated.z + " destPos=" + destPos);
        setZoomCameraRight(destPos.x, needTime);
        setZoomCameraUp(destPos.y, needTime);
    }
    /// <summary>
    /// Maps the roll to a zoom offset on a circle of radius 15: angle = z minus 90 degrees, x =
    /// 15·cos, y = -(15·sin + 15), x mirrored when not moving left. For a left move, z=0 gives
    /// (0,0), z=90 gives (15,-15), z=180 gives (0,-30), and z=360 returns to (0,0).
    /// </summary>
    Vector3 getDestPos()
    {
        Vector3 destPos = Vector3.zero;
        float orientation = 1;
        if (!playerControl.isLeftMove)
        {
            orientation = -1;
        }
        float dist =15;
        float angle = Mathf.PI * (specialRotated.z - 90) / 180;
        destPos.x = dist * Mathf.Cos(angle) ;
        destPos.y = dist * Mathf.Sin(angle) + dist;
        destPos.x *= orientation;
        destPos.y = -destPos.y;
        return destPos;

    }
    /// <summary>
    /// Eases modelTF.localPosition toward cameraOffsetPositionOneDestPos over 0.38 s; once x and y
    /// are both within 2 units the whole horizontal maneuver resets, and z is not part of that
    /// test.
    /// </summary>
    private void setCameraOffsetPositionOne()
    {
        float needTime = 0.38f;
        Vector3 currentLocalPosition = modelTF.localPosition;
        currentLocalPosition.x = Mathf.SmoothDamp(currentLocalPosition.x, cameraOffsetPositionOneDestPos.x,ref srcVelocity.x, needTime );
        currentLocalPosition.y = Mathf.SmoothDamp(currentLocalPosition.y, cameraOffsetPositionOneDestPos.y,ref srcVelocity.y, needTime );
        currentLocalPosition.z = Mathf.SmoothDamp(currentLocalPosition.z, cameraOffsetPositionOneDestPos.z,ref srcVelocity.z, needTime );
        modelTF.localPosition = currentLocalPosition;
        if (Mathf.Abs(currentLocalPosition.x - cameraOffsetPositionOneDestPos.x) < 2
            && Mathf.Abs(currentLocalPosition.y - cameraOffsetPositionOneDestPos.y) < 2)
        {
            setHozirontalReset();
        }
    }
    /// <summary>
    /// Zeroing specialRotated.z here is what sends the next horizontal run back into the roll
    /// branch.
    /// </summary>
    private void setHozirontalReset()
    {
        setCameraHorizonReset();
        setPlayerHorizonReset();
        playerControl.setSpecialReset();
    }
    private void setCameraHorizonReset()
    {
        srcVelocity = Vector3.zero;
        playerTempTF.localPosition = new Vector3(0,0,0);
        playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
    }
    private void setPlayerHorizonReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
        isAutoAdjustOver = true;
        playerTempSpeedVelocity = 0;
    }

    /// <summary>
    /// Ends the upward maneuver; called once from setVerticalRotateUpward after the camera offset
    /// is reparented.
    /// </summary>
    private void setVerticleReset()
    {
        setCameraVerticleReset();
        setPlayerVerticleReset();
        playerControl.setSpecialReset();
    }
    private void setCameraVerticleReset()
    {
        srcAngleVelocity = Vector3.zero;
        srcVelocity = Vector3.zero;
        cameraZoomVelocity = Vector3.zero;
        // Restores the forward and up zoom lower limits to -40.
        zoomCameraCombine.zoomForwardMin = -40;
        zoomCameraCombine.zoomUpMin = -40;
    }
    private void setPlayerVerticleReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
        isAutoAdjustOver = true;
    }
    /// <summary>
    /// The player step sets isVerticleSpecialRotateAngleOver and isAutoAdjustOver, which the camera
    /// step reads in the same frame.
    /// </summary>
    public override void setVerticalRotateBySpecialUpward()
    {
        doPlayerVerticleUp();
        doCameraVerticleUp();
    } 
    private void doPlayerVerticleUp()
    {
        flyControl.setFighterPosition(modelTF,0.5f);
        if (specialRotated.x <= specialMoveScale.x)
        {

            // Targets 90 degrees past the end so SmoothDamp crosses specialMoveScale.x, while the
            // applied step is capped so the total pitch equals specialMoveScale.x. With 180: at
            // 170, a damped value of 185 applies only 10 degrees, then 185 > 180 ends this phase.
            float newS = Mathf.SmoothDamp(specialRotated.x, specialMoveScale.x + 90,ref specialRotateVelocity.x, 0.6f);
            float dAngle = 0;
            if (newS >= specialMoveScale.x)
            {
                dAngle = specialMoveScale.x - specialRotated.x;
            }
            else 
            {
                dAngle = newS - specialRotated.x;
            }
            specialRotated.x = newS;
            thisTransform.Rotate(-dAngle,0,0);
            if (specialRotated.x > specialMoveScale.x)
            {
                // Starts auto-adjust and the static-time window measured from this frame.
                isAutoAdjustOver = false;
                isVerticleSpecialRotateAngleOver = true;
                verticalRotateStartTime = Time.time;
            }
        }
        else 
        {

            // For verticalRotateStaticTime seconds the player flies at twice forwardForce while
            // turning toward balanceRotate; afterwards it flies at forwardForce and the adjust can
            // finish.
            if (isVerticalRotateStaticTime())
            {
                updateAutoAdjustTime();
                playerControl.playerSpeed = playerControl.forwardForce * 2;
                if (!isAutoAdjustOver)
                {
                    // autoAdjustTime is passed as degrees per second, not a duration.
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
                    float angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
                    autoAdjustModel(modelTF, 0.3f);
                    autoAdjustPlayer2(autoAdjustTime);
                    // Completes when the model's roll and the angle to balanceRotate are both
                    // under 0.5 degrees, then snaps both exactly; the angle was measured before
                    // this frame's adjust steps.
                    if (Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0)) < 0.5 && angle < 0.5)
                    {
                        isAutoAdjustOver = true;
                        modelTF.localRotation = Quaternion.identity;
                        thisTransform.rotation = Quaternion.Euler(balanceRotate);
                    }
                }
                else
                {
                    // Normal tilt steering returns only once setVerticalRotateUpward has
                    // reparented the camera offset to thisTransform.
                    if (cameraOffsetTF.parent == thisTransform)
                    {

                        Vector3 l = playerControl.currentAcceleration;
                        flyControl.setGravityMove(l, true);
                        flyControl.setFighterLocal(modelTF, l);
                    }

                }
            }
        }
        thisTransform.Translate(
            playerControl.leftSpeed * Time.deltaTime,
            0,
            playerControl.playerSpeed * Time.deltaTime
            );

    }

    /// <summary>
    /// Eases only the local z roll to zero over needTime; the parameter hides the field of the same
    /// name.
    /// </summary>
    private void autoAdjustModel(Transform modelTF, float needTime)
    {
        Vector3 currentLocalEuler = modelTF.localEulerAngles;
        currentLocalEuler.z = Mathf.SmoothDampAngle(currentLocalEuler.z,0,ref autoAdjustVelocity.z,needTime);
        modelTF.localRotation = Quaternion.Euler(currentLocalEuler);
    }
    /// <summary>
    /// True for verticalRotateStaticTime seconds after verticalRotateStartTime.
    /// </summary>
    public bool isVerticalRotateStaticTime()
    {
        if (verticalRotateStartTime +verticalRotateStaticTime > Time.time)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Picks a target rate from the remaining angle to balanceRotate: under 30 degrees 120, under
    /// 60 100, under 120 120, otherwise 150. It then eases autoAdjustTime toward that over 0.2 s so
    /// the rate changes smoothly at band edges; for example, 45 degrees remaining targets 100.
    /// </summary>
    private void updateAutoAdjustTime()
    {
        float angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
        float destAutoAdjustSpeed = 80f;
        if (angle < 30f)
        {
            destAutoAdjustSpeed = 120f;
        }
        else if (angle < 60f)
        {
            destAutoAdjustSpeed = 100f;
        }
        else if (angle < 120f)
        {
            destAutoAdjustSpeed = 120f;
        }
        else
        {
            destAutoAdjustSpeed = 150f;
        }
        autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, destAutoAdjustSpeed, ref autoAdjustTimeVelocity, 0.2f);
    }
    /// <summary>
    /// Turns thisTransform toward balanceRotate by at most needTime degrees per second this frame,
    /// without overshooting.
    /// </summary>
    private void autoAdjustPlayer2(float needTime)
    {
        Quaternion srcR = thisTransform.rotation;
        Quaternion targetR = Quaternion.Euler(balanceRotate);
        thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, targetR, Time.deltaTime * needTime);
    }

    private void doCameraVerticleUp()
    {
        setVerticalRotateUpward();
        setVerticalPositionUpward();
    }
    /// <summary>
    /// After the pitch, playerTempTF holds balanceRotate every frame; while adjusting, the camera
    /// offset hangs under it and eases its local rotation to zero.
    /// </summary>
    private void setVerticalRotateUpward()
    {
        if (!isVerticleSpecialRotateAngleOver)
        {
        }
        else
        {
            playerTempTF.rotation = Quaternion.Euler(balanceRotate);
            if (!isAutoAdjustOver)
            {
                if (cameraOffsetTF.parent == null)
                {
                    cameraOffsetTF.parent = playerTempTF;
                }
                setVerticleCameraOffsetRotationOne();
            }
            else
            {
                // The parent check makes this block run once per maneuver: reparent, reset
                // fly-control parameters using the camera's current pitch, then end the maneuver.
                if (cameraOffsetTF.parent != thisTransform)
                {
                    cameraOffsetTF.parent = thisTransform;
                    playerTempTF.localEulerAngles = Vector3.zero;
                    flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x,0,0));
                    flyControl.setCameraOffsetParaReset();
                    flyControl.setGravityMoveParaReset();
                    setVerticleReset();
                }
            }
        }
    }
    /// <summary>
    /// Uses 0.4 s smoothing, dropping to 0.1 s once yaw is within 5 degrees of zero.
    /// </summary>
    private void setVerticleCameraOffsetRotationOne()
    {
        float needTime = 0.4f;
        Vector3 cameraOffsetLocalEuler = cameraOffsetTF.localEulerAngles;
        Vector3 dstLocalEuler = Vector3.zero;
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetLocalEuler.y, dstLocalEuler.y)) < 5)
        {
            needTime = 0.1f;
        }
        cameraOffsetLocalEuler.x = Mathf.SmoothDampAngle(cameraOffsetLocalEuler.x, dstLocalEuler.x,ref srcAngleVelocity.x ,needTime);
        cameraOffsetLocalEuler.y = Mathf.SmoothDampAngle(cameraOffsetLocalEuler.y, dstLocalEuler.y,ref srcAngleVelocity.y ,needTime);
        cameraOffsetLocalEuler.z = Mathf.SmoothDampAngle(cameraOffsetLocalEuler.z, dstLocalEuler.z,ref srcAngleVelocity.z ,needTime);
        cameraOffsetTF.localEulerAngles = cameraOffsetLocalEuler;
    }
    /// <summary>
    /// While pitching, the detached offset follows the player's displacement in position only;
    /// while adjusting it eases to local (0,1,0) under playerTempTF. lastPlayerPosition is
    /// refreshed each frame after the player has moved.
    /// </summary>
    private void setVerticalPositionUpward()
    {
        if (!isVerticleSpecialRotateAngleOver)
        {
            setCameraOffsetEqualPlayer();
            setZoomCameraForward(-50, 0.6f);
            setZoomCameraRight(0, 1);
        }
        else if (!isAutoAdjustOver)
        {
            setVerticleCameraOffsetPositionOne();
            setZoomCameraForward(-50, 0.6f);
            setZoomCameraRight(0, 0.2f);
        }
        lastPlayerPosition = thisTransform.position;
    }
    /// <summary>
    /// Needs lastPlayerPosition from the previous frame; a stale value would move the camera by the
    /// whole gap at once.
    /// </summary>
    private void setCameraOffsetEqualPlayer()
    {
        playerMoveVector = thisTransform.position - lastPlayerPosition;
        cameraOffsetTF.position += playerMoveVector;

    }
    /// <summary>
    /// Shares srcVelocity with the horizontal position easing; setCameraVerticleReset clears it.
    /// </summary>
    private void setVerticleCameraOffsetPositionOne()
    {
        float needTime = 0.3f;
        Vector3 currentLocalPosition2 = cameraOffsetTF.localPosition;
        Vector3 relativeLocalPosition = new Vector3(0, 1, 0 );
        currentLocalPosition2.x = Mathf.SmoothDamp(currentLocalPosition2.x, relativeLocalPosition.x,ref srcVelocity.x, needTime );
        currentLocalPosition2.y = Mathf.SmoothDamp(currentLocalPosition2.y, relativeLocalPosition.y,ref srcVelocity.y, needTime );
        currentLocalPosition2.z = Mathf.SmoothDamp(currentLocalPosition2.z, relativeLocalPosition.z,ref srcVelocity.z, needTime );
        cameraOffsetTF.localPosition = currentLocalPosition2;
    }    

    

    /// <summary>
    /// Player step first, so the camera step sees this frame's pitch flags.
    /// </summary>
    public override void setVerticalRotateBySpecialDownward()
    {
        doPlayerVerticleDown();
        doCameraVerticlDown();
    }
    private void doPlayerVerticleDown()
    {
        Vector3 l = playerControl.currentAcceleration;
        flyControl.setFighterPosition(modelTF, 0.5f);
        // Same overshoot-and-cap scheme as the upward pitch, with a fixed 70-degree limit and a
        // target of 90 over 0.5 s.
        if (specialRotated.x <= 70)
        {

            float newS = Mathf.SmoothDamp(specialRotated.x, 90,ref specialRotateVelocity.x, 0.5f);
            float dS = 0;
            if (newS >= 70)
            {
                dS = 70 - specialRotated.x;
            }
            else
            {
                dS = newS - specialRotated.x;
            }
            specialRotated.x = newS;
            thisTransform.Rotate(-dS,0,0);
            if (specialRotated.x > 70)
            {
                // Opens the verticalSpeedStaticTime window, during which neither steering nor the
                // camera reset runs.
                verticalSpeedStartTime = Time.time;
                isVerticleSpecialRotateAngleOver = true;
            }
        }
        else
        {

            if (isVerticalSpeedStaticTime())
            {

            }
            else
            {
                // Tilt steering resumes only after the camera rotation reset has finished.
                if (isSetVerticalPullCameraRotateResetOver)
                {
                    flyControl.setFighterLocal(modelTF, l);
                }
            }
           
        }
        thisTransform.Translate(
           playerControl.leftSpeed * Time.deltaTime,
           0,
           playerControl.playerSpeed * Time.deltaTime
           );
    }

    public bool isVerticalSpeedStaticTime()
    {
        if (verticalSpeedStartTime + verticalSpeedStaticTime > Time.time)
        {
            return true;
        }
        return false;
    }
    private void doCameraVerticlDown()
    {
        setVerticalPullRotationUpward();
        setVerticalPullPositionUpward();
    }
    /// <summary>
    /// After the pitch and its waiting window, keeps easing the camera rotation until both the
    /// position and rotation resets report done.
    /// </summary>
    private void setVerticalPullRotationUpward()
    {
        if (!isVerticleSpecialRotateAngleOver)
        {
        }
        else
        {
            if (isVerticalSpeedStaticTime())
            {
            }
            else
            {
                if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
                {
                   setVerticalPullPlayerRotateReset(0.5f);
                }
            } 
        }
    }
    private void setVerticalPullPlayerRotateReset(float needTime)
    {
        // Runs only after setCameraOffsetReset has reparented the offset; because the position
        // step runs after this one each frame, rotation easing starts the frame after reparenting.
        if (cameraOffsetTF.parent != thisTransform)
        {
            return;
        }
        Vector3 dstLocalEuler = Vector3.zero;
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, dstLocalEuler.x)) < 5
            && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.y, dstLocalEuler.y)) < 5
            && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, dstLocalEuler.z)) < 2)
        {
            needTime = 0.2f;
        }
        // Eases the cached cameraOffsetlocalEuler, captured at reparenting, instead of reading the
        // transform back each frame; smoothing shortens to 0.2 s when close.
        cameraOffsetlocalEuler.x = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.x, dstLocalEuler.x,ref srcAngleVelocity.x ,needTime);
        cameraOffsetlocalEuler.y = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.y, dstLocalEuler.y,ref srcAngleVelocity.y ,needTime);
        cameraOffsetlocalEuler.z = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.z, dstLocalEuler.z,ref srcAngleVelocity.z ,needTime);
        cameraOffsetTF.localEulerAngles = cameraOffsetlocalEuler;
        // Done when pitch and roll are within 0.5 degrees; yaw is not tested.
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, dstLocalEuler.x)) < 0.5f
            && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, dstLocalEuler.z)) < 0.5f)
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
            flyControl.setCameraFollowParaReset(Vector3.zero);
        }
    }
    /// <summary>
    /// Before and just after the pitch the camera rises to zoom up -40 and trails behind. After the
    /// window it eases back to zero zoom and local (0,1,0), then ends the maneuver once both reset
    /// flags are set.
    /// </summary>
    private void setVerticalPullPositionUpward()
    {
        if (!isVerticleSpecialRotateAngleOver)
        {
            setZoomCameraUp(-40, 1f);
            setZoomCameraForward(-20, 1f);
            setVerticlePullCameraRelativePosition();
            lastPlayerPosition = thisTransform.position;
        }
        else if (isVerticalSpeedStaticTime())
        {
            setZoomCameraUp(-40, 1f);
            setVerticlePullCameraRelativePosition();
            lastPlayerPosition = thisTransform.position;
        }
        else
        {
            if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
            {
               setCameraOffsetReset(0.4f);
               setZoomCameraUp(0, 0.2f);
               setZoomCameraForward(0, 0.5f);
            }
            else
            {
                setVerticlePullReset();
            }
        }
    }
    /// <summary>
    /// Moves the detached offset with the player and pulls it back 10 units per second along the
    /// player's forward, so the camera drifts behind.
    /// </summary>
    private void setVerticlePullCameraRelativePosition()
    {
        
        Vector3 playerMoveVector = thisTransform.position - lastPlayerPosition;
        cameraOffsetTF.position += playerMoveVector - thisTransform.forward.normalized * Time.deltaTime * 10;

    }
    /// <summary>
    /// The first call reparents to thisTransform, applies one more trailing step, caches the local
    /// euler for the rotation reset and clears velocities, then returns. Later calls ease the local
    /// position toward (0,1,0), using 0.1 s once every axis is under 1, and finish within 0.1 on
    /// each axis.
    /// </summary>
    private void setCameraOffsetReset(float needTime)
    {
        if (cameraOffsetTF.parent != thisTransform)
        {
            cameraOffsetTF.parent = thisTransform;
            setVerticlePullCameraRelativePosition();
            cameraOffsetlocalEuler = cameraOffsetTF.localEulerAngles;
            srcAngleVelocity = Vector3.zero;
            cameraOffsetResetVelocity = Vector3.zero;
            return;
        }
        Vector3 relativeLocalPosition = new Vector3(0, 1, 0);
        Vector3 currentLocalPosition2 = cameraOffsetTF.localPosition;
        if (Mathf.Abs(currentLocalPosition2.x) < 1 &&
            Mathf.Abs(currentLocalPosition2.y) < 1 &&
            Mathf.Abs(currentLocalPosition2.z) < 1)
        {
            needTime = 0.1f;
        }

        currentLocalPosition2.x = Mathf.SmoothDampAngle(currentLocalPosition2.x, relativeLocalPosition.x,ref cameraOffsetResetVelocity.x, needTime );
        currentLocalPosition2.y = Mathf.SmoothDampAngle(currentLocalPosition2.y, relativeLocalPosition.y,ref cameraOffsetResetVelocity.y, needTime );
        currentLocalPosition2.z = Mathf.SmoothDampAngle(currentLocalPosition2.z, relativeLocalPosition.z,ref cameraOffsetResetVelocity.z, needTime );
        cameraOffsetTF.localPosition = currentLocalPosition2;
        if (Mathf.Abs(currentLocalPosition2.x) < 0.1f && Mathf.Abs(currentLocalPosition2.y - relativeLocalPosition.y) < 0.1f && Mathf.Abs(currentLocalPosition2.z) < 0.1f)
        {
            cameraOffsetResetOver = true;
        }
    }
    /// <summary>
    /// Ends the downward maneuver, clearing both reset flags so a later run repeats the reset.
    /// </summary>
    private void setVerticlePullReset()
    {
        setCameraVerticleDownReset();
        setPlayerVerticleDownReset();
        playerControl.setSpecialReset();
    }
    private void setCameraVerticleDownReset()
    {
        isSetVerticalPullCameraRotateResetOver = false;
        cameraOffsetResetOver = false;
        zoomCameraCombine.zoomForwardMin = -40;
        zoomCameraCombine.zoomUpMin = -40;
    }
    private void setPlayerVerticleDownReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
    }



    /// <summary>
    /// Up zoom is eased without clamping, unlike right.
    /// </summary>
    private void setZoomCameraUp(float zoomDest, float needTime)
    {
        zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
    }
    /// <summary>
    /// Clamps the target to zoomRightMin..zoomRightMax before easing.
    /// </summary>
    public void setZoomCameraRight(float targetZoomRight, float needTime )
    {
        targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);
        zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
        Debug.Log( "zoomCameraCombine.currentZoomRight=" + zoomCameraCombine.currentZoomRight + " targetZoomRight=" + targetZoomRight);
    }

    /// <summary>
    /// Forward zoom is eased without clamping; the velocity persists across calls.
    /// </summary>
    public void setZoomCameraForward(float targetZoomForward, float needTime)
    {
        zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
    }
        
}
