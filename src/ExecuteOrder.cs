/*
 * Sets up the player fighter and runs its components' start methods in a fixed order. Awake finds
 * the child transforms, builds one of three opening animations at random and announces the main
 * camera. Start fetches the sibling components, calls their StartOf methods one after another, and
 * then starts an iTween from 0 to 1. Each tween value flows through UpdateAnim into the
 * animation's play call in Update. Only after EndAnim marks the animation over does Update hand
 * each frame to PlayerControl5, unless the "isAuto" message has turned auto mode on.
 */
using UnityEngine;

public class ExecuteOrder : MonoBehaviour {

	public OpeningAnim anim;
	public PlayerControl5 playerControl;
	public SpecialMove specialMove;
	public FighterBaseClass fighterBase;
	public SpeedControl speedControl;
	
	public AutoFly autoFly;
	public DFMFly dfmFly;
	public CockpitFly cockpitFly;
	public PlayerAutoPilot playerAutoPilot;
	
	public ZoomCameraCombine zoomCameraCombine;
	public ZoomCameraCombineForCockpit zoomCameraCombineForCockpit;
	
	public Transform cameraOffsetTF;
	public Transform cameraOffsetTemp;
	
	public Transform modelTF;	
	public Transform playerTempTF;
	
	public Transform cameraTF;
	public Transform cockpitTF;
	public Transform bulletTargetTF;	
	public Transform thisTransform;	
	public JoyStickControl stickControl;	
	public Transform joystick2TF;	
	/// <summary>
	/// Set by the "isAuto" message; while it is true, Update skips player control after the opening
	/// animation ends.
	/// </summary>
	public bool isAuto;
	
	void initTransform()
	{
		// These child names must exist. cameraOffsetTF and modelTF are searched again below, so a
		// missing one throws here.
		cameraOffsetTF = thisTransform.Find("CameraOffset");
		cameraOffsetTemp = thisTransform.Find("CameraOffsetTemp");		
		cameraTF = cameraOffsetTF.Find("Main Camera");
		modelTF = thisTransform.Find("Fighter");
		playerTempTF = thisTransform.Find("PlayerTemp");
        cockpitTF = modelTF.Find("jsc/Cockpit");
        bulletTargetTF = thisTransform.Find("cloneObj/BulletTarget");
	}
	
	void initScript()
	{		
		playerControl = thisTransform.GetComponent<PlayerControl5>();
		specialMove = thisTransform.GetComponent<SpecialMove>();
		fighterBase = thisTransform.GetComponent<FighterBaseClass>();
		speedControl = thisTransform.GetComponent<SpeedControl>();
		
		autoFly = thisTransform.GetComponent<AutoFly>();
		dfmFly = thisTransform.GetComponent<DFMFly>();
		cockpitFly = thisTransform.GetComponent<CockpitFly>();		
		
		zoomCameraCombine = cameraTF.GetComponent<ZoomCameraCombine>();
		zoomCameraCombineForCockpit = cameraTF.GetComponent<ZoomCameraCombineForCockpit>();
		playerAutoPilot = thisTransform.GetComponent<PlayerAutoPilot>();		
		
		// Takes the first active JoyStickControl in the scene; the result is null if there is
		// none.
		stickControl = FindObjectOfType (typeof(JoyStickControl)) as JoyStickControl;
		
	}

	void Awake () {
		thisTransform=transform;		
		// initTransform must run before initAnim, because the animation copies cameraOffsetTF,
		// modelTF and playerTempTF.
		initTransform();
		initAnim();
		initEffect();
		Messenger<bool>.AddListener("isAuto",new Callback<bool>(isAutoAction));
	}
	
	void initEffect()
	{
		Messenger<Transform>.Broadcast("MainCameraInit",cameraTF);
	}

	// Use this for initialization
	void Start () {
		// Components are fetched in Start rather than Awake, so every sibling has already run its
		// own Awake.
		initScript();	
		specialMove.StartOfSpecialMoveGUI();
		playerControl.StartOfPlayerControl();
		speedControl.StartOfSpeedControl();
		
		autoFly.StartOfAutoFly();
		dfmFly.StartOfDFMFly();	
		playerAutoPilot.StartOfPlayerAutoPilot();
		cockpitFly.StartOfCockpitFly();
		
		zoomCameraCombine.StartOfZoomCameraCombine();			
		zoomCameraCombineForCockpit.StartOfZoomCameraCombineForCockpit();
		setAnimObj(anim);
	}
	
	void OnDestroy()
	{
		if(cameraOffsetTF)
		{
			// Destroys the camera offset object explicitly when this object is torn down.
			Destroy(cameraOffsetTF.gameObject);
		}	
		
		Messenger<bool>.RemoveListener("isAuto",new Callback<bool>(isAutoAction));
	}
	
	void initAnim()
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/OpenningPath/OpenningPath")) as GameObject;		
		obj.transform.name = "OpenningPath";
		obj.transform.parent = thisTransform;
		obj.transform.localPosition=Vector3.zero;
		
		// Random.value lies in [0, 1], so the split gives about 30% "one", 30% "two" and 40%
		// "three". For example, a value of 0.45 picks "two".
		float i = Random.value;
		if(i < 0.3)
		{
			anim =OpeningAnim.create("one");
		}else if(i < 0.6)
		{
			anim =OpeningAnim.create("two");	
		}
		else
		{
			anim =OpeningAnim.create("three");
		}
		anim.playerTF = thisTransform;
		
		anim.cameraOffsetTF = cameraOffsetTF;
		anim.modelTF = modelTF;
		anim.playerTempTF = playerTempTF;
		
		// The animation names its own path child. The local positions of that path's points are
		// copied in the same order and handed to the animation before init.
		Transform[] pathTFList = thisTransform.Find(anim.OpeningPath).GetComponentInChildren<Paths>().paths;
		localPositionArray = getLocalPositionArray(pathTFList);			 
		anim.localPositionArray = localPositionArray;		
		anim.init();			
	}	
	
	void setAnimObj(OpeningAnim anim)
	{
		anim.playerControl = playerControl;
		anim.specialMove = specialMove;
		anim.executeOrder = this;
		anim.isOver = false;
		// Tweens from 0 to 1 over anim.time seconds. It calls UpdateAnim with each value and
		// EndAnim once at the end, both on this object.
		iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",anim.time,"onupdate","UpdateAnim","onupdatetarget",gameObject,"oncompletetarget",gameObject,"oncomplete","EndAnim"));
	}
	
	Vector3[] localPositionArray;
	public void UpdateAnim(float newValue)
	{
		// Only stores the value; Update passes it to anim.play on the next frame.
		anim.newValue = newValue;
	}
	
	public void EndAnim()
	{
		anim.isOver = true;
		// Ends the opening and sets the player's fighterPosOpen flag, after which Update starts
		// calling player control.
		playerControl.fighterPosOpen = true;
	}
	
	void Update()
	{
		// Frames with zero delta time, such as when the time scale is 0, do nothing at all.
		if(Time.deltaTime == 0) return;
		// While the opening runs, the animation owns the fighter and player input is ignored.
		if(!anim.isOver)
		{			
			anim.executeUpdate();
            anim.play(anim.newValue);
			return;
		}		
		if(isAuto) return;	
		
		playerControl.UpdateOfPlayerControl();
	}

	Vector3[] getLocalPositionArray (Transform[] pathTFList)
	{
		// The result has the same length and order as the path transforms.
		Vector3[] temp = new Vector3[pathTFList.Length];
		for( int i =0; i < pathTFList.Length ; i++)
		{
			temp[i] = pathTFList[i].localPosition;
		}
		return temp;
	}
	
	public void isAutoAction(bool isAutoPara)
	{
		isAuto = isAutoPara;
	}
}
