/*
 * Defines the per-frame steps of fighter flight control and implements them for tilt steering.
 * FlyControlAssist reads the shared accelerometer value through FlightAcceleration.OnUpdate. It
 * rotates the player transform by smoothed pitch and roll, plus a yaw driven by left and right
 * touch buttons, and banks the model. It also eases the camera offset rotation and the camera's
 * sideways and forward zoom. initTransfomrAndScript must run first, because every other step uses
 * the camera offset, ZoomCameraCombine and PlayerControl5 references it copies from ExecuteOrder.
 * The reset methods clear the smoothing velocities and cached angles.
 */
using UnityEngine;

public abstract class FlyControl {
	public Transform thisTransform;
	public ExecuteOrder executeOrder;
	
	/// <summary>
	/// SmoothDamp times: x and y smooth pitch and roll in setGravityMove, and z smooths the model
	/// bank in getLocalZ.
	/// </summary>
	public Vector3 accelerationNeedTime = new Vector3(0.002f,0.002f,0.64f);
	public Vector3 accelerationNeedTimeJsc = new Vector3(0.01f,0.01f,0.64f);
	/// <summary>
	/// Only y is used, as the smoothing time for the sideways camera zoom.
	/// </summary>
	public Vector3 zoomCameraTime = new Vector3(0f,0.26f,0f);
	public Vector3 currentAcceleration;
	public Vector3 worldDirectionY;
	public Vector3 fighterLocalPositionVelocity;
    public abstract void initTransfomrAndScript(ExecuteOrder executeOrder);
    public abstract void addListener();
    public abstract void removeListener();
    public abstract void OnUpdate();
    public abstract void setGravityMove(Vector3 currentAcceleration,bool isAutoAdjust = true);
    public abstract void setFighterLocal(Transform modelTF,Vector3 currentAcceleration);
    public abstract void setFighterPosition(Transform modelTF,float needTime);
    public abstract void setCameraFowwardPosition(float needTime);
    public abstract void setGravityMoveParaReset();
	
	
	public abstract void DoGeneralFollow();
	public abstract void setCameraFollowRotate();
	public abstract void setCameraOffset();
	public abstract void setCameraFollowParaReset(Vector3 currentClampValuePara);
	public abstract void setCameraOffsetParaReset();
		
	 
}

public class FlyControlAssist : FlyControl{	

	Vector3 offsetAccelerator;
	Vector3 accelerationVelocity;
	public Vector3 cameraZoomVelocity = Vector3.zero;
	Transform cameraOffsetTF;
	
	public ZoomCameraCombine zoomCameraCombine;
	public PlayerControl5 playerControl;
	
	/// <summary>
	/// True when no left or right button is held; getDestYValue then gives zero yaw.
	/// </summary>
	public bool isReleased = true;
	float currentYValue;
	float destYValue;
	public Vector3 currentClampValue = Vector3.zero;
	float currentYValueVelocity;
	Vector3 followRotateVelocity = Vector3.zero;
	/// <summary>
	/// x is the SmoothDampAngle time for the camera pitch.
	/// </summary>
	Vector3 followRotateNeedTime = new Vector3(0.4f,0.15f,0);
	/// <summary>
	/// y scales vertical acceleration into a sideways zoom target.
	/// </summary>
	public Vector3 offsetPara = new Vector3(0,28f,0);
	float currentModeLocalZ;
	float currentModeLocalZVelocity;
	public bool isLeftMoveAction;
	public bool isRightMoveAction;
	/// <summary>
	/// The camera pitch gain for upward and downward acceleration, in degrees per unit.
	/// </summary>
	float localXUpPara = 35;
	float localXDownPara = 35;
	/// <summary>
	/// Yaw rate in degrees per second while a side button is held.
	/// </summary>
	float yScalar = 18f;
	public FlyControlAssist(Transform thisTF)
	{
		thisTransform = thisTF;
	}
	
	public override void initTransfomrAndScript(ExecuteOrder executeOrder)
	{
		// Must be called before any update or reset step; otherwise the cached references are
		// null.
		this.executeOrder = executeOrder;
		cameraOffsetTF = executeOrder.cameraOffsetTF;
		zoomCameraCombine = executeOrder.zoomCameraCombine;
		playerControl = executeOrder.playerControl;
	}


	public override void OnUpdate()
	{
		// Advances the shared static reading once, then keeps a copy for this frame.
		FlightAcceleration.OnUpdate();
		currentAcceleration = FlightAcceleration.currentAcceleration;
	}
	
	public override void addListener()
	{
		Messenger<POINTER_INFO>.AddListener("LeftMoveAction",new Callback<POINTER_INFO>(LeftMoveAction));
		Messenger<POINTER_INFO>.AddListener("RightMoveAction",new Callback<POINTER_INFO>(RightMoveAction));
	}
	
	public override void removeListener()
	{
		Messenger<POINTER_INFO>.RemoveListener("LeftMoveAction",new Callback<POINTER_INFO>(LeftMoveAction));
		Messenger<POINTER_INFO>.RemoveListener("RightMoveAction",new Callback<POINTER_INFO>(RightMoveAction));
	}
	
	public override void setGravityMove(Vector3 currentAcceleration,bool isAutoAdjust)
	{
		// A 0.002 second smoothing time makes the smoothed value follow its target almost at once.
		Vector3 a = playerControl.getDeltaTimeAcceleration(currentAcceleration);//加上通过摇杆位置返回的值
		Vector3 needTime = accelerationNeedTime;
		offsetAccelerator.x = Mathf.SmoothDamp(offsetAccelerator.x,a.x,ref accelerationVelocity.x,needTime.x);
		offsetAccelerator.y = Mathf.SmoothDamp(offsetAccelerator.y,a.y,ref accelerationVelocity.y,needTime.y);
		float lastFighterLocalZ = thisTransform.eulerAngles.z;
		// Rotate works in local space and applies an increment every frame. For example, an offset
		// of (0.1, 0.2) adds 0.1 degrees of pitch and -0.4 degrees of roll this frame.
		thisTransform.Rotate(offsetAccelerator.x,0,0);		
		{
			thisTransform.Rotate(0,   0   ,-2f* offsetAccelerator.y);
		}
		
		float destY = getDestYValue();
		// Yaw is scaled by deltaTime; at 60 frames per second this is 0.3 degrees per frame.
		thisTransform.Rotate(0,destY,0);//自旋
        
	}

    public override void setFighterLocal(Transform modelTF, Vector3 currentAcceleration)
    {
        // The bank target is the vertical value times 30. For example, 0.2 eases toward a local z
        // of -6 degrees.
        modelTF.localRotation = Quaternion.Euler(0, 0, -getLocalZ(currentAcceleration)); // 飞机的左右偏移
		
    }	
	
    public override void setFighterPosition(Transform modelTF, float needTime)//修改位置恢复
    {
		Vector3 currentLocalPosition = modelTF.localPosition;
		Vector3 DestLocalPosition = Vector3.zero;
		// Eases the model back to its local origin, with each axis keeping its own velocity.
		currentLocalPosition.x = Mathf.SmoothDamp(currentLocalPosition.x,DestLocalPosition.x,ref fighterLocalPositionVelocity.x,needTime);
		currentLocalPosition.y = Mathf.SmoothDamp(currentLocalPosition.y,DestLocalPosition.y,ref fighterLocalPositionVelocity.y,needTime);
		currentLocalPosition.z = Mathf.SmoothDamp(currentLocalPosition.z,DestLocalPosition.z,ref fighterLocalPositionVelocity.z,needTime);
        
		modelTF.localPosition = currentLocalPosition;
    }

    public override void setCameraFowwardPosition(float needTime)
    {
		// Eases the forward zoom back to 0, using the z slot of cameraZoomVelocity.
		zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp	(zoomCameraCombine.currentZoomForward,0f, ref cameraZoomVelocity.z, needTime);		
    }

    public override void  setGravityMoveParaReset()
    {
		// Clearing the velocities stops leftover motion from the previous mode from carrying into
		// the next start.
		offsetAccelerator = Vector3.zero;
		accelerationVelocity = Vector3.zero;		
		currentModeLocalZ = 0;
		currentModeLocalZVelocity = 0;	
		fighterLocalPositionVelocity = Vector3.zero;
    }


	public override void DoGeneralFollow()
	{
		setCameraFollowRotate(); 
		setCameraOffset();
	}
	
	
	
	public override void setCameraFollowRotate()
	{
		currentClampValue.x = getLocalX();
		currentClampValue.y = getLocalY();		
		// Only x and y are recomputed; z keeps whatever setCameraFollowParaReset last stored.
		cameraOffsetTF.localRotation = Quaternion.Euler(currentClampValue);				
	}
		
	public override void setCameraOffset()
	{		
		Vector3 currentAcceleration = playerControl.currentAcceleration;
		float s =  zoomCameraTime.y;
		// For example, a y of 0.3 gives a target of 8.4, which setZoomCameraRight then clamps to
		// the zoom range.
		float valuex =(currentAcceleration.y) * offsetPara.y;	//带加速度时的		
		setZoomCameraRight(valuex,s);						
	}
	
	public override void setCameraFollowParaReset(Vector3 currentClampValuePara)
	{
		currentClampValue = currentClampValuePara;
		followRotateVelocity = Vector3.zero;						
		
	}	

	public override void setCameraOffsetParaReset()
	{
		cameraZoomVelocity = Vector3.zero;		
	}	

	public float getLocalX()
	{	
		float destEulerX = getDestCameraOffsetDestEulerX();		
		float needTime = followRotateNeedTime.x;
		// SmoothDampAngle takes the shorter way across the 0/360 wrap.
		float result =  Mathf.SmoothDampAngle(currentClampValue.x ,destEulerX,ref followRotateVelocity.x,needTime);
		return result;		
	}
	
	public float getDestCameraOffsetDestEulerX()
	{
		Vector3 currentAcceleration = playerControl.currentAcceleration;
		// The clamp keeps the target within ±8.75 degrees. For example, an x of -0.1 gives 3.5.
		currentAcceleration.x = Mathf.Clamp(currentAcceleration.x,-0.25f,0.25f);		
		float result = 0;
		if(currentAcceleration.x <0)
		{	
			result = -currentAcceleration.x*localXUpPara ;
		}
		else
		{
			result = -currentAcceleration.x*localXDownPara;
		}
		return result;
	}
	
	public float getLocalY()
	{
		float destEulerY = getDestCameraOffsetDestEulerY();				
		float needTime = followRotateNeedTime.y;
		// Moves 6% of the remaining gap each frame, so the speed depends on frame rate. Going from
		// 0 toward 4 gives 0.24 on the first frame.
		float result =  Mathf.Lerp(currentClampValue.y,destEulerY ,0.06f);
		return result;
	}
	
	public float getDestCameraOffsetDestEulerY()
	{	
		float result = 0;
		if(isLeftMoveAction)
		{
			result = 4f;
		}
		// If both buttons are held, the right one wins and the target is -4.
		if(isRightMoveAction)
		{
			result = -4f;
		}		
		return result;
	}
	
	public float getLocalZ(Vector3 destAcceleration)
	{	
		float needTime = accelerationNeedTime.z;
		float destModelLocalZ = destAcceleration.y * 30;
		
		currentModeLocalZ = Mathf.SmoothDamp(currentModeLocalZ,destModelLocalZ,ref currentModeLocalZVelocity,needTime);
		return currentModeLocalZ;
	}
	
	float getDestYValue()
	{
		float result = 0;
		// isReleased is checked first. After that, left gives negative yaw and anything else gives
		// positive yaw.
		if(isReleased)
		{			
			result = 0;	
		}
		else if(isLeftMoveAction)
		{
			result  = -Time.deltaTime*yScalar;
		}
		else
		{
			result  =Time.deltaTime*yScalar;
		}
		return result;
	}
	
	public void setZoomCameraRight(float targetZoomRight, float needTime)
    {
		// Clamps the target to the zoom component's limits before smoothing, using the x slot of
		// cameraZoomVelocity.
		targetZoomRight = Mathf.Clamp(targetZoomRight, zoomCameraCombine.zoomRightMin, zoomCameraCombine.zoomRightMax);
        zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight, targetZoomRight, ref cameraZoomVelocity.x, needTime);
    }
	
	void LeftMoveAction(POINTER_INFO ptr)
	{
		// PRESS or MOVE marks the button as held. The release-like events below clear the flag.
		// They also set the isReleased flag shared with RightMoveAction, which zeroes yaw in
		// getDestYValue.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			isReleased = false;
			isLeftMoveAction = true;
		}	
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.NO_PUSH || ptr.evt == POINTER_INFO.INPUT_EVENT.PINCH_OUT || ptr.evt == POINTER_INFO.INPUT_EVENT.PINCH_IN || ptr.evt == POINTER_INFO.INPUT_EVENT.DOUBLE_TAP)
		{
			isReleased = true;
			isLeftMoveAction = false;
		}		
	}
	
	void RightMoveAction(POINTER_INFO ptr)
	{	
		// Mirrors LeftMoveAction for the right button.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			isReleased = false;
			isRightMoveAction = true;
		}	
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.NO_PUSH || ptr.evt == POINTER_INFO.INPUT_EVENT.PINCH_OUT || ptr.evt == POINTER_INFO.INPUT_EVENT.PINCH_IN || ptr.evt == POINTER_INFO.INPUT_EVENT.DOUBLE_TAP)
		{
			isReleased = true;
			isRightMoveAction = false;
		}
	}
}
