/*
 * Moves a cockpit camera along its own view direction from its starting local position. The
 * movement happens only while the linked CockpitFly reports cockpit view; otherwise the position
 * is left untouched. StartOfZoomCameraCombineForCockpit links the flight components, and
 * updateCurrentZoomForward snaps or smooths the current forward offset toward zoomForward.
 */
using UnityEngine;

public class ZoomCameraCombineForCockpit : MonoBehaviour {
	
	public float zoomForwardMin = -0.2f;
    public float zoomForwardMax = 0.2f;
    public float seekTime = 0.4f;
    public bool smoothZoomIn = true;

    public float zoomForward;
	
	public Vector3 defaultLocalPosition;
	private Transform thisTransform;
    private Transform cameraOffsetTF;
    public float currentZoomForward;
    private float targetZoomForward;
    private float zoomForwardVelocity;
	
	private ExecuteOrder executeOrder;
	
	private DFMFly dfmFly;
	private CockpitFly cockpitFly;
	
	private bool gameQuit;

    void Awake()
    {
        // These values override the inspector limits with a range of ±0.2.
        zoomForwardMin = -0.2f;
        zoomForwardMax = 0.2f;
        thisTransform = transform;
		cameraOffsetTF = thisTransform.parent;
        // The position at Awake is the base that the cockpit offset is added to.
        defaultLocalPosition = thisTransform.localPosition;
        currentZoomForward = zoomForward;
        camera.farClipPlane = 14500;
    }

    /// <summary>
    /// 不能在Awake里进行
    /// </summary> 
	public void StartOfZoomCameraCombineForCockpit()
	{
		// Until this runs, cockpitFly is null and LateUpdate leaves the camera alone.
		executeOrder = cameraOffsetTF.parent.GetComponent<ExecuteOrder>();
		dfmFly = executeOrder.dfmFly;
		cockpitFly = executeOrder.cockpitFly;
	}

    void LateUpdate()
    {

        if (cockpitFly != null && cockpitFly.isCockpitView)
        {
            // For example, currentZoomForward 0.1 moves the camera 0.1 units along its view
            // direction from defaultLocalPosition.
            Vector3 targetOffsetPosition = (defaultLocalPosition + thisTransform.parent.InverseTransformDirection(thisTransform.forward * currentZoomForward ));
            thisTransform.localPosition = targetOffsetPosition;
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
	
	
    public float updateCurrentZoomForward()
    {
        targetZoomForward = zoomForward;
        if (!smoothZoomIn)
        {
            currentZoomForward = targetZoomForward;
        }
        else
        {
            // SmoothDamp keeps its velocity in zoomForwardVelocity between calls and settles
            // within about seekTime seconds.
            currentZoomForward = Mathf.SmoothDamp(currentZoomForward, targetZoomForward, ref zoomForwardVelocity, seekTime);
        }

        return currentZoomForward;
    }
	
	void OnDestroy()
    {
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
