/*
 * Runs one special flight maneuver in three variants, picked in specialInit from playerControl
 * flags: a sideways roll, a pitch flip that settles on balanceRotate, and a shallower pull that
 * pitches the nose 70 degrees. initTransfomrAndScript must run first because every other method
 * uses the transforms and scripts it caches. Each per-frame entry point moves the player, then the
 * camera, so camera code sees this frame's position. Progress is kept in the inherited
 * specialRotated and eased with SmoothDamp, using velocity fields shared across frames. Each
 * variant ends by clearing its own state and calling playerControl.setSpecialReset.
 */
using System;
using UnityEngine;

/// <summary>
///快速出招系统，出招方式 出招扶摇侧滚
/// </summary>
[Serializable]
public class SpecialRotateSeven : SpecialRotate
{
	/// <summary>
	/// Player root that the maneuvers rotate and translate each frame; copied from executeOrder.
	/// </summary>
	public Transform thisTransform;

	/// <summary>
	/// Helper transform: a snapshot of the model pose during the roll, and the balanceRotate
	/// orientation during the flip.
	/// </summary>
	private Transform playerTempTF;
	private Transform modelTF;

	/// <summary>
	/// Camera offset; vertical maneuvers detach it (parent null) and move it by hand until they
	/// reattach it.
	/// </summary>
	private Transform cameraOffsetTF;
	private Transform cameraOffsetTempTF;


	private PlayerControl5 playerControl;
	private FlyControl flyControl;
	private ZoomCameraCombine zoomCameraCombine;

	//水平特技用的值
	private Vector3 srcVelocity = Vector3.zero;		
	/// <summary>
	/// SmoothDamp velocity for the roll's return phase; its last value is handed to
	/// flyControl.fighterLocalPositionVelocity so the model keeps moving smoothly.
	/// </summary>
	private Vector3 srcVelocity2 = Vector3.zero;	

	/// <summary>
	/// Velocity used while leftSpeed is smoothed to zero during the spin.
	/// </summary>
	private float playerTempSpeedVelocity;

	//垂直特技值
	public bool isVerticleSpecialRotateAngleOver = false; //是否已经翻滚过了
	/// <summary>
	/// Time.time when the flip passed specialMoveScale.x; with verticalRotateStaticTime it bounds
	/// the hold window.
	/// </summary>
	private float verticalRotateStartTime;
	/// <summary>
	/// Time.time when the pull passed 70 degrees; with verticalSpeedStaticTime it bounds the hold
	/// window.
	/// </summary>
	private float verticalSpeedStartTime;


	//垂直对象恢复静止用的值
	public Vector3 specialMoveScale = new Vector3(180, 0, 720);

	private Vector3 specialRotateVelocity = Vector3.zero;
	private Vector3 srcAngleVelocity = Vector3.zero;	

	/// <summary>
	/// Hold windows in seconds: 1 after the flip, 0.5 after the pull.
	/// </summary>
	private float verticalRotateStaticTime = 1f;
	private float verticalSpeedStaticTime = 0.5f;

	/// <summary>
	/// World euler orientation that the flip settles on, computed in specialInit.
	/// </summary>
	public Vector3 balanceRotate = Vector3.zero;

	//对象自动调整用的值
	public bool isAutoAdjustOver = true; //对象和父节点是否平衡直立
	/// <summary>
	/// Used as degrees per second by autoAdjustPlayer2: at 120 and 60 frames per second the player
	/// turns at most 2 degrees a frame.
	/// </summary>
	private float autoAdjustTime = 120;//自动调平时间
	private float autoAdjustTimeVelocity;
	private Vector3 autoAdjustVelocity = Vector3.zero;

	//垂直拉升判断用到的值
	private Vector3 cameraZoomVelocity = Vector3.zero;
	private Quaternion cameraQuaWhenSeparate = Quaternion.identity;

	/// <summary>
	/// This flag and the next must both be true before the downward pull can finish;
	/// setCameraVerticleDownReset clears both.
	/// </summary>
	private bool isSetVerticalPullCameraRotateResetOver = false;	//垂直拉升判断用到的值
	private bool cameraOffsetResetOver = false;  	//垂直拉升判断用到的值

	//这三个是空间变量
	public Vector3 playerOffset = new Vector3(85, 0, 85);
	/// <summary>
	/// Roll angle at which the model's sideways offset reaches playerOffset.x.
	/// </summary>
	public float testAngle = 180;
	/// <summary>
	/// Local position the model returns to in the roll's second phase.
	/// </summary>
	public Vector3 modelDestPosTwo = new Vector3(0, 0, 10);

	//松柏特技用的值，逆时针旋转
	private float playerUpRotateNeedTime = 0.256f;
	public float testNeedTime = 0.4f;

	//相机偏移特技用的值
	private Vector3 playerMoveVector = Vector3.zero;
	/// <summary>
	/// Player position on the previous frame; while the camera offset is detached, its movement is
	/// the player's change since then.
	/// </summary>
	private Vector3 lastPlayerPosition = Vector3.zero;
	/// <summary>
	/// Drift speed of the detached camera offset along playerTempTF's right and forward axes, in
	/// units per second.
	/// </summary>
	private Vector3 cameraOffsetVal = Vector3.zero;


	private Vector3 cameraOffsetlocalEuler = Vector3.zero;
	/// <summary>
	/// Scale from clamped sideways acceleration to camera pitch; with the ±0.25 clamp, the pitch
	/// target stays within ±8.75 degrees.
	/// </summary>
	private float localXPara = 35;
	//垂直飞机的值

	private Vector3 cameraOffsetResetVelocity = Vector3.zero;

	public SpecialRotateSeven() : base()
	{

	}

	/// <summary>
	/// flyControl is read from playerControl, so playerControl has to be assigned before it.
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


	/// <summary>
	/// Picks the variant: horizontal movement gives the roll, otherwise isLeftMove gives the flip,
	/// otherwise the pull.
	/// </summary>
	public override void specialInit()
	{
		//左右翻滚出招
		if (playerControl.isHorizonMove)
		{
			//左翻滚出招
			//左移动
			if (playerControl.isLeftMove)
			{
				// Starts with a sideways speed of ±300, which doPlayerHorizonRotate eases to zero
				// during the spin.
				playerControl.leftSpeed = -300;
			}
			else
			{
				//右翻滚出招
				playerControl.leftSpeed = 300;
			}
			srcVelocity = Vector3.zero;
			srcVelocity2 = Vector3.zero;

			// Snapshot of the model pose; the spin is applied on top of it as an offset in z.
			playerTempTF.rotation = modelTF.rotation;	//飞机自转动画
			playerTempTF.position = modelTF.position;		//飞机自移动


		}
		else if (playerControl.isLeftMove)
		{
			//松柏旋转出招
			//计算飞机和摄像机姿态一致时的飞机和摄像机的角度
			Vector3 rot = (thisTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0, 0, 180);
			// The current orientation pitched 180 degrees about x, with 180 added to z; the flip
			// turns the player toward it.
			balanceRotate = rot;

			isVerticleSpecialRotateAngleOver = false;
			// Restarts the adjust speed at 120, which updateAutoAdjustTime then eases.
			autoAdjustTime = 120;
			autoAdjustTimeVelocity = 0;

			cameraOffsetVal = Vector3.zero;
			// Detached so the camera offset keeps its world pose; setCameraOffsetPositionFollow
			// then carries it by the player's movement.
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;

			playerTempTF.rotation = Quaternion.Euler(balanceRotate);		//摄像机自转动画
			// Under playerTempTF with the camera's world pose, so its local rotation is the camera
			// relative to balanceRotate; setVerticleCameraRotation eases that to zero.
			cameraOffsetTempTF.parent = playerTempTF;
			cameraOffsetTempTF.position = cameraOffsetTF.position;
			cameraOffsetTempTF.rotation = cameraOffsetTF.rotation;
		}
		else
		{
			//松柏下滚出招
			cameraQuaWhenSeparate = cameraOffsetTF.localRotation;

			isVerticleSpecialRotateAngleOver = false;

			// Detached for the pull; setVerticlePullCameraRelativePosition moves it with the
			// player until setCameraOffsetReset reattaches it.
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;
		}
	}

	public override void setHorizenSpecialRotate()
	{
		doPlayerHorizon();
		doCameraHorizon();
	}

	private void doPlayerHorizon()
	{
		doPlayerHorizonRotate();
		doPlayerHorizonPosition();

		// Local-space move using this frame's leftSpeed and playerSpeed.
		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime);
	}

	private void doPlayerHorizonRotate()
	{
		Vector3 accelerationTemp = playerControl.currentAcceleration;

		flyControl.setGravityMove(accelerationTemp, true);
		// The spin runs while z is at most half of specialMoveScale.z (360 by default); the target
		// of 365 lets it cross that limit in finite time instead of only approaching it.
		if (specialRotated.z <= specialMoveScale.z / 2)		//飞机自转动画
		{
			flyControl.setFighterLocal(playerTempTF, accelerationTemp);
			playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, 0.5f);

			specialRotated.z = Mathf.SmoothDamp(specialRotated.z, specialMoveScale.z / 2 + 5, ref specialRotateVelocity.z, 0.68f);

			if (playerControl.isLeftMove)
			{
				// A left roll subtracts the angle and a right roll adds it, so the spin turns the
				// opposite way.
				modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0, 0, specialRotated.z);
			}
			else
			{
				modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0, 0, specialRotated.z);
			}
		}
		else			//飞机完成自转动画，飞机姿态受重力影响
		{
			// Once the spin is done, the model's attitude follows acceleration.
			flyControl.setFighterLocal(modelTF, accelerationTemp);
		}
	}

	private void doPlayerHorizonPosition()
	{
		// Below 320 degrees the model follows the curve out to the side, with upward zoom eased to
		// -10; after that it returns to modelDestPosTwo and the zoom eases back to 0.
		if (specialRotated.z <= 320)
		{
			//移动飞机到目标点
			setModelPositionOne();
			setZoomCameraUp(-10, 0.5f);
		}
		else
		{
			setModelPositionTwo();
			setZoomCameraUp(0, 0.5f);
		}
	}

	//根据相机姿态设置相机位置
	private void doCameraHorizon()
	{
		flyControl.DoGeneralFollow();
	}


	private void setModelPositionOne()
	{
		Vector3 destOffset = getModelDestOffsetOne(specialRotated.z);
		Vector3 position = modelTF.localPosition;

		float time = 0.2f;
		position.x = Mathf.SmoothDamp(position.x, destOffset.x, ref srcVelocity.x, time);
		position.z = Mathf.SmoothDamp(position.z, destOffset.z, ref srcVelocity.z, time);
		modelTF.localPosition = position;
	}

	private Vector3 getModelDestOffsetOne(float specialRotatedZ)
	{
		Vector3 temp = Vector3.zero;

		// With playerOffset (85,0,85) and testAngle 180, a roll of 90 gives x 42.5, negated for a
		// left roll, and clamped to ±85.
		temp.x = playerOffset.x / testAngle * specialRotatedZ;

		if (playerControl.isLeftMove)
		{
			temp.x = -temp.x;
		}
		temp.x = Mathf.Clamp(temp.x, -playerOffset.x, playerOffset.x);

		// The parabola passes through (0,0) and (85,85): para is 85/7225, so x 42.5 gives z 21.25.
		// Squaring means z is the same for left and right.
		float para = playerOffset.z / Mathf.Pow(playerOffset.x, 2);
		temp.z = para * Mathf.Pow(temp.x, 2);

		temp.z = Mathf.Clamp(temp.z, -playerOffset.z, playerOffset.z);

		return temp;
	}


	private void setModelPositionTwo()
	{
		float time = 0.48f;
		Vector3 position = modelTF.localPosition;
		position.x = Mathf.SmoothDamp(position.x, modelDestPosTwo.x, ref srcVelocity2.x, time);
		position.y = Mathf.SmoothDamp(position.y, modelDestPosTwo.y, ref srcVelocity2.y, time);
		position.z = Mathf.SmoothDamp(position.z, modelDestPosTwo.z, ref srcVelocity2.z, time * 1.5f);
		modelTF.localPosition = position;

		// Ends the roll once x and y are within 2 units of the target; z is not checked and may
		// still be easing.
		if (Mathf.Abs(position.x - modelDestPosTwo.x) < 2 && Mathf.Abs(position.y - modelDestPosTwo.y) < 2)
		{
			flyControl.fighterLocalPositionVelocity = srcVelocity2;
			setHozirontalReset();
		}
	}

	private Vector3 getModelDestOffsetTwo(float specialRotatedZ)
	{
		Vector3 temp = Vector3.zero;

		temp.x = playerOffset.x / 120 * (360 - specialRotatedZ);
		temp.x = Mathf.Clamp(temp.x, 0, playerOffset.x);

		float para = playerOffset.x / Mathf.Pow(playerOffset.z - 20, 2);
		temp.z = Mathf.Sqrt(temp.x / para) + 20;
		temp.z = Mathf.Clamp(temp.z, 0, playerOffset.z);

		if (playerControl.isLeftMove)
		{
			temp.x = -temp.x;
		}
		return temp;
	}

	private void setHozirontalReset()
	{
		setCameraHorizonReset();
		setPlayerHorizonReset();

		playerControl.setSpecialReset();
	}

	private void setCameraHorizonReset()
	{
		srcVelocity = Vector3.zero;

		// Returns the helper transform to its identity local pose for the next maneuver.
		playerTempTF.localPosition = new Vector3(0, 0, 0);
		playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
	}

	private void setPlayerHorizonReset()
	{
		specialRotated = Vector3.zero;
		specialRotateVelocity = Vector3.zero;

		isAutoAdjustOver = true;

		//左右移动需要的参数
		playerTempSpeedVelocity = 0;
	}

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

		// Sets both zoom minimums to -40 when the flip ends.
		zoomCameraCombine.zoomForwardMin = -40;
		zoomCameraCombine.zoomUpMin = -40;
	}

	private void setPlayerVerticleReset()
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

	private void doPlayerVerticleUp()
	{
		flyControl.setFighterPosition(modelTF, 0.5f);

		// While the flip is below specialMoveScale.x (180), SmoothDamp aims at 270 so it passes
		// 180 quickly. des is capped so the total pitch is exactly 180: at 175 with temp 183, it
		// turns 5, not 8.
		if (specialRotated.x <= specialMoveScale.x)	//机头翻到180度
		{
			float time = 0;
			time = playerUpRotateNeedTime * 3;

			float temp = Mathf.SmoothDamp(specialRotated.x, specialMoveScale.x + 90, ref specialRotateVelocity.x, time);

			float des = 0;
			if (temp >= specialMoveScale.x)
			{
				des = specialMoveScale.x - specialRotated.x;
			}
			else
			{
				des = temp - specialRotated.x;
			}
			specialRotated.x = temp;
			thisTransform.Rotate(-des, 0, 0);

			// Crossing 180 starts the hold timer and turns on auto-adjust.
			if (specialRotated.x > specialMoveScale.x)
			{
				isAutoAdjustOver = false;
				isVerticleSpecialRotateAngleOver = true;

				verticalRotateStartTime = Time.time;
			}
		}
		else
		{
			// During the 1-second hold, speed doubles while the player eases toward balanceRotate;
			// after the hold, speed returns to forwardForce.
			if (isVerticalRotateStaticTime())	//机头到达180度，并静止一定时间
			{
				updateAutoAdjustTime();
				playerControl.playerSpeed = playerControl.forwardForce * 2;
				if (!isAutoAdjustOver)
				{
					autoAdjustPlayer2(autoAdjustTime);
					autoAdjustModel(modelTF, 0.3f);
				}
			}
			else		//静止时间结束
			{
				updateAutoAdjustTime();
				playerControl.playerSpeed = playerControl.forwardForce;
				if (!isAutoAdjustOver)
				{
					// Measured before this frame's adjustment, so the snap test below uses the
					// previous frame's angle.
					float des = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));

					autoAdjustModel(modelTF, 0.3f);
					autoAdjustPlayer2(autoAdjustTime);

					// When roll and angle are both within 0.5 degrees, both are snapped exactly
					// and auto-adjust ends.
					if (Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0)) < 0.5 && des < 0.5)
					{
						isAutoAdjustOver = true;
						modelTF.localRotation = Quaternion.identity;
						thisTransform.rotation = Quaternion.Euler(balanceRotate);
					}
				}
				else
				{
					// True once setVerticalRotateUpward has reattached the camera offset to the
					// player; from then on attitude follows acceleration again.
					if (cameraOffsetTF.parent == thisTransform)		//飞机自转动画
					{
						Vector3 accelerationTemp = playerControl.currentAcceleration;
						flyControl.setGravityMove(accelerationTemp, true);
						flyControl.setFighterLocal(modelTF, accelerationTemp);
					}
				}
			}
		}
		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime);
	}

	private void autoAdjustModel(Transform modelTF, float needTime)
	{
		Vector3 modelEuler = modelTF.localEulerAngles;
		// SmoothDampAngle handles wraparound: from 350 it moves 10 degrees to 0, not 350.
		modelEuler.z = Mathf.SmoothDampAngle(modelEuler.z, 0, ref autoAdjustVelocity.z, needTime);
		modelTF.localRotation = Quaternion.Euler(modelEuler);
	}

	private void autoAdjustPlayer2(float needTime)
	{
		Quaternion desRotation = Quaternion.Euler(balanceRotate);
		// At most Time.deltaTime * needTime degrees per frame.
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, desRotation, Time.deltaTime * needTime);
	}

	public bool isVerticalRotateStaticTime()
	{
		// True while less than verticalRotateStaticTime seconds have passed since the flip reached
		// 180.
		if (verticalRotateStartTime + verticalRotateStaticTime > Time.time)
		{
			return true;
		}
		return false;
	}

	private void updateAutoAdjustTime()
	{
		float angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
		// Every angle under 120 degrees targets 120 and larger angles target 100; the start value
		// of 760 is always replaced. The result is eased over 0.2 seconds.
		float des = 760;
		if (angle < 30)
		{
			des = 120;
		}
		else if (angle < 60)
		{
			des = 120;
		}
		else if (angle < 120)
		{
			des = 120;
		}
		else
		{
			des = 100;
		}
		autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, des, ref autoAdjustTimeVelocity, 0.2f);
	}

	private void doCameraVerticleUp()
	{
		setVerticalRotateUpward();
		setVerticalPositionUpward();
	}

	private void setVerticalRotateUpward()
	{
		// Kept on balanceRotate every frame; until the flip passes 70 degrees the camera rotation
		// is left alone.
		playerTempTF.rotation = Quaternion.Euler(balanceRotate);
		if (!isVerticleSpecialRotateAngleOver)
		{
			if (specialRotated.x <= 70)
			{
				return;
			}
			setVerticleCameraRotation();
		}
		else
		{
			playerTempTF.rotation = Quaternion.Euler(balanceRotate);
			//摄像机偏移旋转动画一
			if (!isAutoAdjustOver)
			{
				//绑定摄像机偏移的父节点为跟随对象
				if (cameraOffsetTF.parent == null)
				{
					// First frame after the flip: the camera offset goes under playerTempTF and
					// picks up this frame's player movement.
					cameraOffsetTF.parent = playerTempTF;
					setCameraOffsetPositionFollow();
				}
				setVerticleCameraOffsetRotationOne();
			}
			else
			{
				if (cameraOffsetTF.parent != thisTransform)
				{
					// After auto-adjust, the camera offset goes back under the player, the
					// flyControl follow state resets from the camera's pitch, and setVerticleReset
					// ends the flip.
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

	private void setVerticleCameraRotation()
	{
		float time = 1;
		Vector3 tempEuler = cameraOffsetTempTF.localEulerAngles;
		Vector3 destEuler = Vector3.zero;
		tempEuler.x = Mathf.SmoothDampAngle(tempEuler.x, destEuler.x, ref srcAngleVelocity.x, time);
		tempEuler.y = Mathf.SmoothDampAngle(tempEuler.y, destEuler.y, ref srcAngleVelocity.y, time);
		tempEuler.z = Mathf.SmoothDampAngle(tempEuler.z, destEuler.z, ref srcAngleVelocity.z, time);
		cameraOffsetTempTF.localEulerAngles = tempEuler;

		// The world rotation is balanceRotate combined with the eased relative rotation.
		cameraOffsetTF.rotation = playerTempTF.rotation * cameraOffsetTempTF.localRotation;
	}


	private void setVerticleCameraOffsetRotationOne()
	{
		float time = 0.4f;
		Vector3 tempEuler = cameraOffsetTF.localEulerAngles;
		Vector3 destEuler = Vector3.zero;

		// Once yaw is within 5 degrees, the smoothing time drops from 0.4 to 0.2 so it settles
		// faster.
		if (Mathf.Abs(Mathf.DeltaAngle(tempEuler.y, destEuler.y)) < 5)
		{
			time = 0.2f;
		}
		tempEuler.x = Mathf.SmoothDampAngle(tempEuler.x, destEuler.x, ref srcAngleVelocity.x, time);
		tempEuler.y = Mathf.SmoothDampAngle(tempEuler.y, destEuler.y, ref srcAngleVelocity.y, time);
		tempEuler.z = Mathf.SmoothDampAngle(tempEuler.z, destEuler.z, ref srcAngleVelocity.z, time);
		cameraOffsetTF.localEulerAngles = tempEuler;
	}


	private void setVerticalPositionUpward()
	{
		//如果飞机还没有翻过180度，用playctempTF跟踪飞机，cameraOffsetTF跟踪playctempTF
		if (!isVerticleSpecialRotateAngleOver)
		{
			//相机偏移跟随
			setCameraOffsetPositionFollow();

			//特殊处理
			if (specialRotated.x > 70)
			{
				// Past 70 degrees the drift eases toward 80 sideways and 100 forward; at 60 frames
				// per second each frame closes about 6.7 percent of the gap.
				cameraOffsetVal.x = Mathf.Lerp(cameraOffsetVal.x, 80, Time.deltaTime * 4);
				cameraOffsetVal.z = Mathf.Lerp(cameraOffsetVal.z, 100, Time.deltaTime * 4);
			}

			// Drifts to the left (against right) and forward of playerTempTF.
			cameraOffsetTF.position -= playerTempTF.right.normalized * Time.deltaTime * cameraOffsetVal.x;
			cameraOffsetTF.position += playerTempTF.forward.normalized * Time.deltaTime * cameraOffsetVal.z;

			setZoomCameraRight(0, 1);
		}
		else
		{
			//摄像机位置偏移一
			if (!isAutoAdjustOver)
			{
				setVerticleCameraOffsetPositionOne();
				setZoomCameraForward(-60, 0.256f);
				setZoomCameraRight(0, 0.2f);
			}
		}
		// Must follow the frame's camera updates; otherwise the next displacement would count this
		// frame's movement twice.
		lastPlayerPosition = thisTransform.position;
	}

	private void setCameraOffsetPositionFollow()
	{
		playerMoveVector = thisTransform.position - lastPlayerPosition;
		cameraOffsetTF.position += playerMoveVector;
	}

	private void setVerticleCameraOffsetPositionOne()
	{
		float time = 0.3f;
		Vector3 offsetPosition = cameraOffsetTF.localPosition;
		// Target local offset of one unit up from the parent.
		Vector3 dest = new Vector3(0, 1, 0);
		offsetPosition.x = Mathf.SmoothDamp(offsetPosition.x, dest.x, ref srcVelocity.x, time);
		offsetPosition.y = Mathf.SmoothDamp(offsetPosition.y, dest.y, ref srcVelocity.y, time);
		offsetPosition.z = Mathf.SmoothDamp(offsetPosition.z, dest.z, ref srcVelocity.z, time);
		cameraOffsetTF.localPosition = offsetPosition;
	}

	public override void setVerticalRotateBySpecialDownward()
	{
		doPlayerVerticleDown();
		doCameraVerticlDown();
	}




	private void doPlayerVerticleDown()
	{
		// Slower acceleration response (1.5) during the pull and its hold; it drops to 0.64
		// afterwards.
		flyControl.accelerationNeedTime.z = 1.5f;
		Vector3 accelerationTemp = playerControl.currentAcceleration;
		flyControl.setFighterLocal(modelTF, accelerationTemp);

		float val = 70;
		// Pitch aims at 90 over 0.5 seconds but is capped at exactly 70, the same way as the flip;
		// meanwhile gravity gets only a third of the vertical acceleration.
		if (specialRotated.x <= val)
		{
			flyControl.setGravityMove(new Vector3(0, accelerationTemp.y / 3, 0), false);
			float temp = Mathf.SmoothDamp(specialRotated.x, 90, ref specialRotateVelocity.x, 0.5f);

			float des = 0;
			if (temp >= val)
			{
				des = val - specialRotated.x;
			}
			else
			{
				des = temp - specialRotated.x;
			}
			specialRotated.x = temp;
			thisTransform.Rotate(-des, 0, 0);

			if (specialRotated.x > val)
			{
				verticalSpeedStartTime = Time.time;
				isVerticleSpecialRotateAngleOver = true;
			}
		}
		else
		{
			// For 0.5 seconds after reaching 70, gravity stays reduced; after that the full
			// acceleration is passed with the true flag.
			if (isVerticalSpeedStaticTime())
			{
				flyControl.setGravityMove(new Vector3(0, accelerationTemp.y / 3, 0), false);
			}
			else
			{
				flyControl.accelerationNeedTime.z = 0.64f;
				flyControl.setGravityMove(accelerationTemp, true);
			}
		}
		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime, 0, playerControl.playerSpeed * Time.deltaTime);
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


	private void setVerticalPullRotationUpward()
	{
		if (!isVerticleSpecialRotateAngleOver)
		{
			// Adds flyControl.worldDirectionY in world space each frame during the pull and its
			// hold.
			cameraOffsetTF.Rotate(flyControl.worldDirectionY, Space.World);  //与摄像机偏移俯仰角相关
		}
		else
		{
			if (isVerticalSpeedStaticTime())
			{
				cameraOffsetTF.Rotate(flyControl.worldDirectionY, Space.World);  //与摄像机偏移俯仰角相关

			}
			else
			{

				// After the hold, the camera rotation keeps resetting until both flags are set.
				if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
				{
					setPullCameraOffsetRotateReset();
				}
			}
			return;
		}
	}

	private void setPullModelRotateReset()
	{
		float time = 0.5f;
		Vector3 tempEuler = modelTF.localEulerAngles;
		Vector3 destEuler = Vector3.zero;

		if (Mathf.Abs(Mathf.DeltaAngle(tempEuler.x, destEuler.x)) < 5)
		{
			time = 0.2f;
		}

		tempEuler.x = Mathf.SmoothDampAngle(tempEuler.x, destEuler.x, ref srcAngleVelocity.x, time);
		modelTF.localEulerAngles = new Vector3(tempEuler.x, 0, tempEuler.z);

		if (Mathf.Abs(Mathf.DeltaAngle(tempEuler.x, destEuler.x)) < 0.5f)
		{
			isSetVerticalPullCameraRotateResetOver = true;
			srcAngleVelocity = Vector3.zero;
		}
	}

	private void setPullCameraOffsetRotateReset()
	{
		float time = 0.4f;
		Vector3 tempEuler = cameraOffsetTF.localEulerAngles;
		Vector3 destEuler = Vector3.zero;

		// The pitch target comes from sideways acceleration; yaw and roll go to zero.
		destEuler.x = getDestCameraOffsetDestEulerX();

		tempEuler.x = Mathf.SmoothDampAngle(tempEuler.x, destEuler.x, ref srcAngleVelocity.x, time);
		tempEuler.y = Mathf.SmoothDampAngle(tempEuler.y, destEuler.y, ref srcAngleVelocity.y, time);
		tempEuler.z = Mathf.SmoothDampAngle(tempEuler.z, destEuler.z, ref srcAngleVelocity.z, time);
		cameraOffsetTF.localEulerAngles = tempEuler;

		// Done only when all three axes are within 0.5 degrees; the velocity is cleared for later
		// smoothing.
		if (Mathf.Abs(Mathf.DeltaAngle(tempEuler.x, destEuler.x)) < 0.5f
			&& Mathf.Abs(Mathf.DeltaAngle(tempEuler.y, destEuler.y)) < 0.5f
			&& Mathf.Abs(Mathf.DeltaAngle(tempEuler.z, destEuler.z)) < 0.5f)
		{
			isSetVerticalPullCameraRotateResetOver = true;
			srcAngleVelocity = Vector3.zero;
		}
	}

	public float getDestCameraOffsetDestEulerX()
	{
		//加速度倾斜角度与摄像机偏移的关系

		Vector3 acceleration1 = playerControl.currentAcceleration;
		// For example, acceleration x 0.1 gives -3.5 degrees; 0.4 is clamped to 0.25 and gives
		// -8.75.
		acceleration1.x = Mathf.Clamp(acceleration1.x, -0.25f, 0.25f);
		float desx = -acceleration1.x * localXPara;
		return desx;
	}

	private void setVerticalPullPositionUpward()
	{
		// Zoom time y is 1 during the pull and is set to 0.26 when it ends.
		flyControl.zoomCameraTime.y = 1;
		flyControl.setCameraOffset();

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
			else
			{
				//摄像机偏移复位
				if (!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
				{
					setCameraOffsetReset(0.4f);
					setZoomCameraUp(0, 0.4f);
					setZoomCameraForward(0, 0.5f);
				}
				else
				{
					flyControl.zoomCameraTime.y = 0.26f;
					setVerticlePullReset();
				}
			}
		}
	}

	private void setVerticlePullCameraRelativePosition()
	{
		Vector3 diff = thisTransform.position - lastPlayerPosition;
		// The detached camera follows the player's movement and also falls back 10 units per
		// second against the player's forward axis.
		cameraOffsetTF.position += diff - thisTransform.forward.normalized * Time.deltaTime * 10f;
	}


	private void setCameraOffsetReset(float needTime)
	{
		// The first call only reparents, applies this frame's movement and clears velocities;
		// easing starts on the next call.
		if (cameraOffsetTF.parent == null)
		{
			cameraOffsetTF.parent = thisTransform;
			setVerticlePullCameraRelativePosition();//修正m_transform的位置

			srcAngleVelocity = Vector3.zero;
			cameraOffsetResetVelocity = Vector3.zero;
			return;
		}

		Vector3 dest = new Vector3(0, 1, 0);
		Vector3 tempPosition = cameraOffsetTF.localPosition;
		// Once x and z are within 1 unit, the smoothing time drops to 0.1 to finish quickly.
		if (Mathf.Abs(tempPosition.x) < 1 && Mathf.Abs(tempPosition.z) < 1)
		{
			needTime = 0.1f;
		}
		tempPosition.x = Mathf.SmoothDampAngle(tempPosition.x, dest.x, ref cameraOffsetResetVelocity.x, needTime);
		tempPosition.y = Mathf.SmoothDampAngle(tempPosition.y, dest.y, ref cameraOffsetResetVelocity.y, needTime);
		tempPosition.z = Mathf.SmoothDampAngle(tempPosition.z, dest.z, ref cameraOffsetResetVelocity.z, needTime);
		cameraOffsetTF.localPosition = tempPosition;

		// The reset is done when x and z are within 0.1 of zero and y is within 0.1 of 1.
		if (Mathf.Abs(tempPosition.x) < 0.1f
			&& Mathf.Abs(tempPosition.y - dest.y) < 0.1f
			&& Mathf.Abs(tempPosition.z) < 0.1f)
		{
			cameraOffsetResetOver = true;
		}
	}

	private void setVerticlePullReset()
	{
		setCameraVerticleDownReset();
		setPlayerVerticleDownReset();

		playerControl.setSpecialReset();
	}

	private void setCameraVerticleDownReset()
	{
		// Cleared so the next pull starts with both resets pending.
		isSetVerticalPullCameraRotateResetOver = false;
		cameraOffsetResetOver = false;

		// The camera's current local angles seed flyControl's follow state, so following resumes
		// from this pose.
		flyControl.setCameraFollowParaReset(cameraOffsetTF.localEulerAngles);

		zoomCameraCombine.zoomForwardMin = -40;
		zoomCameraCombine.zoomUpMin = -40;
	}

	private void setPlayerVerticleDownReset()
	{
		specialRotated = Vector3.zero;
		specialRotateVelocity = Vector3.zero;
	}

	private void setZoomCameraUp(float zoomDest, float needTime)
	{
		// The up, right and forward zooms each use their own component of cameraZoomVelocity (y, x
		// and z).
		zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
	}

	public void setZoomCameraRight(float targetZoomRight, float needTime)
	{
		// Only the right zoom target is clamped to zoomCameraCombine's range; up and forward are
		// not.
		targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);
		zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
	}

	public void setZoomCameraForward(float targetZoomForward, float needTime)
	{
		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
	}
}
