/*
 * Drives the player's speed, turn rate and camera zoom from two hold buttons delivered through
 * Messenger as "UpSpeedAction" and "DownSpeedAction". StartOfSpeedControl must run first: it
 * registers those listeners, takes the fighter, player and camera components from the ExecuteOrder
 * on this object, and records speed limits and base turn rates. The input handlers only set the
 * isReleased and isUpSpeed flags, and Update reads them each frame to choose which
 * Mathf.SmoothDamp steps run. While held, speed eases toward maxSpeed or minSpeed and forward zoom
 * toward its min or max; after release, speed and turn rate ease back.
 */
using UnityEngine;

public class SpeedControl : MonoBehaviour
{
    private PlayerControl5 playerControl;
    private FighterBaseClass fighter;
    private ZoomCameraCombine zoomCameraCombine;
    private ZoomCameraCombineForCockpit zoomCameraCombineForCockpit;
    private CockpitFly cockpitFly;
    public float zoomOutTime = 1f;
    public float zoomInTime = 0.6f;
    public float zoomAdjustTime = 0.6f;

    public bool isReleased = true;
    public bool isUpSpeed = true;   //是减速  还是加速
    public float originSpeed;
    public float maxSpeed;
    public float addRotateSpeed = 10;
    public float minSpeed;
    /// <summary>
    /// Shared by speedUp, speedDown and adjustSpeed, so speed keeps its current rate of change when
    /// the mode switches; it is reset only once speed is back within 0.5 of originSpeed.
    /// </summary>
    private float speedVelocity;
    private float cameraZoomOutVelocity;
    private float cameraZoomInVelocity;
    private float cameraZoomAdjustVelocity;
    private Vector3 localScale;
    private Transform thisTransform;
    private float rotateSpeedUpTime = 1;
    private float rotateSpeedAdjustTime = 0.6f;
    public Vector3 rotateSpeed;
    public Vector3 originRotateSpeed;
    private Vector3 rotateSpeedVelocity = Vector3.zero;
    /// <summary>
    /// Divisor that turns the turn rate into the gravity turn rate; a zero component gives an
    /// infinite or NaN float result.
    /// </summary>
    private Vector3 gravityRotateValue;
    private ExecuteOrder executeOrder;
    private float alphaVelocity;
    public bool isSpeedUp;

    void Awake()
    {
        this.thisTransform = this.transform;
    }
	
    void Start()
    {
    }

    public void StartOfSpeedControl()
    {
        // Inspector values for these easing times are overwritten here, and rotateSpeedUpTime
        // drops from its initial 1 to 0.6.
        this.zoomOutTime = 1f;
        this.zoomInTime = 0.6f;
        this.rotateSpeedUpTime = 0.6f;
        this.zoomAdjustTime = 0.6f;
        this.rotateSpeedAdjustTime = 0.6f;

        // Listeners are added here rather than in OnEnable and removed in OnDisable, so after a
        // disable and enable this method must run again to receive input.
        Messenger<POINTER_INFO>.AddListener("DownSpeedAction", this.SpeedDownAction);
        Messenger<POINTER_INFO>.AddListener("UpSpeedAction", this.SpeedUpAction);

        this.executeOrder = this.thisTransform.GetComponent<ExecuteOrder>();
        this.fighter = this.executeOrder.fighterBase;
        this.playerControl = this.executeOrder.playerControl;
        this.zoomCameraCombine = this.executeOrder.zoomCameraCombine;
        this.zoomCameraCombineForCockpit = this.executeOrder.zoomCameraCombineForCockpit;
        this.cockpitFly = this.executeOrder.cockpitFly;
        this.maxSpeed = this.fighter.maxSpeed;
        this.minSpeed = this.fighter.minSpeed;
        // The fighter's speed at this moment becomes the target that adjustSpeed eases back to.
        this.originSpeed = this.fighter.fighterSpeed;
        string currentPlane = MonoSingleton<UserProfile>.inst.CurrentFighter;
        if (DataManager.Planes[currentPlane].isJet == true)
        {
            SoundManager.inst.PlayFlySound("FlySound01");
        }
        else
        {
            SoundManager.inst.PlayFlySound("FlySound");
        }
        // Vector3 is a struct, so these are copies taken once; the easing methods still read and
        // write playerControl's own fields and only use the copied gravityRotateValue.
        this.originRotateSpeed = this.playerControl.originRotateSpeed;
        this.rotateSpeed = this.playerControl.rotateSpeed;
        this.gravityRotateValue = this.playerControl.gravityRotateValue;
    }

    void OnDisable()
    {
        Messenger<POINTER_INFO>.RemoveListener("DownSpeedAction", this.SpeedDownAction);
        Messenger<POINTER_INFO>.RemoveListener("UpSpeedAction", this.SpeedUpAction);
    }

    void Update()
    {
        if (isReleased == true)
        {
            // Zeroing the zoom velocities makes the next hold start its zoom from rest rather than
            // with the rate left from the previous hold.
            this.cameraZoomOutVelocity = 0f;
            this.cameraZoomInVelocity = 0f;
            // During a special move, the release branch leaves speed and turn rate untouched.
            if (this.playerControl.isSpecialMove)
            {
                return;
            }
            
            // Easing back stops within 0.5 of originSpeed: with origin 50 and speed 50.4 the else
            // branch runs, so the last 0.4 stays and turn rate is not eased that frame.
            if (Mathf.Abs(playerControl.playerSpeed-originSpeed) >0.5f)
            {
                this.adjustSpeed();
                this.rotateSpeedAdjust();
            }
            else
            {
                this.setSpeedVelocityZero();
            }
        }
        else
        {           
            if (this.isUpSpeed == true)
            {
                this.speedUp();
                this.cameraZoomOut();
            }
            else
            {
                this.speedDown();
                this.cameraZoomIn();
                // Slowing down also raises the turn rate toward the base rate plus addRotateSpeed.
                this.rotateSpeedUp();
            }
        }
    }

    void setSpeedVelocityZero()
    {
        this.speedVelocity = 0f;
        this.cameraZoomAdjustVelocity = 0f;
    }

    void cameraZoomOut()
    {
		// No zoom change while the DFM controller reports its begin, in or end phase.
		if(MonoSingleton<DFMController>.inst.beginDFM || MonoSingleton<DFMController>.inst.inDFM || MonoSingleton<DFMController>.inst.endDFM)
		{
			return;
		}
		
		if(this.cockpitFly.isCockpitView)
		{
			this.zoomCameraCombineForCockpit.currentZoomForward = Mathf.SmoothDamp(this.zoomCameraCombineForCockpit.currentZoomForward, this.zoomCameraCombineForCockpit.zoomForwardMin, ref this.cameraZoomOutVelocity, this.zoomOutTime);
		}
        else
		{
			this.zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(this.zoomCameraCombine.currentZoomForward, this.zoomCameraCombine.zoomForwardMin, ref this.cameraZoomOutVelocity, this.zoomOutTime);
		}
    }

    void cameraZoomIn()
    {
		if(MonoSingleton<DFMController>.inst.beginDFM || MonoSingleton<DFMController>.inst.inDFM || MonoSingleton<DFMController>.inst.endDFM)
		{
			return;
		}
		
		if(this.cockpitFly.isCockpitView)
		{
            this.zoomCameraCombineForCockpit.currentZoomForward = Mathf.SmoothDamp(this.zoomCameraCombineForCockpit.currentZoomForward, this.zoomCameraCombineForCockpit.zoomForwardMax, ref this.cameraZoomInVelocity, this.zoomInTime);
		}
        else
		{
	        this.zoomCameraCombine.currentZoomForward = Mathf.SmoothDamp(this.zoomCameraCombine.currentZoomForward, this.zoomCameraCombine.zoomForwardMax, ref this.cameraZoomInVelocity, this.zoomInTime);
		}
    }

    public void speedUp()
    {
        // Uses zoomOutTime, so speed and zoom ease at the same pace; speedDown pairs with
        // zoomInTime the same way.
        this.playerControl.playerSpeed = Mathf.SmoothDamp(this.playerControl.playerSpeed, this.maxSpeed,ref this.speedVelocity, this.zoomOutTime);
    }

    public void speedDown()
    {
        this.playerControl.playerSpeed = Mathf.SmoothDamp(this.playerControl.playerSpeed, this.minSpeed,ref this.speedVelocity, this.zoomInTime);
    }

    void adjustSpeed()
    {
         this.playerControl.playerSpeed = Mathf.SmoothDamp(this.playerControl.playerSpeed, this.originSpeed,ref this.speedVelocity, this.zoomAdjustTime);
    }

    void rotateSpeedUp()
    {
        // With a base x rate of 30 and addRotateSpeed 10, the x rate eases toward 40, and the
        // gravity rates are then recomputed from the new rates.
        this.playerControl.rotateSpeed.x = Mathf.SmoothDamp(this.playerControl.rotateSpeed.x, this.playerControl.originRotateSpeed.x + this.addRotateSpeed,ref this.rotateSpeedVelocity.x, this.rotateSpeedUpTime);
        this.playerControl.rotateSpeed.y = Mathf.SmoothDamp(this.playerControl.rotateSpeed.y, this.playerControl.originRotateSpeed.y + this.addRotateSpeed,ref this.rotateSpeedVelocity.y, this.rotateSpeedUpTime);
        this.playerControl.gravityRotateSpeed.x = this.playerControl.rotateSpeed.x/this.gravityRotateValue.x;
        this.playerControl.gravityRotateSpeed.y = this.playerControl.rotateSpeed.y/this.gravityRotateValue.y;
    }

    void rotateSpeedAdjust()
    {
        this.playerControl.rotateSpeed.x = Mathf.SmoothDamp(this.playerControl.rotateSpeed.x, this.playerControl.originRotateSpeed.x,ref this.rotateSpeedVelocity.x, this.rotateSpeedAdjustTime);
        this.playerControl.rotateSpeed.y = Mathf.SmoothDamp(this.playerControl.rotateSpeed.y, this.playerControl.originRotateSpeed.y,ref this.rotateSpeedVelocity.y, this.rotateSpeedAdjustTime);
        this.playerControl.gravityRotateSpeed.x = this.playerControl.rotateSpeed.x/this.gravityRotateValue.x;
        this.playerControl.gravityRotateSpeed.y = this.playerControl.rotateSpeed.y/this.gravityRotateValue.y;
    }

    void SpeedUpAction(POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            this.isReleased = false;
            this.isUpSpeed = true;
            this.isSpeedUp = true;
            SoundManager.inst.PlaySpeedUpSound();
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE && this.isUpSpeed==true && this.isReleased==false)
        {
            this.isSpeedUp = true;
            // Power falls by twice the frame time for each NO_CHANGE event; at one event per
            // frame, 10 power lasts about 5 seconds.
            this.fighter.power = this.fighter.power - Time.deltaTime * 2f;
            // Running out leaves the same state as a release; a new press is still accepted, but
            // the next NO_CHANGE event ends it at once because power stays at or below zero.
            if (this.fighter.power <= 0f)
            {
                Messenger.Broadcast("UpdatePowerStateWarn");
                this.isSpeedUp = false;
                this.isReleased = true;
                SoundManager.inst.PlayNormalSpeedSound();
            }
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE 
		    || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF 
		    || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            this.isReleased = true;
            this.isSpeedUp = false;
            SoundManager.inst.PlayNormalSpeedSound();
        }
    }

    void SpeedDownAction(POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            this.isReleased = false;
            this.isUpSpeed = false;
            this.isSpeedUp = false;
            SoundManager.inst.PlaySpeedDownSound();
        }
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE 
		   || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF 
		   || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            this.isReleased = true;
            SoundManager.inst.PlayNormalSpeedSound();
        }
    }	
}
