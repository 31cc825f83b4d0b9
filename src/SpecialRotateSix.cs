/*
 * Scripts a flip manoeuvre for the player craft, run frame by frame, in three variants: a sideways
 * roll, an upward half loop and a downward pull. initTransfomrAndScript caches transforms and
 * controllers from the ExecuteOrder. specialInit then prepares state according to
 * playerControl.isHorizonMove and isLeftMove. After that, one of the three per-frame entry points
 * advances the progress in specialRotated with SmoothDamp, moves thisTransform and steers the
 * camera offset transform. The camera offset transform is unparented while the flip runs and
 * reparented to thisTransform when it ends. Each variant finishes by clearing its progress and
 * velocities and then calling playerControl.setSpecialReset. The variants share the SmoothDamp
 * velocity vectors, lastPlayerPosition and several completion flags, so a reset has to clear them
 * before the next flip starts.
 */
using UnityEngine;
using System;

[Serializable]
public class SpecialRotateSix : SpecialRotate
{
    /// <summary>
    /// Flip extents in degrees. The x value (180) is the pitch the upward half loop turns through.
    /// Half of the z value (360) is the roll the sideways flip turns through.
    /// </summary>
    public Vector3 specialMoveScale = new Vector3(180, 0, 720);
    public Transform thisTransform;
    private Transform playerTempTF;
    private Transform modelTF;
    private Transform cameraOffsetTF;
    private Transform cameraOffsetTempTF;
    private PlayerControl5 playerControl;
    private FlyControl flyControl;
    private ZoomCameraCombine zoomCameraCombine;
    private Vector3 srcVelocity;
    /// <summary>
    /// One velocity slot per axis, each owned by the SmoothDamp that drives the matching axis of
    /// specialRotated: z for the roll, x for the pitch.
    /// </summary>
    private Vector3 specialRotateVelocity = Vector3.zero;
    private bool isFirst = true;
    /// <summary>
    /// Set false when the upward pitch passes its extent. It goes back to true once thisTransform
    /// and the model have settled on balanceRotate, and that is what lets the camera be reparented.
    /// </summary>
    public bool isAutoAdjustOver = true;
    public bool isSpecialRotateAngleRun;

    private Vector3 srcAngleVelocity = Vector3.zero;
    public bool isCameraOffsetPositionOneOver = true;



    /// <summary>
    /// Target world Euler orientation for the end of the upward half loop. specialInit computes it,
    /// and both the player and playerTempTF are steered toward it.
    /// </summary>
    public Vector3 balanceRotate = Vector3.zero;
    /// <summary>
    /// Seconds after the upward pitch completes during which the craft flies at double forward
    /// force.
    /// </summary>
    private float verticalRotateStaticTime = 1f;

    /// <summary>
    /// Seconds after the downward pitch passes 70 degrees during which gravity stays reduced and
    /// the camera keeps its captured relative rotation.
    /// </summary>
    private float verticalSpeedStaticTime = .5f;
    /// <summary>
    /// Turn rate in degrees per second used by autoAdjustPlayer2. updateAutoAdjustTime eases it
    /// each frame.
    /// </summary>
    private float autoAdjustTime = 120;
    private Vector3 autoAdjustVelocity = Vector3.zero;
    private Vector3 cameraZoomVelocity = Vector3.zero;
    /// <summary>
    /// The camera's local rotation at the start of the downward flip. It is reapplied on top of the
    /// player's rotation while the camera is detached, so the camera keeps its original relative
    /// angle.
    /// </summary>
    private Quaternion cameraQuaWhenSeparate = Quaternion.identity;
    /// <summary>
    /// The largest sideways (x) and forward (z) model offsets reached during the sideways roll.
    /// </summary>
    public Vector3 playerOffset = new Vector3(85, 0, 85);
    /// <summary>
    /// Roll in degrees at which the sideways offset reaches playerOffset.x.
    /// </summary>
    public float testAngle = 180;
    /// <summary>
    /// Local model position that the end of the sideways roll eases back to.
    /// </summary>
    public Vector3 modelDestPosOne = new Vector3(0, 0, 10);
    private float playerUpRotateNeedTime = .256f;
    public float testNeedTime = 0.4f;
    /// <summary>
    /// Separate velocity store for setModelPositionTwo. It is handed over to flyControl when the
    /// roll finishes.
    /// </summary>
    private Vector3 srcVelocity2;
    private Vector3 playerMoveVector = Vector3.zero;
    /// <summary>
    /// World position of thisTransform on the previous frame. Per-frame camera follow uses it to
    /// move the detached camera by the player's displacement.
    /// </summary>
    private Vector3 lastPlayerPosition = Vector3.zero;
    public bool isBreak = true;
    private Vector3 cameraDeviateDestPos = new Vector3(30, 10, -15);
    private Vector3 currentDeviatePos = Vector3.zero;
    private Vector3 currentDeviateVelocity = Vector3.zero;
    private Vector3 cameraOffsetStartPos = Vector3.zero;

    private Vector3 cameraOffsetlocalEuler = Vector3.zero;
    /// <summary>
    /// Drift speeds of the detached camera during the upward pitch: x to the side, z forward, in
    /// units per second.
    /// </summary>
    private Vector3 currentTest = Vector3.zero;
    private float playerTempSpeedVelocity;
    public bool isVerticleSpecialRotateAngleOver = false;
    /// <summary>
    /// Degrees of camera pitch per unit of clamped sideways acceleration in
    /// getDestCameraOffsetDestEulerX, split by the sign of the acceleration.
    /// </summary>
    private float localXUpPara = 35;
    private float localXDownPara = 35;
    /// <summary>
    /// Time.time at which the upward pitch passed its extent. It starts the
    /// verticalRotateStaticTime window.
    /// </summary>
    private float verticalRotateStartTime = 0;
    /// <summary>
    /// Time.time at which the downward pitch passed 70 degrees. It starts the
    /// verticalSpeedStaticTime window.
    /// </summary>
    private float verticalSpeedStartTime = 0;
    private float autoAdjustTimeVelocity;
    /// <summary>
    /// This flag and cameraOffsetResetOver must both be true before the downward flip can finish.
    /// setVerticlePullReset clears both.
    /// </summary>
    private bool isSetVerticalPullCameraRotateResetOver = false;
    private bool cameraOffsetResetOver = false;
    private Vector3 cameraOffsetResetVelocity=Vector3.zero;
    
    /// <summary>
    /// Must run before any other method, because every later step reads these cached references.
    /// CameraOffsetTemp is looked up as a direct child of thisTransform.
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
        flyControl = playerControl.flyControl;
        zoomCameraCombine = executeOrder.zoomCameraCombine;
    }
    public override void specialInit()
    {

        // A sideways flip gets a lateral speed of 300, signed by the move direction, which
        // doPlayerHorizonRotate later damps to zero. A vertical flip uses isLeftMove to choose
        // between the state read by the upward path (balanceRotate, cameraOffsetTempTF) and the
        // state read by the downward path (cameraQuaWhenSeparate).
        if (playerControl.isHorizonMove)
        {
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
        else
        {
            if (playerControl.isLeftMove)
            {
                // The target orientation is the current rotation turned 180 degrees about its
                // local x axis, with a further 180 added to the Euler z.
                balanceRotate = (thisTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0, 0, 180);
                isVerticleSpecialRotateAngleOver = false;
                autoAdjustTime = 120;
                autoAdjustTimeVelocity = 0;
                // Detaching the camera leaves it at its world pose, so the per-frame code can move
                // it by hand while the player turns.
                cameraOffsetTF.parent = null;
                lastPlayerPosition = thisTransform.position;
                currentDeviatePos = Vector3.zero;
                cameraOffsetStartPos = cameraOffsetTF.position;
                currentDeviateVelocity = Vector3.zero;

                playerTempTF.rotation = Quaternion.Euler(balanceRotate);
                // cameraOffsetTempTF copies the camera's world pose under playerTempTF, which now
                // holds balanceRotate. Its local rotation therefore records how far the camera is
                // from that target frame.
                cameraOffsetTempTF.parent = playerTempTF;
                cameraOffsetTempTF.position = cameraOffsetTF.position;
                cameraOffsetTempTF.rotation = cameraOffsetTF.rotation;

            }
            else
            {
                cameraQuaWhenSeparate = cameraOffsetTF.localRotation;
                isVerticleSpecialRotateAngleOver = false;
                cameraOffsetTF.parent = null;
                lastPlayerPosition = thisTransform.position;
            }
        }
    }
    //--------------------------------------横翻
    public override void setHorizenSpecialRotate()
    {
        // The player moves first so that the camera follow sees this frame's position.
        doPlayerHorizon();
        doCameraHorizon();
    }
    private void doPlayerHorizon()
    {
        doPlayerHorizonRotate();
        doPlayerHorizonPosition();
        // Movement is in local space: x is the lateral speed and z is the forward speed, both in
        // units per second scaled by the frame time.
        thisTransform.Translate(new Vector3(playerControl.leftSpeed, 0, playerControl.playerSpeed) * Time.deltaTime);
    }
    private void doPlayerHorizonRotate()
    {
        // flyControl receives the same acceleration twice: first for gravity drift, then to steer
        // either playerTempTF or the model.
        Vector3 currentAcceleration = playerControl.currentAcceleration;
        flyControl.setGravityMove(currentAcceleration,true);

        // While the roll is at or below 360 degrees, the model's roll is driven from playerTempTF.
        // Once the roll passes 360, normal control returns to the model.
        if (specialRotated.z <= (specialMoveScale.z / 2f))
        {
            flyControl.setFighterLocal(playerTempTF, currentAcceleration);
            playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, .5f);
            // The target is 365, not 360. SmoothDamp only approaches its target, so aiming past
            // the threshold makes the roll actually cross 360 and leave this branch.
            specialRotated.z = Mathf.SmoothDamp(specialRotated.z, specialMoveScale.z / 2f + 5, ref specialRotateVelocity.z, .68f);
            if (playerControl.isLeftMove)
            {
                // A left roll subtracts the progress and a right roll adds it. The rest of the
                // model's Euler angles follow playerTempTF.
                modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0, 0, specialRotated.z);
            }
            else
            {
                modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0, 0, specialRotated.z);
            }
        }
        else
        {
            flyControl.setFighterLocal(modelTF, currentAcceleration);
        }
    }

    private void doPlayerHorizonPosition()
    {
        // Up to 320 degrees of roll, the model slides along the parabolic offset and the camera
        // zooms up to -10. After that, the model eases back to modelDestPosOne, which also detects
        // the end of the flip.
        if (specialRotated.z <= 320)
        {
            setModelPositionOffsetOne();
            
            setZoomCameraUp(-10, 0.5f);
        }
        else
        {
            setModelPositionTwo();
            setZoomCameraUp(0, 0.5f);
        }
    }
    private void doCameraHorizon()
    {
        flyControl.DoGeneralFollow();
    }
    /// <summary>
    /// Sets playerTempTF to the model's current pose so the roll is applied relative to where the
    /// model points at the start. It also clears the position velocities so the offset easing
    /// starts from rest.
    /// </summary>
    private void setChangePlayerTempRotation()
    {

        isCameraOffsetPositionOneOver = false;
        srcVelocity = Vector3.zero;
        srcVelocity2 = Vector3.zero;
        playerTempTF.rotation = modelTF.rotation;
        playerTempTF.position = modelTF.position;
    }

    /// <summary>
    /// Eases the model's local x and z toward the offset for the current roll with a 0.2 second
    /// smoothing time. The y value is left as it is.
    /// </summary>
    private void setModelPositionOffsetOne()
    {
        Vector3 destPos = getModelDestOffsetOne(specialRotated.z);

        Vector3 modelPos = modelTF.localPosition;
        float time = 0.2f;
        modelPos.x = Mathf.SmoothDamp(modelPos.x, destPos.x, ref srcVelocity.x, time);
        modelPos.z = Mathf.SmoothDamp(modelPos.z, destPos.z, ref srcVelocity.z, time);
        modelTF.localPosition = modelPos;


    }
    private void setModelPositionOffsetTwo()
    {

        Vector3 destPos = getModelDestOffsetTwo(specialRotated.z);
        Vector3 modelPos = modelTF.localPosition;
        float time = 0.3f;
        modelPos.x = Mathf.SmoothDamp(modelPos.x, destPos.x, ref srcVelocity.x, time);
        modelPos.z = Mathf.SmoothDamp(modelPos.z, destPos.z, ref srcVelocity.z, time);
        modelTF.localPosition = modelPos;

    }

    /// <summary>
    /// Gives a parabolic sideways offset. With playerOffset (85,0,85) and testAngle 180, a roll of
    /// 90 gives x = 85/180*90 = 42.5 and z = 85/85²*42.5² = 21.25. At 180 degrees or more, x clamps
    /// to 85 and z reaches 85.
    /// </summary>
    private Vector3 getModelDestOffsetOne(float specialRotatedZ)
    {
        Vector3 destPos = Vector3.zero;

        destPos.x = playerOffset.x / testAngle * specialRotatedZ;
        if (playerControl.isLeftMove)
        {
            // Only x flips sign for a left roll. z comes from x squared, so it stays positive
            // either way.
            destPos.x = -destPos.x;
        }
        destPos.x = Mathf.Clamp(destPos.x, -playerOffset.x, playerOffset.x);

        float para = playerOffset.z / Mathf.Pow(playerOffset.x, 2);
        destPos.z = para * Mathf.Pow(destPos.x, 2);

        destPos.z = Mathf.Clamp(destPos.z, -playerOffset.z, playerOffset.z);

        return destPos;
    }
    //--------------------------------------------------------
    private Vector3 getModelDestOffsetTwo(float specialRotatedZ)
    {
        Vector3 modelPos2 = Vector3.zero;

        modelPos2.x = playerOffset.x / 120 * (360 - specialRotatedZ);
        modelPos2.x = Mathf.Clamp(modelPos2.x, 0, playerOffset.x);
        float para = playerOffset.x / Mathf.Pow(playerOffset.z - 20, 2);
        modelPos2.z = Mathf.Sqrt(modelPos2.x / para) + 20;
        modelPos2.z = Mathf.Clamp(modelPos2.z, 0f, playerOffset.z);
        if (playerControl.isLeftMove)
        {
            modelPos2.x = -modelPos2.x;
        }
        return modelPos2;
    }


    private void setModelPositionOne()
    {

        float time = .38f;
        Vector3 modelPos = modelTF.localPosition;
        modelPos.x = Mathf.SmoothDamp(modelPos.x, modelDestPosOne.x, ref srcVelocity.x, time);
        modelPos.y = Mathf.SmoothDamp(modelPos.y, modelDestPosOne.y, ref srcVelocity.y, time);
        modelPos.z = Mathf.SmoothDamp(modelPos.z, modelDestPosOne.z, ref srcVelocity.z, time);

        modelTF.localPosition = modelPos;
        if (Mathf.Abs(modelPos.x - modelDestPosOne.x) < 2f && Mathf.Abs(modelPos.y - modelDestPosOne.y) < 2f)
        {
            setHozirontalReset();
        }

    }
    /// <summary>
    /// Eases the model back to modelDestPosOne. Its z axis is 1.5 times slower (0.72 s) than x and
    /// y, and it uses its own velocity store, srcVelocity2.
    /// </summary>
    private void setModelPositionTwo()
    {
        float time = .48f;
        Vector3 modelPos = modelTF.localPosition;
        modelPos.x = Mathf.SmoothDamp(modelPos.x, modelDestPosOne.x, ref srcVelocity2.x, time);
        modelPos.y = Mathf.SmoothDamp(modelPos.y, modelDestPosOne.y, ref srcVelocity2.y, time);
        modelPos.z = Mathf.SmoothDamp(modelPos.z, modelDestPosOne.z, ref srcVelocity2.z, time * 1.5f);

        modelTF.localPosition = modelPos;
        // Only x and y are tested, so the flip ends once both are within 2 units, even if z is
        // still moving.
        if (Mathf.Abs(modelPos.x - modelDestPosOne.x) < 2f && Mathf.Abs(modelPos.y - modelDestPosOne.y) < 2f)
        {
            // Hands the current easing velocity to flyControl so its own position smoothing
            // continues from this speed instead of from rest.
            flyControl.fighterLocalPositionVelocity = srcVelocity2;
            setHozirontalReset();
        }
    }

    /// <summary>
    /// Clears this object's camera and player state first, then tells playerControl that the flip
    /// has ended.
    /// </summary>
    private void setHozirontalReset()
    {
        setCameraHorizonReset();
        setPlayerHorizonReset();
        playerControl.setSpecialReset();
    }
    /// <summary>
    /// Puts playerTempTF back at the origin and identity rotation of its parent, undoing the pose
    /// copied from the model in setChangePlayerTempRotation.
    /// </summary>
    private void setCameraHorizonReset()
    {
        srcVelocity = Vector3.zero;
        playerTempTF.localPosition = new Vector3(0, 0, 0);
        playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
    }

    private void setPlayerHorizonReset()
    {
        // Zeroing the progress makes the next flip start its thresholds (360 roll, 320 position)
        // from the beginning.
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
        isAutoAdjustOver = true;
        playerTempSpeedVelocity = 0;
    }

    //-----------------纵翻
    private void setVerticleReset()
    {

        setCameraVerticleReset();
        setPlayerVerticleReset();
        playerControl.setSpecialReset();

    }
    /// <summary>
    /// Clears the camera velocities used by the upward flip and restores the zoom lower limits to
    /// -40.
    /// </summary>
    private void setCameraVerticleReset()
    {
        srcAngleVelocity = Vector3.zero;
        srcVelocity = Vector3.zero;
        cameraZoomVelocity = Vector3.zero;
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
    /// The player step must come first. The camera step reads the player's new position through
    /// lastPlayerPosition.
    /// </summary>
    public override void setVerticalRotateBySpecialUpward()
    {
        doPlayerVerticleUp();
        doCameraVerticleUp();
    }
    private void doPlayerVerticleUp()
    {
        // The upward flip has three phases: pitching through 180 degrees, a 1 second window at
        // double speed while turning toward balanceRotate, and a final settling phase at normal
        // speed.
        flyControl.setFighterPosition(modelTF, 0.5f);
        if (specialRotated.x <= specialMoveScale.x)
        {

            float time = 0;
            time = playerUpRotateNeedTime * 3f;

            // Aims 90 degrees past the extent, with a 0.768 s smoothing time (0.256 * 3), so the
            // pitch keeps its pace up to 180 instead of slowing near it.
            float x = Mathf.SmoothDamp(specialRotated.x, specialMoveScale.x + 90, ref specialRotateVelocity.x, time);
            float dancerousMove = 0;
            // Clamps this frame's step so the total pitch never passes 180. For example, from 175
            // with x at 182, the step is 5 rather than 7.
            if (x >= specialMoveScale.x)
            {
                dancerousMove = specialMoveScale.x - specialRotated.x;
            }
            else
            {
                dancerousMove = x - specialRotated.x;
            }
            specialRotated.x = x;

            // The rotation is negative about local x.
            thisTransform.Rotate(-dancerousMove, 0, 0);
            // The first frame past 180 switches phase: auto adjust starts, the camera code sees
            // the pitch as complete, and the 1 second window begins.
            if (specialRotated.x > specialMoveScale.x)
            {
                isAutoAdjustOver = false;
                isVerticleSpecialRotateAngleOver = true;
                verticalRotateStartTime = Time.time;
            }
        }
        else if (isVerticalRotateStaticTime())
        {
            updateAutoAdjustTime();
            playerControl.playerSpeed = playerControl.forwardForce * 2;
            if (!isAutoAdjustOver)
            {

                // autoAdjustTime is used as degrees per second. The model's roll eases back to
                // zero over about 0.3 s.
                autoAdjustPlayer2(autoAdjustTime);
                autoAdjustModel(modelTF, .3f);

            }
        }
        else
        {
            updateAutoAdjustTime();
            playerControl.playerSpeed = playerControl.forwardForce;
            if (!isAutoAdjustOver)
            {
                // The angle is measured before this frame's turn, so the snap test below checks
                // the orientation from the start of the frame.
                float diffAngle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
                autoAdjustModel(modelTF, .3f);
                autoAdjustPlayer2(autoAdjustTime);
                // When the model roll and the player orientation are both within half a degree,
                // they are snapped exactly, which ends auto adjust.
                if (Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0)) < .5 && diffAngle < .5)
                {
                    isAutoAdjustOver = true;
                    modelTF.localRotation = Quaternion.identity;
                    thisTransform.rotation = Quaternion.Euler(balanceRotate);
                }

            }
            else
            {
                // Normal gravity and steering resume only after setVerticalRotateUpward has
                // reparented the camera to thisTransform.
                if (cameraOffsetTF.parent == thisTransform)
                {
                    Vector3 currentAcceleration = playerControl.currentAcceleration;
                    flyControl.setGravityMove(currentAcceleration,true);
                    flyControl.setFighterLocal(modelTF, currentAcceleration);
                }
            }
        }
        thisTransform.Translate(new Vector3(playerControl.leftSpeed, 0, playerControl.playerSpeed) * Time.deltaTime);
    }


    private void autoAdjustModel(Transform modelTF, float needTime)
    {
        
        Vector3 localEuler = modelTF.localEulerAngles;
        // SmoothDampAngle takes the short way round, so a roll of 350 eases up toward 360 rather
        // than down through 180.
        localEuler.z = Mathf.SmoothDampAngle(localEuler.z, 0, ref autoAdjustVelocity.z, needTime);
        modelTF.localRotation = Quaternion.Euler(localEuler);
    }
    public bool isVerticalRotateStaticTime()
    {
        // True during the verticalRotateStaticTime seconds after verticalRotateStartTime.
        if (verticalRotateStartTime + verticalRotateStaticTime > Time.time)
        {
            return true;
        }
        return false;
    }
    private void updateAutoAdjustTime()
    {
        float diffAngle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
        float autoAdjustDestTime = 760;
        if (diffAngle < 30)
        {
            autoAdjustDestTime = 120;
        }
        else if (diffAngle < 60)
        {
            autoAdjustDestTime = 120;
        }
        else if (diffAngle < 120)
        {
            autoAdjustDestTime = 120;
        }
        else
        {
            autoAdjustDestTime = 100;
        }
        // The rate eases toward the chosen value over 0.2 s, so a change of rate does not jerk the
        // turn.
        autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, autoAdjustDestTime, ref autoAdjustTimeVelocity, .2f);
    }

    private void autoAdjustPlayer2(float needTime)
    {

        Quaternion end = Quaternion.Euler(balanceRotate);
        // RotateTowards limits each frame's turn to needTime * deltaTime degrees. For example, at
        // 120 and 60 frames per second that is 2 degrees per frame, and it never overshoots the
        // end orientation.
        thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, end, Time.deltaTime * needTime);
    }

    private void doCameraVerticleUp()
    {
        setVerticalRotateUpward();
        setVerticalPositionUpward();

    }
    private void setVerticalRotateUpward()
    {
        playerTempTF.rotation = Quaternion.Euler(balanceRotate);

        // During the pitch, the camera holds still in rotation until 70 degrees, then eases toward
        // the target frame.
        if (!isVerticleSpecialRotateAngleOver)
        {
            if (specialRotated.x <= 70)
            {
                return;
            }
            else
            {
                setVerticleCameraRotation();
            }
        }
        else
        {

            playerTempTF.rotation = Quaternion.Euler(balanceRotate);

            if (!isAutoAdjustOver)
            {
                // A null parent marks the first frame after the pitch. Assigning parent keeps the
                // world pose, and the follow step then carries over this frame's player movement.
                if (cameraOffsetTF.parent == null)
                {
                    cameraOffsetTF.parent = playerTempTF;
                    setCameraOffsetEqualPlayer();
                }
                setVerticleCameraOffsetRotationOne();
            }
            else
            {
                // Runs once when auto adjust finishes. It moves the camera back under
                // thisTransform, resets flyControl's camera follow using the camera's current
                // local pitch, and ends the flip through setVerticleReset.
                if (cameraOffsetTF.parent != thisTransform)
                {
                    cameraOffsetTF.parent = thisTransform;
                    playerTempTF.localEulerAngles = Vector3.zero;
                    flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x, 0, 0));
                    flyControl.setCameraOffsetParaReset();
                    flyControl.setGravityMoveParaReset();
                    setVerticleReset();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Eases cameraOffsetTempTF's local rotation to zero over about 1 s. It then sets the camera's
    /// world rotation to playerTempTF's rotation (balanceRotate) combined with that local rotation,
    /// so the camera turns smoothly into the target frame.
    /// </summary>
    private void setVerticleCameraRotation()
    {

        float time = 1f;
        Vector3 localRot = cameraOffsetTempTF.localEulerAngles;
        Vector3 destRot = Vector3.zero;
        localRot.x = Mathf.SmoothDampAngle(localRot.x, destRot.x, ref srcAngleVelocity.x, time);
        localRot.y = Mathf.SmoothDampAngle(localRot.y, destRot.y, ref srcAngleVelocity.y, time);
        localRot.z = Mathf.SmoothDampAngle(localRot.z, destRot.z, ref srcAngleVelocity.z, time);
        cameraOffsetTempTF.localEulerAngles = localRot;
        cameraOffsetTF.rotation = playerTempTF.rotation * cameraOffsetTempTF.localRotation;
    }
    /// <summary>
    /// Eases the camera's local rotation under playerTempTF to zero. Once the yaw is within 5
    /// degrees, the smoothing time shortens from 0.4 to 0.2 s for the final approach.
    /// </summary>
    private void setVerticleCameraOffsetRotationOne()
    {

        float time = .4f;
        Vector3 localRot = cameraOffsetTF.localEulerAngles;
        Vector3 destRot = Vector3.zero;
        if (Mathf.Abs(Mathf.DeltaAngle(localRot.y, destRot.y)) < 5)
        {
            time = .2f;
        }
        localRot.x = Mathf.SmoothDampAngle(localRot.x, destRot.x, ref srcAngleVelocity.x, time);
        localRot.y = Mathf.SmoothDampAngle(localRot.y, destRot.y, ref srcAngleVelocity.y, time);
        localRot.z = Mathf.SmoothDampAngle(localRot.z, destRot.z, ref srcAngleVelocity.z, time);
        cameraOffsetTF.localEulerAngles = localRot;

    }

    private void setVerticalPositionUpward()
    {

        // During the pitch, the detached camera first follows the player's displacement. Past 70
        // degrees, it also drifts sideways and forward at speeds that Lerp toward 80 and 100 at a
        // rate of 4 per second.
        if (!isVerticleSpecialRotateAngleOver)
        {
            setCameraOffsetEqualPlayer();
            if (specialRotated.x > 70)
            {
                currentTest.x = Mathf.Lerp(currentTest.x, 80, Time.deltaTime * 4);
                currentTest.z = Mathf.Lerp(currentTest.z, 100, Time.deltaTime * 4);



            }
            // Moves against playerTempTF's right axis at currentTest.x units per second and along
            // its forward axis at currentTest.z units per second.
            cameraOffsetTF.position -= (playerTempTF.right.normalized * Time.deltaTime * currentTest.x);
            cameraOffsetTF.position += playerTempTF.forward.normalized * Time.deltaTime * currentTest.z;
            setZoomCameraRight(0f, 1f);
        }
        else
        {
            // Clearing the drift speeds means the next upward flip starts its drift from zero.
            currentTest = Vector3.zero;
            if (!isAutoAdjustOver)
            {
                setVerticleCameraOffsetPositionOne();
                setZoomCameraForward(-60, .256f);
                setZoomCameraRight(0f, .2f);
            }
        }
        // Updated every frame after the camera has moved, so the next follow step sees exactly one
        // frame of player displacement.
        lastPlayerPosition = thisTransform.position;

    }
    /// <summary>
    /// Moves the camera by the player's world displacement since lastPlayerPosition, which
    /// specialInit seeds.
    /// </summary>
    private void setCameraOffsetEqualPlayer()
    {
        playerMoveVector = thisTransform.position - lastPlayerPosition;
        cameraOffsetTF.position += playerMoveVector;
    }
    /// <summary>
    /// Eases the camera's local position under its parent to (0, 1, 0) with a 0.3 s smoothing time.
    /// </summary>
    private void setVerticleCameraOffsetPositionOne()
    {

        float time = .3f;
        Vector3 localPos = cameraOffsetTF.localPosition;
        Vector3 destPos = new Vector3(0f, 1f, 0);
        localPos.x = Mathf.SmoothDamp(localPos.x, destPos.x, ref srcVelocity.x, time);
        localPos.y = Mathf.SmoothDamp(localPos.y, destPos.y, ref srcVelocity.y, time);
        localPos.z = Mathf.SmoothDamp(localPos.z, destPos.z, ref srcVelocity.z, time);
        cameraOffsetTF.localPosition = localPos;
    }

    //--------------------------------现在开始下翻-----------------
    public override void setVerticalRotateBySpecialDownward()
    {

        // The player step must come first. The camera follow reads lastPlayerPosition against the
        // player's new position.
        doPlayerVerticleDown();
        doCameraVerticlDown();

    }
    private void doPlayerVerticleDown()
    {
        // The downward flip has three phases: pitching to 70 degrees with a third of the vertical
        // acceleration, a 0.5 s window that keeps that reduced gravity, then full gravity with a
        // 0.64 s acceleration time.
        flyControl.accelerationNeedTime.z = 1.5f;
        Vector3 currentAcceleration = playerControl.currentAcceleration;
        flyControl.setFighterLocal(modelTF, currentAcceleration);
        float destSpecialRotateX = 70;
        if (specialRotated.x <= destSpecialRotateX)
        {
            flyControl.setGravityMove(new Vector3(0, currentAcceleration.y / 3f, 0),true);
            // Aims at 120 so the progress actually crosses 70. SmoothDamp alone would only creep
            // toward 70.
            specialRotated.x = Mathf.SmoothDamp(specialRotated.x, 120, ref specialRotateVelocity.x, .5f);
            // Sets the model's local pitch to the negative progress and keeps its current roll.
            // The local yaw is zeroed.
            modelTF.localEulerAngles = new Vector3(-specialRotated.x, 0, modelTF.localEulerAngles.z);
            if (specialRotated.x > destSpecialRotateX)
            {

                verticalSpeedStartTime = Time.time;
                isVerticleSpecialRotateAngleOver = true;
            }
        }
        else if (isVerticalSpeedStaticTime())
        {
            flyControl.setGravityMove(new Vector3(0, currentAcceleration.y / 3f, 0),true);
        }
        else
        {
            flyControl.accelerationNeedTime.z = .64f;
            flyControl.setGravityMove(currentAcceleration,true);
        }
        // Motion is along the model's world forward axis, so the pitch set above steers the flight
        // path.
        thisTransform.Translate(playerControl.playerSpeed * Time.deltaTime * modelTF.forward.normalized, Space.World);
    }
    public bool isVerticalSpeedStaticTime()
    {
        // True during the verticalSpeedStaticTime seconds after verticalSpeedStartTime.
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
    private void setVerticalPullRotationUpward()
    {
        // Until the 0.5 s window ends, the detached camera keeps the local rotation captured in
        // specialInit on top of the player's rotation. After the window, it eases toward the pull
        // target until both reset flags are set.
        if (!isVerticleSpecialRotateAngleOver)
        {
            cameraOffsetTF.rotation = thisTransform.rotation * cameraQuaWhenSeparate;
        }
        else
        {
            if (isVerticalSpeedStaticTime())
            {
                cameraOffsetTF.rotation = thisTransform.rotation * cameraQuaWhenSeparate;
            }
            else if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
            {
                setPullCameraOffsetRotateReset();
            }
        }
    }
    private void setPullModelRotateReset()
    {
        float time = .5f;
        Vector3 localEulerAngle = modelTF.localEulerAngles;
        Vector3 destEulerAngle = Vector3.zero;
        if (Mathf.Abs(Mathf.DeltaAngle(localEulerAngle.x, destEulerAngle.x)) < 5)
        {
            time = .2f;
        }
        localEulerAngle.x = Mathf.SmoothDampAngle(localEulerAngle.x, destEulerAngle.x, ref srcAngleVelocity.x, time);
        modelTF.localEulerAngles = new Vector3(localEulerAngle.x, 0, localEulerAngle.z);
        if (Mathf.Abs(Mathf.DeltaAngle(localEulerAngle.x, destEulerAngle.x)) < .5f)
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
        }
    }
    /// <summary>
    /// Eases the camera's local rotation toward a pitch that depends on the current sideways
    /// acceleration, with zero yaw and roll. When all three axes are within half a degree, it marks
    /// the rotation as done and clears the shared angle velocity.
    /// </summary>
    private void setPullCameraOffsetRotateReset()
    {
        float time = .3f;
        Vector3 localEuler = cameraOffsetTF.localEulerAngles;
        Vector3 destEuler = Vector3.zero;

        destEuler.x = getDestCameraOffsetDestEulerX();

        localEuler.x = Mathf.SmoothDampAngle(localEuler.x, destEuler.x, ref srcAngleVelocity.x, time);
        localEuler.y = Mathf.SmoothDampAngle(localEuler.y, destEuler.y, ref srcAngleVelocity.y, time);
        localEuler.z = Mathf.SmoothDampAngle(localEuler.z, destEuler.z, ref srcAngleVelocity.z, time);
        cameraOffsetTF.localEulerAngles = localEuler;
        if (Mathf.Abs(Mathf.DeltaAngle(localEuler.x, destEuler.x)) < .5f && Mathf.Abs(Mathf.DeltaAngle(localEuler.y, destEuler.y)) < .5f && Mathf.Abs(Mathf.DeltaAngle(localEuler.z, destEuler.z)) < .5f)
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
        }

    }
    /// <summary>
    /// Clamps the sideways acceleration to ±0.25 and scales it by 35 with the opposite sign. For
    /// example, 0.4 clamps to 0.25 and gives -8.75, and -0.1 gives 3.5.
    /// </summary>
    public float getDestCameraOffsetDestEulerX()
    {
        Vector3 currentAcceleration = playerControl.currentAcceleration;
        currentAcceleration.x = Mathf.Clamp(currentAcceleration.x, -.25f, .25f);
        float destEulerX = 0;
        if (currentAcceleration.x < 0)
        {
            destEulerX = -currentAcceleration.x * localXUpPara;
        }
        else
        {
            destEulerX= -currentAcceleration.x * localXDownPara;
        }
        return destEulerX;
    }
    private void setVerticalPullPlayerRotateReset(float needTime)
    {

        if (cameraOffsetTF.parent != thisTransform)
        {
            return;
        }
        Vector3 destEulerAngle = Vector3.zero;

        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, destEulerAngle.x)) < 5 && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.y, destEulerAngle.y)) < 5 && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destEulerAngle.z)) < 2)
        {
            needTime = .2f;
        }
        cameraOffsetlocalEuler.x = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.x, destEulerAngle.x, ref srcAngleVelocity.x, needTime);
        cameraOffsetlocalEuler.y = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.y, destEulerAngle.y, ref srcAngleVelocity.y, needTime);
        cameraOffsetlocalEuler.z = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.z, destEulerAngle.z, ref srcAngleVelocity.z, needTime);


        cameraOffsetTF.localEulerAngles = cameraOffsetlocalEuler;
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, destEulerAngle.x)) < .5 && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destEulerAngle.z)) < .5)
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
            flyControl.setCameraFollowParaReset(Vector3.zero);
        }
    }

    private void setVerticalPullPositionUpward()
    {
        // Sets the vertical zoom time to 1 s on every frame. Only the frame that finishes the flip
        // lowers it to 0.26.
        flyControl.zoomCameraTime.y = 1f;
        flyControl.setCameraOffset();
        // During the pitch and the 0.5 s window, the detached camera zooms up to -40 and trails
        // the player. After that, it is reparented and eased home, and once both reset flags are
        // set the flip ends.
        if (!isVerticleSpecialRotateAngleOver)
        {
            setZoomCameraUp(-40, 1f);
            setVerticlePullCameraRelativePosition();
            lastPlayerPosition = thisTransform.position;

        }
        else
        {
            if (isVerticalSpeedStaticTime())
            {
                setZoomCameraUp(-40, 1f);
                setVerticlePullCameraRelativePosition();
                lastPlayerPosition = thisTransform.position;
            }
            else if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
            {
                setCameraOffsetReset(.4f);
                setZoomCameraUp(0, .4f);
                setZoomCameraForward(0, .5f);
            }
            else
            {
                flyControl.zoomCameraTime.y = .26f;
                setVerticlePullReset();
            }
        }

    }
    private void setVerticlePullCameraRelativePosition()
    {

        // Follows the player's displacement minus 10 units per second along the player's forward
        // axis, so the camera slowly falls behind (about 0.17 units per frame at 60 fps).
        Vector3 distance = thisTransform.position - lastPlayerPosition;
        cameraOffsetTF.position += distance - thisTransform.forward.normalized * Time.deltaTime * 10;

    }
    private void setCameraOffsetReset(float needTime)
    {
        // Runs on the first call only. It reattaches the camera to thisTransform, keeping its
        // world pose, and clears both velocity stores so the easing starts from rest.
        if (cameraOffsetTF.parent == null)//第一次
        {
            cameraOffsetTF.parent = thisTransform;
            setVerticlePullCameraRelativePosition();
            srcAngleVelocity = Vector3.zero;
            Debug.Log("srcAngleVelocity=" + srcAngleVelocity);
            cameraOffsetResetVelocity = Vector3.zero;
        }
        else
        {
            Vector3 destPos = new Vector3(0, 1, 0);
            Vector3 localPos = cameraOffsetTF.localPosition;
            // Once x and z are within 1 unit, the smoothing time drops to 0.1 s to finish the
            // approach quickly.
            if (Mathf.Abs(localPos.x) < 1 && Mathf.Abs(localPos.z) < 1)
            {
                needTime = .1f;
            }

            localPos.x = Mathf.SmoothDampAngle(localPos.x, destPos.x, ref cameraOffsetResetVelocity.x, needTime);
            localPos.y = Mathf.SmoothDampAngle(localPos.y, destPos.y, ref cameraOffsetResetVelocity.y, needTime);
            localPos.z = Mathf.SmoothDampAngle(localPos.z, destPos.z, ref cameraOffsetResetVelocity.z, needTime);

            cameraOffsetTF.localPosition = localPos;
            // The position counts as reset only when every axis is within 0.1 of (0, 1, 0).
            if (Mathf.Abs(localPos.x) < .1f && Mathf.Abs(localPos.y - destPos.y) < .1f && Mathf.Abs(localPos.z) < .1f)
            {
                cameraOffsetResetOver = true;
            }
        }
    }
    /// <summary>
    /// Clears both completion flags and restores the zoom limits before telling playerControl that
    /// the flip has ended. Without this, the next downward flip would skip its camera reset.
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
    /// Each zoom axis owns one slot of cameraZoomVelocity: y for up, x for right and z for forward.
    /// The slots must not be shared between axes.
    /// </summary>
    private void setZoomCameraUp(float zoomDest, float needTime)
    {
        zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
    }

    public void setZoomCameraRight(float targetZoomRight, float needTime)
    {
        // The target is limited to zoomCameraCombine's right-zoom range before easing.
        targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);
        zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
    }

    public void setZoomCameraForward(float targetZoomForward, float needTime)
    {
        zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
    }

}
