/*
 * While the "DFMFlyAction" message holds true and autopilot is off, narrows the camera field of
 * view toward 35, turns the fighter toward a point ahead of its target, and shakes the camera
 * while the cannon fires. After release, it eases the field of view back toward 60 and disables
 * itself. OnUpdate is not a Unity message, so it runs only when called. The shake flips a ±1 sign
 * per axis every frame; the outside view offsets the camera along its own axes from the zoom
 * defaults, and the cockpit view uses small offsets around cockpitViewLocalPos.
 */
using UnityEngine;

public class DFMFly : MonoBehaviour {

    /// <summary>
    /// Set from the message, but ignored while autopilot is active.
    /// </summary>
    public bool isDFMFlyAction;
    /// <summary>
    /// Mirrors the "CannonFireAction" message; shake is applied only while this and isDFMFlyAction
    /// are both true.
    /// </summary>
    private bool isCannonFireAction;

    private Transform thisTransform;
    private Transform modelTF;

    private ExecuteOrder executeOrder;
    private ZoomCameraCombine zoomCameraCombine;
    private FighterBaseClass fighetBase;
    private AutoFly autoFly;
    private CockpitFly cockpitFly;

    private Transform mainCameraTF;
    private Transform cameraOffsetTF;

    private Camera mainCamera;

    /// <summary>
    /// Maximum turn rate in degrees per second for RotateTowards.
    /// </summary>
    public float dfmFlyRotateSpeed = 10f;

    public bool isShakingCamera = false;

    /// <summary>
    /// Base shake amplitude per axis; in the outside view x drives up, y drives right and z drives
    /// forward.
    /// </summary>
    public Vector3 scaleValue = new Vector3(0.1f, 0.05f, 0.1f);
    /// <summary>
    /// Random jitter range, scaled by deltaTime. At 60 fps (deltaTime ≈ 0.0167) x jitters by about
    /// ±0.05, so the up offset ranges from 0.05 to 0.15.
    /// </summary>
    public Vector3 shakeValue = new Vector3(3, 1, 3);

    /// <summary>
    /// Holds a ±1 sign per axis, chosen when the cannon is released; at its zero default every
    /// shake offset is zero.
    /// </summary>
    public Vector3 lastSignal = Vector3.zero;

    /// <summary>
    /// Only z is used, and it is shared by the field-of-view and forward smoothing.
    /// </summary>
    private Vector3 cameraZoomVelocity = Vector3.zero;
    #region EventListener
    private void addListener()
    {
        Messenger<bool>.AddListener("DFMFlyAction", DFMFlyAction);
        Messenger<bool>.AddListener("CannonFireAction", CannonFireAction);
    }

    private void removeListener()
    {
        Messenger<bool>.RemoveListener("DFMFlyAction", DFMFlyAction);
        Messenger<bool>.RemoveListener("CannonFireAction", CannonFireAction);
    }
    #endregion

	//Use this for initialization
    void Awake()
    {
        thisTransform = transform;

        enabled = false;
    }

    /// <summary>
    /// Listeners are added before the references are cached, so this must run before any message
    /// arrives or OnUpdate is called.
    /// </summary>
    public void StartOfDFMFly()
    {
        addListener();
        executeOrder = thisTransform.GetComponent<ExecuteOrder>();
        fighetBase = executeOrder.fighterBase;
        autoFly = executeOrder.autoFly;
        cockpitFly = executeOrder.cockpitFly;

        zoomCameraCombine = executeOrder.zoomCameraCombine;
        mainCameraTF = executeOrder.cameraTF;
        cameraOffsetTF = executeOrder.cameraOffsetTF;
        mainCamera = mainCameraTF.gameObject.camera;
        modelTF = executeOrder.modelTF;
    }

    void OnDestroy()
    {
        removeListener();
    }
	
    public void OnUpdate()
    {
        // Skips when time is stopped or no camera is cached.
        if (Time.deltaTime == 0 || mainCamera == null)
            return;

        if (isDFMFlyAction)
        {
            if(isCannonFireAction)
            {
                // The cockpit camera sits under cockpitTF, so it gets the smaller local shake.
                if(cockpitFly.isCockpitView)
                {
                    setCameraShake2();
                }
                else
                {
                    setCameraShake();
                }
            }

            // Eases the field of view toward 35 with 0.4 s smoothing every call while the action
            // is held.
            setCameraFieldView(35f, 0.4f);
        }
        else
        {
            // Within 1 degree of 60 the component disables itself and steering is skipped; for
            // example, 59.3 stops here.
            if(Mathf.Abs(mainCamera.fieldOfView - 60) < 1)
            {
                enabled = false;
                return;
            }

            setCameraFieldView(60f, 0.4f);
        }

        if (Time.deltaTime == 0)
            return;

        // With no fighter base or no target only the field of view is updated.
        if (!fighetBase)
            return;

        Transform targetTF = fighetBase.target;

        if (!targetTF)
            return;

        if (isDFMFlyAction)
        {
            Vector3 targetPos = getTargetPos(thisTransform, targetTF);
            // Looks from the aircraft toward the lead point, keeping world up.
            Quaternion targetRotation = Quaternion.LookRotation(targetPos - thisTransform.position, Vector3.up);

            // Turns at most dfmFlyRotateSpeed × deltaTime degrees; at 10 and 60 fps that is about
            // 0.17 degrees per frame.
            thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation, targetRotation, Time.deltaTime * dfmFlyRotateSpeed); 
        }
    }

    /// <summary>
    /// Lead point lies ahead of the target along its facing by 200 × distance/2000, which is
    /// distance/10. For example, a target 1000 units away gives a point 100 units ahead, and at
    /// zero distance it is the target itself.
    /// </summary>
    private Vector3 getTargetPos(Transform srcTF, Transform targetTF)
    {
        float distance = Vector3.Distance(targetTF.position, srcTF.position);

        float kr = distance / 2000f;

        Vector3 targetPos = targetTF.position + targetTF.forward.normalized * 200 * kr;

        return targetPos;
    }

    /// <summary>
    /// Only a true value enables the component; after false, OnUpdate disables it once the field of
    /// view is back near 60.
    /// </summary>
    public void DFMFlyAction(bool isDFMFlyActionPara)
    {
        if (autoFly.isAuto)
            return;

        isDFMFlyAction = isDFMFlyActionPara;

        if (isDFMFlyAction)
        {
            enabled = true;
        }
        
    }

    private void setCameraFowwardPosition(float destForwardValue, float needTime)
    {
        zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(zoomCameraCombine.currentZoomForward, destForwardValue, ref cameraZoomVelocity.z, needTime); 
    }

    private void setCameraFieldView(float destFieldViewValue, float needTime)
    {
        mainCamera.fieldOfView = Mathf.SmoothDamp(mainCamera.fieldOfView, destFieldViewValue, ref cameraZoomVelocity.z, needTime); 
    }

    /// <summary>
    /// On press during the action, shaking is flagged; on release the flag is cleared and fresh
    /// random signs are picked for the next burst.
    /// </summary>
    private void CannonFireAction(bool cannonFireActionPara)
    {
        isCannonFireAction = cannonFireActionPara;
        if (cannonFireActionPara)
        {
            if (isDFMFlyAction)
            {
                isShakingCamera = true;
            }
        }
        else
        {
            lastSignal = Vector3.zero;
            isShakingCamera = false;
            lastSignal = getRandomVectorSignal();
        }
    }

    /// <summary>
    /// Negating the signs each call makes the camera swing back and forth frame by frame; the
    /// camera-space offset is converted into cameraOffsetTF space and added to the zoom default
    /// position, overwriting localPosition.
    /// </summary>
    private void setCameraShake()
    {
        lastSignal.x = -lastSignal.x;
        lastSignal.y = -lastSignal.y;
        lastSignal.z = -lastSignal.z;

        float up = zoomCameraCombine.currentZoomUp + lastSignal.x * (scaleValue.x + UnityEngine.Random.Range(-shakeValue.x * Time.deltaTime, shakeValue.x * Time.deltaTime));
        float right = zoomCameraCombine.currentZoomRight + lastSignal.y * (scaleValue.y + UnityEngine.Random.Range(-shakeValue.y * Time.deltaTime, shakeValue.y * Time.deltaTime));
        float forward = zoomCameraCombine.currentZoomForward + lastSignal.z * (scaleValue.z + UnityEngine.Random.Range(-shakeValue.z * Time.deltaTime, shakeValue.z * Time.deltaTime));

        Vector3 destLocalPosition = zoomCameraCombine.defaultLocalPosition + cameraOffsetTF.InverseTransformDirection((mainCameraTF.forward * forward + mainCameraTF.up * up + mainCameraTF.right * right));

        mainCameraTF.localPosition = destLocalPosition;
    }

    /// <summary>
    /// Smaller values for the cockpit shake, which works directly in cockpit-local units.
    /// </summary>
    private Vector3 shakeValue2 = new Vector3(0.2f, 0.2f, 0.2f);
    private Vector3 scaleValue2 = new Vector3(0.01f, 0.005f, 0.01f);
    private void setCameraShake2()
    {
        lastSignal.x = -lastSignal.x;
        lastSignal.y = -lastSignal.y;
        lastSignal.z = -lastSignal.z;

        float x = lastSignal.x * (scaleValue2.x + UnityEngine.Random.Range(-shakeValue2.x * Time.deltaTime, shakeValue2.x * Time.deltaTime));
        float y = lastSignal.y * (scaleValue2.y + UnityEngine.Random.Range(-shakeValue2.y * Time.deltaTime, shakeValue2.y * Time.deltaTime));
        float z = lastSignal.z * (scaleValue2.z + UnityEngine.Random.Range(-shakeValue2.z * Time.deltaTime, shakeValue2.z * Time.deltaTime));

        // Added straight to the cockpit eye point, because the camera is parented to cockpitTF in
        // that view.
        Vector3 destLocalPosition = cockpitFly.cockpitViewLocalPos + new Vector3(x,y,z);

        mainCameraTF.localPosition = destLocalPosition;
    }

    public Vector3 getRandomVectorSignal()
    {
        return new Vector3(getRandomSignal(), getRandomSignal(), getRandomSignal());
    }

    public float getRandomSignal()
    {
        // Random.value lies in [0, 1], so each sign is roughly evenly -1 or 1.
        if (UnityEngine.Random.value > 0.5)
            return -1;
        else
            return 1;
    }
}
