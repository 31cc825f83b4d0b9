/*
 * Flies a transform from joystick input. OnUpdate polls the stick control and copies its
 * acceleration. setGravityMove then eases that acceleration and uses it to pitch the transform
 * about its local X axis and turn it about a world-space axis, and can roll it back toward level.
 * The camera helpers ease the camera offset's pitch and the zoom rig's sideways and forward
 * offsets from playerControl.currentAcceleration, while setFighterLocal and setFighterPosition
 * ease a model's roll and local position. Easing state stays in velocity fields passed by ref to
 * SmoothDamp between calls, and the reset methods clear it. initTransfomrAndScript must run first
 * to fill the references the other methods use.
 */
using UnityEngine;

public class FlyControlJoystick : FlyControl
{
	private Transform cameraOffsetTF;
	public JoyStickControl stickControl;
	public ZoomCameraCombine zoomCameraCombine;
	public PlayerControl5 playerControl;
	public Vector3 cameraZoomVelocity = Vector3.zero;
	private Vector3 offsetAccelerator;
	private Vector3 accelerationVelocity;
	
	public Vector3 offsetPara = new Vector3(0f,28f,0f);
	public Vector3 currentClampValue = Vector3.zero;
	private Vector3 followRotateVelocity = Vector3.zero;
	public Vector3 followRotateNeedTime = new Vector3(0.4f,0f,0f);
	private float localXUpPara = 35;
	private float localXDownPara = 35;
	
	private float currentModeLocalZ = 0f;
	private float currentModeLocalZVelocity = 0f; 

	private Vector3 currentWorldDirectionY = Vector3.zero;
	private Vector3 updateWorldDirectionYVelocity = Vector3.zero;
	private float currentDirectionYNeedTime = 0f;
	private float DirectionYNeedTime = 0.52f;
	private float DirectionYVelocity = 0f;
	
	private bool isRotateZ;
	public bool isRotatingZ;
	private float autoAdjustZSpeed = 40f;
	private float startTime;
	private float startRotatingCameraZ;
	private Vector3 lastAccele = Vector3.zero;
	/// <summary>
	/// Call counter for isAutoAdjustZ, which does its checks only on every tenth call.
	/// </summary>
	private int i = 0;
	public FlyControlJoystick(Transform thisTF)
	{
		thisTransform = thisTF;
	}
	/// <summary>
	/// Caches the collaborators from the ExecuteOrder; until this runs, the camera, zoom, player
	/// and stick references are unassigned.
	/// </summary>
	public override void initTransfomrAndScript(ExecuteOrder executeOrder)
	{
		this.executeOrder = executeOrder;
		cameraOffsetTF = executeOrder.cameraOffsetTF;
		zoomCameraCombine = executeOrder.zoomCameraCombine;
		playerControl = executeOrder.playerControl;
		stickControl = executeOrder.stickControl;
	}

	public override void OnUpdate ()
	{
		stickControl.UpdateOfJoyStickControl ();
		currentAcceleration = stickControl.currentAcceleration;
	}
	public override void addListener ()
	{

	}
	public override void removeListener ()
	{

	}
	public override void setGravityMove(Vector3 currentAcceleration,bool isAutoAdjust)
	{
		// Each axis of the scaled acceleration is eased into offsetAccelerator over
		// accelerationNeedTime, so a sudden stick change turns the transform gradually;
		// accelerationVelocity carries the damping state between frames.
		Vector3 currentAccelerationPlus = playerControl.getDeltaTimeAcceleration(currentAcceleration);
		Vector3 timeNeed = accelerationNeedTime;

		offsetAccelerator.x = Mathf.SmoothDamp(offsetAccelerator.x,currentAccelerationPlus.x,ref accelerationVelocity.x,timeNeed.x);
		offsetAccelerator.y = Mathf.SmoothDamp(offsetAccelerator.y,currentAccelerationPlus.y,ref accelerationVelocity.y,timeNeed.y);
		
		float localZold = thisTransform.eulerAngles.z;
		
		// The eased X value is applied as degrees of pitch about the local X axis; the eased Y
		// value becomes a local up vector converted to world space, which updateWorldDirectionY
		// may replace before it is applied as Euler angles about world axes.
		thisTransform.Rotate(offsetAccelerator.x,0f,0f);
		worldDirectionY = thisTransform.TransformDirection(0f, offsetAccelerator.y, 0f);
		
		worldDirectionY = updateWorldDirectionY(offsetAccelerator.y,worldDirectionY);

		thisTransform.Rotate (worldDirectionY, Space.World);
		if(isAutoAdjust)
		{
			autoAdjustZ(currentAcceleration);
		}
	}

	public override void setFighterLocal(Transform modelTF,Vector3 currentAcceleration)
	{
		// Worked case: acceleration y of 0.2 targets 30 degrees in getLocalZ, so the model eases
		// toward a roll of -30 about Z.
		modelTF.localRotation = Quaternion.Euler(0,0,-getLocalZ(currentAcceleration));
	}

	public override void setFighterPosition(Transform modelTF,float needTime)
	{
		Vector3 pos = modelTF.localPosition;
		Vector3 targetValue = Vector3.zero;
		
		// Eases the model's local position back to the origin one axis at a time, with
		// fighterLocalPositionVelocity holding the state across calls.
		pos.x = Mathf.SmoothDamp(pos.x,targetValue.x,ref fighterLocalPositionVelocity.x,needTime);
		pos.y = Mathf.SmoothDamp(pos.y,targetValue.y,ref fighterLocalPositionVelocity.y,needTime);
		pos.z = Mathf.SmoothDamp(pos.z,targetValue.z,ref fighterLocalPositionVelocity.z,needTime);
		
		modelTF.localPosition = pos;
	}

	public override void setCameraFowwardPosition(float needTime)
	{
		// Only the z component of cameraZoomVelocity is used here; x belongs to
		// setZoomCameraRight, and setCameraOffsetParaReset clears both.
		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward,0f,ref cameraZoomVelocity.z,needTime);
	}

	public override void setGravityMoveParaReset()
	{
		// Clears easing state so the next setGravityMove and getLocalZ start from rest instead of
		// continuing an earlier motion.
		offsetAccelerator = Vector3.zero;
		accelerationVelocity = Vector3.zero;
		currentModeLocalZ = 0f;
		currentModeLocalZVelocity = 0f;
		fighterLocalPositionVelocity = Vector3.zero;
	}

	public override void DoGeneralFollow ()
	{
		// Pitch is updated before the sideways offset; both read playerControl.currentAcceleration
		// rather than the stick's value.
		setCameraFollowRotate();
		setCameraOffset();
	}
	public override void setCameraOffset()
	{
		Vector3 accel = playerControl.currentAcceleration;
		
		float needtimeForRight = zoomCameraTime.y;
		
		// Worked case: accel.y 0.5 times offsetPara.y 28 gives a target of 14, which
		// setZoomCameraRight then clamps to the rig's limits.
		float offsetRightNew = accel.y * offsetPara.y;
		setZoomCameraRight(offsetRightNew,needtimeForRight);
	}
	
	public override void setCameraOffsetParaReset()
	{
		cameraZoomVelocity = Vector3.zero;
	}
	
	public void setZoomCameraRight(float targetZoomRight,float needTime)
	{
		targetZoomRight = Mathf.Clamp(targetZoomRight,zoomCameraCombine.zoomRightMin,zoomCameraCombine.zoomRightMax);
		
		zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight,targetZoomRight,ref cameraZoomVelocity.x,needTime);
	}

	public override void setCameraFollowRotate ()
	{
		// The eased pitch is written back to currentClampValue.x, so the next SmoothDampAngle
		// continues from it.
		currentClampValue.x = getLocalX();
		
		cameraOffsetTF.localRotation = Quaternion.Euler(currentClampValue.x,0,0);
	}

	public override void setCameraFollowParaReset (Vector3 currentClampValuePara)
	{
		currentClampValue = currentClampValuePara;
		followRotateVelocity = Vector3.zero;
	}

	public float getLocalX()
	{
		float destCameraOffsetDestEulerX = getDestCameraOffsetDestEulerX ();
		
		float needTimeX = followRotateNeedTime.x;
		
		// SmoothDampAngle takes the shortest way around, so from 350 toward 5 it passes through 0
		// rather than back through 180.
		float cameraLocalXnew = Mathf.SmoothDampAngle (currentClampValue.x, destCameraOffsetDestEulerX, ref followRotateVelocity.x, needTimeX);
		
		return cameraLocalXnew;
	}
	
	public float getDestCameraOffsetDestEulerX()
	{
		Vector3 accel = playerControl.currentAcceleration;
		
		// The clamp bounds the target pitch: with factors of 35 it stays within 8.75 degrees
		// either way, e.g. accel.x 0.1 gives -3.5.
		accel.x = Mathf.Clamp(accel.x,-0.25f,0.25f);
		
		float destCameraOffsetDestEulerX = 0f;

		// Negative and non-negative accel.x use separate factors; as initialized, both are 35.
		if(accel.x < 0f)
		{
			destCameraOffsetDestEulerX = -accel.x*localXUpPara;
		}
		else
		{
			destCameraOffsetDestEulerX = -accel.x*localXDownPara;
		}

		
		return destCameraOffsetDestEulerX;
	}
	
	public float getLocalZ(Vector3 destAcceleration)
	{
		float accelTime = accelerationNeedTime.z;
		
		// The target roll is 150 degrees per unit of acceleration y, eased over
		// accelerationNeedTime.z and kept in currentModeLocalZ until setGravityMoveParaReset
		// clears it.
		float localZNew = destAcceleration.y*150f;
		
		currentModeLocalZ = Mathf.SmoothDamp(currentModeLocalZ,localZNew,ref currentModeLocalZVelocity,accelTime);
		
		return currentModeLocalZ;
	}

	public Vector3 updateWorldDirectionY(float offsetAcceleratorY,Vector3 worldDirectionY)
	{
		Vector3 worldDirectionYNew = Vector3.zero;
		
		// Angles are taken as shortest distance from 0, so an Euler x of 350 counts as 10.
		float xAngle = Mathf.Abs(Mathf.DeltaAngle(thisTransform.eulerAngles.x,0));
		
		float zAngle = Mathf.Abs(Mathf.DeltaAngle(thisTransform.eulerAngles.z,0));
		
		// Near level flight (pitch under 35 degrees, roll under 1), the turn is taken purely about
		// world Y using the eased Y value instead of the tilted local axis.
		if(xAngle < 35 && zAngle < 1)
		{
			worldDirectionYNew.x = 0;
			worldDirectionYNew.y = offsetAcceleratorY;
			worldDirectionYNew.z = 0;
		}
		else
		{
			worldDirectionYNew = worldDirectionY;
		}

		// A pure world-Y axis is used at once and resets the blend time to 0.52 seconds; a tilted
		// axis is eased in while that blend time itself decays toward 0 over about a second, so
		// the tilted axis is tracked ever more tightly.
		if(worldDirectionYNew.x == 0 && worldDirectionYNew.z == 0)
		{
			currentWorldDirectionY = worldDirectionYNew;
			currentDirectionYNeedTime = DirectionYNeedTime;
			DirectionYVelocity = 0f;
		}
		else
		{
			currentDirectionYNeedTime = Mathf.SmoothDamp(currentDirectionYNeedTime,0f,ref DirectionYVelocity,1f);
			currentWorldDirectionY.x = Mathf.SmoothDamp(currentWorldDirectionY.x,worldDirectionYNew.x,ref updateWorldDirectionYVelocity.x,currentDirectionYNeedTime);
			currentWorldDirectionY.y = Mathf.SmoothDamp(currentWorldDirectionY.y,worldDirectionYNew.y,ref updateWorldDirectionYVelocity.y,currentDirectionYNeedTime);
			currentWorldDirectionY.z = Mathf.SmoothDamp(currentWorldDirectionY.z,worldDirectionYNew.z,ref updateWorldDirectionYVelocity.z,currentDirectionYNeedTime);
		}
		
		return currentWorldDirectionY;
	}

	public void autoAdjustZ(Vector3 currentAcceleration)
	{
		// A new adjustment starts only when the check fires and none is in progress; its speed is
		// fixed from the roll at that moment.
		if (isAutoAdjustZ(currentAcceleration) && !isRotateZ) {
			isRotateZ = true;
			isRotatingZ = false;
			startTime = Time.time;
			autoAdjustZSpeed = updateAdjustZSpeed();
		}
		if(isRotateZ)
		{
			// After a 0.3 second wait the rotation phase begins and records the starting roll.
			if(startTime+0.3f < Time.time && isRotatingZ == false)
			{
				isRotatingZ = true;
				startRotatingCameraZ = thisTransform.eulerAngles.z;
			}
			
			if(isRotatingZ)
			{
				float angle2 = thisTransform.eulerAngles.z;
				// LookRotation with the same forward and world up removes roll while keeping
				// heading; the transform turns toward it at autoAdjustZSpeed degrees per second,
				// and within 0.7 degrees both flags clear so a new adjustment can start.
				if(Mathf.Abs(Mathf.DeltaAngle(angle2,0f))>=0.7f)
				{
					Quaternion _lookRotation = Quaternion.LookRotation(thisTransform.forward, Vector3.up);
					
					thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation,_lookRotation, Time.deltaTime * autoAdjustZSpeed);
				}
				else
				{
					isRotatingZ = false;
					isRotateZ = false;
					startRotatingCameraZ = 0;
				}
			}
		}
	}

	public bool isAutoAdjustZ(Vector3 currentAcceleration)
	{
		// Nine calls in ten return false at once, without touching lastAccele.
		i++;
		if(i%10!=0)
		{
			return false;
		}
		i = 0;
		bool isAutoAdjustZResult = false;
		float angleFromUp = Vector3.Angle(thisTransform.forward,Vector3.up);
		// No adjustment while forward lies within 45 degrees of straight up or down, where
		// LookRotation against world up degenerates.
		if(Mathf.Abs(Mathf.DeltaAngle(angleFromUp,0f))<45f ||Mathf.Abs(Mathf.DeltaAngle(angleFromUp,180f))<45f )
		{
			return false;
		}
		else
		{
			float angle1 = thisTransform.eulerAngles.z;
			
			float angle1delta = Mathf.Abs(Mathf.DeltaAngle(angle1,0f));
			
			// First trigger: the acceleration turned more than 5 degrees since the last sample,
			// roll exceeds 5 degrees, and both x and y decreased in magnitude or crossed zero; a
			// zero previous component never qualifies.
			if(Vector3.Angle(currentAcceleration,lastAccele) > 5 && angle1delta > 5 )
			{
				if(
					( lastAccele.x>0   &&  ((lastAccele.x - currentAcceleration.x) > 0.0f))||
					( lastAccele.x<0   &&  ((lastAccele.x - currentAcceleration.x) < 0.0f))
					)
				{
					if(
						( lastAccele.y>0   &&  ((lastAccele.y - currentAcceleration.y) > 0.0f))||
						( lastAccele.y<0   &&  ((lastAccele.y - currentAcceleration.y) < 0.0f))
						)
					{
						isAutoAdjustZResult = true;
					}
				}
			}
			// Second trigger: stick near centre (|x| under 0.3, |y| under 0.15) with roll above 5
			// degrees.
			if(Mathf.Abs(currentAcceleration.x)<0.3f && Mathf.Abs(currentAcceleration.y)<0.15f && angle1delta > 5)
			{
				isAutoAdjustZResult = true;
			}
			// Updated only on sampled, non-vertical calls, so comparisons span at least ten calls.
			lastAccele = currentAcceleration;
			return isAutoAdjustZResult;
		}
	}

	private float updateAdjustZSpeed()
	{
		float result;
		float angle1 = thisTransform.eulerAngles.z;
		float angle1delta = Mathf.Abs(Mathf.DeltaAngle(angle1,0f));
		
		// Speed in degrees per second steps with remaining roll: 50 gives 40, 30 gives 20, 15
		// gives 10.
		if(angle1delta>40)
		{
			result = 40f;
		}
		else if(angle1delta>20)
		{
			result = 20f;
		}
		else
		{
			result = 10f;
		}
		return result;
	}
}
