/*
 * Drives three special manoeuvres of the player aircraft every frame: a sideways roll, an upward
 * half loop and a downward dive. initTransfomrAndScript must run first to take the shared
 * transforms and scripts from ExecuteOrder, and specialInit must run at the start of each
 * manoeuvre to pick the branch and seed its state. Each per-frame entry point has a player half,
 * which rotates and translates thisTransform and modelTF and tracks progress in the inherited
 * specialRotated, and a camera half, which reparents and eases cameraOffsetTF and drives
 * zoomCameraCombine. The SmoothDamp velocity fields carry over between frames. When a manoeuvre
 * finishes, its reset path clears its fields and calls playerControl.setSpecialReset.
 */
using UnityEngine;

/// <summary>
/// 第2代 特殊旋转。
/// </summary>
public class SpecialRotateSecond : SpecialRotate
{
    /// <summary>
    /// 飞机容器的transform组件。
    /// </summary>
    public Transform thisTransform;

    /// <summary>
    /// 飞机摄像机临时transform
    /// </summary>
    private Transform playerTempTF;

    /// <summary>
    /// 飞机模型transform组件。
    /// </summary>
    private Transform modelTF;

    /// <summary>
    /// 飞机摄像机跟随物体transform
    /// </summary>
    private Transform cameraOffsetTF;

    /// <summary>
    /// 飞机控制脚本。
    /// </summary>
    private PlayerControl5 playerControl;

    /// <summary>
    /// 飞机运动控制脚本。
    /// </summary>
    private FlyControl flyControl;

    /// <summary>
    /// 大摄像机拉近脚本。
    /// </summary>
    private ZoomCameraCombine zoomCameraCombine;

    /// <summary>
    /// 飞机做特殊旋转时的角度。
    /// </summary>
    public Vector3 specialMoveScale = new Vector3(180f, 0f, 720f);

    /// <summary>
    /// 用作SmoothDamp方法的减幅速度
    /// </summary>
    private Vector3 specialRotateVelocity = Vector3.zero;

    /// <summary>
    /// 用作SmoothDamp方法的减幅速度
    /// </summary>
    private Vector3 srcVelocity;

    /// <summary>
    /// 飞机特殊旋转是否第一次运动。
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// 飞机特殊旋转是否已经结束。
    /// </summary>
    public bool isSpecialRotateAngleRun;

    /// <summary>
    /// 用于SmoothDamp方法，对玩家飞机左右速度的减幅。
    /// </summary>
    private float playerTempSpeedVelocity;

    /// <summary>
    /// isAutoAdjustOver表示飞机是否回去到正常范围之内。
    /// </summary>
    public bool isAutoAdjustOver = true;

    /// <summary>
    /// isVerticleSpecialRotateAngleOver表示是否飞机到达指定角度，开始做相关垂直镜头运镜。
    /// </summary>
    public bool isVerticleSpecialRotateAngleOver;

    /// <summary>
    /// 飞机做特殊往上飞行操作的垂直旋转，到达指定角度时的时间。
    /// </summary>
    private float verticalRotateStartTime;

    /// <summary>
    /// 飞机做特殊往上飞行操作的垂直旋转，到达指定角度之后，加速飞行的持续时间
    /// </summary>
    private float verticalRotateStaticTime = 1;

    /// <summary>
    /// 用作SmoothDampAngle方法的减幅速度，调整摄像机跟随物体的角度
    /// </summary>
    private Vector3 srcAngleVelocity = Vector3.zero;

    /// <summary>
    /// 飞机垂直向下旋转，到达指定角度时的时间。
    /// </summary>
    private float verticalSpeedStartTime;

    /// <summary>
    /// 飞机垂直向下旋转，到达指定角度之后，拉高摄像机的持续时间。
    /// </summary>
    private float verticalSpeedStaticTime = 0.5f;

    /// <summary>
    /// 水平特殊旋转之后，飞机模型平滑逼近的目标本地位置。
    /// </summary>
    private Vector3 cameraOffsetPositionOneDestPos = new Vector3(0, 0, 20);

    /// <summary>
    /// 飞机在垂直方向拉高过程中，保持玩家移动向量与摄像机跟随物体相同
    /// </summary>
    private Vector3 playerMoveVector = Vector3.zero;

    /// <summary>
    /// 飞机跟随物体、垂直拉高过程中，飞机上一步的的世界坐标
    /// </summary>
    private Vector3 lastPlayerPosition = Vector3.zero;

    /// <summary>
    /// 垂直方向拉高，摄像机跟随物体复位过程中的本地欧拉角。
    /// </summary>
    private Vector3 cameraOffsetlocalEuler = Vector3.zero;

    /// <summary>
    /// 垂直方向拉高，摄像机跟随物体的角度是否已经复位
    /// </summary>
    private bool isSetVerticalPullCameraRotateResetOver;

    /// <summary>
    /// 用作SmoothDampAngle方法的减幅速度，作为摄像机跟随物体位置复位的参数。
    /// </summary>
    private Vector3 cameraOffsetResetVelocity = Vector3.zero;

    /// <summary>
    /// 垂直方向拉高，摄像机跟随物体的位置是否已经复位
    /// </summary>
    private bool cameraOffsetResetOver = false;

    /// <summary>
    /// 飞机自动调整角度的速度
    /// </summary>
    private float autoAdjustTime = 120;

    /// <summary>
    /// 用作autoAdjustTime的减幅速度
    /// </summary>
    private float autoAdjustTimeVelocity = 0;

    /// <summary>
    /// 飞机动作结束之后，自动调整的目标角度。
    /// </summary>
    public Vector3 balanceRotate = Vector3.zero;

    /// <summary>
    /// 用作SmoothDampAngle方法的减幅速度。作为飞机零碎动作后，由于角度可能未归零，设置的补偿调整速度参数
    /// </summary>
    private Vector3 autoAdjustVelocity = Vector3.zero;

    /// <summary>
    /// 用作SmoothDampAngle方法的减幅速度
    /// </summary>
    private Vector3 cameraZoomVelocity = Vector3.zero;

    /// <summary>
    /// SmoothDampAngle方法作为修正倾斜度时候使用的减幅速度
    /// </summary>
    private Vector3 modelRotateVelocity = Vector3.zero;

    /// <summary>
    /// isCameraOffsetPositionOneOver表示摄像机操作物体位移是否已经设置完毕
    /// </summary>
    public bool isCameraOffsetPositionOneOver = true;

    /// <summary>
    /// isModelRotateOver表示飞机倾斜度是否已经修正，并到达指定值
    /// </summary>
    public bool isModelRotateOver = true;

    /// <summary>
    /// 飞机模型的与摄像机跟随物体的偏移量
    /// </summary>
    private Vector3 playerOffset = new Vector3(45, 0, 40);

    /// <summary>
    /// 根据ExecuteOrder填充相关的引用
    /// </summary>
    /// <param name="executeOrderPara">执行顺序类</param>
    public override void initTransfomrAndScript(ExecuteOrder executeOrderPara)
    {
        // flyControl is read from playerControl, so executeOrder must already hold a non-null
        // playerControl when this runs.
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
    /// 每次重新进入飞机的特殊运动之后，初始化相关参数。
    /// </summary>
    public override void specialInit()
    {
        // Three branches: the horizontal roll; the non-horizontal isLeftMove case, which seeds
        // balanceRotate and autoAdjustTime (only the upward path reads them); and the remaining
        // vertical case, which only detaches the camera object.
        if(playerControl.isHorizonMove)
        {
            isModelRotateOver = false;

            if(playerControl.isLeftMove)
            {
                // The start of the sideways speed. doPlayerHorizonRotate eases it to 0 with a 0.2
                // s smoothing time, and the sign follows isLeftMove because Translate uses it as
                // the local x step.
                playerControl.leftSpeed = -300;
            }
            else
            {
                playerControl.leftSpeed = 300;
            }

            // The roll then starts from the model's current world pose instead of from
            // playerTempTF's previous pose.
            setChangePlayerTempRotation();
        }
        else if(playerControl.isLeftMove)
        {
            // This is the attitude after the half loop: the current rotation is pitched 180 about
            // local x, then 180 is added to the z euler. For example, the identity rotation times
            // Euler(180,0,0) reads back as (0,180,180), so the target is (0,180,360): heading
            // reversed with wings level.
            balanceRotate = (thisTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0, 0, 180);
            
            isVerticleSpecialRotateAngleOver = false;
            autoAdjustTime = 120;
            autoAdjustTimeVelocity = 0;
            // Detaching stops cameraOffsetTF from inheriting the pitch. Each frame the camera code
            // then moves it by the aircraft's displacement, measured from lastPlayerPosition,
            // which is seeded here so the first step is one frame's worth.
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

    #region 飞机水平运动处理【第2代】

    /// <summary>
    /// 处理飞机的水平运动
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

        // Local-space move: x is the damped sideways speed and z is the forward speed, each scaled
        // by the frame time.
        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime);
    }

    private void doPlayerHorizonRotate()
    {
        // The current acceleration input goes to flyControl for the movement, and for steering
        // whichever transform setFighterLocal receives this frame.
        Vector3 aceNormal = playerControl.currentAcceleration;
        flyControl.setGravityMove(aceNormal, true);

        // Phase one lasts while the roll is at most 90. Its target is 110, not 90, because
        // SmoothDamp only approaches its target, so a 90 target would never be exceeded and the
        // phase would never end.
        if (specialRotated.z <= 90)
        {
            flyControl.setFighterLocal(playerTempTF, aceNormal);

            playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, 0.2f);
            specialRotated.z = Mathf.SmoothDamp(specialRotated.z, 110, ref specialRotateVelocity.z, 0.5f);

            if (playerControl.isLeftMove)
            {
                // The model is shown as playerTempTF's local euler offset by the roll. A left move
                // subtracts the roll and a right move adds it, so the aircraft banks toward its
                // move.
                modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0, 0, specialRotated.z);
            }
            else
            {
                modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0, 0, specialRotated.z);
            }
        }
        else
        {
            // Phase two: setModelRotate eases the model's roll back to playerTempTF's roll. Once
            // isModelRotateOver is set, flyControl steers modelTF directly.
            if (!isModelRotateOver)
            {
                flyControl.setFighterLocal(playerTempTF, aceNormal);
                setModelRotate(modelTF);
            }
            else
            {
                flyControl.setFighterLocal(modelTF, aceNormal);
            }
        }
    }

    private void doPlayerHorizonPosition()
    {
        // Uses the same 90-degree split as the rotation, so the model slides out to the side
        // during the roll and back in afterwards.
        if (specialRotated.z <= 90)
        {
            setPlayerHorizontalOffset();
        }
        else
        {
            setCameraOffsetPositionOne();
        }
    }

    /// <summary>
    /// 设置飞机的左右倾斜
    /// </summary>
    /// <param name="modelTF">飞机模型</param>
    public void setModelRotate(Transform modelTF)
    {
        Vector3 modelEuler = modelTF.localEulerAngles;
        Vector3 pltEuler = playerTempTF.localEulerAngles;

        // The smoothing time depends on the remaining roll gap: 10 degrees or more takes 0.3 s, 5
        // to 10 takes 0.1 s, under 5 takes 0.05 s. For example, model z 350 against target 2 gives
        // a DeltaAngle gap of 12, so 0.3 s is used.
        float needTime = 0.3f;

        float moveDesntnation = Mathf.Abs(Mathf.DeltaAngle(modelEuler.z, pltEuler.z));

        if (moveDesntnation < 5)
        {
            needTime = 0.05f;
        }
        else if (moveDesntnation < 10)
        {
            needTime = 0.1f;
        }

        modelEuler.z = Mathf.SmoothDampAngle(modelEuler.z, pltEuler.z, ref modelRotateVelocity.z, needTime);
        modelTF.localEulerAngles = modelEuler;

        // A 1-degree tolerance ends the correction. setCameraOffsetPositionOne also needs this
        // flag before it will reset the manoeuvre.
        if (Mathf.Abs(Mathf.DeltaAngle(modelEuler.z, pltEuler.z)) < 1)
        {
            isModelRotateOver = true;
        }
    }

    /// <summary>
    /// 摄像机常规跟随飞机
    /// </summary>
    private void doCameraHorizon()
    {
        flyControl.DoGeneralFollow();
    }

    /// <summary>
    /// 平滑移动飞机模型到左侧或右侧的偏移位置。
    /// </summary>
    private void setPlayerHorizontalOffset()
    {
        Vector3 modelPos = modelTF.localPosition;
        Vector3 currentpos = Vector3.zero;

        // The target local offset is (-45, y, 40) for a left move and (45, y, 40) for a right
        // move; y is left unchanged. srcVelocity is shared with setCameraOffsetPositionOne, so it
        // is zeroed when the roll starts and when it resets.
        if (playerControl.isLeftMove)
        {
            currentpos.x = -playerOffset.x;
        }
        else
        {
            currentpos.x = playerOffset.x;
        }

        currentpos.z = playerOffset.z;

        modelPos.x = Mathf.SmoothDamp(modelPos.x, currentpos.x, ref srcVelocity.x, 0.2f);
        modelPos.z = Mathf.SmoothDamp(modelPos.z, currentpos.z, ref srcVelocity.z, 0.2f);

        modelTF.localPosition = modelPos;
    }

    private void setCameraOffsetPositionOne()
    {
        // Eases the model back to local (0,0,20). Completion needs x and y within 1 unit of that
        // target and the roll correction finished; z is not tested. For example, x easing from 45
        // must drop below 1.
        float needTime = 0.38f;
        Vector3 currentPosition = modelTF.localPosition;

        currentPosition.x = Mathf.SmoothDamp(currentPosition.x, cameraOffsetPositionOneDestPos.x, ref srcVelocity.x, needTime);
        currentPosition.y = Mathf.SmoothDamp(currentPosition.y, cameraOffsetPositionOneDestPos.y, ref srcVelocity.y, needTime);
        currentPosition.z = Mathf.SmoothDamp(currentPosition.z, cameraOffsetPositionOneDestPos.z, ref srcVelocity.z, needTime);

        modelTF.localPosition = currentPosition;

        // Reaching this condition ends the horizontal manoeuvre from within the per-frame update.
        if (Mathf.Abs(currentPosition.x - cameraOffsetPositionOneDestPos.x) < 1 && Mathf.Abs(currentPosition.y - cameraOffsetPositionOneDestPos.y) < 1 && isModelRotateOver)
        {
            setHozirontalReset();
        }
    }

    /// <summary>
    /// 设置飞机左右运动之后，相关参数临界值的改变。
    /// 使飞机左右运动过程中，以前位置为基础改变而来。
    /// </summary>
    private void setChangePlayerTempRotation()
    {
        isCameraOffsetPositionOneOver = false;

        // Clears the velocity left over from a previous manoeuvre so the first SmoothDamp step
        // starts from rest.
        srcVelocity = Vector3.zero;
        playerTempTF.rotation = modelTF.rotation;
        playerTempTF.position = modelTF.position;
    }

    #endregion 飞机水平运动处理【第2代】

    #region 飞机重置【第2代】

    private void setHozirontalReset()
    {
        // The camera object is reset, then the roll state, then playerControl is told the special
        // movement is over.
        setCameraHorizonReset();
        setPlayerHorizonReset();

        playerControl.setSpecialReset();
    }

    /// <summary>
    /// 设置飞机进入第一步重置状态
    /// 将刚才临时替代摄像机跟随物体的临时物体位置归0，使之进入第二步
    /// </summary>
    private void setCameraHorizonReset()
    {
        srcVelocity = Vector3.zero;
        // playerTempTF served only as the roll reference, so it goes back to its parent's origin
        // and identity rotation.
        playerTempTF.localPosition = new Vector3(0, 0, 0);
        playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// 设置飞机进入第二步做重置状态
    /// 重置状态
    /// </summary>
    private void setPlayerHorizonReset()
    {
        // Clearing specialRotated makes the next manoeuvre's threshold tests start from zero.
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;

        isAutoAdjustOver = true;

        playerTempSpeedVelocity = 0;
    }

    /// <summary>
    /// 垂直向上运动结束后的重置
    /// </summary>
    private void setVerticleReset()
    {
        // Runs once, when the camera object has been reparented back to thisTransform after the
        // half loop.
        setCameraVerticleReset();
        setPlayerVerticleReset();

        playerControl.setSpecialReset();
    }

    private void setCameraVerticleReset()
    {
        srcAngleVelocity = Vector3.zero;
        srcVelocity = Vector3.zero;
        cameraZoomVelocity = Vector3.zero;
        // Puts the zoom minima back to -40, the same values the dive reset writes.
        zoomCameraCombine.zoomForwardMin = -40;
        zoomCameraCombine.zoomUpMin = -40;
    }

    private void setPlayerVerticleReset()
    {
        specialRotated = Vector3.zero;
        specialRotateVelocity = Vector3.zero;

        isAutoAdjustOver = true;
    }

    #endregion 飞机重置【第2代】

    #region 飞机垂直运动处理【第2代】

    /// <summary>
    /// 设置飞机垂直，往上飞行时候的旋转，到达指定角度之后，使其自动调整，调整完毕之后，
    /// 设置飞机进入自动加速运行状态
    /// 
    /// 设置摄像机垂直，往上飞行时候到达指定角度之后，
    /// 设置摄像机进入运镜状态，临时替侄飞机的旋转角度。到达飞机指定角度，并且相应角度调整完毕之后，复位。
    /// </summary>
    public override void setVerticalRotateBySpecialUpward()
    {
        doPlayerVerticleUp();

        doCameraVerticleUp();
    }

    /// <summary>
    /// 设置飞机向上垂直飞行时候的处理。
    /// </summary>
    private void doPlayerVerticleUp()
    {
        flyControl.setFighterPosition(modelTF, 0.5f);

        // Pitch phase. It targets specialMoveScale.x + 90 (270 by default) so the damped value
        // passes 180 in finite time. xMove is this frame's step, clamped so that the total
        // rotation ends exactly at specialMoveScale.x. For example, at 175 with moveDest 182,
        // xMove is 5.
        if (specialRotated.x <= specialMoveScale.x)
        {
            float moveDest = Mathf.SmoothDamp(specialRotated.x, specialMoveScale.x + 90, ref specialRotateVelocity.x, 0.6f);
            float xMove = 0;

            if (moveDest >= specialMoveScale.x)
            {
                xMove = specialMoveScale.x - specialRotated.x;
            }
            else
            {
                xMove = moveDest - specialRotated.x;
            }

            specialRotated.x = moveDest;

            // Negative x rotation lifts the nose in Unity's left-handed axes, so the accumulated
            // steps form an upward half loop.
            thisTransform.Rotate(-xMove, 0, 0);

            // Crossing the target starts the camera work, the automatic attitude adjustment and
            // the timer for the 1-second boost window.
            if (specialRotated.x > specialMoveScale.x)
            {
                isAutoAdjustOver = false;
                isVerticleSpecialRotateAngleOver = true;

                verticalRotateStartTime = Time.time;
            }
        }
        else
        {
            // For verticalRotateStaticTime seconds after the loop, the speed is doubled. After
            // that it returns to forwardForce. In both cases the body turns toward balanceRotate
            // at autoAdjustTime degrees per second, and the model's roll decays toward 0.
            if(isVerticalRotateStaticTime())
            {
                updateAutoAdjustTime();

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
                    float angleDiracRight = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));

                    autoAdjustModel(modelTF, 0.3f);
                    autoAdjustPlayer2(autoAdjustTime);

                    // The adjustment ends only after the boost window, once the model roll is
                    // within 0.5 degrees of 0 and the body is within 0.5 degrees of balanceRotate.
                    // Both are then snapped exactly so no residue remains.
                    if(Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0)) < 0.5 && angleDiracRight < 0.5)
                    {
                        isAutoAdjustOver = true;

                        modelTF.localRotation = Quaternion.identity;

                        thisTransform.rotation = Quaternion.Euler(balanceRotate);
                    }
                }
                else
                {
                    // Normal steering resumes only after setVerticalRotateUpward has reparented
                    // the camera object to thisTransform.
                    if (cameraOffsetTF.parent == thisTransform)
                    {
                        Vector3 aceNormal = playerControl.currentAcceleration;
                        flyControl.setGravityMove(aceNormal, true);
                        flyControl.setFighterLocal(modelTF, aceNormal);
                    }
                }
            }
        }

        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 自动调整飞机模型，在否正常旋转调整之后，剩下的误差要进行自动调整，使飞机回到标准视角
    /// </summary>
    /// <param name="modelTF">飞机模型的transform组件</param>
    /// <param name="needTime">所需时间</param>
    private void autoAdjustModel(Transform modelTF, float needTime)
    {
        Vector3 modelEuler = modelTF.localEulerAngles;
        // SmoothDampAngle follows the shortest wrapped path, so a roll of 350 moves up through 360
        // to 0 instead of back down 350 degrees.
        modelEuler.z = Mathf.SmoothDampAngle(modelEuler.z, 0, ref autoAdjustVelocity.z, needTime);
        modelTF.localRotation = Quaternion.Euler(modelEuler);
    }

    /// <summary>
    /// 用于飞机特殊垂直飞行时候，判断到达指定角度之后，是否仍在加速飞行的时间之内
    /// </summary>
    /// <returns>返回true表示，仍在加速飞行的时间之内。</returns>
    public bool isVerticalRotateStaticTime()
    {
        // True while Time.time is before the start time plus 1 second. Before any start time has
        // been set, the start time is 0, so this is false after the game's first second.
        if (verticalRotateStartTime + verticalRotateStaticTime > Time.time)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 给判断飞机状态的时候使用，目的是取得调整速度
    /// </summary>
    private void updateAutoAdjustTime()
    {
        // Maps the angular distance to balanceRotate to a turn rate in degrees per second: under
        // 30 gives 120, under 60 gives 100, under 120 gives 120, otherwise 150. autoAdjustTime is
        // eased toward that rate over 0.2 s. For example, 90 degrees away gives a target rate of
        // 120.
        float angleDirac = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));

        float angleVelocity = 80;

        if (angleDirac < 30)
        {
            angleVelocity = 120;
        }
        else if (angleDirac < 60)
        {
            angleVelocity = 100;
        }
        else if (angleDirac < 120)
        {
            angleVelocity = 120;
        }
        else
        {
            angleVelocity = 150;
        }

        autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, angleVelocity, ref autoAdjustTimeVelocity, 0.2f);
    }

    /// <summary>
    /// 自动调整飞机角度，使其平滑旋转到目标角度
    /// </summary>
    /// <param name="needTime">每秒旋转的角度</param>
    private void autoAdjustPlayer2(float needTime)
    {
        Quaternion currentQuta = thisTransform.rotation;
        Quaternion destQuta = Quaternion.Euler(balanceRotate);

        // The needTime parameter is a rate in degrees per second. At 120 and 60 fps, the step is
        // capped at 2 degrees per frame.
        thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, destQuta, Time.deltaTime * needTime);
    }

    private void doCameraVerticleUp()
    {
        setVerticalRotateUpward();
        setVerticalPositionUpward();
    }

    /// <summary>
    /// 摄像机旋转修改倾斜度
    /// </summary>
    private void setVerticalRotateUpward()
    {
        // The camera rotation is left alone until the half loop reaches its angle.
        if (!isVerticleSpecialRotateAngleOver)
        {
            return;
        }

        // playerTempTF is held at the final attitude each frame. The camera object, parented under
        // it and eased to local zero rotation, therefore shows the finished view before the
        // aircraft gets there.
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
            // The parent check makes this block run once per manoeuvre. It reparents the camera
            // object, clears playerTempTF, resets flyControl's camera parameters while keeping the
            // camera's current local pitch, and then resets the manoeuvre state.
            if (cameraOffsetTF.parent != thisTransform)
            {
                cameraOffsetTF.parent = thisTransform;

                playerTempTF.localEulerAngles = Vector3.zero;
                flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x, 0, 0));
                flyControl.setCameraOffsetParaReset();
                flyControl.setGravityMoveParaReset();

                setVerticleReset();
            }
        }
    }

    private void setVerticleCameraOffsetRotationOne()
    {
        float needTime = 0.4f;
        Vector3 currentRotation = cameraOffsetTF.localEulerAngles;
        Vector3 destRotation = Vector3.zero;

        // Only the y gap is tested. Within 5 degrees, the smoothing time drops from 0.4 s to 0.1
        // s.
        if (Mathf.Abs(Mathf.DeltaAngle(currentRotation.y, destRotation.y)) < 5)
        {
            needTime = 0.1f;
        }

        currentRotation.x = Mathf.SmoothDampAngle(currentRotation.x, destRotation.x, ref srcAngleVelocity.x, needTime);
        currentRotation.y = Mathf.SmoothDampAngle(currentRotation.y, destRotation.y, ref srcAngleVelocity.y, needTime);
        currentRotation.z = Mathf.SmoothDampAngle(currentRotation.z, destRotation.z, ref srcAngleVelocity.z, needTime);

        cameraOffsetTF.localEulerAngles = currentRotation;
    }

    /// <summary>
    /// 设置摄像机垂直拉高时候的位置信息
    /// </summary>
    private void setVerticalPositionUpward()
    {
        // Before the angle is reached, the detached camera object just follows the aircraft's
        // movement while the forward zoom eases to -50 and the right zoom eases to 0.
        if (!isVerticleSpecialRotateAngleOver)
        {
            setCameraOffsetEqualPlayer();

            setZoomCameraForward(-50, 0.6f);
            setZoomCameraRight(0, 1f);
        }
        else
        {
            if (!isAutoAdjustOver)
            {
                setVerticleCameraOffsetPositionOne();
                setZoomCameraForward(-50, 0.6f);
                setZoomCameraRight(0, 0.2f);
            }
        }

        // Stored every frame so the next frame's displacement covers exactly one frame.
        lastPlayerPosition = thisTransform.position;
    }

    /// <summary>
    /// 保持玩家移动向量与摄像机跟随物体相同
    /// </summary>
    private void setCameraOffsetEqualPlayer()
    {
        // Adds the same world displacement the aircraft made, which keeps the world offset while
        // ignoring the aircraft's rotation.
        playerMoveVector = thisTransform.position - lastPlayerPosition;
        cameraOffsetTF.position += playerMoveVector;
    }

    private void setVerticleCameraOffsetPositionOne()
    {
        float needTime = 0.3f;
        Vector3 currentPosition = cameraOffsetTF.localPosition;

        // The target is local (0,1,0) under playerTempTF, which the camera object is parented to
        // at this stage.
        Vector3 destPosition = new Vector3(0, 1, 0);

        currentPosition.x = Mathf.SmoothDamp(currentPosition.x, destPosition.x, ref srcVelocity.x, needTime);
        currentPosition.y = Mathf.SmoothDamp(currentPosition.y, destPosition.y, ref srcVelocity.y, needTime);
        currentPosition.z = Mathf.SmoothDamp(currentPosition.z, destPosition.z, ref srcVelocity.z, needTime);
        cameraOffsetTF.localPosition = currentPosition;
    }

    /// <summary>
    /// 设置飞机垂直飞行状态，往下飞行时候的动作，
    /// </summary>
    public override void setVerticalRotateBySpecialDownward()
    {
        doPlayerVerticleDown();

        doCameraVerticlDown();
    }

    private void doPlayerVerticleDown()
    {
        Vector3 aceNormal = playerControl.currentAcceleration;

        flyControl.setFighterPosition(modelTF, 0.5f);

        // Same clamped-step scheme as the upward loop. Here the target is 90 and the cap is 70, so
        // the dive stops at a 70-degree pitch. For example, at 66 with moveDest 73, xMove is 4.
        if (specialRotated.x <= 70)
        {
            float moveDest = Mathf.SmoothDamp(specialRotated.x, 90, ref specialRotateVelocity.x, 0.5f);
            float xMove = 0;

            if (moveDest >= 70)
            {
                xMove = 70 - specialRotated.x;
            }
            else
            {
                xMove = moveDest - specialRotated.x;
            }

            specialRotated.x = moveDest;

            thisTransform.Rotate(-xMove, 0, 0);

            // Starts the 0.5-second hold during which the camera keeps rising before it resets.
            if (specialRotated.x > 70)
            {
                verticalSpeedStartTime = Time.time;

                isVerticleSpecialRotateAngleOver = true;
            }
        }
        else if (!isVerticalSpeedStaticTime())
        {
            // After the hold, the model is steered normally only once the camera rotation reset
            // has finished.
            if (isSetVerticalPullCameraRotateResetOver)
            {
                flyControl.setFighterLocal(modelTF, aceNormal);
            }
        }

        thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 用于飞机特殊垂直向下飞行时候，判断到达指定角度之后，是否仍在拉高摄像机的时间之内
    /// </summary>
    /// <returns>返回true，表示仍在拉高摄像机的时间之内</returns>
    public bool isVerticalSpeedStaticTime()
    {
        // True during the 0.5 s after the dive angle was reached.
        if (verticalSpeedStartTime + verticalSpeedStaticTime > Time.time)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置摄像机垂直，往下飞行时候的运镜。
    /// </summary>
    private void doCameraVerticlDown()
    {
        setVerticalPullRotationUpward();
        setVerticalPullPositionUpward();
    }

    /// <summary>
    /// 摄像机旋转，拉高相关摄像机
    /// </summary>
    private void setVerticalPullRotationUpward()
    {
        // The rotation reset runs only after the dive angle is reached and the hold has expired,
        // and it stops once both the position reset and the rotation reset are done.
        if (!isVerticleSpecialRotateAngleOver)
        {
            return;
        }

        if (isVerticalSpeedStaticTime())
        {
            return;
        }

        if (cameraOffsetResetOver && isSetVerticalPullCameraRotateResetOver)
        {
            return;
        }

        setVerticalPullPlayerRotateReset(0.5f);
    }

    /// <summary>
    /// 设置摄像机垂直，往下飞行时候的运镜。这里动作的设置就快一些，旋转角度设为0
    /// </summary>
    /// <param name="needTime">所需时间</param>
    private void setVerticalPullPlayerRotateReset(float needTime)
    {
        // Waits until setCameraOffsetReset has reparented the camera object and captured its
        // starting euler in cameraOffsetlocalEuler.
        if (cameraOffsetTF.parent != thisTransform)
        {
            return;
        }

        Vector3 destRotation = Vector3.zero;
        // The smoothing time drops to 0.2 s once x and y are within 5 degrees and z is within 2
        // degrees.
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, destRotation.x)) < 5 &&
            Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.y, destRotation.y)) < 5 &&
            Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destRotation.z)) < 2)
        {
            needTime = 0.2f;
        }

        cameraOffsetlocalEuler.x = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.x, destRotation.x, ref srcAngleVelocity.x, needTime);
        cameraOffsetlocalEuler.y = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.y, destRotation.y, ref srcAngleVelocity.y, needTime);
        cameraOffsetlocalEuler.z = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.z, destRotation.z, ref srcAngleVelocity.z, needTime);

        cameraOffsetTF.localEulerAngles = cameraOffsetlocalEuler;

        // Completion tests only x and z against a 0.5-degree tolerance. It then clears the angle
        // velocity and resets flyControl's follow rotation to zero.
        if (Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, destRotation.x)) < 0.5 &&
            Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, destRotation.z)) < 0.5)
        {
            isSetVerticalPullCameraRotateResetOver = true;
            srcAngleVelocity = Vector3.zero;
            flyControl.setCameraFollowParaReset(Vector3.zero);
        }
    }

    /// <summary>
    /// 设置摄像机垂直，往下飞行时候的运镜,拉远摄像机
    /// </summary>
    private void setVerticalPullPositionUpward()
    {
        // Before the dive angle is reached, zoom-up eases to -40, zoom-forward eases to -20, and
        // the camera object trails the aircraft.
        if (!isVerticleSpecialRotateAngleOver)
        {
            setZoomCameraUp(-40, 1f);
            setZoomCameraForward(-20, 1f);
            setVerticlePullCameraRelativePosition();

            lastPlayerPosition = thisTransform.position;
        }
        else
        {
            // During the hold, the camera keeps trailing and rising, and this returns before any
            // reset work.
            if (isVerticalSpeedStaticTime())
            {
                setZoomCameraUp(-40, 1f);
                setVerticlePullCameraRelativePosition();

                lastPlayerPosition = thisTransform.position;

                return;
            }

            // Only when both the position reset and the rotation reset are done does the dive end.
            if (cameraOffsetResetOver && isSetVerticalPullCameraRotateResetOver)
            {
                setVerticlePullReset();
            }
            else
            {
                // Otherwise the camera object eases back toward the aircraft while both zooms
                // return to 0.
                setCameraOffsetReset(0.4f);
                setZoomCameraUp(0, 0.2f);
                setZoomCameraForward(0, 0.5f);
            }
        }
    }

    /// <summary>
    /// 飞机在垂直方向拉高过程中，考虑到飞机自动加速的情况
    /// 使摄像机跟随物体，保持与飞机相同的移动方向向量，再从摄像机跟随物体位置减去向量，得以保持摄像机的跟随位置
    /// 再减去玩家位置在于保持相对位置关系
    /// </summary>
    private void setVerticlePullCameraRelativePosition()
    {
        // The camera object moves by the frame's displacement minus 10 units per second along the
        // aircraft's forward direction, so it falls slightly behind. For example, at 60 fps it
        // falls about 0.17 units behind each frame.
        Vector3 playerVelocity = (thisTransform.position - lastPlayerPosition);

        cameraOffsetTF.position += playerVelocity - thisTransform.forward.normalized * Time.deltaTime * 10;
    }

    /// <summary>
    /// 将摄像机跟随物体重新挂到飞机身上，并平滑复位其位置
    /// </summary>
    /// <param name="needTime">所需时间</param>
    private void setCameraOffsetReset(float needTime)
    {
        // On the first call the camera object is reparented, with its world pose kept, and given
        // one more trailing step. Its local euler becomes the start of the rotation easing and the
        // velocities are zeroed. Position easing begins on the next frame.
        if (cameraOffsetTF.parent != thisTransform)
        {
            cameraOffsetTF.parent = thisTransform;

            setVerticlePullCameraRelativePosition();

            cameraOffsetlocalEuler = cameraOffsetTF.localEulerAngles;
            srcAngleVelocity = Vector3.zero;
            cameraOffsetResetVelocity = Vector3.zero;

            return;
        }

        // Each coordinate is eased with SmoothDampAngle, which measures the gap as a wrapped
        // angle. Offsets within ±180 units behave like plain SmoothDamp.
        Vector3 destPosition = new Vector3(0, 1, 0);
        Vector3 currentPosition = cameraOffsetTF.localPosition;

        // The faster 0.1 s time applies when every coordinate's magnitude is under 1, which
        // includes y even though y's target is 1.
        if (Mathf.Abs(currentPosition.x) < 1 && Mathf.Abs(currentPosition.y) < 1 && Mathf.Abs(currentPosition.z) < 1)
        {
            needTime = 0.1f;
        }

        currentPosition.x = Mathf.SmoothDampAngle(currentPosition.x, destPosition.x, ref cameraOffsetResetVelocity.x, needTime);
        currentPosition.y = Mathf.SmoothDampAngle(currentPosition.y, destPosition.y, ref cameraOffsetResetVelocity.y, needTime);
        currentPosition.z = Mathf.SmoothDampAngle(currentPosition.z, destPosition.z, ref cameraOffsetResetVelocity.z, needTime);

        cameraOffsetTF.localPosition = currentPosition;

        // Done when each coordinate is within 0.1 of (0,1,0).
        if (Mathf.Abs(currentPosition.x) < 0.1f && Mathf.Abs(currentPosition.y - destPosition.y) < 0.1f && Mathf.Abs(currentPosition.z) < 0.1f)
        {
            cameraOffsetResetOver = true;
        }
    }

    /// <summary>
    /// 垂直向下运动结束后的重置
    /// </summary>
    private void setVerticlePullReset()
    {
        setCameraVerticleDownReset();
        setPlayerVerticleDownReset();

        playerControl.setSpecialReset();
    }

    private void setCameraVerticleDownReset()
    {
        // Clears both completion flags so the next dive does not end its camera reset at once.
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
    /// 设置相机拉高
    /// </summary>
    /// <param name="zoomDest">目标拉高值</param>
    /// <param name="needTime">所需时间</param>
    private void setZoomCameraUp(float zoomDest, float needTime)
    {
        // Up, right and forward zoom each use their own axis of cameraZoomVelocity (y, x and z),
        // so they can all ease in the same frame without disturbing each other.
        zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
    }

    /// <summary>
    /// 设置摄像机右方向的缩放
    /// </summary>
    public void setZoomCameraRight(float targetZoomRight, float needTime)
    {
        // Only the right zoom target is clamped into zoomCameraCombine's range; the up and forward
        // targets pass through unchanged.
        targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);

        zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
    }

    public void setZoomCameraForward(float targetZoomForward, float needTime)
    {
        zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
    }

    #endregion 飞机垂直运动处理【第2代】
}
