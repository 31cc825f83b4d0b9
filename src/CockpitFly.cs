/*
 * Switches the player's camera between an outside chase view and a cockpit view on the fighter,
 * toggled by the "ChangeCockpitAction" message. StartOfCockpitFly must be called after Awake: it
 * pulls shared references from ExecuteOrder, registers the listener and forces the outside view.
 * Each switch swaps which meshes are drawn, re-parents the camera, moves the bullet target, swaps
 * the two zoom controllers and sets the HUD camera-button count. While in cockpit view the
 * component is enabled and LateUpdate tilts the camera from the player's acceleration.
 */
using UnityEngine;

public class CockpitFly : MonoBehaviour 
{
    private Transform thisTransform;
    private Transform cockpitTF;
    private Transform mainCameraTF;
    private Transform cameraOffsetTF;
    private Transform bulletTargetTF;
    private Transform propeller;
    private Transform airframe;
    private Transform fighter;
    private AutoFly autoFly;
    private FighterCommon fighterCommon;
    private ExecuteOrder executeOrder;
    private PlayerControl5 playerControl;
    private ZoomCameraCombine zoomCameraCombine;
    private ZoomCameraCombineForCockpit zoomCameraCombineForCockpit;

    /// <summary>
    /// True only between SwitchToCockpitView and SwitchToMainView; DFMFly reads it to choose which
    /// camera shake to apply.
    /// </summary>
    public bool isCockpitView = false;

    /// <summary>
    /// Both positions are overwritten in Awake; this one is local to cockpitTF, while
    /// originViewLocalPos is local to cameraOffsetTF.
    /// </summary>
    public Vector3 cockpitViewLocalPos;
    public Vector3 originViewLocalPos;
    /// <summary>
    /// Captured in StartOfCockpitFly before the first switch, so the outside view can restore it
    /// and the cockpit view can keep its x and z while zeroing y.
    /// </summary>
    public Vector3 bulletTargetOriginPos;
    /// <summary>
    /// Velocities for SmoothDampAngle, of which only x and z are used; cleared when leaving the
    /// cockpit so the next entry starts from rest.
    /// </summary>
    private Vector3 cameraRotateVelocity = Vector3.zero;

    //对象所需的时间(从起始位置插值到结束位置）  
    private  float needTime = 0.3f;

    #region EventListener
    /// <summary>
    /// Registered in StartOfCockpitFly and removed in OnDestroy.
    /// </summary>
    private void addListener()
    {
        Messenger.AddListener("ChangeCockpitAction", ChangeCockpitAction);
    }

    private void removeListener()
    {
        Messenger.RemoveListener("ChangeCockpitAction", ChangeCockpitAction);
    }
    #endregion

	// Use this for initialization
    void Awake()
    {
        thisTransform = transform;
        fighter = thisTransform.Find("Fighter");
        airframe = thisTransform.Find("Fighter/Airframe");
        propeller = thisTransform.Find("Fighter/Propeller");
        fighterCommon = GetComponent<FighterCommon>();

        cockpitViewLocalPos = new Vector3(0, 0.69f, 1.47f);
        originViewLocalPos = new Vector3(0, 15, -42);

        // Starts disabled so LateUpdate does nothing until cockpit view is entered; the enabled
        // flag tracks isCockpitView from then on.
        enabled = false;
    }

    /// <summary>
    /// ExecuteOrder must already hold its references here, because every field below is copied from
    /// it and SwitchToMainView uses them immediately.
    /// </summary>
    public void StartOfCockpitFly()
    {
        executeOrder = thisTransform.GetComponent<ExecuteOrder>();
        zoomCameraCombine = executeOrder.zoomCameraCombine;
        zoomCameraCombineForCockpit = executeOrder.zoomCameraCombineForCockpit;
        playerControl = executeOrder.playerControl;
        cameraOffsetTF = executeOrder.cameraOffsetTF;
        mainCameraTF = executeOrder.cameraTF;
        cockpitTF = executeOrder.cockpitTF;
        bulletTargetTF = executeOrder.bulletTargetTF;
        bulletTargetOriginPos = bulletTargetTF.localPosition;
        autoFly = executeOrder.autoFly;
        addListener();
        SwitchToMainView();
    }

    void OnDestroy()
    {
        removeListener();
    }

    void LateUpdate()
    {
        // Leaves the camera untouched while time is stopped, for example when timeScale is zero.
        if (Time.deltaTime == 0)
            return;

        if (isCockpitView)
        {
            doCameraFollow();
        }
    }

    private void doCameraFollow()
    {
        // Acceleration x drives pitch and y drives roll, while yaw is kept. For example, acc =
        // (0.5, -0.5) gives a target pitch of 5 degrees and a roll of -10 degrees.
        Vector3 acc = playerControl.currentAcceleration;

        Vector3 localEulerAngles = mainCameraTF.localEulerAngles;
        Vector3 destAngle = localEulerAngles;
        destAngle.x = acc.x * 10;
        destAngle.z = acc.y * 20;

        // SmoothDampAngle takes the short way around 360, so 355 eases toward 5 across 10 degrees
        // and settles in roughly needTime seconds.
        localEulerAngles.x = Mathf.SmoothDampAngle(localEulerAngles.x, destAngle.x, ref cameraRotateVelocity.x, needTime);
        localEulerAngles.z = Mathf.SmoothDampAngle(localEulerAngles.z, destAngle.z, ref cameraRotateVelocity.z, needTime);

        mainCameraTF.localEulerAngles = localEulerAngles;
    }

    private void ChangeCockpitAction()
    {
        // Only planes whose data allows a cockpit view react; for the others the toggle does
        // nothing and nothing is broadcast.
        if (DataManager.Planes[fighterCommon.userInfo.currentFighter].hasCockpitView)
        {
            if (isCockpitView)
            {
                SwitchToMainView();
            }
            else if (!autoFly.isAuto)
            {
                SwitchToCockpitView();
            }

            // Publishes the resulting state even when nothing changed, as in the autopilot case.
            CameraManager.inst.isCock = isCockpitView;
            Messenger<bool>.Broadcast("IsInCock", isCockpitView);
        }        
    }

    private void SwitchToCockpitView()
    {
        // Enabling the component starts the LateUpdate camera tilt.
        enabled = true;

        isCockpitView = true;

        cockpitTF.renderer.enabled = true;
        // The cockpit mesh is shown and the outside airframe is hidden; the propeller is optional
        // because Find can return null.
        airframe.renderer.enabled = false;

        if((bool)propeller)
        propeller.renderer.enabled = false;

        mainCameraTF.parent = cockpitTF;
        mainCameraTF.localPosition = cockpitViewLocalPos;
        // Aligns the camera with the fighter so it starts out facing forward, before LateUpdate
        // adjusts its x and z angles.
        mainCameraTF.rotation = fighter.rotation;

        // The bullet target drops to local height zero to suit the new eye position.
        bulletTargetTF.localPosition = new Vector3(bulletTargetOriginPos.x, 0, bulletTargetOriginPos.z);

        zoomCameraCombine.enabled = false;
        zoomCameraCombineForCockpit.enabled = true;

        // The cockpit zoom controller uses the cockpit eye point as its rest position.
        zoomCameraCombineForCockpit.defaultLocalPosition = cockpitViewLocalPos;

        MenuOfHUDPage.cameraButtonCount = MenuOfHUDPage.CameraButtonCount_COCK;
    }

    private void SwitchToMainView()
    {
        enabled = false;

        isCockpitView = false;

        cockpitTF.renderer.enabled = false;
        
        airframe.renderer.enabled = true;
        if ((bool)propeller)
        propeller.renderer.enabled = true;

        // Clears the smoothing velocity so a later cockpit entry does not inherit leftover
        // momentum.
        cameraRotateVelocity = Vector3.zero;
        mainCameraTF.parent = cameraOffsetTF;
        mainCameraTF.localPosition = originViewLocalPos;
        mainCameraTF.localRotation = Quaternion.identity;

        bulletTargetTF.localPosition = bulletTargetOriginPos;

        zoomCameraCombine.enabled = true;
        zoomCameraCombineForCockpit.enabled = false;

        MenuOfHUDPage.cameraButtonCount = MenuOfHUDPage.CameraButtonCount_NORMAL;
    }
}
