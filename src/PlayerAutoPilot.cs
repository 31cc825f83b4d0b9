/*
 * Takes over when the aircraft strays too far from the origin horizontally or climbs too high, and
 * steers it back toward a point above the origin. On entry it disables ExecuteOrder, zeroes the
 * damping velocities and fixes a heading toward the centre. While active, it eases position,
 * heading, model roll, camera offset and zoom toward their targets. Control returns only after
 * autoPilotingPersistTime has passed and the aircraft is back inside the limits.
 * StartOfPlayerAutoPilot must run first, since the start check reads playerControl.
 */
using UnityEngine;

public class PlayerAutoPilot : MonoBehaviour
{
	public Transform myTransform;
	
	public bool isAutoPiloting = false;

	/// <summary>
	/// SmoothDamp velocity state; it persists between frames and is zeroed on each start.
	/// </summary>
	public Vector3 playerPositionVelocity = Vector3.zero;

	public Vector3 cameraPositionVelocity = Vector3.zero;

	public Vector3 cameraRotationVelocity = Vector3.zero;
	
	public float autoPilotingPersistTime = 2.5f;
	
	public Vector3 autoPilotDestEuler = Vector3.zero;
	
	public float autoPilotingTextShowTime = 0.5f;
	
	private Transform carmeraOffsetTF;
	
	private Transform modelTF;
	
	private ExecuteOrder executeOrder;
	
	private PlayerControl5 playerControl;

	private FlyControl flyControl;
	
	private ZoomCameraCombine zoomCameraCombine;
	
	public float playerPilotPositionTime = 20f;
	
	public float playerPilotRotateSpeed = 0.5f;
	
	public Vector3 centerPoint;
	
	private Vector3 lastEulerAngles;
	
	public float startTime;
	
	private Quaternion destQua;
	
	private float sqrMagnitudeLimit;

	private Vector3 fighterLocalVelocity = Vector3.zero;

	public float autoPilotingTextStartShowTime;
	
	void Awake()
	{
		myTransform = this.transform;
		// Squared so it can be compared with the sqrMagnitude of the horizontal position, which
		// means 10480 units from the origin.
		sqrMagnitudeLimit = Mathf.Pow(10480f,2);
		centerPoint = new Vector3(0,2000f*1.25f,0);
	}
	
	public void StartOfPlayerAutoPilot()
	{
		executeOrder = myTransform.GetComponent<ExecuteOrder>();
		modelTF = executeOrder.modelTF;
		carmeraOffsetTF = executeOrder.cameraOffsetTF;
		zoomCameraCombine = executeOrder.zoomCameraCombine;
		playerControl = executeOrder.playerControl;
		flyControl = playerControl.flyControl;
	}
	
	void Update()
	{
		// Zero deltaTime, as when Time.timeScale is 0, skips both the checks and the steering.
		if(Time.deltaTime == 0f)
		{
			return ;
		}
		
		if(isInAutoPolitingCondition()
		   && isCanDoAutoPoliting())
		{
			startAutoPiloting();
		}
		
		if(isAutoPiloting)
		{
			// Both conditions are needed: at least 2.5 seconds of autopilot, and the aircraft back
			// inside the limits.
			if(startTime + autoPilotingPersistTime < Time.time
			   && !isInAutoPolitingCondition())
			{
				endAutoPiloting();
			}
			// Steering still runs in the frame that ends autopilot.
			doPosition();
			doRotate();
		}
		
	}
	
	private void doPosition()
	{
		autoPilotPosition();
		autoPilotCameraPosition();
	}
	
	private void doRotate()
	{
		autoPilotRotation();
		autoPilotCameraRotation();
	}
	
	private bool isInAutoPolitingCondition()
	{
		// Only x and z count, so altitude adds nothing to the distance.
		float sqrDistance = new Vector2(myTransform.position.x,myTransform.position.z).sqrMagnitude;

		if(sqrDistance >= sqrMagnitudeLimit)
		{
			// The message goes out on every call that finds a limit exceeded, including calls made
			// while already piloting.
			Messenger<string>.Broadcast("SetAutoPilotInfo", "Too Far!");
			return true;
		}
		if(myTransform.position.y >= 4000f)
		{
			Messenger<string>.Broadcast("SetAutoPilotInfo", "Too High!");
			return true;
		}
		return false;
	}
	
	private bool isCanDoAutoPoliting()
	{
		if(isAutoPiloting || playerControl.isSpecialMove)
		{
			return false;
		}
		return true;
	}
	
	private void startAutoPiloting()
	{
		if(!isAutoPiloting)
		{
			isAutoPiloting = true;
			Messenger<bool>.Broadcast("ShowAutopilot", false);
			
			// A disabled MonoBehaviour gets no Update, so ExecuteOrder's per-frame control stops
			// while the autopilot steers.
			executeOrder.enabled = false;
			playerPositionVelocity = Vector3.zero;
			cameraPositionVelocity = Vector3.zero;
			cameraRotationVelocity = Vector3.zero;
			
			startTime = Time.time;
			
			// Flattening the target to centerPoint.y makes destQua a pure heading change with no
			// pitch.
			Vector3 lookAtDirection = centerPoint - new Vector3(myTransform.position.x,centerPoint.y,myTransform.position.z);
			
			destQua = Quaternion.LookRotation(lookAtDirection,Vector3.up);
			
			autoPilotDestEuler.y = destQua.eulerAngles.y;
		}
	}
	
	private void autoPilotPosition()
	{

		Vector3 lastPosition = myTransform.position;



		lastPosition.x = Mathf.SmoothDamp(lastPosition.x, centerPoint.x, ref playerPositionVelocity.x, playerPilotPositionTime);

		// Vertical smoothing is a quarter of the horizontal time (5 versus 20 seconds), so
		// altitude settles first.
		lastPosition.y = Mathf.SmoothDamp(lastPosition.y, centerPoint.y, ref playerPositionVelocity.y,
		                                  playerPilotPositionTime / 4f);

		lastPosition.z = Mathf.SmoothDamp(lastPosition.z, centerPoint.z, ref playerPositionVelocity.z, playerPilotPositionTime);
		myTransform.position = lastPosition;

	}
	
	
	
	private void autoPilotCameraPosition()
	{
		zoomCameraCombine.currentZoomRight = Mathf.SmoothDamp(zoomCameraCombine.currentZoomRight,0f,ref cameraPositionVelocity.x,1);
		zoomCameraCombine.currentZoomUp = Mathf.SmoothDamp(zoomCameraCombine.currentZoomUp,0f,ref cameraPositionVelocity.y,1);
	}
	
	private void autoPilotRotation()
	{

		Vector3 startEuler = myTransform.eulerAngles;
		Vector3 endEuler = autoPilotDestEuler;
		// Turns at most 50 degrees per second toward the fixed heading.
		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation,destQua,Time.deltaTime * 50);

		//机身倾斜转正
		Vector3 modelEulerAngle = modelTF.localEulerAngles;
		// SmoothDampAngle handles wrap-around, so a roll of 350 eases up to 360 instead of turning
		// back through 180.
		modelEulerAngle.z = Mathf.SmoothDampAngle(modelEulerAngle.z, 0, ref fighterLocalVelocity.z, 1);
		modelTF.localRotation = Quaternion.Euler(modelEulerAngle);
	}
	
	private void autoPilotCameraRotation()
	{
		Quaternion startQuaternion = carmeraOffsetTF.localRotation;
		carmeraOffsetTF.localRotation = Quaternion.RotateTowards(startQuaternion, Quaternion.identity, Time.deltaTime * 30);
	}
	
	private void endAutoPiloting()
	{
		isAutoPiloting = false;
		executeOrder.enabled = true;
		flyControl.setCameraFollowParaReset(Vector3.zero);
		flyControl.setCameraOffsetParaReset();
		flyControl.setGravityMoveParaReset();
		Messenger<bool>.Broadcast("ShowAutopilot", true);
	}

	private bool gameQuit = false;
	void OnDestroy()
	{
		// Unity calls OnApplicationQuit before destroying objects on quit, so no broadcast is sent
		// then or during a level load.
		if (gameQuit || Application.isLoadingLevel)
		{
			return;	
		}

		Messenger<bool>.Broadcast("ShowAutopilot", true);
	}


	void OnApplicationQuit()
	{
		gameQuit = true;
	}	
}
