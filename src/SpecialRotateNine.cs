/*
 * Drives three scripted maneuvers for the player craft, each advanced by one Time.deltaTime step
 * per call of its public override: a sideways barrel roll with a lateral slide, a 180 degree pitch
 * followed by an automatic turn toward a stored orientation, and a 70 degree pitch that pulls the
 * camera behind before resetting it. initTransfomrAndScript must have filled the transform and
 * controller references, and specialInit must then run to prepare the setup matching
 * playerControl's isHorizonMove and isLeftMove flags. Progress is kept in the inherited
 * specialRotated vector plus phase flags and Time.time stamps. Each maneuver moves the player with
 * Translate, eases the model, camera offset and zoom with SmoothDamp, and ends by clearing its own
 * state and calling playerControl.setSpecialReset.
 */
using UnityEngine;

[System.Serializable]
public class SpecialRotateNine : SpecialRotate
{
    public UnityEngine.Transform thisTransform;
    UnityEngine.Transform playerTempTF;
    UnityEngine.Transform modelTF;
    UnityEngine.Transform cameraOffsetTF;
    UnityEngine.Transform cameraOffsetTempTF;
    PlayerControl5 playerControl;
    FlyControl flyControl;
    ZoomCameraCombine zoomCameraCombine;
    /// <summary>
    /// x is the total pitch in degrees of the upward maneuver; half of z, 360, is the roll the
    /// horizontal maneuver completes.
    /// </summary>
    public UnityEngine.Vector3 specialMoveScale = new UnityEngine.Vector3(180, 0, 720);
    /// <summary>
    /// Per-axis SmoothDamp velocity for specialRotated: x serves both vertical maneuvers and z the
    /// horizontal roll; every reset zeroes it so the next maneuver starts from rest.
    /// </summary>
    UnityEngine.Vector3 specialRotateVelocity = UnityEngine.Vector3.zero;
    /// <summary>
    /// srcVelocity eases the model's first horizontal path and also the camera offset position in
    /// the upward maneuver; srcVelocity2 belongs to the second horizontal path and is handed to
    /// flyControl when that path ends.
    /// </summary>
    UnityEngine.Vector3 srcVelocity;
    UnityEngine.Vector3 srcVelocity2;
    /// <summary>
    /// Angular SmoothDamp velocity shared by the camera offset rotation easing of both vertical
    /// maneuvers; zeroed whenever a reset converges.
    /// </summary>
    UnityEngine.Vector3 srcAngleVelocity = UnityEngine.Vector3.zero;
    float playerTempSpeedVelocity;
    /// <summary>
    /// Orientation the upward maneuver turns the player back toward after its pitch; computed in
    /// specialInit.
    /// </summary>
    public UnityEngine.Vector3 balanceRotate = UnityEngine.Vector3.zero;

    /// <summary>
    /// Set once the scripted pitch reaches its limit (180 in the upward maneuver, 70 in the
    /// downward one); set to false only in specialInit.
    /// </summary>
    public bool isVerticleSpecialRotateAngleOver = false;
    /// <summary>
    /// Time.time stamps and durations of the windows after the pitch completes: 1 s of doubled
    /// speed in the upward maneuver, 0.5 s of reduced gravity and camera pull in the downward one.
    /// </summary>
    float verticalRotateStartTime;
    float verticalRotateStaticTime = 1f;
    float verticalSpeedStartTime;
    float verticalSpeedStaticTime = 0.5f;
    /// <summary>
    /// False while the upward maneuver is still turning the player toward balanceRotate.
    /// </summary>
    public bool isAutoAdjustOver = true;
    /// <summary>
    /// Turn rate in degrees per second passed to RotateTowards, eased toward a band chosen by
    /// updateAutoAdjustTime.
    /// </summary>
    float autoAdjustTime = 120f;
    float autoAdjustTimeVelocity = 0f;
    UnityEngine.Vector3 autoAdjustVelocity = UnityEngine.Vector3.zero;
    /// <summary>
    /// One SmoothDamp velocity per zoom axis: x for right, y for up, z for forward.
    /// </summary>
    UnityEngine.Vector3 cameraZoomVelocity = UnityEngine.Vector3.zero;
    UnityEngine.Quaternion cameraQuaWhenSeparate = UnityEngine.Quaternion.identity;


    /// <summary>
    /// Copies the transforms and controllers out of executeOrder; every other method dereferences
    /// these without checks.
    /// </summary>
    public override void initTransfomrAndScript(ExecuteOrder executeOrderPara)
    {
        executeOrder = executeOrderPara;

        thisTransform = executeOrder.thisTransform;
        playerTempTF = executeOrder.playerTempTF;
        modelTF = executeOrder.modelTF;
        cameraOffsetTF = executeOrder.cameraOffsetTF;
        cameraOffsetTempTF = executeOrder.cameraOffsetTemp;

        playerControl = executeOrder.playerControl;
        flyControl = playerControl.flyControl;
        zoomCameraCombine = executeOrder.zoomCameraCombine;
    }

    public override void specialInit()
    {
        // Exactly one setup runs: the horizontal roll, or for a vertical maneuver either the
        // isLeftMove case, which prepares balanceRotate and a temporary camera holder, or the
        // other case, which only detaches the camera.
        if (playerControl.isHorizonMove)
        {
            if (playerControl.isLeftMove)
            {
                // Initial lateral speed of 300 units per second, negative for a left roll;
                // doPlayerHorizonRotate eases it back to 0.
                playerControl.leftSpeed = -300;
            }
            else
            {
                playerControl.leftSpeed = 300;
            }

            srcVelocity = Vector3.zero;
            srcVelocity2 = Vector3.zero;

            // playerTempTF starts at the model's pose so the roll added to its euler angles begins
            // from the current attitude.
            playerTempTF.rotation = modelTF.rotation;
            playerTempTF.position = modelTF.position;

            MonoSingleton<DFMController>.inst.ExitDFM();
        }
        else if (playerControl.isLeftMove)
        {
            // The current rotation turned half a turn about its own x axis, with 180 added to
            // euler z: from euler (0,0,0), Euler(180,0,0) reads back as (0,180,180), and adding
            // 180 gives (0,180,360), the reversed heading, upright.
            balanceRotate = (thisTransform.rotation * Quaternion.Euler(180f, 0f, 0f)).eulerAngles + new Vector3(0f, 0f, 180f);
            isVerticleSpecialRotateAngleOver = false;
            autoAdjustTime = 120f;
            autoAdjustTimeVelocity = 0f;

            // Detaching lets setCameraOffsetEqualPlayer move the camera only by the player's
            // translation, not its pitch; lastPlayerPosition is the start point of that per-frame
            // delta.
            cameraOffsetTF.parent = null;
            lastPlayerPosition = thisTransform.position;

            playerTempTF.rotation = Quaternion.Euler(balanceRotate);

            // cameraOffsetTempTF goes under playerTempTF and takes the camera offset's current
            // world pose.
            cameraOffsetTempTF.parent = playerTempTF;
            cameraOffsetTempTF.position = cameraOffsetTF.position;
            cameraOffsetTempTF.rotation = cameraOffsetTF.rotation;
        }
        else
        {
            // The camera's local rotation is saved before it is detached.
            cameraQuaWhenSeparate = cameraOffsetTF.localRotation;
            isVerticleSpecialRotateAngleOver = false;
            cameraOffsetTF.parent = null;
            lastPlayerPosition = thisTransform.position;
        }


    }

    public override void setHorizenSpecialRotate()
    {
        // Player roll and slide are applied first, then the general camera follow reads the
        // result.
        doPlayerHorizon();
        doCameraHorizon();
    }

    void doPlayerHorizon()
    {
        doPlayerHorizonRotate();
        doPlayerHorizonPosition();

        //when player translate in horizon,it derectly translate in fighter translate algorithm
        // ,so set it to forward
        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0f, playerControl.playerSpeed * Time.deltaTime);
    }

    void doPlayerHorizonRotate()
    {
        // Gravity move runs every frame; the roll is scripted until specialRotated.z passes 360,
        // after which flyControl drives the model as usual.
        Vector3 acceleration = playerControl.currentAcceleration;
        flyControl.setGravityMove(acceleration, true);
        if (specialRotated.z <= specialMoveScale.z / 2)
        {

            flyControl.setFighterLocal(playerTempTF, acceleration);

            playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, 0.5f);
            // The target is 365, 5 past the 360 limit, because SmoothDamp only approaches its
            // target; aiming past it lets the value actually cross 360 and leave this branch.
            specialRotated.z = Mathf.SmoothDamp(specialRotated.z, specialMoveScale.z / 2 + 5, ref specialRotateVelocity.z, 0.68f);
            if (playerControl.isLeftMove)
            {
                // Roll is layered on playerTempTF's angles, subtracted for a left roll and added
                // for a right one.
                modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0f, 0f, specialRotated.z);
            }
            else
            {
                modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0f, 0f, specialRotated.z);
            }
        }
        else
        {
            flyControl.setFighterLocal(modelTF, acceleration);
        }
    }

    void doPlayerHorizonPosition()
    {
        // Up to 320 degrees of roll the model follows the curved offset with the camera raised to
        // zoom up -10; past that it eases back to modelDestPosTwo and the zoom returns to 0.
        if (specialRotated.z <= 320f)
        {
            setModelPositionOne();
            setZoomCameraUp(-10f, 0.5f);
        }
        else
        {
            setModelPositionTwo();
            setZoomCameraUp(0f, 0.5f);
        }
    }

    void doCameraHorizon()
    {
        flyControl.DoGeneralFollow();
    }

    /// <summary>
    /// speicalMoveScale.z/2
    /// </summary>
    void setModelPositionOne()
    {
        // Only x and z are eased, over 0.2 s; y keeps its current value.
        Vector3 newDest = getModelDestOffsetOne(specialRotated.z);
        Vector3 modelPos = modelTF.localPosition;
        float modelPosTime = 0.2f;
        modelPos.x = Mathf.SmoothDamp(modelPos.x, newDest.x, ref srcVelocity.x, modelPosTime);
        modelPos.z = Mathf.SmoothDamp(modelPos.z, newDest.z, ref srcVelocity.z, modelPosTime);
        modelTF.localPosition = modelPos;

    }

    UnityEngine.Vector3 getModelDestOffsetOne(float specialRotatedZ)
    {
        UnityEngine.Vector3 result = UnityEngine.Vector3.zero;
        // Sideways offset grows linearly with roll, reaching playerOffset.x at testAngle, and
        // forward offset follows a parabola through that point: with 60, 85 and 180, a roll of 90
        // gives x = 30 and z = 85/3600*900 = 21.25, and any roll from 180 on clamps to x = 60, z =
        // 85.
        result.x = playerOffset.x / testAngle * specialRotatedZ;

        if (playerControl.isLeftMove)
        {
            // Negated before the clamp so the clamp bounds both sides.
            result.x = -result.x;
        }
        result.x = Mathf.Clamp(result.x, -playerOffset.x, playerOffset.x);
        float ratio = playerOffset.z / Mathf.Pow(playerOffset.x, 2f);
        result.z = ratio * Mathf.Pow(result.x, 2f);
        result.z = Mathf.Clamp(result.z, -playerOffset.z, playerOffset.z);

        return result;
    }


    /// <summary>
    /// speicalMoveScale.z/2
    /// </summary>
    void setModelPositionTwo()
    {
        float modelPosTime = 0.4f;
        Vector3 modelPos = modelTF.localPosition;
        // z eases 1.5 times slower (0.6 s) than x and y.
        modelPos.x = Mathf.SmoothDamp(modelPos.x, modelDestPosTwo.x, ref srcVelocity2.x, modelPosTime);
        modelPos.y = Mathf.SmoothDamp(modelPos.y, modelDestPosTwo.y, ref srcVelocity2.y, modelPosTime);
        modelPos.z = Mathf.SmoothDamp(modelPos.z, modelDestPosTwo.z, ref srcVelocity2.z, modelPosTime * 1.5f);

        modelTF.localPosition = modelPos;

        // Completion checks only x and y within 2 units, so z may still be moving; srcVelocity2 is
        // handed over as flyControl's fighterLocalPositionVelocity before the reset.
        if (Mathf.Abs(modelPos.x - modelDestPosTwo.x) < 2f && Mathf.Abs(modelPos.y - modelDestPosTwo.y) < 2f)
        {
            flyControl.fighterLocalPositionVelocity = srcVelocity2;
            setHozirontalReset();
        }
    }


    UnityEngine.Vector3 getModelDestOffsetTwo(float specialRotatedZ)
    {
        UnityEngine.Vector3 result = UnityEngine.Vector3.zero;
        // Sideways offset falls linearly from 60 at a roll of 240 to 0 at 360; forward offset is
        // sqrt(x/ratio)+20 with ratio = 60/65^2, so roll 300 gives x = 30 and z ≈ 65.96, roll 240
        // gives x = 60 and z = 85. The sign is applied after the sqrt, since a negative x would
        // give NaN.
        result.x = playerOffset.x / 120 * (360 - specialRotatedZ);
        result.x = Mathf.Clamp(result.x, 0f, playerOffset.x);
        float ratio = playerOffset.x / Mathf.Pow((playerOffset.z - 20), 2f);
        result.z = Mathf.Sqrt(result.x / ratio) + 20;
        result.z = Mathf.Clamp(result.z, 0, playerOffset.z);
        if (playerControl.isLeftMove)
        {
            result.x = -result.x;
        }

        return result;
    }

    /// <summary>
    /// Ends the horizontal maneuver: playerTempTF goes back to a zero local pose, roll progress and
    /// velocities are zeroed, then playerControl leaves the special state.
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
        playerTempTF.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        playerTempTF.localRotation = Quaternion.Euler(UnityEngine.Vector3.zero);
    }

    void setPlayerHorizonReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
        isAutoAdjustOver = true;
        playerTempSpeedVelocity = 0f;
    }

    #region vertical reset

    /// <summary>
    /// Ends the upward maneuver: velocities are zeroed, both zoom floors go back to -40 and
    /// specialRotated is cleared so the next maneuver starts from no rotation.
    /// </summary>
    void setVerticleReset()
    {
        setCameraVerticleReset();
        setPlayerVerticleReset();
        playerControl.setSpecialReset();
    }

    void setCameraVerticleReset()
    {
        srcAngleVelocity = Vector3.zero;
        srcVelocity = Vector3.zero;
        cameraZoomVelocity = Vector3.zero;

        zoomCameraCombine.zoomForwardMin = -40;
        zoomCameraCombine.zoomUpMin = -40;
    }

    void setPlayerVerticleReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
        isAutoAdjustOver = true;
    }

    #endregion



    public override void setVerticalRotateBySpecialUpward()
    {
        // Player first, then camera, since the camera steps read the flags the player step updates
        // in the same frame.
        doPlayerVerticleUp();
        doCameraVerticleUp();
    }

    void doPlayerVerticleUp()
    {
        flyControl.setFighterPosition(modelTF, 0.50f);
        if (specialRotated.x <= specialMoveScale.x)//control x to -180
        {
            // Target 270 is 90 past the 180 limit so the eased value crosses it; only the step up
            // to 180 is applied, e.g. from 179.9 with an eased 182 this frame rotates 0.1, so the
            // total pitch is exactly 180.
            float test3 = Mathf.SmoothDamp(specialRotated.x, specialMoveScale.x + 90, ref specialRotateVelocity.x, 0.6f);
            float offsetToAngle = 0f;
            if (test3 >= specialMoveScale.x)//if result bigger than -180 ,1means 180 currenrt; specialRotated.x is -179.9,so the target is leave 0.1
            {
                offsetToAngle = specialMoveScale.x - specialRotated.x;
            }
            else
            {
                offsetToAngle = test3 - specialRotated.x; //offset for rotate,so the target much minus the last frame
            }
            specialRotated.x = test3;
            // Rotate applies only this frame's increment, negated, about the local x axis.
            thisTransform.Rotate(-offsetToAngle, 0, 0);

            // Runs once: starts the 1 s window and the turn back toward balanceRotate.
            if (specialRotated.x > specialMoveScale.x)
            {
                isAutoAdjustOver = false;
                isVerticleSpecialRotateAngleOver = true;
                verticalRotateStartTime = Time.time;
            }
        }
        else
        {
            if (isVerticalRotateStaticTime())
            {
                updateAutoAdjustTime();
                // Inside the 1 s window the player flies at twice forwardForce and keeps turning,
                // but completion is not checked.
                playerControl.playerSpeed = playerControl.forwardForce * 2;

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
                    // The turn ends when the player is within 0.5 degrees of balanceRotate and the
                    // model roll within 0.5 degrees of 0; both are then snapped exactly.
                    float deltaAngle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
                    autoAdjustModel(modelTF, 0.3f);
                    autoAdjustPlayer2(autoAdjustTime);

                    if (Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0)) < 0.5
                        && deltaAngle < 0.5
                        )
                    {
                        isAutoAdjustOver = true;
                        modelTF.localRotation = Quaternion.identity;
                        thisTransform.rotation = Quaternion.Euler(balanceRotate);
                    }

                }
                else
                {
                    // Normal flight handling resumes only after setVerticalRotateUpward has
                    // reparented the camera offset under the player.
                    if (cameraOffsetTF.parent == thisTransform)
                    {
                        Vector3 acceleration = playerControl.currentAcceleration;
                        flyControl.setGravityMove(acceleration, true);
                        flyControl.setFighterLocal(modelTF, acceleration);
                    }
                }
            }
        }

        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0f, playerControl.playerSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Eases the given model's local roll to 0 over needTime, keeping x and y; the velocity lives
    /// in autoAdjustVelocity.z so it persists across frames.
    /// </summary>
    void autoAdjustModel(UnityEngine.Transform modelTF, float needTime)
    {
        Vector3 modelRotate = modelTF.localEulerAngles;
        modelRotate.z = Mathf.SmoothDampAngle(modelRotate.z, 0, ref autoAdjustVelocity.z, needTime);
        modelTF.localRotation = Quaternion.Euler(modelRotate);

    }

    /// <summary>
    /// True for 1 s after the stamp set when the 180 degree pitch finished.
    /// </summary>
    public bool isVerticalRotateStaticTime()
    {
        if (verticalRotateStartTime + verticalRotateStaticTime > Time.time)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void updateAutoAdjustTime()
    {
        // Turn rate by distance from balanceRotate: below 30 and from 60 to below 120 degrees give
        // 120 deg/s, 30 to below 60 gives 100, 120 and over gives 150; the rate eases over 0.2 s
        // so band changes don't jump.
        float deltaAngle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
        float desAdjustTime = 80f;
        if (deltaAngle < 30)
        {
            desAdjustTime = 120f;
        }
        else if (deltaAngle < 60)
        {
            desAdjustTime = 100f;
        }
        else if (deltaAngle < 120)
        {
            desAdjustTime = 120f;
        }
        else
        {
            desAdjustTime = 150f;
        }

        autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, desAdjustTime, ref autoAdjustTimeVelocity, 0.2f);
    }

    void autoAdjustPlayer2(float needTime)
    {
        Quaternion currentPlayerRotation = thisTransform.rotation;
        Quaternion axisRotation = Quaternion.Euler(balanceRotate);
        // needTime is a rate: RotateTowards moves at most deltaTime*needTime degrees, e.g. 150 at
        // 0.02 s per frame turns 3 degrees, and does not overshoot balanceRotate.
        thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, axisRotation, Time.deltaTime * needTime);

    }

    void doCameraVerticleUp()
    {
        setVerticalRotateUpward();
        setVerticalPositionUpward();
    }

    void setVerticalRotateUpward()
    {
        // The camera rotation is left alone until the pitch has reached 180.
        if (isVerticleSpecialRotateAngleOver == false)
        {
            return;
        }

        // playerTempTF holds balanceRotate so a camera offset parented to it eases toward the
        // final orientation while the player is still turning.
        playerTempTF.rotation = Quaternion.Euler(balanceRotate);

        if (!isAutoAdjustOver)
        {
            if (cameraOffsetTF.parent == null)
            {
                cameraOffsetTF.parent = playerTempTF;
            }
            setVerticleCameraOffsetRotationOne();
            return;
        }
        else
        {
            // The parent check makes this run once: the camera returns under the player,
            // flyControl's camera follow, offset and gravity parameters reset using the camera's
            // current pitch, and setVerticleReset ends the maneuver.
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

    void setVerticleCameraOffsetRotationOne()
    {
        float time = 0.4f;
        Vector3 cameraOffseEuler = cameraOffsetTF.localEulerAngles;
        Vector3 dest = Vector3.zero;

        // With yaw already within 5 degrees of 0 the easing time drops to 0.1 s.
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffseEuler.y, dest.y)) < 5f)
        {
            time = 0.1f;
        }

        cameraOffseEuler.x = Mathf.SmoothDampAngle(cameraOffseEuler.x, dest.x, ref srcAngleVelocity.x, time);
        cameraOffseEuler.y = Mathf.SmoothDampAngle(cameraOffseEuler.y, dest.y, ref srcAngleVelocity.y, time);
        cameraOffseEuler.z = Mathf.SmoothDampAngle(cameraOffseEuler.z, dest.z, ref srcAngleVelocity.z, time);
        cameraOffsetTF.localEulerAngles = cameraOffseEuler;
    }

    void setVerticalPositionUpward()
    {
        // While pitching the camera copies the player's translation and pulls back to zoom forward
        // -50; during the turn it eases to local (0,1,0) under playerTempTF. lastPlayerPosition is
        // updated every frame so each delta spans one frame.
        if (isVerticleSpecialRotateAngleOver == false)
        {
            setCameraOffsetEqualPlayer();
            setZoomCameraForward(-50f, 0.6f);
            setZoomCameraRight(0f, 1f);
        }
        else if (!isAutoAdjustOver)
        {
            setVerticleCameraOffsetPositionOne();
            setZoomCameraForward(-50f, 0.6f);
            setZoomCameraRight(0f, 0.2f);
        }
        lastPlayerPosition = thisTransform.position;
    }

    void setCameraOffsetEqualPlayer()
    {
        // Shifts the detached camera by exactly the player's movement since last frame, keeping
        // their separation while ignoring the player's rotation.
        playerMoveVector = thisTransform.position - lastPlayerPosition;
        cameraOffsetTF.position += playerMoveVector;
    }

    void setVerticleCameraOffsetPositionOne()
    {
        float time = 0.3f;
        Vector3 cameraPosition = cameraOffsetTF.localPosition;
        Vector3 dest = new Vector3(0f, 1f, 0f);

        cameraPosition.x = Mathf.SmoothDamp(cameraPosition.x, dest.x, ref srcVelocity.x, time);
        cameraPosition.y = Mathf.SmoothDamp(cameraPosition.y, dest.y, ref srcVelocity.y, time);
        cameraPosition.z = Mathf.SmoothDamp(cameraPosition.z, dest.z, ref srcVelocity.z, time);
        cameraOffsetTF.localPosition = cameraPosition;

    }

    public override void setVerticalRotateBySpecialDownward()
    {

        doPlayerVerticleDown();
        doCameraVerticlDown();
    }

    void doPlayerVerticleDown()
    {
        // accelerationNeedTime.z is 1.5 during the pitch and becomes 0.64 once the 0.5 s window
        // ends.
        flyControl.accelerationNeedTime.z = 1.5f;
        Vector3 acceleration = playerControl.currentAcceleration;
        flyControl.setFighterLocal(modelTF, acceleration);

        float earlyAngle = 70f;
        // Same pattern as the upward pitch with a limit of 70 and a target of 90, so only the step
        // up to 70 is applied; gravity meanwhile uses a third of the vertical acceleration with
        // its flag false.
        if (specialRotated.x <= earlyAngle)
        {
            flyControl.setGravityMove(new Vector3(0f, acceleration.y / 3, 0f), false);
            float test3 = Mathf.SmoothDamp(specialRotated.x, 90, ref specialRotateVelocity.x, 0.5f);
            float offsetToAngle = 0f;
            if (test3 >= earlyAngle)
            {
                offsetToAngle = earlyAngle - specialRotated.x;
            }
            else
            {
                offsetToAngle = test3 - specialRotated.x; //offset for rotate,so the target much minus the last frame
            }

            specialRotated.x = test3;
            thisTransform.Rotate(-offsetToAngle, 0, 0);

            // Runs once, starting the 0.5 s window.
            if (specialRotated.x > earlyAngle)
            {
                verticalSpeedStartTime = Time.time;
                isVerticleSpecialRotateAngleOver = true;
            }
        }
        else
        {
            if (isVerticalSpeedStaticTime())
            {
                flyControl.setGravityMove(new Vector3(0f, acceleration.y / 3, 0f), false);
            }
            else
            {
                flyControl.accelerationNeedTime.z = 0.64f;
                flyControl.setGravityMove(acceleration, true);
            }
        }

        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime);

    }

    /// <summary>
    /// True for 0.5 s after the 70 degree pitch completes.
    /// </summary>
    public bool isVerticalSpeedStaticTime()
    {
        if (verticalSpeedStartTime + verticalSpeedStaticTime > Time.time)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void doCameraVerticlDown()
    {

        setVerticalPullRotationUpward();
        setVerticalPullPositionUpward();
    }

    void setVerticalPullRotationUpward()
    {
        // While pitching and during the 0.5 s window the camera offset turns by
        // flyControl.worldDirectionY in world space each frame; afterwards it eases back until
        // both reset flags are set.
        if (!isVerticleSpecialRotateAngleOver)
        {
            cameraOffsetTF.Rotate(flyControl.worldDirectionY, Space.World);
        }
        else
        {
            if (isVerticalSpeedStaticTime())
            {
                cameraOffsetTF.Rotate(flyControl.worldDirectionY, Space.World);
            }
            else
            {
                if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
                {
                    setPullCameraOffsetRotateReset();
                }
            }
        }
    }

    /// <summary>
    /// Eases the model's local pitch to 0 (0.2 s once within 5 degrees), forces yaw to 0, and sets
    /// the camera rotate reset flag when within 0.5 degrees.
    /// </summary>
    void setPullModelRotateReset()
    {
        float time = 0.5f;
        Vector3 modelEuler = modelTF.localEulerAngles;
        Vector3 dest = Vector3.zero;

        if (Mathf.Abs(Mathf.DeltaAngle(modelEuler.x, dest.x)) < 5f)
        {
            time = 0.2f;
        }

        modelEuler.x = Mathf.SmoothDampAngle(modelEuler.x, dest.x, ref srcAngleVelocity.x, time);
        modelTF.localEulerAngles = new Vector3(modelEuler.x, 0, modelEuler.z);

        if (Mathf.Abs(Mathf.DeltaAngle(modelEuler.x, dest.x)) < 0.5f)
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
        }
    }

    void setPullCameraOffsetRotateReset()
    {
        float time = 0.4f;
        Vector3 cameraOffsetEulerAngles = cameraOffsetTF.localEulerAngles;
        Vector3 dest = Vector3.zero;
        // Target pitch follows sideways acceleration while yaw and roll go to 0; the flag and
        // srcAngleVelocity change only after all three are within 0.5 degrees.
        dest.x = getDestCameraOffsetDestEulerX();

        cameraOffsetEulerAngles.x = Mathf.SmoothDampAngle(cameraOffsetEulerAngles.x, dest.x, ref srcAngleVelocity.x, time);
        cameraOffsetEulerAngles.y = Mathf.SmoothDampAngle(cameraOffsetEulerAngles.y, dest.y, ref srcAngleVelocity.y, time);
        cameraOffsetEulerAngles.z = Mathf.SmoothDampAngle(cameraOffsetEulerAngles.z, dest.z, ref srcAngleVelocity.z, time);
        cameraOffsetTF.localEulerAngles = cameraOffsetEulerAngles;

        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetEulerAngles.x, dest.x)) < 0.5f
                    && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetEulerAngles.y, dest.y)) < 0.5f
                    && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetEulerAngles.z, dest.z)) < 0.5f
            )
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
        }
    }
    /// <summary>
    /// 根据飞机的运动状态，最终要将相机关联的限制结束：
    /// 1、飞机在空中移动时应该限制角度变化
    /// 2、当飞机是偏心运动时，必须将相机的偏移恢复正常
    /// 
    /// </summary>
    float localXPara = 35f;
    /// <summary>
    /// Sideways acceleration is clamped to ±0.25 and scaled by localXPara, so the target pitch lies
    /// within ±8.75 degrees; an acceleration x of 0.1 gives -3.5.
    /// </summary>
    public float getDestCameraOffsetDestEulerX()
    {
        Vector3 acceleration = playerControl.currentAcceleration;
        acceleration.x = Mathf.Clamp(acceleration.x, -0.25f, 0.25f);

        float dest = -acceleration.x * localXPara;
        return dest;
    }

    void setVerticalPullPositionUpward()
    {
        // zoomCameraTime.y stays 1 during the maneuver and becomes 0.26 just before the final
        // reset.
        flyControl.zoomCameraTime.y = 1f;
        flyControl.setCameraOffset();

        // While pitching and in the 0.5 s window the camera drops to zoom up -20 and trails the
        // player; afterwards it resets position and rotation, and only once both flags are set
        // does the maneuver end.
        if (!isVerticleSpecialRotateAngleOver)
        {
            setZoomCameraUp(-20f, 1f);
            setVerticlePullCameraRelativePosition();
            lastPlayerPosition = thisTransform.position;
        }
        else
        {
            if (isVerticalSpeedStaticTime())
            {
                setZoomCameraUp(-20f, 1f);
                setVerticlePullCameraRelativePosition();
                lastPlayerPosition = thisTransform.position;
            }
            else
            {
                if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
                {
                    setCameraOffsetReset(0.4f);
                    setZoomCameraUp(0f, 0.4f);
                    setZoomCameraForward(0f, 0.5f);
                }
                else
                {
                    flyControl.zoomCameraTime.y = 0.26f;
                    setVerticlePullReset();
                }
            }
        }


    }

    void setVerticlePullCameraRelativePosition()
    {
        Vector3 playerMove = (thisTransform.position - lastPlayerPosition);
        // Moves the camera by the player's frame movement minus 10 units per second along the
        // player's forward, so it gradually falls behind.
        cameraOffsetTF.position += playerMove - thisTransform.forward.normalized * Time.deltaTime * 10;
    }

    /// <summary>
    /// Completion flags for the rotation and position parts of the downward camera reset;
    /// setCameraVerticleDownReset clears both.
    /// </summary>
    bool isSetVerticalPullCameraRotateResetOver = false;
    bool cameraOffsetResetOver = false;
    UnityEngine.Vector3 cameraOffsetResetVelocity = UnityEngine.Vector3.zero;
    void setCameraOffsetReset(float needTime)
    {

        // The first call only reattaches the camera under the player (Unity's parent setter keeps
        // the world pose), applies one more trailing step and clears velocities; easing starts
        // next frame.
        if (cameraOffsetTF.parent == null)
        {
            cameraOffsetTF.parent = thisTransform;
            setVerticlePullCameraRelativePosition();
            srcAngleVelocity = Vector3.zero;
            cameraOffsetResetVelocity = Vector3.zero;
            return;
        }

        Vector3 dest = new Vector3(0f, 1, 0f);
        Vector3 cameraOffsetPos = cameraOffsetTF.localPosition;
        // Once x and z are within 1 unit the time drops to 0.1 s; the reset counts as done when
        // each axis is within 0.1 of (0,1,0).
        if (Mathf.Abs(cameraOffsetPos.x) < 1f && Mathf.Abs(cameraOffsetPos.z) < 1f)
        {
            needTime = 0.1f;
        }
        cameraOffsetPos.x = Mathf.SmoothDampAngle(cameraOffsetPos.x, dest.x, ref cameraOffsetResetVelocity.x, needTime);
        cameraOffsetPos.y = Mathf.SmoothDampAngle(cameraOffsetPos.y, dest.y, ref cameraOffsetResetVelocity.y, needTime);
        cameraOffsetPos.z = Mathf.SmoothDampAngle(cameraOffsetPos.z, dest.z, ref cameraOffsetResetVelocity.z, needTime);
        cameraOffsetTF.localPosition = cameraOffsetPos;

        if (Mathf.Abs(cameraOffsetPos.x) < 0.1f && Mathf.Abs(cameraOffsetPos.y - dest.y) < 0.1f && Mathf.Abs(cameraOffsetPos.z) < 0.1f)
        {
            cameraOffsetResetOver = true;
        }
    }

    /// <summary>
    /// Ends the downward maneuver; isVerticleSpecialRotateAngleOver stays set here and is cleared
    /// by specialInit's vertical branches.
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
        flyControl.setCameraFollowParaReset(cameraOffsetTF.localEulerAngles);
        zoomCameraCombine.zoomForwardMin = -40;
        zoomCameraCombine.zoomUpMin = -40;
    }

    void setPlayerVerticleDownReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;
    }



    /// <summary>
    /// Each zoom helper eases one zoomCameraCombine value with its own velocity slot.
    /// </summary>
    void setZoomCameraUp(float zoomDest, float needTime)
    {
        zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
    }

    /// <summary>
    /// Only the right zoom target is clamped, to zoomRightMin..zoomRightMax.
    /// </summary>
    public void setZoomCameraRight(float targetZoomRight, float needTime)
    {
        targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);

        zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
    }

    public void setZoomCameraForward(float targetZoomForward, float needTime)
    {
        zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
    }

    /// <summary>
    /// Largest sideways (x) and forward (z) model offset on the horizontal roll's curved path.
    /// </summary>
    public UnityEngine.Vector3 playerOffset = new Vector3(60f, 0f, 85f);
    /// <summary>
    /// Roll in degrees at which the sideways offset reaches playerOffset.x.
    /// </summary>
    public float testAngle = 180f;
    /// <summary>
    /// Local position the model eases back to after 320 degrees of roll.
    /// </summary>
    public Vector3 modelDestPosTwo = new Vector3(0f, 0f, 10f);
    Vector3 playerMoveVector = UnityEngine.Vector3.zero;
    //point when seprate
    Vector3 lastPlayerPosition = Vector3.zero;
    Vector3 cameraOffsetlocalEuler = Vector3.zero;//setting by test need to paint in gizmos


}
