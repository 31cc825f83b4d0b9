/*
 * Runs a scripted fighter manoeuvre in one of three modes: a sideways barrel roll, an upward
 * half-loop and a downward pull. The mode is chosen once in specialInit from the playerControl
 * flags. One of the three public per-frame entry points is then called each frame; each rotates
 * the player root and model step by step, tracking progress in the inherited specialRotated
 * vector. The same frame also moves the camera rig (cameraOffsetTF, sometimes detached from the
 * player) and the zoomCameraCombine values through SmoothDamp. When a mode reaches its end
 * condition, reset helpers zero the shared SmoothDamp velocities and flags and call
 * playerControl.setSpecialReset, so the next manoeuvre starts from rest.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SpecialRotateEight : SpecialRotate
{
	/// <summary>
	/// Player root; every mode moves it each frame with a local-space Translate.
	/// </summary>
	public Transform thisTransform;
	private Transform playerTempTF;
	/// <summary>
	/// x is the pitch the upward loop turns through (180 degrees). The roll compares against half
	/// of z, so with 720 it finishes after 360 degrees of roll.
	/// </summary>
	public Vector3 specialMoveScale = new Vector3(180,0,720);
	private Vector3 specialRotateVelocity = Vector3.zero;
	/// <summary>
	/// SmoothDamp velocity shared by the roll's first model-offset phase and the upward
	/// camera-offset move. Each reset zeroes it so one manoeuvre's speed does not leak into the
	/// next.
	/// </summary>
	private Vector3 srcVelocity = Vector3.zero;
	private Vector3 srcVelocity2 = Vector3.zero;
	private Vector3 srcAngleVelocity = Vector3.zero;
	
	private Transform modelTF;
	private Transform cameraOffsetTF;
	private Transform cameraOffsetTempTF;
	
	private PlayerControl5 playerControl;
	private FlyControl flyControl;
	private ZoomCameraCombine zoomCameraCombine;
	
	/// <summary>
	/// World euler orientation the upward loop steers the player toward after the half-loop;
	/// computed in specialInit.
	/// </summary>
	public Vector3 balanceRotate = Vector3.zero;
	
	/// <summary>
	/// Seconds after the upward pitch ends during which forward speed is doubled.
	/// </summary>
	private float verticalRotateStaticTime = 1f;
	private float verticalRotateStartTime;
	
	/// <summary>
	/// Seconds after the downward pitch ends during which gravity stays weakened and the camera
	/// keeps rotating freely.
	/// </summary>
	private float verticalSpeedStaticTime = 0.5f;
	private float verticalSpeedStartTime;
	
	/// <summary>
	/// Set once the pitch target is crossed; the camera methods switch behaviour on it.
	/// </summary>
	public bool isVerticleSpecialRotateAngleOver = false;
	public bool isAutoAdjustOver = true;

	/// <summary>
	/// Used as degrees per second by RotateTowards in autoAdjustPlayer2, not as a duration.
	/// </summary>
	private float autoAdjustTime = 120f;
	private float autoAdjustTimeVelocity = 0f;
	
	private Vector3 autoAdjustVelocity = Vector3.zero;
	private Vector3 cameraZoomVelocity = Vector3.zero;
	
	
	/// <summary>
	/// The downward pull ends only when this and cameraOffsetResetOver are both true.
	/// </summary>
	private bool isSetVerticalPullCameraRotateResetOver = false;
	private bool cameraOffsetResetOver = false;
	private Vector3 cameraOffsetResetVelocity = Vector3.zero;

	private Vector3 cameraOffsetlocalEuler = Vector3.zero;

	private Quaternion cameraQuaWhenSeparate = Quaternion.identity;

	/// <summary>
	/// Caches the transforms and scripts from executeOrder. Every other method dereferences these
	/// fields, so this must run before specialInit and the per-frame methods.
	/// </summary>
	public override void initTransfomrAndScript(ExecuteOrder executeOrderPara)
	{
		executeOrder = executeOrderPara;
		
		this.thisTransform = executeOrder.thisTransform;	
		this.playerTempTF = executeOrder.playerTempTF;
		this.modelTF = executeOrder.modelTF;
		this.cameraOffsetTF = executeOrder.cameraOffsetTF;
		this.cameraOffsetTempTF = executeOrder.cameraOffsetTemp;
		
		this.playerControl = executeOrder.playerControl;
		this.flyControl = this.playerControl.flyControl;
		this.zoomCameraCombine = executeOrder.zoomCameraCombine;
	}
	
	public override void specialInit()
	{	
		// Sideways roll: a 300 unit/s lateral burst whose sign follows the direction, damped to
		// zero during the roll.
		if(playerControl.isHorizonMove)
		{
			if(playerControl.isLeftMove)
			{
				playerControl.leftSpeed = -300f;
			}
			else
			{
				playerControl.leftSpeed = 300f;
			}
			srcVelocity = Vector3.zero;
			srcVelocity2 = Vector3.zero;
			
			// playerTempTF starts at the model's current world pose, so the roll is applied on top
			// of the attitude at entry.
			playerTempTF.rotation = modelTF.rotation;
			playerTempTF.position = modelTF.position;
			
			MonoSingleton<DFMController>.inst.ExitDFM();
			
		}
		else if(playerControl.isLeftMove)
		{
			// Flips the current orientation 180 degrees about local x, then adds 180 to euler z.
			// Worked example: level at yaw 0 gives Euler(180,0,0) = (0,180,180); adding z gives
			// (0,180,360), which is level flight facing the opposite way.
			balanceRotate = (thisTransform.rotation*Quaternion.Euler(180,0f,0f)).eulerAngles + new Vector3(0f,0f,180f);
			
			isVerticleSpecialRotateAngleOver = false;
			autoAdjustTime = 120f;
			autoAdjustTimeVelocity = 0f;
			
			// The camera is detached so it stays put in the world while the player pitches;
			// lastPlayerPosition is the baseline for later per-frame deltas.
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;
			
			playerTempTF.rotation = Quaternion.Euler(balanceRotate);
			// A temporary camera copy is parented under playerTempTF at the camera's exact world
			// pose.
			cameraOffsetTempTF.parent = playerTempTF;
			cameraOffsetTempTF.position = cameraOffsetTF.position;
			cameraOffsetTempTF.rotation = cameraOffsetTF.rotation;
		}
		else
		{
			// Downward pull: only the camera's local rotation is recorded before it is detached
			// from the player.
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
		// Translate is in local space, so the decaying leftSpeed pushes sideways and playerSpeed
		// pushes forward along the current heading.
		thisTransform.Translate(
							playerControl.leftSpeed*Time.deltaTime,
							0f,playerControl.playerSpeed*Time.deltaTime);
		
		
		
	}	
	
	private void doPlayerHorizonRotate()
	{
		Vector3 accelerationPara = playerControl.currentAcceleration;
		
		flyControl.setGravityMove(accelerationPara);
		// The roll phase runs while z is at most 360. It is damped toward 365 because SmoothDamp
		// only approaches its target, and a target past 360 guarantees the test eventually fails.
		if(specialRotated.z <= specialMoveScale.z/2f)
		{
			flyControl.setFighterLocal(playerTempTF,accelerationPara);
		
			// Lateral speed decays from ±300 toward 0 over about 0.5 s.
			playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed,0f,ref playerTempSpeedVelocity,0.5f);
			specialRotated.z = Mathf.SmoothDamp(specialRotated.z,specialMoveScale.z/2f + 5f,
									ref specialRotateVelocity.z,0.68f);
			if(playerControl.isLeftMove)
			{
				// The roll sign follows the direction, so left and right rolls turn opposite ways.
				modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0f,0f,specialRotated.z);
			}
			else
			{
				modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0f,0f,specialRotated.z);
			}
		}
		else 
		{
			// Once past 360 degrees, the model returns to ordinary acceleration-driven control.
			flyControl.setFighterLocal(modelTF,accelerationPara);
		}
		
	}
	private float playerTempSpeedVelocity = 0f;
	
	private void doPlayerHorizonPosition()
	{
		// Below 320 degrees the model swings outward along a curve; after that it is pulled back
		// toward modelDestPosTwo.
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
	
	public Vector3 playerOffset = new Vector3(85,0,85);
	public float testAngle = 180;
	
	private void setModelPositionOne()
	{
	
		// Only x and z are damped; y keeps whatever value the model already had.
		Vector3 modelDestOffset = getModelDestOffsetOne(specialRotated.z);
		Vector3 modelPositionPara = modelTF.localPosition;
		
		float needTime = 0.2f;
		modelPositionPara.x = Mathf.SmoothDamp(modelPositionPara.x,modelDestOffset.x,ref srcVelocity.x,needTime);
		modelPositionPara.z = Mathf.SmoothDamp(modelPositionPara.z,modelDestOffset.z,ref srcVelocity.z,needTime);
		
		modelTF.localPosition = modelPositionPara;
		
	}
	
	private Vector3 getModelDestOffsetOne(float specialRotatedZ)
	{
		Vector3 destOffset = Vector3.zero;

		// x grows linearly with roll angle: 85/180 units per degree, with the sign set by
		// direction and clamped to ±85. For example, z = 90 gives 42.5.
		destOffset.x = playerOffset.x/testAngle*specialRotatedZ;
		if(playerControl.isLeftMove)
		{
			destOffset.x = -destOffset.x;
		}
		 
		destOffset.x = Mathf.Clamp(destOffset.x,-playerOffset.x,playerOffset.x);
		
		// The forward offset follows a parabola through (±85, 85): b = 85/85² = 1/85. At x = 42.5
		// this gives z = 21.25, and at x = 85 it gives z = 85.
		float b = playerOffset.z/Mathf.Pow(playerOffset.x,2);;
		destOffset.z = b*Mathf.Pow(destOffset.x,2);
		
		destOffset.z = Mathf.Clamp(destOffset.z,-playerOffset.z,playerOffset.z);
		
		return destOffset;
	}
	public Vector3 modelDestPosTwo = new Vector3(0,0,10);
	private void setModelPositionTwo()
	{
		
		// z takes 1.5 times as long (0.72 s) as x and y.
		float needTime = 0.48f;

		
		Vector3 modelPositionPara = modelTF.localPosition;
		modelPositionPara.x = Mathf.SmoothDamp(modelPositionPara.x,modelDestPosTwo.x,ref srcVelocity2.x,needTime);
		modelPositionPara.y = Mathf.SmoothDamp(modelPositionPara.y,modelDestPosTwo.y,ref srcVelocity2.y,needTime);
		modelPositionPara.z = Mathf.SmoothDamp(modelPositionPara.z,modelDestPosTwo.z,ref srcVelocity2.z,needTime*1.5f);
		
		modelTF.localPosition = modelPositionPara;
		
		// Being within 2 units on x and y ends the roll. The current velocity is handed to
		// flyControl so the model keeps moving smoothly after control passes back.
		if(Mathf.Abs(modelPositionPara.x - modelDestPosTwo.x) < 2f
			&& Mathf.Abs(modelPositionPara.y - modelDestPosTwo.y) < 2f)
		{
			flyControl.fighterLocalPositionVelocity = srcVelocity2;
			setHozirontalReset();
		}
	}
	
	private Vector3 getModelDestOffsetTwo(float specialRotatedZ)
	{
		Vector3 destOffset = Vector3.zero;
		
		destOffset.x = playerOffset.x/120 * (360 - specialRotatedZ);
		destOffset.x = Mathf.Clamp(destOffset.x,0,playerOffset.x);
		
		float a = playerOffset.x/Mathf.Pow(playerOffset.z-20,2);
		destOffset.z = Mathf.Sqrt(destOffset.x/a) + 20f;
		destOffset.z  = Mathf.Clamp(destOffset.z,0,playerOffset.z);
		if(playerControl.isLeftMove)
		{
			destOffset.x = - destOffset.x;
		}
		
		return destOffset;
	}
	
	private void setHozirontalReset()
	{
		setCameraHorizonReset();
		setPlayerHorizonReset();
		
		playerControl.setSpecialReset();
	}
	
	
	/// <summary>
	/// Returns playerTempTF to its parent's origin and orientation.
	/// </summary>
	private void setCameraHorizonReset()
	{
		srcVelocity = Vector3.zero;
		
		playerTempTF.localPosition = new Vector3(0,0,0);
		playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);;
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
		
		// Restores both zoom minima to -40.
		zoomCameraCombine.zoomForwardMin = -40f;
		zoomCameraCombine.zoomUpMin = -40f;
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
		flyControl.setFighterPosition(modelTF,0.5f);
		
		// Pitch is damped toward 270 so it is sure to pass 180, but each step is capped so the
		// total turned stops at exactly 180. Example: specialRotated.x = 170 and destA = 185 give
		// needA = 10.
		if(specialRotated.x <= specialMoveScale.x)
		{
			float destA = Mathf.SmoothDamp(specialRotated.x,specialMoveScale.x+90,
											ref specialRotateVelocity.x,0.6f);
			
			float needA = 0f;
			
					
			if(destA >= specialMoveScale.x)
			{
				needA = specialMoveScale.x - specialRotated.x;	
			}
			else
			{
				needA = destA - specialRotated.x;
			}
			
			specialRotated.x = destA;
			
			// A negative x rotation pitches the nose up in Unity's left-handed frame.
			thisTransform.Rotate(-needA,0f,0f);
			
			// Crossing 180 starts the auto-adjust toward balanceRotate and the doubled-speed
			// window.
			if(specialRotated.x > specialMoveScale.x)
			{
				isAutoAdjustOver = false;
				isVerticleSpecialRotateAngleOver = true;
				
				
				verticalRotateStartTime = Time.time;
			}
		}
		else
		{
			// During the first verticalRotateStaticTime seconds the model roll and body rotation
			// are adjusted at doubled speed, with no completion test.
			if(isVerticalRotateStaticTime())
			{
				updateAutoAdjustTime();
				
				playerControl.playerSpeed = playerControl.forwardForce*2f;
				if(!isAutoAdjustOver)
				{
					autoAdjustPlayer2(autoAdjustTime);
					
					autoAdjustModel(modelTF,0.3f);
				}
			}
			else
			{	
				updateAutoAdjustTime();
				
				playerControl.playerSpeed = playerControl.forwardForce;
				if(!isAutoAdjustOver)
				{
					var quaternionDelta = Quaternion.Angle(thisTransform.rotation,
											Quaternion.Euler(balanceRotate));

					autoAdjustModel(modelTF,0.3f);

					autoAdjustPlayer2(autoAdjustTime);
					
					// Auto-adjust completes when the model roll and body orientation are both
					// within 0.5 degrees; both are then snapped to their exact targets.
					if(Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z,0f)) < 0.5
						&& quaternionDelta < 0.5)
					{
						isAutoAdjustOver = true;
						
						modelTF.localRotation = Quaternion.identity;
						thisTransform.rotation = Quaternion.Euler(balanceRotate);
					}
				}
				else
				{
					// Normal flight control resumes only after setVerticalRotateUpward has
					// reparented the camera back to the player.
					if(cameraOffsetTF.parent == thisTransform)
					{
						var currentAcceleration = playerControl.currentAcceleration;
	
						flyControl.setGravityMove(currentAcceleration);
						flyControl.setFighterLocal(modelTF,currentAcceleration);
					}
				}
			}
			
		}
		
		thisTransform.Translate(playerControl.leftSpeed*Time.deltaTime,
								0,
								playerControl.playerSpeed*Time.deltaTime);
		
	}
	
	/// <summary>
	/// The parameter and local variable shadow the fields of the same names; only the model's roll
	/// (z) is damped to zero.
	/// </summary>
	private void autoAdjustModel(Transform modelTF,float needTime)
	{
	
		var specialRotated = modelTF.localEulerAngles;
		specialRotated.z = Mathf.SmoothDampAngle(specialRotated.z,0,
									ref autoAdjustVelocity.z,needTime);
		
		modelTF.localRotation = Quaternion.Euler(specialRotated);
	}
	
	public bool isVerticalRotateStaticTime()
	{
		// True for verticalRotateStaticTime seconds after verticalRotateStartTime.
		if(verticalRotateStartTime+verticalRotateStaticTime > Time.time)
		{
			return true;
		}
		return false;
	}
	
	private void updateAutoAdjustTime()
	{
		// Chooses a turn rate from the remaining angle: below 30 → 120, below 60 → 100, below 120
		// → 120, otherwise 150 degrees per second. The rate is damped over 0.2 s so it does not
		// jump between bands.
		var quaternionDelta = Quaternion.Angle(thisTransform.rotation,
											Quaternion.Euler(balanceRotate));
		float destAutoAdjustTime = 80;
		if(quaternionDelta < 30)
		{
			destAutoAdjustTime = 120;
		}
		else if(quaternionDelta < 60)
		{
			destAutoAdjustTime = 100;
		}
		else if(quaternionDelta < 120)
		{
			destAutoAdjustTime = 120;
		}
		else
		{
			destAutoAdjustTime = 150;
		}
		
		autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime,destAutoAdjustTime,
											ref autoAdjustTimeVelocity,0.2f);
	}
	
	private void autoAdjustPlayer2(float needTime)
	{
		var rotationCurrent = thisTransform.rotation;
		var destRotation = Quaternion.Euler(balanceRotate);
		
		// The step is capped at deltaTime·needTime degrees per frame. At 60 fps with 120 that is 2
		// degrees per frame, and the rotation never overshoots.
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation,
							destRotation,Time.deltaTime*needTime);
	}
	
	private void doCameraVerticleUp()
	{
		setVerticalRotateUpward();
		setVerticalPositionUpward();
	}
	
	/// <summary>
	/// Nothing happens until the pitch is over. The camera then rides playerTempTF, held at
	/// balanceRotate, while its local rotation settles to zero; once auto-adjust finishes it is
	/// reparented to the player and every reset runs.
	/// </summary>
	private void setVerticalRotateUpward()
	{
		if(!isVerticleSpecialRotateAngleOver)
		{	
			return;
		}
		playerTempTF.rotation = Quaternion.Euler(balanceRotate);
		
		if(!isAutoAdjustOver)
		{
			if(cameraOffsetTF.parent == null)
			{
				cameraOffsetTF.parent = playerTempTF;
			}
			setVerticleCameraOffsetRotationOne();
		}
		else
		{
			if(cameraOffsetTF.parent != thisTransform)
			{
				cameraOffsetTF.parent = thisTransform;
		
				playerTempTF.localEulerAngles = Vector3.zero + new Vector3(0,0f,0f);
				
				// The camera's current local pitch is passed on so the follow logic continues from
				// it instead of snapping.
				flyControl.setCameraFollowParaReset(new Vector3(cameraOffsetTF.localEulerAngles.x,0f,0f));
				
				flyControl.setCameraOffsetParaReset();
				flyControl.setGravityMoveParaReset();
				
				setVerticleReset();
				
				return;	
			}
		}
	}

	
	 
	
	private void setVerticleCameraOffsetRotationOne()
	{
		float needTime = 0.4f;
		var cameraOffsetEulerPara = cameraOffsetTF.localEulerAngles;
		Vector3 cameraOffsetEulerDest = Vector3.zero;
		
		// Within 5 degrees of the target yaw, the damping time drops to 0.1 s to close the last
		// gap quickly.
		if(Mathf.Abs(Mathf.DeltaAngle(cameraOffsetEulerPara.y,cameraOffsetEulerDest.y)) < 5f)
		{
			needTime = 0.1f;
		}
		
		cameraOffsetEulerPara.x = Mathf.SmoothDampAngle(cameraOffsetEulerPara.x,cameraOffsetEulerDest.x,
												ref srcAngleVelocity.x,needTime);
		cameraOffsetEulerPara.y = Mathf.SmoothDampAngle(cameraOffsetEulerPara.y,cameraOffsetEulerDest.y,
												ref  srcAngleVelocity.y,needTime);
		cameraOffsetEulerPara.z = Mathf.SmoothDampAngle(cameraOffsetEulerPara.z,cameraOffsetEulerDest.z,
												ref  srcAngleVelocity.z,needTime);
		
		cameraOffsetTF.localEulerAngles = cameraOffsetEulerPara;
	}
	
	private Vector3 lastPlayerPosition = Vector3.zero;
	/// <summary>
	/// Before the pitch ends, the detached camera is shifted by the player's per-frame movement,
	/// keeping its world offset without turning with the player.
	/// </summary>
	private void setVerticalPositionUpward()
	{
		if(!isVerticleSpecialRotateAngleOver)
		{
			setCameraOffsetEqualPlayer();		
			
			setZoomCameraForward(-50,0.6f);		
			setZoomCameraRight(0,1f);
		}
		else
		{
			if(!isAutoAdjustOver)
			{
				setVerticleCameraOffsetPositionOne();
				
				setZoomCameraForward(-50,0.6f);
				setZoomCameraRight(0,0.2f);
			}
		}
		
		
		
		// Updated every frame so the next delta is exactly one frame of movement.
		lastPlayerPosition = thisTransform.position;
	}
	
	private Vector3 playerMoveVector = Vector3.zero;
	private void setCameraOffsetEqualPlayer()
	{
		playerMoveVector = thisTransform.position - lastPlayerPosition;
					
		cameraOffsetTF.position = cameraOffsetTF.position + playerMoveVector;
	}
	
	private void setVerticleCameraOffsetPositionOne()
	{
		
		// The target is one unit above the parent (playerTempTF), reached over 0.3 s.
		Vector3 cameraOffsetPositionDest = new Vector3(0,1,0);
		
		
		float needTime = 0.3f;
		var cameraOffsetPositionPara = cameraOffsetTF.localPosition;
		cameraOffsetPositionPara.x = Mathf.SmoothDamp(cameraOffsetPositionPara.x,cameraOffsetPositionDest.x,
											ref srcVelocity.x,needTime);
		cameraOffsetPositionPara.y = Mathf.SmoothDamp(cameraOffsetPositionPara.y,cameraOffsetPositionDest.y,
											ref srcVelocity.y,needTime);
		cameraOffsetPositionPara.z = Mathf.SmoothDamp(cameraOffsetPositionPara.z,cameraOffsetPositionDest.z,
											ref srcVelocity.z,needTime);
		cameraOffsetTF.localPosition = cameraOffsetPositionPara;
		
	}
	
	public override void setVerticalRotateBySpecialDownward()
	{
		doPlayerVerticleDown();
		doCameraVerticlDown();
	}
	
	/// <summary>
	/// The downward pull pitches 70 degrees, damping toward 90 so the threshold is crossed, with
	/// the same step capping as the upward loop.
	/// </summary>
	private void doPlayerVerticleDown()
	{

		
		// Acceleration damping is slower during the dive (1.5) and quicker once the pitch and hold
		// window have passed (0.64).
		flyControl.accelerationNeedTime.z = 1.5f;
		var currentAcceleration = playerControl.currentAcceleration;
		
		flyControl.setFighterLocal(modelTF,currentAcceleration);
		
		float destRotate = 70;
		if(specialRotated.x <= destRotate)
		{
			
			// Only a third of the vertical input is applied as gravity movement while pitching.
			flyControl.setGravityMove(new Vector3(0f,currentAcceleration.y/3,0f),false);
			
			float destA = Mathf.SmoothDamp(specialRotated.x,90,
											ref specialRotateVelocity.x,0.5f);
			
			float needA = 0f;
			
			if(destA >= destRotate)
			{
				needA = destRotate - specialRotated.x;	
			}
			else
			{
				needA = destA - specialRotated.x;
			}
			
			specialRotated.x = destA;
			
			thisTransform.Rotate(-needA,0,0);
			
			// Crossing 70 degrees starts the verticalSpeedStaticTime window.
			if(specialRotated.x > destRotate)
			{
				verticalSpeedStartTime = Time.time;
				isVerticleSpecialRotateAngleOver = true;
			}
		}
		else
		{
			if(isVerticalSpeedStaticTime())
			{
				flyControl.setGravityMove(new Vector3(0f,currentAcceleration.y/3,0f),false);
			}
			else
			{
				flyControl.accelerationNeedTime.z = 0.64f;
				flyControl.setGravityMove(currentAcceleration);
			}
		}
		
		thisTransform.Translate(playerControl.leftSpeed*Time.deltaTime,0,
								playerControl.playerSpeed*Time.deltaTime);
	}
	
	public bool isVerticalSpeedStaticTime()
	{
		// True for verticalSpeedStaticTime seconds after verticalSpeedStartTime.
		if(verticalSpeedStartTime+verticalSpeedStaticTime > Time.time)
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
		// While pitching and during the hold window, the detached camera is rotated in world space
		// by flyControl.worldDirectionY.
		if(!isVerticleSpecialRotateAngleOver)
		{
			cameraOffsetTF.Rotate(flyControl.worldDirectionY,Space.World);
		}
		else
		{
			if(isVerticalSpeedStaticTime())
			{
				cameraOffsetTF.Rotate(flyControl.worldDirectionY,Space.World);	
			}
			else
			{
				// After the window, the camera rotation keeps settling until both reset flags are
				// true.
				if(!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
				{
					setPullCameraOffsetRotateReset();
				}
			}
		}
	}
	
	private void setPullModelRotateReset()
	{
		float needTime = 0.5f;	
		Vector3 modelXPara = modelTF.localEulerAngles;
		Vector3 modelXDest = Vector3.zero;
		
		if(Mathf.Abs(Mathf.DeltaAngle(modelXPara.x,modelXDest.x)) < 5f)
		{
			needTime = 0.2f;
		}
		
		modelXPara.x = Mathf.SmoothDampAngle(modelXPara.x,modelXDest.x,
											ref  this.srcAngleVelocity.x,needTime);
		modelTF.localEulerAngles = new Vector3(modelXPara.x,0,modelXPara.z);
		
		
		if(Mathf.Abs(Mathf.DeltaAngle(modelXPara.x,modelXDest.x)) < 0.5f)
		{
			isSetVerticalPullCameraRotateResetOver = true;
			
			srcAngleVelocity = Vector3.zero;
		}
	}
	
	private void setPullCameraOffsetRotateReset()
	{
		// The camera's local rotation is damped toward (destX, 0, 0). The rotate-done flag is set
		// within 0.5 degrees on every axis, and the shared angle velocity is then zeroed.
		float needTime = 0.4f;	
		var cameraOffsetXPara = cameraOffsetTF.localEulerAngles;
		Vector3 cameraOffsetXDest = Vector3.zero;

		
		cameraOffsetXDest.x = getDestCameraOffsetDestEulerX();
		
		
		cameraOffsetXPara.x = Mathf.SmoothDampAngle(cameraOffsetXPara.x,cameraOffsetXDest.x,
											ref srcAngleVelocity.x,needTime);
		cameraOffsetXPara.y = Mathf.SmoothDampAngle(cameraOffsetXPara.y,cameraOffsetXDest.y,
											ref  srcAngleVelocity.y,needTime);
		cameraOffsetXPara.z = Mathf.SmoothDampAngle(cameraOffsetXPara.z,cameraOffsetXDest.z,
											ref  srcAngleVelocity.z,needTime);
		
		cameraOffsetTF.localEulerAngles = cameraOffsetXPara;
		
		if(Mathf.Abs(Mathf.DeltaAngle(cameraOffsetXPara.x,cameraOffsetXDest.x)) < 0.5f
			&& Mathf.Abs(Mathf.DeltaAngle(cameraOffsetXPara.y,cameraOffsetXDest.y)) < 0.5f
			&& Mathf.Abs(Mathf.DeltaAngle(cameraOffsetXPara.z,cameraOffsetXDest.z)) < 0.5f)
		{
			isSetVerticalPullCameraRotateResetOver = true;
			
			srcAngleVelocity = Vector3.zero;
		}
	}
	
	private float localXPara = 35f;
	
	/// <summary>
	/// Lateral acceleration is clamped to ±0.25 and scaled by -35, so the pitch target stays within
	/// ±8.75 degrees. Example: x = 0.1 gives -3.5.
	/// </summary>
	public float getDestCameraOffsetDestEulerX()
	{
		Vector3 currentAcceleration = playerControl.currentAcceleration;
		currentAcceleration.x = Mathf.Clamp(currentAcceleration.x,-0.25f,0.25f);
		
		float destEularX = -currentAcceleration.x*localXPara;
		
		return destEularX;
	}
	
	private void setVerticalPullPositionUpward()
	{
		// Reset to 1 every frame and lowered to 0.26 only on the frame the pull finishes.
		flyControl.zoomCameraTime.y = 1;
		flyControl.setCameraOffset();
		
		if(!isVerticleSpecialRotateAngleOver)
		{
			setZoomCameraUp(-40,1);
			setVerticlePullCameraRelativePosition();
			
			lastPlayerPosition = thisTransform.position;
		}
		else
		{
			if(isVerticalSpeedStaticTime())
			{
				setZoomCameraUp(-40,1);
				setVerticlePullCameraRelativePosition();
				
				lastPlayerPosition = thisTransform.position;
			}
			else
			{
				if(!cameraOffsetResetOver || !isSetVerticalPullCameraRotateResetOver)
				{
					setCameraOffsetReset(0.4f);					
	
					setZoomCameraUp(0,0.4f);
					setZoomCameraForward(0,0.5f);
				}
				else
				{
					flyControl.zoomCameraTime.y = 0.26f;
					setVerticlePullReset();
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the camera with the player, then pulls it back 10 units per second along the player's
	/// forward axis, so it falls behind during the dive.
	/// </summary>
	private void setVerticlePullCameraRelativePosition()
	{
		Vector3 relativePosition = thisTransform.position - lastPlayerPosition;
		cameraOffsetTF.position = cameraOffsetTF.position + relativePosition
			- thisTransform.forward.normalized*Time.deltaTime*10f;
		
		
		
	}
	
	private void setCameraOffsetReset(float needTime)
	{
		// On the first reset frame the camera is only reparented and nudged, and velocities are
		// cleared. Damping of the local position begins on the next frame.
		if(cameraOffsetTF.parent == null)
		{
			cameraOffsetTF.parent = thisTransform;	//player
			setVerticlePullCameraRelativePosition();
			
			srcAngleVelocity = Vector3.zero;
			cameraOffsetResetVelocity = Vector3.zero;
			
			return;
		}
		
		//offset 
		Vector3 cameraOffsetPositionDest = new Vector3(0,1,0);
		var cameraOffsetPositionPara = cameraOffsetTF.localPosition;
		// Once x and z are within 1 unit of the parent, damping time drops to 0.1 s.
		if(Mathf.Abs(cameraOffsetPositionPara.x) < 1f
			&& Mathf.Abs(cameraOffsetPositionPara.z) < 1f)
		{
			needTime = 0.1f;
		}
		
		cameraOffsetPositionPara.x = Mathf.SmoothDampAngle(cameraOffsetPositionPara.x,cameraOffsetPositionDest.x,
											ref cameraOffsetResetVelocity.x,needTime);
		cameraOffsetPositionPara.y = Mathf.SmoothDampAngle(cameraOffsetPositionPara.y,cameraOffsetPositionDest.y,
											ref cameraOffsetResetVelocity.y,needTime);
		cameraOffsetPositionPara.z = Mathf.SmoothDampAngle(cameraOffsetPositionPara.z,cameraOffsetPositionDest.z,
											ref cameraOffsetResetVelocity.z,needTime);
		
		cameraOffsetTF.localPosition = cameraOffsetPositionPara;
		
		// This is the only place cameraOffsetResetOver becomes true; setCameraVerticleDownReset
		// clears it for the next pull.
		if(
			Mathf.Abs(cameraOffsetPositionPara.x) < 0.1f
			&& Mathf.Abs(cameraOffsetPositionPara.y - cameraOffsetPositionDest.y) < 0.1f
			&& Mathf.Abs(cameraOffsetPositionPara.z) < 0.1f)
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
		// Both flags are cleared so the next downward pull repeats its camera reset.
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
	/// The up, right and forward zoom setters each use their own component of cameraZoomVelocity,
	/// so they can run in the same frame without interfering.
	/// </summary>
	private void setZoomCameraUp(float zoomDest,float needTime)
	{
		zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp,zoomDest,
									ref cameraZoomVelocity.y,needTime);
	}
	
	public void setZoomCameraRight(float targetZoomRight,float needTime)
	{
		// Only the right zoom target is clamped to the camera's allowed range.
		targetZoomRight = Mathf.Clamp(targetZoomRight,
						zoomCameraCombine.zoomRightMin,zoomCameraCombine.zoomRightMax);
		zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight,targetZoomRight,
						ref cameraZoomVelocity.x,needTime);
	}
	
	public void setZoomCameraForward(float targetZoomForward,float needTime)
	{
		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward,
										targetZoomForward,
										ref cameraZoomVelocity.z,needTime);
	}
	
	
}
