/*
 * Places the camera at its starting local position plus an offset along its own forward, up and
 * right axes. The offset is converted into parent space in LateUpdate. The updateCurrentZoom
 * methods move the current offsets toward the zoom targets, either snapping or smoothing.
 * StartOfZoomCameraCombine links the flight components that decide between cockpit view and shake
 * handling. A "CannonFireAction" message sways the camera's yaw while firing.
 */
using UnityEngine;

public class ZoomCameraCombine: MonoBehaviour {
	
	public float zoomForwardMin = -50;
    public float zoomForwardMax = 20;
    public float zoomUpMin = -40;
    public float zoomUpMax = 20;
    public float zoomRightMin = -20;
    public float zoomRightMax = 20;
    public float seekTime = 0.4f;
    public bool smoothZoomIn = true;

    public float zoomForward;
    public float zoomUp;
    public float zoomRight;
	
	public Vector3 defaultLocalPosition;
	private Transform thisTransform;
    public float currentZoomForward;
    private float targetZoomForward;
    private float zoomForwardVelocity;

    public float currentZoomUp;
    private float targetZoomUp;
    private float zoomUpVelocity;

    public float currentZoomRight;
    private float targetZoomRight;
    private float zoomRightVelocity;

    private Transform cameraOffsetTF;
	private ExecuteOrder executeOrder;
	
	private DFMFly dfmFly;
	private CockpitFly cockpitFly;
	
	private Vector3 cannonMove = Vector3.zero;
	private bool cannonLeft = true;
	
	private bool gameQuit;
	
	void Awake()
	{
		// These values override whatever forward limits were set in the inspector.
		zoomForwardMin = -20;
        zoomForwardMax = 5.5f;
		thisTransform = transform;
		// The parent is the offset transform, and its own parent must carry the ExecuteOrder that
		// StartOfZoomCameraCombine reads.
		cameraOffsetTF = thisTransform.parent;
		// This starting position is the base for every LateUpdate offset, so other changes to
		// localPosition are overwritten.
		defaultLocalPosition = thisTransform.localPosition;
        currentZoomUp = zoomUp;
        currentZoomForward = zoomForward;
		camera.farClipPlane =  14500;
		
		Messenger<bool>.AddListener("CannonFireAction",CannonFireMove);
	}

	//机炮射击时左右摇摆
	void CannonFireMove(bool isShoot)
	{

		// Zero frame time means the game is paused, so no sway is applied.
		if(Time.deltaTime == 0)
		{
			return;
		}
		if(isShoot)
		{
			// Successive shots add +0.07 and then -0.07 degrees of yaw, so the camera flicks
			// between its base angle and 0.07 degrees off it.
			if (cannonLeft)
			{
				cannonMove = new Vector3(0.07f,0,0);
				cannonLeft = false;
			}
			else 
			{
				cannonMove = new Vector3(-0.07f,0,0);
				cannonLeft = true;
			}
				
			transform.localEulerAngles += new Vector3(0,cannonMove.x,0);
		}
		else
		{
			// When firing stops, the last step is subtracted once and then cleared.
			if (cannonMove != Vector3.zero)
			{
				transform.localEulerAngles -= new Vector3(0,cannonMove.x,0);
				cannonMove = Vector3.zero;
			}
		}
		
	}
	
	
	
	/// <summary>
    /// 不能在Awake里进行
    /// </summary> 
	public void StartOfZoomCameraCombine()
	{
		// Until this runs, dfmFly and cockpitFly are null, so LateUpdate takes the non-cockpit
		// branch and isShakingCamera returns false.
		executeOrder = cameraOffsetTF.parent.GetComponent<ExecuteOrder>();
		dfmFly = executeOrder.dfmFly;
		cockpitFly = executeOrder.cockpitFly;
	}
	
	void LateUpdate () {
		
		if( cockpitFly!=null && cockpitFly.isCockpitView)
		{
			// The offset is built along the camera's world axes and turned into parent space. For
			// example, currentZoomForward -10 puts the camera 10 units behind defaultLocalPosition
			// along its view direction.
			Vector3 targetOffsetPosition = (defaultLocalPosition + thisTransform.parent.InverseTransformDirection(thisTransform.forward * currentZoomForward + thisTransform.up * currentZoomUp + thisTransform.right * currentZoomRight));
			thisTransform.localPosition =  targetOffsetPosition;
		}
		else
		{
			// The position is not overwritten while CameraManager or dfmFly reports a shake.
			if(!isShakingCamera())
			{	
               
                Vector3 targetOffsetPosition = (defaultLocalPosition + cameraOffsetTF.InverseTransformDirection(thisTransform.forward * currentZoomForward + thisTransform.up * currentZoomUp + thisTransform.right * currentZoomRight));
                thisTransform.localPosition = targetOffsetPosition;
			}
		}
	}
		
	private bool isShakingCamera()
	{
		if (!dfmFly)
		{
			return false;
		}
		else 
		{
			if (MonoSingleton<CameraManager>.inst.isShakingCamera || dfmFly.isShakingCamera)
			{
				return true;
			}
		}
		return false;
	}

    public float updateCurrentZoomUp()
    {
        // zoomUp itself is clamped and written back, so out-of-range input stays corrected for
        // later calls.
        zoomUp = Mathf.Clamp(zoomUp, zoomUpMin, zoomUpMax);

        targetZoomUp = zoomUp;
        targetZoomUp = Mathf.Clamp(targetZoomUp, zoomUpMin, zoomUpMax);
        if (!smoothZoomIn)
        {
            currentZoomUp = targetZoomUp;
        }
        else
        {
            // The velocity field carries SmoothDamp's state between calls, and each call advances
            // by one frame's deltaTime. Most of the gap closes within about seekTime seconds.
            currentZoomUp = Mathf.SmoothDamp(currentZoomUp, targetZoomUp, ref zoomUpVelocity, seekTime);
        }

        return currentZoomUp;
    }

    public float updateCurrentZoomForward()
    {
        targetZoomForward = zoomForward;
        if (!smoothZoomIn)
        {
            currentZoomForward = targetZoomForward;
        }
        else
        {
            currentZoomForward = Mathf.SmoothDamp(currentZoomForward, targetZoomForward, ref zoomForwardVelocity, seekTime);
        }

        return currentZoomForward;
    }

    public float updateCurrentZoomRight()
    {
        // The right offset follows the same clamp, then snap-or-smooth steps as
        // updateCurrentZoomUp.
        zoomRight = Mathf.Clamp(zoomRight, zoomRightMin, zoomRightMax);

        targetZoomRight = zoomRight;
        targetZoomRight = Mathf.Clamp(targetZoomRight, zoomRightMin, zoomRightMax);
        if (!smoothZoomIn)
        {
            currentZoomRight = targetZoomRight;
        }
        else
        {
            currentZoomRight = Mathf.SmoothDamp(currentZoomRight, targetZoomRight, ref zoomRightVelocity, seekTime);
        }

        return currentZoomRight;
    }
	
	void OnDestroy()
    {
		Messenger<bool>.RemoveListener("CannonFireAction",CannonFireMove);
        if (gameQuit || Application.isLoadingLevel)
        {
            return;
        }
    }
	void OnApplicationQuit()
	{
		// OnDestroy reads this flag to tell an application quit from ordinary destruction.
		gameQuit = true;
	}

}
