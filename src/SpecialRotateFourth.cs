/*
 * Drives a scripted move for a flying player each frame, with the kind of move chosen in
 * specialInit. The sideways mode rolls the model through 360 degrees while sliding it along a
 * parabola. Two pitch modes turn the player 180 or 70 degrees, and the camera offset follows
 * through the move. initTransfomrAndScript must run first to cache the transforms and controllers,
 * and then one of the three public override methods is called each frame. Each mode moves through
 * phases gated by specialRotated, completion flags and short timers. Along the way it moves the
 * camera offset between no parent, playerTempTF and thisTransform, and it ends by clearing its own
 * state and calling playerControl.setSpecialReset.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SpecialRotateFourth : SpecialRotate
{
	/// <summary>
	/// x is the total pitch of the 180-degree mode in degrees; half of z, 360, is the roll angle at
	/// which the sideways roll phase ends.
	/// </summary>
	public Vector3 specialMoveScale = new Vector3(180, 0, 180 * 4);
	
	/// <summary>
	/// Player root that is rotated and translated; set from executeOrder in initTransfomrAndScript.
	/// </summary>
	public Transform thisTransform = null;
	/// <summary>
	/// Holds a copy of the model's pose during the roll and is held at balanceRotate during
	/// levelling, when it also parents the camera offset.
	/// </summary>
	private Transform playerTempTF = null;
	private Transform modelTF = null;
	private Transform cameraOffsetTF = null;
	
	private PlayerControl5 playerControl = null;
	private FlyControl flyControl = null;
	private ZoomCameraCombine zoomCameraCombine = null;
	
	/// <summary>
	/// Per-axis SmoothDamp velocities for specialRotated; every reset clears them so the next move
	/// starts from rest.
	/// </summary>
	private Vector3 specialRotateVelocity = Vector3.zero;
	/// <summary>
	/// Position SmoothDamp velocity shared by the model and camera-offset steps; the horizontal
	/// start and the horizontal and vertical resets zero it.
	/// </summary>
	private Vector3 srcVelocity;
	/// <summary>
	/// Angle velocity shared by the camera-offset rotation smoothing of both pitch modes.
	/// </summary>
	private Vector3 srcAngleVelocity = Vector3.zero;
	
	public Boolean isSpecialRotateAngleRun;
	private Single playerTempSpeedVelocity = 0.0f;
	
	/// <summary>
	/// Set once the pitch phase of either vertical mode finishes; the camera steps wait on it.
	/// </summary>
	public Boolean isVerticleSpecialRotateAngleOver = false;
	private Boolean isFirst = true;
	/// <summary>
	/// False only while the 180-degree mode is turning the player toward balanceRotate.
	/// </summary>
	public Boolean isAutoAdjustOver = true;
	/// <summary>
	/// Start times and lengths, in seconds, of the fixed windows after the 180-degree pitch (1 s)
	/// and the 70-degree pitch (0.5 s).
	/// </summary>
	private Single verticalRotateStartTime = 0;
	private Single verticalRotateStaticTime = 1;
	private Single verticalSpeedStartTime = 0;
	private Single verticalSpeedStaticTime = 0.5f;
	
	/// <summary>
	/// Turn rate in degrees per second used by autoAdjustPlayer2, smoothed by updateAutoAdjustTime.
	/// </summary>
	private Single autoAdjustTime = 120;
	private Single autoAdjustTimeVelocity;
	private Vector3 autoAdjustVelocity = Vector3.zero;
	/// <summary>
	/// x, y and z hold the SmoothDamp velocities of the right, up and forward zoom values.
	/// </summary>
	private Vector3 cameraZoomVelocity = Vector3.zero;
	
	/// <summary>
	/// Largest sideways (x) and forward (z) model offset reached at the end of the roll; the same
	/// values shape the parabola.
	/// </summary>
	public Vector3 playerOffset = new Vector3(85, 0, 85);
	public Vector3 playerOffset2 = new Vector3(45, 0, 45);
	/// <summary>
	/// Model local position the roll settles to after passing 360 degrees.
	/// </summary>
	private Vector3 cameraOffsetPositionOneDestPos = new Vector3(0, 0, 20); 
	public Single positionOneNeedTime = 0.5f;
	
	public System.Boolean isCameraOffsetPositionOneOver = true;
	private Vector3 playerMoveVector = Vector3.zero;
	/// <summary>
	/// Player position from the previous camera step, used to move the detached camera offset by
	/// one frame's displacement.
	/// </summary>
	private Vector3 lastPlayerPosition = Vector3.zero;
	/// <summary>
	/// Stored copy of the camera offset's local angles, so smoothing continues from these values
	/// instead of reading them back from the transform.
	/// </summary>
	private Vector3 cameraOffsetlocalEuler = Vector3.zero;
	
	/// <summary>
	/// Completion flags of the 70-degree mode's camera rotation and position resets; both must be
	/// true before that mode ends.
	/// </summary>
	private System.Boolean isSetVerticalPullCameraRotateResetOver = false;
	private System.Boolean cameraOffsetResetOver = false;
	private Vector3 cameraOffsetResetVelocity = Vector3.zero;
	
	/// <summary>
	/// Target world orientation for levelling. For a level heading with yaw 0, the flipped rotation
	/// reads (0,180,180), and adding 180 to z gives (0,180,360): heading reversed and upright.
	/// </summary>
	public Vector3 balanceRotate = Vector3.zero;
	
	// constructor
	public SpecialRotateFourth(){}
	
	/// <summary>
	/// Must be called before any other method; caches the transforms and controllers that every
	/// step dereferences.
	/// </summary>
	public override void initTransfomrAndScript(ExecuteOrder executeOrderPara)
	{
		this.executeOrder = executeOrderPara;
		
		thisTransform = executeOrder.thisTransform;
		playerTempTF = executeOrder.playerTempTF;
		modelTF = executeOrder.modelTF;
		cameraOffsetTF = executeOrder.cameraOffsetTF;
		
		playerControl = executeOrder.playerControl;
		flyControl = playerControl.flyControl;
		zoomCameraCombine = executeOrder.zoomCameraCombine;
	}

	/// <summary>
	/// For a horizontal move, sets a side speed of 300 (negative for left) and snapshots the model
	/// pose. Otherwise, detaches the camera offset so it keeps its world pose while the player
	/// pitches, and records the player position for the follow steps.
	/// </summary>
	public override void specialInit()
	{
		if(this.playerControl.isHorizonMove) {
			if(this.playerControl.isLeftMove) {
				this.playerControl.leftSpeed = -300.0f;
			} else {
				this.playerControl.leftSpeed = 300.0f;
			}
			
			this.setChangePlayerTempRotation();
			
		} else if(this.playerControl.isLeftMove) {
			
			this.balanceRotate = (thisTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0, 0, 180);
			this.isVerticleSpecialRotateAngleOver = false;
			
			// Restarts the turn rate and its velocity so each loop's levelling begins from the
			// same speed.
			autoAdjustTime = 120;
			autoAdjustTimeVelocity = 0.0f;
	
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;
			
		} else { // playerControl.isRightMove
			this.isVerticleSpecialRotateAngleOver = false;
			
			cameraOffsetTF.parent = null;
			lastPlayerPosition = thisTransform.position;
		}
	}
	
	/// <summary>
	/// Each frame of the roll: player rotation, model offset and movement first, then the general
	/// camera follow.
	/// </summary>
	public override void setHorizenSpecialRotate()
	{
		this.doPlayerHorizon();
		this.doCameraHorizon();
	}
	
	private void doPlayerHorizon()
	{
		this.doPlayerHorizonRotate();
		this.doPlayerHorizonPosition();
		
		// Translate works in local space: leftSpeed sideways, playerSpeed forward, each scaled by
		// frame time.
		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime,
								0,
								playerControl.playerSpeed * Time.deltaTime);
	}
	
	/// <summary>
	/// Until the roll passes 360 degrees, the model's roll is driven from playerTempTF's angles;
	/// afterward flyControl steers the model directly.
	/// </summary>
	private void doPlayerHorizonRotate()
	{
		Vector3 currentEuler = playerControl.currentAcceleration;

		flyControl.setGravityMove(currentEuler, true);

		if(specialRotated.z <= specialMoveScale.z / 2.0f) {
			flyControl.setFighterLocal(playerTempTF, currentEuler);
			
			// Side speed eases to zero over about 0.3 s while the roll runs.
			playerControl.leftSpeed = Mathf.SmoothDamp(playerControl.leftSpeed, 0, ref playerTempSpeedVelocity, 0.3f);
			// The target is 45 degrees past 360 so the asymptotic SmoothDamp crosses the threshold
			// in finite time and ends the roll phase.
			specialRotated.z = Mathf.SmoothDamp( specialRotated.z, specialMoveScale.z / 2.0f + 45.0f, ref specialRotateVelocity.z, 0.5f);
			
			if(playerControl.isLeftMove) {
				// Left turns the opposite way to right by subtracting the rolled angle instead of
				// adding it.
				modelTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0, 0, specialRotated.z);
			} else { // isrightmove
				modelTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0, 0, specialRotated.z);
			}
			
		} else {
			flyControl.setFighterLocal(modelTF, currentEuler);
		}
	}
	
	private void doPlayerHorizonPosition()
	{
		if(specialRotated.z <= specialMoveScale.z / 2.0f) {
			this.setPlayerHorizontalOffset();
		} else {
			this.setCameraOffsetPositionOne();
		}
	}
	
	private void doCameraHorizon()
	{
		flyControl.DoGeneralFollow();
	}
	
	
 	// Reset
	private void setChangePlayerTempRotation()
	{
		// Marks the settle step pending and clears the position velocity so the parabola starts
		// from rest.
		this.isCameraOffsetPositionOneOver = false;
		this.srcVelocity = Vector3.zero;
		// playerTempTF takes the model's world pose as the fixed base to which the roll angle is
		// added.
		playerTempTF.rotation = modelTF.rotation;
		playerTempTF.position = modelTF.position;
	}
	
	private void setPlayerHorizontalOffset()
	{
		Vector3 targetOffset = Vector3.zero;
		// Sideways offset grows linearly with roll: with playerOffset.x 85, 180 degrees gives 42.5
		// and 360 gives 85.
		targetOffset.x = playerOffset.x / 360.0f * specialRotated.z;

		if(playerControl.isLeftMove) {
			targetOffset.x = -targetOffset.x;
		}
		
		// a = z / x² makes the curve pass through playerOffset. With 85 and 85, a = 1/85, so x
		// 42.5 gives z 21.25 and x 85 gives z 85; squaring keeps z positive for the mirrored left
		// side.
		Single param = playerOffset.z / Mathf.Pow(playerOffset.x, 2);
		targetOffset.z = param * Mathf.Pow(targetOffset.x, 2);//y = ax^2

		Vector3 currentChildPosition = modelTF.localPosition;
		Single timeParam = 0.1f;
		// The model chases the target with 0.1 s smoothing, so it trails slightly behind the
		// curve.
		currentChildPosition.x = Mathf.SmoothDamp(currentChildPosition.x, targetOffset.x, ref srcVelocity.x, timeParam);
		currentChildPosition.z = Mathf.SmoothDamp(currentChildPosition.z, targetOffset.z, ref srcVelocity.z, timeParam);
		
		modelTF.localPosition = currentChildPosition;
	}
	
	/// <summary>
	/// Eases the model to the fixed offset playerOffset2, mirrored in x for left moves, with 0.3 s
	/// smoothing.
	/// </summary>
	private void setPlayerHorizontalOffset2()
	{
		Vector3 targetOffset = Vector3.zero;
		if(playerControl.isLeftMove) {
			targetOffset.x = -playerOffset2.x;
		} else { // playerControl.isrightMove
			targetOffset.x = playerOffset2.x;
		}
		targetOffset.z = playerOffset2.z;
		
		Vector3 currentChildPosition = modelTF.localPosition;
		currentChildPosition.x = Mathf.SmoothDamp(currentChildPosition.x, targetOffset.x, ref srcVelocity.x, 0.3f);
		currentChildPosition.z = Mathf.SmoothDamp(currentChildPosition.z, targetOffset.z, ref srcVelocity.z, 0.3f);
		
		modelTF.localPosition = currentChildPosition;
	}
	
	/// <summary>
	/// Eases the model's local position to cameraOffsetPositionOneDestPos. It finishes the roll
	/// once x and y are within 2 units; z is not part of the test.
	/// </summary>
	private void setCameraOffsetPositionOne()
	{
		Single timeParam = 0.38f;
		
        Vector3 currentChildPosition = modelTF.localPosition;
        currentChildPosition.x = Mathf.SmoothDamp(currentChildPosition.x, cameraOffsetPositionOneDestPos.x, ref srcVelocity.x, timeParam);
		currentChildPosition.y = Mathf.SmoothDamp(currentChildPosition.y, cameraOffsetPositionOneDestPos.y, ref srcVelocity.y, timeParam);
        currentChildPosition.z = Mathf.SmoothDamp(currentChildPosition.z, cameraOffsetPositionOneDestPos.z, ref srcVelocity.z, timeParam);

        modelTF.localPosition = currentChildPosition;
		
		if(Mathf.Abs(currentChildPosition.x - cameraOffsetPositionOneDestPos.x) < 2.0f
           &&Mathf.Abs(currentChildPosition.y - cameraOffsetPositionOneDestPos.y) < 2.0f) {
			
			this.setHozirontalReset();
		}
	}
	
	/// <summary>
	/// Clears this class's roll state before telling playerControl the special move is over.
	/// </summary>
	private void setHozirontalReset()
	{
		this.setCameraHorizonReset();
		this.setPlayerHorizonReset();
		playerControl.setSpecialReset();
	}
	
	private void setCameraHorizonReset()
	{
		this.srcVelocity = Vector3.zero;
		// Zeroing playerTempTF's local pose undoes the world snapshot taken at the start.
		playerTempTF.localPosition = new Vector3(0, 0, 0);
		playerTempTF.localRotation = Quaternion.Euler(Vector3.zero);
	}
	
	private void setPlayerHorizonReset()
	{
		this.specialRotated = Vector3.zero;
		this.specialRotateVelocity = Vector3.zero;
		this.isAutoAdjustOver = true;
		playerTempSpeedVelocity = 0;
	}
	
	private void setVerticleReset()
	{
		this.setCameraVerticleReset();
		this.setPlayerVerticleReset();
		playerControl.setSpecialReset();
	}
	
	/// <summary>
	/// Restores both zoom minimums to -40 and clears the camera velocities so the next move starts
	/// from rest.
	/// </summary>
	private void setCameraVerticleReset()
	{
		srcAngleVelocity = Vector3.zero;
		this.zoomCameraCombine.zoomForwardMin = -40.0f;
		this.zoomCameraCombine.zoomUpMin = -40.0f;
        srcVelocity = Vector3.zero;
		this.cameraZoomVelocity = Vector3.zero;
	}
	
	private void setPlayerVerticleReset()
	{
		this.specialRotated = Vector3.zero;
		this.specialRotateVelocity = Vector3.zero;
		this.isAutoAdjustOver = true;
	}
	
 	// Vertical up
	public override void setVerticalRotateBySpecialUpward()
	{
		this.doPlayerVerticleUp();
		this.doCameraVerticleUp();
	}
	
	private void doPlayerVerticleUp()
	{
        flyControl.setFighterPosition(modelTF, 0.5f);
		// Phase one pitches by exactly specialMoveScale.x. Phase two is a 1 s window at double
		// speed while levelling. Phase three levels at normal speed, then hands steering back to
		// flyControl.
		if(specialRotated.x <= specialMoveScale.x) {
			// The target is 90 past the limit so the smoothed value crosses it. The applied step
			// is clamped so the total is exact: from 170, a smoothed 185 rotates only 10 more.
			Single rotateBeforeCheck = Mathf.SmoothDamp( specialRotated.x, specialMoveScale.x + 90, ref specialRotateVelocity.x, 0.6f);

			Single rotateBeforeSure = 0;
			if(rotateBeforeCheck >= specialMoveScale.x) {
				rotateBeforeSure = specialMoveScale.x - specialRotated.x;
			} else {
				rotateBeforeSure = rotateBeforeCheck - specialRotated.x;
			}
			specialRotated.x = rotateBeforeCheck;
			
			// Only the clamped step is applied, so specialRotated.x may exceed the limit while the
			// player's rotation does not.
			thisTransform.Rotate(-rotateBeforeSure, 0, 0);
			
			// Crossing the limit starts levelling and its 1 s window.
			if(specialRotated.x > specialMoveScale.x) {
				this.isAutoAdjustOver = false;
				this.isVerticleSpecialRotateAngleOver = true;
				verticalRotateStartTime = Time.time;
			}
			
		} else  if(isVerticalRotateStaticTime()) {
			this.updateAutoAdjustTime();
			// Speed doubles during the window and returns to forwardForce after it.
			this.playerControl.playerSpeed = this.playerControl.forwardForce * 2;
			
			if(!this.isAutoAdjustOver) {
				//auto adjust now localRotation
				this.autoAdjustPlayer2(this.autoAdjustTime);
				this.autoAdjustModel(modelTF, 0.3f);
			}
			
		} else {
			this.updateAutoAdjustTime();
			this.playerControl.playerSpeed = this.playerControl.forwardForce; 
			
			if(!this.isAutoAdjustOver){
				//auto adjust
				Single angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));

				this.autoAdjustModel(modelTF, 0.3f);
				this.autoAdjustPlayer2(this.autoAdjustTime);
				// Levelling ends only when the model's local roll and the player's rotation are
				// both within half a degree of target; both are then snapped exactly.
				if( Mathf.Abs(Mathf.DeltaAngle(modelTF.localEulerAngles.z, 0)) < 0.5 &&
				   angle < 0.5) {
					this.isAutoAdjustOver = true;
					modelTF.localRotation = Quaternion.identity;
					thisTransform.rotation = Quaternion.Euler(balanceRotate);
					
				}
			} else if(this.cameraOffsetTF.parent == thisTransform) {
				// Once the camera offset is parented to the player, flight input steers the model
				// again.
				Vector3 currentEuler = playerControl.currentAcceleration;
				
				flyControl.setGravityMove(currentEuler, true);
				flyControl.setFighterLocal(modelTF, currentEuler);
			}
		}
		
		// update position
		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime,
		                        0, 
		                        playerControl.playerSpeed * Time.deltaTime);
	}
	
	/// <summary>
	/// Eases the model's local roll to zero; SmoothDampAngle takes the shorter way across the 0/360
	/// wrap.
	/// </summary>
	private void autoAdjustModel(Transform modelTF, Single needTime)
	{
		Vector3 angle = modelTF.localEulerAngles;
		angle.z = Mathf.SmoothDampAngle(angle.z, 0, ref autoAdjustVelocity.z , needTime);
		modelTF.localRotation = Quaternion.Euler(angle);
	}
	
	/// <summary>
	/// True for 1 s after verticalRotateStartTime: started at 10.0, it holds until just before
	/// 11.0.
	/// </summary>
	public System.Boolean isVerticalRotateStaticTime()
	{
		if(verticalRotateStartTime + verticalRotateStaticTime > Time.time) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Picks a turn rate from the remaining angle to balanceRotate: 120 below 30 degrees, 100 below
	/// 60, 120 below 120, else 150. It then eases autoAdjustTime toward that rate over 0.2 s; the
	/// initial 80 is always replaced.
	/// </summary>
	private void updateAutoAdjustTime()
	{
		Single angle = Quaternion.Angle(thisTransform.rotation, Quaternion.Euler(balanceRotate));
		Single autoAutoAdjustTimeTemp = 80;
		if(angle < 30) {
			autoAutoAdjustTimeTemp = 120;
		} else if(angle < 60) {
			autoAutoAdjustTimeTemp = 100;
		} else if(angle < 120) {
			autoAutoAdjustTimeTemp = 120;
		} else {
			autoAutoAdjustTimeTemp = 150;
		}

		autoAdjustTime = Mathf.SmoothDamp(autoAdjustTime, autoAutoAdjustTimeTemp, ref autoAdjustTimeVelocity, 0.2f);
	}
	
	/// <summary>
	/// Turns the player toward balanceRotate at needTime degrees per second without overshooting:
	/// at 120 and 60 fps, 2 degrees per frame.
	/// </summary>
	private void autoAdjustPlayer2(Single needTime)
	{
		Quaternion targetAngle = Quaternion.Euler(balanceRotate);
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, targetAngle, Time.deltaTime * needTime);
	}
	
    private void doCameraVerticleUp()
	{
		this.setVerticalRotateUpward();
		this.setVerticalPositionUpward();
	}
	
	/// <summary>
	/// Acts only after the pitch phase. It holds playerTempTF at balanceRotate, so the camera
	/// offset parented to it while levelling takes the target orientation rather than that of the
	/// turning player.
	/// </summary>
	private void setVerticalRotateUpward()
	{
		if(!this.isVerticleSpecialRotateAngleOver) {
			return;
		}
		
		playerTempTF.rotation = Quaternion.Euler(balanceRotate);
		
		if(!this.isAutoAdjustOver) {
			if(this.cameraOffsetTF.parent == null) {
				this.cameraOffsetTF.parent = playerTempTF;
			}
			this.setVerticleCameraOffsetRotationOne();
			
		} else { // is Auto Adjust Is Over
			// The parent check makes this hand-off run once. Setting Transform.parent keeps the
			// world pose; flyControl is then reset with the camera offset's current local pitch,
			// and the mode's state is cleared.
			if(this.cameraOffsetTF.parent != thisTransform) {
				// set Camera Offset
				this.cameraOffsetTF.parent = thisTransform;
				this.playerTempTF.localEulerAngles = Vector3.zero;

				flyControl.setCameraFollowParaReset(new Vector3(this.cameraOffsetTF.localEulerAngles.x,
				                                                        0,
				                                                        0));
				flyControl.setCameraOffsetParaReset();
				
				// set flyControlers
				flyControl.setGravityMoveParaReset();

				this.setVerticleReset();
			}
		}
	}
	
	/// <summary>
	/// Eases the camera offset's local angles to zero; once yaw is within 5 degrees, the smoothing
	/// time drops from 0.4 to 0.1 s.
	/// </summary>
	private void setVerticleCameraOffsetRotationOne()
	{
		Single timeParam = 0.4f;
		Vector3 currentAngle = cameraOffsetTF.localEulerAngles;
		Vector3 targetAngle = Vector3.zero;

		if(Mathf.Abs( Mathf.DeltaAngle(currentAngle.y, targetAngle.y)) < 5 ) {
			timeParam = 0.1f;
		}
		
		currentAngle.x = Mathf.SmoothDampAngle(currentAngle.x, targetAngle.x, ref srcAngleVelocity.x, timeParam);
		currentAngle.y = Mathf.SmoothDampAngle(currentAngle.y, targetAngle.y, ref srcAngleVelocity.y, timeParam);
		currentAngle.z = Mathf.SmoothDampAngle(currentAngle.z, targetAngle.z, ref srcAngleVelocity.z, timeParam);
		cameraOffsetTF.localEulerAngles = currentAngle;
	}
	
	/// <summary>
	/// Before the pitch ends, the detached camera offset only follows the player's displacement;
	/// while levelling, it eases to local (0, 1, 0). lastPlayerPosition is updated on every call so
	/// the next displacement covers one frame.
	/// </summary>
	private void setVerticalPositionUpward()
	{
		if(!this.isVerticleSpecialRotateAngleOver) {
			this.setCameraOffsetEqualPlayer();
			this.setZoomCameraForward(-50, 0.6f);
			this.setZoomCameraRight(0, 1);
			
		} else if(!this.isAutoAdjustOver){
			this.setVerticleCameraOffsetPositionOne();
			this.setZoomCameraForward(-50, 0.6f);
			this.setZoomCameraRight(0, 0.2f);
		}
		
		lastPlayerPosition = thisTransform.position;
	}
	
	private void setCameraOffsetEqualPlayer()
	{
		// Moves the camera by the player's displacement only, keeping its world offset without
		// following the player's rotation.
		playerMoveVector = thisTransform.position - lastPlayerPosition;
		cameraOffsetTF.position += playerMoveVector;
	}
	
	private void setVerticleCameraOffsetPositionOne()
	{
		Single timeParam = 0.3f;
		Vector3 currentChildPosition = cameraOffsetTF.localPosition;
		Vector3 targetLocalPosition = new Vector3(0, 1, 0);
		
		currentChildPosition.x = Mathf.SmoothDamp(currentChildPosition.x, targetLocalPosition.x, ref srcVelocity.x, timeParam);
		currentChildPosition.y = Mathf.SmoothDamp(currentChildPosition.y, targetLocalPosition.y, ref srcVelocity.y, timeParam);
		currentChildPosition.z = Mathf.SmoothDamp(currentChildPosition.z, targetLocalPosition.z, ref srcVelocity.z, timeParam);
		
		cameraOffsetTF.localPosition = currentChildPosition;
	}
	
 	// Vertical down
	public override void setVerticalRotateBySpecialDownward()
	{
		this.doPlayerVerticleDown();
		this.doCameraVerticlDown();
	}

	private void doPlayerVerticleDown()
	{
		// 1 player Rotate
		Vector3 currentEuler = playerControl.currentAcceleration;
		
        flyControl.setFighterPosition(modelTF, 0.5f);
		// Same clamped stepping as the 180-degree mode, with a 70-degree limit and a target of 90;
		// no levelling toward balanceRotate follows.
		if(specialRotated.x <= 70) {
			Single rotateBeforeCheck = Mathf.SmoothDamp( specialRotated.x, (70 + 20), ref specialRotateVelocity.x, 0.5f);
			Single rotateBeforeSure = 0;
			if(rotateBeforeCheck >= 70) {
				rotateBeforeSure = 70 - specialRotated.x;
			} else {
				rotateBeforeSure = rotateBeforeCheck - specialRotated.x;
			}
			specialRotated.x = rotateBeforeCheck;
			
			thisTransform.Rotate(-rotateBeforeSure, 0, 0);
			
			if(specialRotated.x > 70) {
				// Starts the 0.5 s window during which flight input stays off.
				verticalSpeedStartTime = Time.time;
				isVerticleSpecialRotateAngleOver = true;
			}
		} else if(!isVerticalSpeedStaticTime()) {
			// Flight input returns only after the window and once the camera rotation reset has
			// finished.
			if(this.isSetVerticalPullCameraRotateResetOver) {
				flyControl.setFighterLocal(modelTF, currentEuler);
			}
		}
		
		thisTransform.Translate(playerControl.leftSpeed * Time.deltaTime,
		                        0, 
		                        playerControl.playerSpeed * Time.deltaTime); // update position
	}
	
	// Utility
	public System.Boolean isVerticalSpeedStaticTime()
	{
		if(verticalSpeedStartTime + verticalSpeedStaticTime > Time.time) {
			return true;
		} else {
			return false;
		}
	}

	
    private void doCameraVerticlDown()
	{
		this.setVerticalPullRotationUpward();
		this.setVerticalPullPositionUpward();
	}
	
	/// <summary>
	/// After the pitch phase and the 0.5 s window, keeps easing the camera rotation while either
	/// reset flag is false.
	/// </summary>
	private void setVerticalPullRotationUpward()
	{
		if(!this.isVerticleSpecialRotateAngleOver) {
			return;
		}
		
		if(!isVerticalSpeedStaticTime()) {
			if(!cameraOffsetResetOver 
			   || !isSetVerticalPullCameraRotateResetOver) {
				
				setVerticalPullPlayerRotateReset(0.5f);
			}
		}
	}
	
	/// <summary>
	/// Waits until setCameraOffsetReset has parented the camera offset and captured
	/// cameraOffsetlocalEuler. Because rotation runs before position each frame, it starts the
	/// frame after the reparent. Near the target (x and y within 5 degrees, z within 2), the time
	/// drops to 0.2 s.
	/// </summary>
	private void setVerticalPullPlayerRotateReset(Single needTime)
	{
		if(cameraOffsetTF.parent != thisTransform) {
			return;
		}
		
		Vector3 targetEuler = Vector3.zero;
		if(Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, targetEuler.x)) < 5 
		   && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.y, targetEuler.y)) < 5 
		   && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, targetEuler.z)) < 2) {
			needTime = 0.2f;
		}
		
		cameraOffsetlocalEuler.x = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.x, targetEuler.x, ref srcAngleVelocity.x, needTime);
		cameraOffsetlocalEuler.y = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.y, targetEuler.y, ref srcAngleVelocity.y, needTime);
		cameraOffsetlocalEuler.z = Mathf.SmoothDampAngle(cameraOffsetlocalEuler.z, targetEuler.z, ref srcAngleVelocity.z, needTime);
		
		cameraOffsetTF.localEulerAngles = cameraOffsetlocalEuler;

		// Done when x and z are within half a degree; y is not tested.
		if(Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.x, 0)) < 0.5f
		   && Mathf.Abs(Mathf.DeltaAngle(cameraOffsetlocalEuler.z, 0)) < 0.5f) {
			
			isSetVerticalPullCameraRotateResetOver = true;
			srcAngleVelocity = Vector3.zero;
			flyControl.setCameraFollowParaReset(Vector3.zero);
		}
	}
    /// <summary>
    /// Before the pitch ends, zooms up to -40 and forward to -20 with a pulled-back camera. During
    /// the window, only the up zoom and the pull run. Then both resets run with the zoom eased to
    /// 0, and the mode ends once both are done.
    /// </summary>
    private void setVerticalPullPositionUpward()
	{
		if(!isVerticleSpecialRotateAngleOver) {
			
			this.setZoomCameraUp(-40, 1);
			this.setZoomCameraForward(-20, 1);
			setVerticlePullCameraRelativePosition();
			lastPlayerPosition = thisTransform.position;
			
		} else if(isVerticalSpeedStaticTime()) {
			
			this.setZoomCameraUp(-40, 1);
			setVerticlePullCameraRelativePosition();
			lastPlayerPosition = thisTransform.position;
			
		} else if(!(cameraOffsetResetOver && isSetVerticalPullCameraRotateResetOver)) {
			
			this.setCameraOffsetReset(0.4f);
			this.setZoomCameraUp(0, 0.2f);
			this.setZoomCameraForward(0, 0.5f);
			
		} else {
			
			setVerticlePullReset();
			
		}
	}

	private void setVerticlePullCameraRelativePosition()
	{
		// The camera follows the player's displacement minus 10 units per second along the
		// player's forward, so it falls behind: at 60 fps, about 0.17 units per frame.
		Vector3 oriTemp = thisTransform.position - lastPlayerPosition;
		cameraOffsetTF.position += oriTemp - (thisTransform.forward.normalized * Time.deltaTime * 10);
	}

	private void setCameraOffsetReset(Single needTime)
	{
		// The first call reparents with world pose kept, applies one last follow step, captures
		// the local angles for the rotation reset, clears both velocities and waits a frame.
		if(cameraOffsetTF.parent != thisTransform) {
			cameraOffsetTF.parent = thisTransform;
			setVerticlePullCameraRelativePosition();
			//Move Offset
			cameraOffsetlocalEuler = cameraOffsetTF.localEulerAngles;
			
			srcAngleVelocity = Vector3.zero;
			cameraOffsetResetVelocity = Vector3.zero;
			return;
		}
		
		Vector3 targetLocalPosition = new Vector3(0, 1, 0);
		Vector3 originLocalPosition = cameraOffsetTF.localPosition;
		
		// Close to the local origin, the smoothing time drops to 0.1 s.
		if(Mathf.Abs(originLocalPosition.x) < 1
		   && Mathf.Abs(originLocalPosition.y) < 1
		   && Mathf.Abs(originLocalPosition.z) < 1) {
			
			needTime = 0.1f;
		}

		originLocalPosition.x = Mathf.SmoothDampAngle(originLocalPosition.x, targetLocalPosition.x, ref cameraOffsetResetVelocity.x, needTime);
		originLocalPosition.y = Mathf.SmoothDampAngle(originLocalPosition.y, targetLocalPosition.y, ref cameraOffsetResetVelocity.y, needTime);
		originLocalPosition.z = Mathf.SmoothDampAngle(originLocalPosition.z, targetLocalPosition.z, ref cameraOffsetResetVelocity.z, needTime);
		
		cameraOffsetTF.localPosition = originLocalPosition;
		
		// Done when within 0.1 of (0, 1, 0) on every axis.
		if( Mathf.Abs(originLocalPosition.x) < 0.1f 
		   && Mathf.Abs(originLocalPosition.y - targetLocalPosition.y) < 0.1f
		   && Mathf.Abs(originLocalPosition.z) < 0.1f) {
			cameraOffsetResetOver = true;
		}
	}
	
	/// <summary>
	/// Clears both reset flags so the next move repeats its resets, restores the zoom minimums and
	/// rotation state, then tells playerControl the move is over.
	/// </summary>
	private void setVerticlePullReset()
	{
		this.setCameraVerticleDownReset();
		this.setPlayerVerticleDownReset();
		playerControl.setSpecialReset();
	}
	
	private void setCameraVerticleDownReset()
	{
		this.isSetVerticalPullCameraRotateResetOver = false;
		this.cameraOffsetResetOver = false;
		this.zoomCameraCombine.zoomForwardMin = -40.0f;
		this.zoomCameraCombine.zoomUpMin = -40.0f;
	}
	
	private void setPlayerVerticleDownReset()
	{
		this.specialRotated = Vector3.zero;
		this.specialRotateVelocity = Vector3.zero;
	}
	
    /// <summary>
    /// Each zoom setter uses its own component of cameraZoomVelocity, so they can run in the same
    /// frame.
    /// </summary>
    private void setZoomCameraUp(Single zoomDest, Single needTime)
	{
		zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp, zoomDest, ref cameraZoomVelocity.y, needTime);
	}
	
	public void setZoomCameraRight(Single targetZoomRight, Single needTime)
	{	
		// Only the right zoom target is clamped to zoomCameraCombine's range before smoothing.
		targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);
		zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
	}
	
	public void setZoomCameraForward(Single targetZoomForward, Single needTime)
	{	
		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, targetZoomForward, ref cameraZoomVelocity.z, needTime);
	}
}
