/*
 * Flies a transform from FlightAcceleration's value. OnUpdate advances FlightAcceleration and
 * copies its value. setGravityMove eases that acceleration and uses it to pitch the transform
 * about its local X axis and turn it about a world axis, and can then roll it back toward level.
 * In cockpit view, per cockpitFly, the easing times switch to accelerationNeedTimeJsc and the
 * forward zoom acts on the cockpit rig. setFighterLocal banks the model from acceleration y, or
 * during a dfmFly action from the transform's yaw change per call. Velocity fields hold easing
 * state between calls until the reset methods clear it, and initTransfomrAndScript must run first.
 */
using UnityEngine;

public class FlyControlMain : FlyControl
{
	private Transform cameraOffsetTF;
	public ZoomCameraCombine zoomCameraCombine;
	public ZoomCameraCombineForCockpit zoomCameraCombineForCockpit;
	private CockpitFly cockpitFly;
	public PlayerControl5 playerControl;
	public Vector3 cameraZoomVelocity = Vector3.zero;
	private DFMFly dfmFly;

	private Vector3 offsetAccelerator;
	private Vector3 accelerationVelocity;
	
	public Vector3 offsetPara = new Vector3(0f,28f,0f);
	public Vector3 currentClampValue = Vector3.zero;
	private Vector3 followRotateVelocity = Vector3.zero;
	public Vector3 followRotateNeedTime = new Vector3(0.4f,0f,0f);
	private float localXPara = 35;
	
	private float currentModeLocalZ = 0f;
	private float currentModeLocalZVelocity = 0f; 
	
	/// <summary>
	/// Rotation seen on the previous setFighterLocal call; it starts at identity, so a DFM action
	/// on the very first call compares against no rotation.
	/// </summary>
	private Quaternion lastOutRotation = Quaternion.identity;
	private Quaternion nowOutRotation;

	private Vector3 currentWorldDirectionY = Vector3.zero;
	private Vector3 updateWorldDirectionYVelocity = Vector3.zero;
	private float currentDirectionYNeedTime = 0f;
	private float DirectionYNeedTime = 0.52f;
	private float DirectionYVelocity = 0f;
	
	private bool isRotateZ;
	public bool isRotatingZ;
	private float autoAdjustZSpeed = 40f;
	private float startTime;
	private Vector3 lastAccele = Vector3.zero;
	/// <summary>
	/// Call counter for isAutoAdjustZ, which does its checks only on every tenth call.
	/// </summary>
	private int i = 0;
	
	public FlyControlMain(Transform thisTF)
	{
		thisTransform = thisTF;
	}
	
	/// <summary>
	/// Caches the collaborators from the ExecuteOrder, including the cockpit and DFM objects that
	/// setGravityMove, setFighterLocal and setCameraFowwardPosition read.
	/// </summary>
	public override void initTransfomrAndScript(ExecuteOrder executeOrder)
	{
		this.executeOrder = executeOrder;
		cameraOffsetTF = executeOrder.cameraOffsetTF;
		zoomCameraCombine = executeOrder.zoomCameraCombine;
		zoomCameraCombineForCockpit = executeOrder.zoomCameraCombineForCockpit;
		cockpitFly = executeOrder.cockpitFly;
		playerControl = executeOrder.playerControl;
		dfmFly = executeOrder.dfmFly;
	}
	public override void addListener ()
	{
		
	}
	public override void removeListener ()
	{
		
	}
	public override void OnUpdate()
	{
		// FlightAcceleration is advanced before it is read, so currentAcceleration reflects this
		// frame.
		FlightAcceleration.OnUpdate ();
		currentAcceleration = FlightAcceleration.currentAcceleration;
	}
	public override void setGravityMove(Vector3 currentAcceleration,bool isAutoAdjust)
	{
		Vector3 currentAccelerationPlus = playerControl.getDeltaTimeAcceleration(currentAcceleration);
		
		Vector3 timeNeed = accelerationNeedTime;
		
		// Cockpit view swaps in its own easing times for both axes.
		if(cockpitFly.isCockpitView)
		{
			timeNeed = accelerationNeedTimeJsc;
		}
		
		// Eases each axis toward the scaled acceleration, with accelerationVelocity carrying the
		// damping state.
		offsetAccelerator.x = Mathf.SmoothDamp(offsetAccelerator.x,currentAccelerationPlus.x,ref accelerationVelocity.x,timeNeed.x);
		offsetAccelerator.y = Mathf.SmoothDamp(offsetAccelerator.y,currentAccelerationPlus.y,ref accelerationVelocity.y,timeNeed.y);
		
		// Eased X pitches about the local X axis; eased Y becomes a world-space axis, possibly
		// replaced by updateWorldDirectionY, applied as Euler angles about world axes.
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
		float needTime = accelerationNeedTime.z;
		// Default bank target is 150 degrees per unit of acceleration y, e.g. 0.1 gives 15.
		float destLocalZ = currentAcceleration.y*150f;

		nowOutRotation = thisTransform.rotation;

		// During a DFM action, the target follows the yaw change since the last call instead: the
		// relative rotation's signed Euler y times 200, clamped to 60 either way, e.g. a 0.2
		// degree turn gives 40.
		if(dfmFly.isDFMFlyAction)
		{
			Quaternion tempQua = Quaternion.Inverse(lastOutRotation) * nowOutRotation;
			float deltaY = -Mathf.DeltaAngle(tempQua.eulerAngles.y,0);
			destLocalZ = Mathf.Clamp(deltaY*200,-60,60);
		}
	
		currentModeLocalZ = Mathf.SmoothDamp(currentModeLocalZ,destLocalZ,ref currentModeLocalZVelocity,needTime);
		modelTF.localRotation = Quaternion.Euler(0,0,-currentModeLocalZ);
		// Stored on every call, including outside DFM actions, so the first DFM call measures only
		// one call's turn.
		lastOutRotation = nowOutRotation;
	}

	public override void setFighterPosition(Transform modelTF,float needTime)
	{
		Vector3 pos = modelTF.localPosition;
		Vector3 targetValue = Vector3.zero;
		
		// Eases the model's local position back to the origin with the shared
		// fighterLocalPositionVelocity.
		pos.x = Mathf.SmoothDamp(pos.x,targetValue.x,ref fighterLocalPositionVelocity.x,needTime);
		pos.y = Mathf.SmoothDamp(pos.y,targetValue.y,ref fighterLocalPositionVelocity.y,needTime);
		pos.z = Mathf.SmoothDamp(pos.z,targetValue.z,ref fighterLocalPositionVelocity.z,needTime);
		
		modelTF.localPosition = pos;
	}
	
	public override void setCameraFowwardPosition(float needTime)
	{
		// Only one rig is eased per call, but both share cameraZoomVelocity.z, so switching views
		// carries the velocity over.
		if(cockpitFly.isCockpitView)
		{
			zoomCameraCombineForCockpit.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombineForCockpit.currentZoomForward,0f,ref cameraZoomVelocity.z,needTime);
		}
		else
		{
			zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward,0f,ref cameraZoomVelocity.z,needTime);
		}
		
	}
	
	public override void setGravityMoveParaReset()
	{
		// Clears easing state so the next motion starts from rest.
		offsetAccelerator = Vector3.zero;
		accelerationVelocity = Vector3.zero;
		currentModeLocalZ = 0f;
		currentModeLocalZVelocity = 0f;
		fighterLocalPositionVelocity = Vector3.zero;
	}
	
	public override void DoGeneralFollow ()
	{
		// Pitch first, then sideways offset; both read playerControl.currentAcceleration.
		setCameraFollowRotate();
		setCameraOffset();
	}
	public override void setCameraOffset()
	{
		Vector3 accel = playerControl.currentAcceleration;
		
		float needtimeForRight = zoomCameraTime.y;
		
		// Worked case: accel.y -0.25 times 28 gives -7, clamped by setZoomCameraRight.
		float offsetRightNew = accel.y * offsetPara.y;
		setZoomCameraRight(offsetRightNew,needtimeForRight);
	}
	
	public override void setCameraOffsetParaReset()
	{
		cameraZoomVelocity = Vector3.zero;
	}
	
	public void setZoomCameraRight(float targetZoomRight,float needTime)
	{
		// The third-person rig's limits and offset are used whatever the view.
		targetZoomRight = Mathf.Clamp(targetZoomRight,zoomCameraCombine.zoomRightMin,zoomCameraCombine.zoomRightMax);
		
		zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight,targetZoomRight,ref cameraZoomVelocity.x,needTime);
	}
	
	public override void setCameraFollowRotate ()
	{

		// Written back so the next SmoothDampAngle call continues from it.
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
		
		// Eases by the shortest angular way toward the target over followRotateNeedTime.x.
		float cameraLocalXnew = Mathf.SmoothDampAngle (currentClampValue.x, destCameraOffsetDestEulerX, ref followRotateVelocity.x, needTimeX);
		
		return cameraLocalXnew;
	}
	
	public float getDestCameraOffsetDestEulerX()
	{
		Vector3 accel = playerControl.currentAcceleration;
		
		// One factor of 35 for both directions; the clamp keeps the target within 8.75 degrees,
		// e.g. accel.x -0.2 gives 7.
		accel.x = Mathf.Clamp(accel.x,-0.25f,0.25f);
		
		float destCameraOffsetDestEulerX = 0f;
		
		destCameraOffsetDestEulerX = -accel.x*localXPara;
		
		return destCameraOffsetDestEulerX;
	}
	
	public float getLocalZ(Vector3 destAcceleration)
	{
		// Returns the target roll directly, 150 degrees per unit of acceleration y, with no easing
		// and no state change.
		float accelTime = accelerationNeedTime.z;
		
		float localZNew = destAcceleration.y*150f;

		return localZNew;
	}
	
	public Vector3 updateWorldDirectionY(float offsetAcceleratorY,Vector3 worldDirectionY)
	{
		Vector3 worldDirectionYNew = Vector3.zero;
		
		// Angles are taken as shortest distance from 0, so 350 counts as 10.
		float xAngle = Mathf.Abs(Mathf.DeltaAngle(thisTransform.eulerAngles.x,0));
		
		float zAngle = Mathf.Abs(Mathf.DeltaAngle(thisTransform.eulerAngles.z,0));
		
		// Near level flight (pitch under 35, roll under 1) the turn uses only world Y with the
		// eased Y value.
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
		
		// A pure world-Y axis is used at once and resets the 0.52 second blend time; a tilted axis
		// is eased in while that blend time decays toward 0 over about a second.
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
		// Starts an adjustment only when the check fires and none is running, fixing its speed
		// from the current roll.
		if (isAutoAdjustZ(currentAcceleration) && !isRotateZ) {
			isRotateZ = true;
			isRotatingZ = false;
			startTime = Time.time;
			autoAdjustZSpeed = updateAdjustZSpeed();
		}
		if(isRotateZ)
		{
			// Rotation begins 0.3 seconds after the trigger.
			if(startTime+0.3f < Time.time && isRotatingZ == false)
			{
				isRotatingZ = true;
			}
			
			if(isRotatingZ)
			{
				float angle2 = thisTransform.eulerAngles.z;
				// Turns toward the same forward with world up, which removes roll at
				// autoAdjustZSpeed degrees per second; under 0.7 degrees both flags clear.
				if(Mathf.Abs(Mathf.DeltaAngle(angle2,0f))>=0.7f)
				{
					Quaternion _lookRotation = Quaternion.LookRotation(thisTransform.forward, Vector3.up);
					
					thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation,_lookRotation, Time.deltaTime * autoAdjustZSpeed);
				}
				else
				{
					isRotatingZ = false;
					isRotateZ = false;
				}
			}
		}
	}
	
	public bool isAutoAdjustZ(Vector3 currentAcceleration)
	{
		// Nine calls in ten return false at once without touching lastAccele.
		i++;
		if(i%10!=0)
		{
			return false;
		}
		i = 0;
		bool isAutoAdjustZResult = false;
		float angleFromUp = Vector3.Angle(thisTransform.forward,Vector3.up);
		// No adjustment within 45 degrees of straight up or down, where LookRotation against world
		// up degenerates.
		if(Mathf.Abs(Mathf.DeltaAngle(angleFromUp,0f))<45f ||Mathf.Abs(Mathf.DeltaAngle(angleFromUp,180f))<45f )
		{
			return false;
		}
		else
		{
			float angle1 = thisTransform.eulerAngles.z;
			
			float angle1delta = Mathf.Abs(Mathf.DeltaAngle(angle1,0f));
			
			// Fires when acceleration turned over 5 degrees, roll exceeds 5, and both x and y
			// decreased in magnitude or crossed zero.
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
			// Also fires with the input near centre (|x| under 0.3, |y| under 0.15) and roll above
			// 5 degrees.
			if(Mathf.Abs(currentAcceleration.x)<0.3f && Mathf.Abs(currentAcceleration.y)<0.15f && angle1delta > 5)
			{
				isAutoAdjustZResult = true;
			}
			// Refreshed only on sampled, non-vertical calls.
			lastAccele = currentAcceleration;
			return isAutoAdjustZResult;
		}
	}
	
	private float updateAdjustZSpeed()
	{
		float result;
		float angle1 = thisTransform.eulerAngles.z;
		float angle1delta = Mathf.Abs(Mathf.DeltaAngle(angle1,0f));
		
		// Steps speed with remaining roll: 50 gives 40, 30 gives 20, 15 gives 10 degrees per
		// second.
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
