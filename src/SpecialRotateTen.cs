/*
 * Drives three special manoeuvres of the player: a sideways roll, an upward flip and a downward
 * pull, each advanced once per frame through the SpecialRotate overrides. initTransfomrAndScript
 * must run first, and specialInit must run before each manoeuvre to choose its branch and capture
 * the starting pose. The per-frame methods move thisTransform, modelTF and the camera offset, and
 * smooth the zoom values held in ZoomCameraCombine. Progress is kept in the inherited
 * specialRotated vector and in step. The smoothing velocity fields are shared between methods, so
 * each manoeuvre's reset clears them and then calls playerControl.setSpecialReset.
 */
using UnityEngine;

[System.Serializable]
public class SpecialRotateTen : SpecialRotate
{

	/// <summary>
	/// The z component is the full roll in degrees. The horizontal roll keeps its first phase until
	/// specialRotated.z passes half of it, which is 360 with the default 720.
	/// </summary>
	public Vector3 specialMoveScale = new Vector3(180f,0f,720f);

	public Transform thisTransform;
	private Transform playerTempTF;

	private Transform modelTF;
	private Transform cameraOffsetTF;
	private Transform cameraOffsetTempTF;
	private PlayerControl5 playerControl;
	private FlyControl flyControl;

	private ZoomCameraCombine zoomCameraCombine;

	/// <summary>
	/// These are the ref velocities for Mathf.SmoothDamp. srcAngleVelocity and srcVelocity are each
	/// reused by several camera and model smoothing methods, which is why the reset methods zero
	/// them.
	/// </summary>
	private Vector3 specialRotateVelocity = Vector3.zero;
	private Vector3 autoAdjustVelocity = Vector3.zero;
	private Vector3 srcAngleVelocity = Vector3.zero;
	private Vector3 srcVelocity;
	private Vector3 srcVelocity2;
	private Vector3 cameraZoomVelocity = Vector3.zero;

	public Vector3 balanceRotate = Vector3.zero;
	private float playerTempSpeedVelocity;
	private Quaternion cameraQuaWhenSeparate = Quaternion.identity;


	public bool isVerticleSpecialRotateAngleOver = false;
	private float verticalRotateStartTime;
	/// <summary>
	/// Durations in seconds. They are added to a start timestamp and compared with Time.time.
	/// </summary>
	private float verticalRotateStaticTime = 1f;
	private float verticalSpeedStartTime;
	private float verticalSpeedStaticTime = 0.5f;

	public bool isAutoAdjustOver = true;
	/// <summary>
	/// Used as a rotation rate in degrees per second when passed to autoAdjustPlayer2. It is
	/// smoothed toward a target by updateAutoAdjustTime.
	/// </summary>
	private float autoAdjustTime = 120f;
	private float autoAdjustTimeVelocity;

	private bool isSetVerticalPullCameraRotateResetOver = false;

	/// <summary>
	/// x is the largest sideways model offset in the first roll phase, and z is the forward offset
	/// reached at that sideways offset. testAngle is the roll angle at which x reaches its full
	/// value.
	/// </summary>
	public Vector3 playerOffset = new Vector3(60f,0f,85f);
	public float testAngle = 180f;
	public Vector3 modelDestPosTwo = new Vector3(0f,0f,10f);

	/// <summary>
	/// State of the upward manoeuvre. It runs 0 to 3 in doPlayerVerticleUp and is set back to 0 by
	/// setPlayerVerticleReset.
	/// </summary>
	private int step = 0;

	private Vector3 playerMoveVector = Vector3.zero;
	private Vector3 lastPlayerPosition = Vector3.zero;

	private Quaternion lastPlayerRotation = Quaternion.identity;

	private float stepTime = 0;
	private int cameraOffSetState = 0;
	private bool cameraOffsetResetOver = false;
	private Vector3 cameraOffsetlocalEuler = Vector3.zero;
	private Vector3 cameraOffsetResetVelocity = Vector3.zero;
	private float localXPara = 35f;

	/// <summary>
	/// Only copies references. It must run before specialInit, because specialInit dereferences
	/// playerControl.
	/// </summary>
	public override void  initTransfomrAndScript(ExecuteOrder executeOrderPara)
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
	/// The first branch sets up the horizontal roll. The second captures balanceRotate and
	/// lastPlayerRotation, which the upward routine reads. The last detaches the camera for the
	/// downward pull.
	/// </summary>
	public override void specialInit()
	{
		if(playerControl.isHorizonMove)
		{
			// Starts the sideways drift at 300 units per second, negative for a left roll.
			// doPlayerHorizonRotate then damps it to zero.
			if(playerControl.isLeftMove)
				playerControl.leftSpeed = -300;			
			else
				playerControl.leftSpeed = 300;

			srcVelocity = Vector3.zero;
			srcVelocity2 = Vector3.zero;

			// Aligns playerTempTF with the model so the roll is measured from the model's current
			// pose.
			playerTempTF.rotation = modelTF.rotation;
			playerTempTF.position = modelTF.position;

			MonoSingleton<DFMController>.inst.ExitDFM();
		}
		else if(playerControl.isLeftMove)
		{
			// The target orientation after the flip: the current rotation turned 180 degrees about
			// its local X, with 180 added to the Z Euler angle.
			balanceRotate = (thisTransform.rotation * Quaternion.Euler(180f,0f,0f)).eulerAngles + new Vector3(0f,0f,180f);
			
			isVerticleSpecialRotateAngleOver = false;
			autoAdjustTime = 120f;
			autoAdjustTimeVelocity = 0f;

			// Detaching the camera offset stops it inheriting the player's rotation.
			// setCameraOffsetEqualPlayer then carries it along by the player's translation only.
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;
			lastPlayerRotation = thisTransform.rotation;

			playerTempTF.rotation = Quaternion.Euler(balanceRotate);
			// Parents the temp camera under playerTempTF, then copies the real camera's world pose
			// onto it.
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

	public override void setHorizenSpecialRotate()
	{
		doPlayerHorizon();
		doCameraHorizon();
	}

	private void doPlayerHorizon()
	{
		doPlayerHorizonRotate();
		doPlayerHorizonPosition();
		
		// Local-space move: leftSpeed is sideways and playerSpeed is forward, both scaled per
		// frame.
		thisTransform.Translate(playerControl.leftSpeed*Time.deltaTime, 
			-0f, playerControl.playerSpeed * Time.deltaTime);
	}

	private void doPlayerHorizonRotate()
	{
		var acceleration = playerControl.currentAcceleration;
		flyControl.setGravityMove(acceleration, true);

		// First half of the roll. The angle is smoothed toward half the scale plus 5 (365 by
		// default), so it crosses 360 and leaves this branch instead of creeping toward it
		// forever. The roll is subtracted from the model's Z Euler angle for a left roll and added
		// for a right roll.
		if(specialRotated.z <= specialMoveScale.z / 2f)
		{		
			flyControl.setFighterLocal(playerTempTF, acceleration);
			playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0f, ref playerTempSpeedVelocity, 0.5f);

			specialRotated.z = Mathf.SmoothDamp(specialRotated.z, specialMoveScale.z / 2f + 5f, ref specialRotateVelocity.z, 0.68f);
		
			if(playerControl.isLeftMove)
			{				
				modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0f,0f,specialRotated.z);
			}
			else
			{
				modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0f,0f,specialRotated.z);			
			}
		}
		else
		{					
			flyControl.setFighterLocal(modelTF, acceleration);
		}
	}

	private void doPlayerHorizonPosition()
	{
		// The position switches to the return phase at 320 degrees, before the rotation phase ends
		// at 360.
		if(specialRotated.z <= 320f)
		{				
			setModelPositionOne();
			
			setZoomCameraUp(-10f,0.5f);	
		}
		else 
		{			
			setModelPositionTwo();
			
			setZoomCameraUp(0f,0.5f);			
		}
	}

	private void doCameraHorizon()
	{
		flyControl.DoGeneralFollow();
	}

	private void setModelPositionOne()
	{	
		// Each frame re-targets the offset from the current roll angle and eases the model toward
		// it over about 0.2 s.
		var destPosition = getModelDestOffsetOne(specialRotated.z);
		
		var srcPosition = modelTF.localPosition;
		var needTime = 0.2f;
		srcPosition.x = Mathf.SmoothDamp(srcPosition.x, destPosition.x, ref srcVelocity.x, needTime);
		srcPosition.z = Mathf.SmoothDamp(srcPosition.z, destPosition.z, ref srcVelocity.z,  needTime);	
		modelTF.localPosition = srcPosition;
	}

	/// <summary>
	/// x grows linearly with the roll angle and z follows a parabola in x. With the defaults, a 90
	/// degree roll gives x = 60/180*90 = 30 and z = 85/3600*900 = 21.25. From 180 degrees on, x is
	/// clamped to 60, giving z = 85. A left roll mirrors x.
	/// </summary>
	private Vector3 getModelDestOffsetOne(float specialRotatedZ)
	{
		Vector3 destPosition = Vector3.zero;
		destPosition.x = playerOffset.x / testAngle * specialRotatedZ;

		if(playerControl.isLeftMove)
		{
			destPosition.x = - destPosition.x;
		}
		destPosition.x = Mathf.Clamp(destPosition.x, - playerOffset.x, playerOffset.x);

		var  pointF = playerOffset.z / Mathf.Pow(playerOffset.x, 2);
		destPosition.z = pointF * Mathf.Pow(destPosition.x, 2);
		destPosition.z = Mathf.Clamp(destPosition.z, - playerOffset.z, playerOffset.z);
		return destPosition;
	}

	/// <summary>
	/// Eases the model to modelDestPosTwo, with z taking 1.5 times longer (0.6 s). Once x and y are
	/// within 2 units, the current velocity is handed to flyControl so motion continues smoothly,
	/// and the horizontal manoeuvre is reset.
	/// </summary>
	private void setModelPositionTwo()
	{
		var needTime = 0.4f;

		var srcPosition = modelTF.localPosition;
		srcPosition.x = Mathf.SmoothDamp(srcPosition.x, modelDestPosTwo.x, ref srcVelocity2.x, needTime);
		srcPosition.y = Mathf.SmoothDamp(srcPosition.y, modelDestPosTwo.y, ref srcVelocity2.y, needTime);
		srcPosition.z = Mathf.SmoothDamp(srcPosition.z, modelDestPosTwo.z, ref srcVelocity2.z, needTime * 1.5f);
		modelTF.localPosition = srcPosition;
	
		if(Mathf.Abs(srcPosition.x - modelDestPosTwo.x) < 2f 
		&& Mathf.Abs(srcPosition.y - modelDestPosTwo.y) < 2f)
		{
			flyControl.fighterLocalPositionVelocity = srcVelocity2;
			setHozirontalReset();
		}
	}

	/// <summary>
	/// x shrinks linearly as the roll nears 360, and z is the inverse of a parabola offset by 20.
	/// With the defaults, x = 60 gives z = 65*sqrt(60/60)+20 = 85, and x = 15 gives z = 65*0.5+20 =
	/// 52.5.
	/// </summary>
	private Vector3 getModelDestOffsetTwo(float specialRotatedZ)
	{
		Vector3 destPosition = Vector3.zero;
		destPosition.x = playerOffset.x / 120f * (360f - specialRotatedZ);
		destPosition.x = Mathf.Clamp(destPosition.x, 0f, playerOffset.x);
		
		var  pointF = playerOffset.x / Mathf.Pow(playerOffset.z - 20f, 2);
		destPosition.z = Mathf.Sqrt(destPosition.x / pointF) + 20f;
		destPosition.z = Mathf.Clamp(destPosition.z, 0f, playerOffset.z);
				
		if(playerControl.isLeftMove)
		{
			destPosition.x = - destPosition.x;
		}
		
		return destPosition;
	}

	private void setHozirontalReset()
	{		
		setCameraHorizonReset();
		setPlayerHorizonReset();
		
		playerControl.setSpecialReset();
	}

	/// <summary>
	/// Puts playerTempTF back at its local origin and rotation so the next roll starts from the
	/// model's pose.
	/// </summary>
	private void setCameraHorizonReset()
	{
		srcVelocity = Vector3.zero;

		playerTempTF.localPosition = new Vector3(0f,0f,0f);
		playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
	}

	private void setPlayerHorizonReset()
	{
		specialRotated = Vector3.zero;
		specialRotateVelocity = Vector3.zero;
		
		isAutoAdjustOver = true;
	
		playerTempSpeedVelocity = 0f;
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

		// Restores both zoom minimums to -40.
		zoomCameraCombine.zoomForwardMin = -40f;
		zoomCameraCombine.zoomUpMin = -40f;
	}

	private void setPlayerVerticleReset()
	{
		specialRotated = Vector3.zero;	
		
		specialRotateVelocity = Vector3.zero;
		
		isAutoAdjustOver = true;
		step = 0;
		stepTime = 0;
	}

	public override void setVerticalRotateBySpecialUpward()
	{
		doPlayerVerticleUp();
		
	}

	/// <summary>
	/// Runs the upward flip as a state machine over step. The player always translates, and each
	/// case changes speed, rotation and camera until its exit condition advances step.
	/// </summary>
	private void doPlayerVerticleUp()
	{
		flyControl.setFighterPosition(modelTF, 0.5f);

		thisTransform.Translate(playerControl.leftSpeed*Time.deltaTime, 0f, playerControl.playerSpeed * Time.deltaTime);

		switch(step)
		{
			case 0:
			{

				// Lerp with factor deltaTime*4 closes a fixed share of the remaining gap each
				// frame, so speed approaches twice forwardForce.
				playerControl.playerSpeed = Mathf.Lerp(playerControl.playerSpeed, playerControl.forwardForce * 2f, Time.deltaTime * 4);

				setCameraOffsetEqualPlayer();					
				setZoomCameraForward(-50f,0.6f);
				setZoomCameraRight(0f, 1f);	
				setZoomCameraUp(-30f,0.6f);

				if(specialRotated.x > -70f)
				{
					specialRotated.x = Mathf.Lerp(specialRotated.x, -180f, Time.deltaTime * 2);
				}

				if(Mathf.Abs(specialRotated.z) < 180f)
				{
					specialRotated.z = Mathf.Lerp(specialRotated.z, -230f, Time.deltaTime * 2);
				}

				// The rotation is built from the pose captured in specialInit, so specialRotated
				// holds absolute angles from the start rather than per-frame increments.
				thisTransform.rotation = lastPlayerRotation * Quaternion.Euler(specialRotated);

				modelTF.localRotation = Quaternion.Slerp(modelTF.localRotation, Quaternion.identity, Time.deltaTime * 8);

				stepTime += Time.deltaTime;
				
				// Leaves case 0 only once pitch is past -70 and the roll magnitude is past 180.
				if(specialRotated.x < -70f && Mathf.Abs(specialRotated.z) > 180f)
				{
					stepTime = 0f;
					step++;
				}
				break;
			}
			case 1:
			{		
				// Slows toward half of forwardForce while the flip completes.
				playerControl.playerSpeed = Mathf.Lerp(playerControl.playerSpeed, playerControl.forwardForce * 0.5f, Time.deltaTime * 2);

				if(Mathf.Abs(specialRotated.z) < 180f)
				{
					specialRotated.z = Mathf.Lerp(specialRotated.z, -230f, Time.deltaTime);
				}
				// The pitch lerp speeds up as the case runs, from factor 0.2 up to 2 after 2 s.
				var lerpPara = Mathf.Clamp(stepTime, 0.2f, 2);
				if(specialRotated.x < 180f)
				{
				
					specialRotated.x = Mathf.Lerp(specialRotated.x, 300f, Time.deltaTime * lerpPara);
				}

				// Pitch is driven toward 300 but clamped to 180. Roll is clamped to -180. Both
				// therefore land on exactly 180, which the equality test below depends on.
				if(specialRotated.x > 180f)
				{
					specialRotated.x = 180f;
				}
				
				if(specialRotated.z < -180f)
				{
					specialRotated.z = -180f;
				}
			
				thisTransform.rotation = lastPlayerRotation * Quaternion.Euler(specialRotated);
				stepTime += Time.deltaTime;

				playerTempTF.rotation = Quaternion.Euler(balanceRotate);
 				// On the first frame of this case, the camera first catches up with the player's
 				// translation, then is parented under playerTempTF at the balance rotation.
 				if(cameraOffsetTF.parent == null)
				{
					setCameraOffsetEqualPlayer();	
					cameraOffsetTF.parent = playerTempTF;
				}

				// Starts at 1 and falls to the 0.35 floor after 0.65 s, so the camera rotation
				// settles faster as time passes.
				var offSetPara = Mathf.Clamp(1f - stepTime, 0.35f, 1f);
				setVerticleCameraOffsetRotationOne(offSetPara);
				setVerticleCameraOffsetPositionOne();
				
				setZoomCameraForward(-20f,0.6f);
				setZoomCameraRight(0f, 0.2f);		
				setZoomCameraUp(0f,0.6f);
			
				// Exact comparisons hold because of the clamps above. The case also has to last
				// more than one second.
				if(Mathf.Abs(specialRotated.z) == 180f && specialRotated.x == 180f 
				   &&	stepTime > 1f)
				   {		
						stepTime = 0;
						step++;
					   	
						isAutoAdjustOver = false;
						isVerticleSpecialRotateAngleOver = true;
				   	}
				break;
			}
			case 2:
				// Runs for a single frame. It hands the camera back to the player and reseeds
				// flyControl's follow state from the camera's current local pitch.
				if(cameraOffsetTF.parent != thisTransform)
				{
					cameraOffsetTF.parent = thisTransform;
				}
				playerTempTF.localEulerAngles = Vector3.zero;
				flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x, 0f, 0f));
				flyControl.setCameraOffsetParaReset();
				flyControl.setGravityMoveParaReset();
				
				stepTime = 0;
				step++;
				break;
			case 3:				
				// Normal flight control for 0.6 s, then a full vertical reset that also returns
				// step to 0.
				stepTime += Time.deltaTime;

				var acceleration = playerControl.currentAcceleration;
				flyControl.setGravityMove(acceleration, true);
				flyControl.setFighterLocal(modelTF, acceleration);
						
				setZoomCameraUp(0f, 0.3f);
				flyControl.setCameraFowwardPosition(0.5f);			
				flyControl.DoGeneralFollow();

				if(stepTime > 0.6f)
				{
					setVerticleReset();
				}
				break;
		}	
	}
	
	/// <summary>
	/// Smooths only the model's roll toward zero, keeping its pitch and yaw.
	/// </summary>
	private void autoAdjustModel(Transform modelTF,float needTime)
	{
		var modelEuler = modelTF.localEulerAngles;
		modelEuler.z = Mathf.SmoothDampAngle(modelEuler.z, 0f, ref autoAdjustVelocity.z, needTime);
		modelTF.localRotation = Quaternion.Euler(modelEuler);	
	}

	public bool isVerticalRotateStaticTime()
	{
		// True for one second after verticalRotateStartTime.
		if(verticalRotateStartTime + verticalRotateStaticTime > Time.time)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Picks a rotation rate from the angle to balanceRotate: below 30 degrees gives 120, below 60
	/// gives 100, below 120 gives 120, otherwise 150. The rate is smoothed so it does not jump
	/// between bands.
	/// </summary>
	private void updateAutoAdjustTime()
	{
		var angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
		
		var destTime = 80f;		
		if(angle < 30f)
			destTime = 120f;
		else if(angle < 60f)		
			destTime = 100f;		
		else if(angle < 120f)
			destTime = 120f;
		else
			destTime = 150f;

		autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, destTime, ref autoAdjustTimeVelocity, 0.2f);

	}

	private void autoAdjustPlayer2(float needTime)
	{
		var srcPlayerqua = thisTransform.rotation;

		var destPlayerqua = Quaternion.Euler(balanceRotate);

		// needTime acts as degrees per second here. At 120 and 60 fps, the player turns at most 2
		// degrees per frame toward balanceRotate.
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, destPlayerqua, Time.deltaTime * needTime);
	}

	private void doCameraVerticleUp()
	{
		setVerticalRotateUpward();
		setVerticalPositionUpward();
	}

	/// <summary>
	/// Does nothing until the flip angle phase has finished. It then rotates the camera back to the
	/// player's frame and reparents it once its local yaw is close to 0, running the full vertical
	/// reset.
	/// </summary>
	private void setVerticalRotateUpward()
	{
		if(isVerticleSpecialRotateAngleOver == false)
		{
			return;
		}
		playerTempTF.rotation = Quaternion.Euler(balanceRotate);
		if(cameraOffsetTF.parent == null)
		{
			cameraOffsetTF.parent = playerTempTF;
		}
		setVerticleCameraOffsetRotationOne(0.4f);
		if(Mathf.DeltaAngle(cameraOffsetTF.localEulerAngles.y, 0f) < 5f && cameraOffsetTF.parent != thisTransform)
		{
			cameraOffsetTF.parent = thisTransform;
			playerTempTF.localEulerAngles = Vector3.zero;
			flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x, 0f, 0f));
			flyControl.setCameraOffsetParaReset();
			flyControl.setGravityMoveParaReset();
			setVerticleReset();
			return;
		}
	
	}

	private void setVerticleCameraOffsetRotationOne(float time)
	{
		float needTime = time;

		var srcEuler = cameraOffsetTF.localEulerAngles;
		var destEuler = Vector3.zero;

		// Once yaw is within 10 degrees, the smoothing time drops to 0.1 s so the last few degrees
		// settle quickly.
		if(Mathf.Abs(Mathf.DeltaAngle(srcEuler.y, destEuler.y)) < 10f)
		{
			needTime = 0.1f;
		}
		srcEuler.x = Mathf.SmoothDampAngle(srcEuler.x, destEuler.x, ref srcAngleVelocity.x, needTime);
		srcEuler.y = Mathf.SmoothDampAngle(srcEuler.y, destEuler.y, ref srcAngleVelocity.y, needTime);
		srcEuler.z = Mathf.SmoothDampAngle(srcEuler.z, destEuler.z, ref srcAngleVelocity.z, needTime);	
	
		cameraOffsetTF.localEulerAngles = srcEuler;

	}

	private void setVerticalPositionUpward()
	{
		if(isVerticleSpecialRotateAngleOver == false)
		{			
			setCameraOffsetEqualPlayer();	
			setZoomCameraForward(-50f,0.6f);
			setZoomCameraRight(0f, 1f);		
			setZoomCameraUp(-50f,0.6f);
		}
		else 
		{			
			setCameraOffsetEqualPlayer();	

			setVerticleCameraOffsetPositionOne();

			setZoomCameraForward(-50f,0.6f);	
			setZoomCameraRight(0f, 0.2f);		
			setZoomCameraUp(0f,1f);
		}

		// Stored so the next setCameraOffsetEqualPlayer counts only this frame's movement.
		lastPlayerPosition = thisTransform.position;
	}

	/// <summary>
	/// Moves the detached camera by the player's displacement since the last call, so it follows
	/// position without following rotation. Updating lastPlayerPosition makes sure each
	/// displacement is applied once.
	/// </summary>
	private void setCameraOffsetEqualPlayer()
	{
		playerMoveVector = thisTransform.position - lastPlayerPosition;
		cameraOffsetTF.position += playerMoveVector;
		lastPlayerPosition = thisTransform.position;
	}

	/// <summary>
	/// Eases the camera to one unit above its parent. It shares srcVelocity with
	/// setModelPositionOne, and setCameraVerticleReset clears it.
	/// </summary>
	private void setVerticleCameraOffsetPositionOne()
	{
		var needTime = 0.3f;

		var srcPosition = cameraOffsetTF.localPosition;
		var destPosition = new Vector3(0f, 1f, 0f);
		srcPosition.x = Mathf.SmoothDamp(srcPosition.x, destPosition.x, ref srcVelocity.x, needTime);
		srcPosition.y = Mathf.SmoothDamp(srcPosition.y, destPosition.y, ref srcVelocity.y, needTime);	
		srcPosition.z = Mathf.SmoothDamp(srcPosition.z, destPosition.z, ref srcVelocity.z, needTime);
		cameraOffsetTF.localPosition = srcPosition;	
	}

			
	public override void setVerticalRotateBySpecialDownward()
	{		
		doPlayerVerticleDown();

		doCameraVerticlDown();
	}

	/// <summary>
	/// Pitches the player toward 90 degrees but caps the applied rotation at 70. Example: at x =
	/// 65, if the smoothed value is 72, offSet = 5, so the total applied rotation is exactly 70.
	/// The flag and hold timestamp are then set. During the pitch and the 0.5 s hold, only a third
	/// of the vertical acceleration is applied. After that, full acceleration is used with a faster
	/// z response time.
	/// </summary>
	private void doPlayerVerticleDown()
	{
		flyControl.accelerationNeedTime.z = 1.5f;
		
		var acceleration = playerControl.currentAcceleration;
		flyControl.setFighterLocal(modelTF, acceleration);

		float rotateMax = 70;
		if(specialRotated.x <= rotateMax)
		{
			flyControl.setGravityMove(new Vector3(0f, acceleration.y / 3f, 0f), false);

			var destRotateX = Mathf.SmoothDamp(specialRotated.x, 90f, ref specialRotateVelocity.x,0.5f);

			float offSet = 0;
			if(destRotateX >= rotateMax)
				offSet = rotateMax - specialRotated.x;
			else
				offSet = destRotateX - specialRotated.x;

			specialRotated.x = destRotateX;
			thisTransform.Rotate(-offSet,0f,0f);
			
			if(specialRotated.x > rotateMax)
			{
				verticalSpeedStartTime = Time.time;
				isVerticleSpecialRotateAngleOver = true;
			}
		}
		else if(isVerticalSpeedStaticTime())
		{
			flyControl.setGravityMove(new Vector3(0f, acceleration.y / 3f, 0f), false);
		}
		else
		{
			flyControl.accelerationNeedTime.z = 0.64f;
			flyControl.setGravityMove(acceleration, true);
		}

		thisTransform.Translate(playerControl.leftSpeed*Time.deltaTime, 0f, playerControl.playerSpeed * Time.deltaTime);
	}

	  public bool isVerticalSpeedStaticTime()
    {
        if(verticalSpeedStartTime + verticalSpeedStaticTime > Time.time)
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
	/// While pitching and holding, the camera turns in world space by flyControl.worldDirectionY.
	/// After that it smooths back, and stops once both reset flags are set.
	/// </summary>
	private void setVerticalPullRotationUpward()
	{
		if(isVerticleSpecialRotateAngleOver == false)
		{
			cameraOffsetTF.Rotate(flyControl.worldDirectionY, Space.World);
		}
		else if(isVerticalSpeedStaticTime())
		{
			cameraOffsetTF.Rotate(flyControl.worldDirectionY, Space.World);
		}
		else 
		{
			if(cameraOffsetResetOver == true && isSetVerticalPullCameraRotateResetOver == true)
			{
				return;
			}
			setPullCameraOffsetRotateReset();
		}
	}

	/// <summary>
	/// Smooths only the model's pitch to 0, forcing yaw to 0 and keeping roll. It marks the pitch
	/// reset done within 0.5 degrees and clears the shared angle velocity.
	/// </summary>
	private void setPullModelRotateReset()
	{
		var needTime = 0.5f;
		var srcEuler = modelTF.localEulerAngles;
		var destEuler = Vector3.zero;
		if(Mathf.Abs(Mathf.DeltaAngle(srcEuler.x, destEuler.x)) < 5f)
		{
			needTime = 0.2f;
		}

		srcEuler.x = Mathf.SmoothDampAngle(srcEuler.x, destEuler.x, ref srcAngleVelocity.x, needTime);
		
		modelTF.localEulerAngles = new Vector3(srcEuler.x, 0f, srcEuler.z);

		if(Mathf.Abs(Mathf.DeltaAngle(srcEuler.x, destEuler.x)) < 0.5f)
		{
			isSetVerticalPullCameraRotateResetOver = true;
			srcAngleVelocity = Vector3.zero;
		}	
	}

	/// <summary>
	/// The camera's target pitch comes from sideways acceleration, not zero. Yaw and roll target
	/// zero, and all three must be within 0.5 degrees to finish.
	/// </summary>
	private void setPullCameraOffsetRotateReset()
	{
		var needTime = 0.4f;

		var srcEuler = cameraOffsetTF.localEulerAngles;
		var destEuler = Vector3.zero;
		destEuler.x = getDestCameraOffsetDestEulerX();

		srcEuler.x = Mathf.SmoothDampAngle(srcEuler.x, destEuler.x, ref srcAngleVelocity.x, needTime);
		srcEuler.y = Mathf.SmoothDampAngle(srcEuler.y, destEuler.y, ref srcAngleVelocity.y, needTime);
		srcEuler.z = Mathf.SmoothDampAngle(srcEuler.z, destEuler.z, ref srcAngleVelocity.z, needTime);
		
		cameraOffsetTF.localEulerAngles = srcEuler;	

		if(Mathf.Abs(Mathf.DeltaAngle(srcEuler.x, destEuler.x)) < 0.5f
		&& Mathf.Abs(Mathf.DeltaAngle(srcEuler.y, destEuler.y)) < 0.5f
		&& Mathf.Abs(Mathf.DeltaAngle(srcEuler.z, destEuler.z)) < 0.5f)
		{
			isSetVerticalPullCameraRotateResetOver = true;
			srcAngleVelocity = Vector3.zero;
		}	
	}

	/// <summary>
	/// Sideways acceleration is clamped to ±0.25 and scaled by -35, so the result ranges over ±8.75
	/// degrees. For example, 0.1 gives -3.5.
	/// </summary>
	public float getDestCameraOffsetDestEulerX()
	{
		var acceleration = playerControl.currentAcceleration;

		acceleration.x = Mathf.Clamp(acceleration.x,
		-0.25f, 0.25f);
		var destEulerX = -acceleration.x * localXPara;
		return destEulerX;
	}

	private void setVerticalPullPositionUpward()
	{
		// Vertical zoom responds over one second during the pull. It is restored to 0.26 only when
		// the pull finishes.
		flyControl.zoomCameraTime.y = 1f;
		flyControl.setCameraOffset();
	
		if(isVerticleSpecialRotateAngleOver == false)
		{
			setZoomCameraUp(-20f, 1f);
			setVerticlePullCameraRelativePosition();
			lastPlayerPosition = thisTransform.position;
		}
		else if(isVerticalSpeedStaticTime())
		{
			setZoomCameraUp(-20f, 1f);
			setVerticlePullCameraRelativePosition();
			lastPlayerPosition = thisTransform.position;
		}
		else
		{
			if(cameraOffsetResetOver == true && isSetVerticalPullCameraRotateResetOver == true)
			{
				flyControl.zoomCameraTime.y = 0.26f;
				setVerticlePullReset();
				return;
			}

			setCameraOffsetReset(0.4f);
			setZoomCameraUp(0f, 0.4f);
			setZoomCameraForward(0f, 0.5f);
		}
	}

	/// <summary>
	/// Follows the player's displacement but pulls back 10 units per second along the player's
	/// forward direction, so the camera trails behind. Callers must update lastPlayerPosition
	/// afterwards.
	/// </summary>
	private void setVerticlePullCameraRelativePosition()
	{
		var playerMoveVector = thisTransform.position - lastPlayerPosition;
		cameraOffsetTF.position += playerMoveVector 
		- thisTransform.forward.normalized * Time.deltaTime * 10;
	}

	private void setCameraOffsetReset(float needTime) 
	{
		// The first call reparents the camera and zeroes its velocities. Later calls ease the
		// local position to one unit above the player, taking 0.1 s once x and z are within 1, and
		// report done within 0.1.
		if(cameraOffsetTF.parent == null)
		{
			cameraOffsetTF.parent = thisTransform;
			setVerticlePullCameraRelativePosition();
			srcAngleVelocity = Vector3.zero;
			cameraOffsetResetVelocity = Vector3.zero;
			
		}
		else
		{
			var srcPosition = cameraOffsetTF.localPosition; 
		
			var destPosition = new Vector3(0f, 1f, 0f);
			if(Mathf.Abs(srcPosition.x) < 1f && Mathf.Abs(srcPosition.z) < 1f)
			{
				needTime = 0.1f;
			}
		
			srcPosition.x = Mathf.SmoothDampAngle(srcPosition.x, destPosition.x, ref cameraOffsetResetVelocity.x, needTime);
			srcPosition.y = Mathf.SmoothDampAngle(srcPosition.y, destPosition.y, ref cameraOffsetResetVelocity.y, needTime);
			srcPosition.z = Mathf.SmoothDampAngle(srcPosition.z, destPosition.z, ref cameraOffsetResetVelocity.z, needTime);
		
			cameraOffsetTF.localPosition = srcPosition;

			if(Mathf.Abs(srcPosition.x) < 0.1f &&
			Mathf.Abs(srcPosition.y - destPosition.y) < 0.1f && 
			Mathf.Abs(srcPosition.z) < 0.1f)
			{
				cameraOffsetResetOver = true;
			}
		}
	}

	private void setVerticlePullReset() 
	{
		setCameraVerticleDownReset();
		setPlayerVerticleDownReset();

		playerControl.setSpecialReset();
	}

	/// <summary>
	/// Clears both reset flags so the next pull starts fresh. flyControl's follow state is seeded
	/// from the camera's current local angles.
	/// </summary>
	private void setCameraVerticleDownReset()
	{
		isSetVerticalPullCameraRotateResetOver = false;
		cameraOffsetResetOver = false;

		flyControl.setCameraFollowParaReset(cameraOffsetTF.localEulerAngles);

		zoomCameraCombine.zoomForwardMin = -40f;
		zoomCameraCombine.zoomUpMin = -40f;
	}

	private void setPlayerVerticleDownReset()
	{
		specialRotated = Vector3.zero;	
		
		specialRotateVelocity = Vector3.zero;
	}


	/// <summary>
	/// Each zoom axis has its own velocity component in cameraZoomVelocity, so calls for up, right
	/// and forward in the same frame do not interfere.
	/// </summary>
	private void setZoomCameraUp(float zoomDest, float needTime)
	{
		zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);	
	}	

	public void setZoomCameraRight(float targetZoomRight, float needTime)
	{
		// Only the right zoom target is clamped to the camera's limits. Up and forward targets are
		// used as given.
		targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, 
		zoomCameraCombine.zoomRightMax);
		zoomCameraCombine.currentZoomRight =  Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, 
		targetZoomRight, ref cameraZoomVelocity.x, needTime);
	}

	 public void setZoomCameraForward(float targetZoomForward, float needTime)
	{
	
		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, 
		targetZoomForward, ref cameraZoomVelocity.z, needTime);
	}
}
