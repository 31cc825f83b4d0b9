/*
 * Drives an orbiting camera that follows a target. When the "MainCameraDestroy" message arrives,
 * it becomes the current camera at the given pose. After 1.87 s it snaps its pivot to the target
 * and tweens the camera child back to destPosition with zero local rotation. Each frame, a
 * one-finger drag sets the wanted yaw and pitch, which the pivot eases toward. The component
 * disables itself when there is no target.
 */
using UnityEngine;

public class LookOnCameraController : MonoBehaviour {
	
	private Transform	target;	
	public Vector3 destPosition = new Vector3(0,0,-200);
	public Transform myTransform;
	
	public Camera	myCamera;
	public Transform myCameraTransform;

	public Transform cameraManager;
	public float xSpeed = 10f;
	public float ySpeed = 10f;
	public int yMinLimit = -80;
	public int yMaxLimit = 80;
	
	private int nTouch;
	private Touch touch1;
	private Vector2 dpos;
	private float dx;
	private float dy;
	
	private float wantedx = 0;
	private float wantedy = 0;
	
	private float zoomDis;
	//双指键位置的暂存
    private Vector2 curDist;
    private Vector2 prevDist;
	
	
	private float x = 0f;
	private float y = 0f;
	
	public bool blockInput;
	
	private bool gameQuit;
	
	void Awake()
	{
		myTransform = transform;
		Messenger<Vector3, Quaternion>.AddListener("MainCameraDestroy", MainCameraDestroy);
		Messenger<GameObject>.AddListener("PlayerInit", PlayerInit);
	}
	
	void OnDestroy()
	{
		Messenger<Vector3, Quaternion>.RemoveListener("MainCameraDestroy", MainCameraDestroy);
		Messenger<GameObject>.RemoveListener("PlayerInit", PlayerInit);
	}
	
	void MainCameraDestroy(Vector3 position, Quaternion rotation)
	{
		// gameQuit, set in OnApplicationQuit, and the level-loading check skip the switch during
		// shutdown or a scene change.
		if((!gameQuit)&&(!Application.isLoadingLevel))
		{
		MonoSingleton<CameraManager>.inst.CurrentCamera = myCamera;
		
		// The camera starts exactly at the pose passed with the message, and LookOn begins moving
		// it 1.87 s later.
		myCameraTransform.position = position;         
		myCameraTransform.rotation = rotation;
		
		
		Invoke("LookOn", 1.87f);
		}
	}
	//外视角视角切换动画，一点点摇动回归默认位置，并对齐方向
	public void LookOn()
	{
		// With no target the switch is skipped, and the camera stays at the passed pose.
		if(target != null)
		{
		myTransform.position = target.position;
		enabled = true;
		
		// The pivot sits on the target while the camera child tweens in local space to
		// destPosition (200 behind by default) and zero rotation over 3 s. MainCameraComplete is
		// then called by name.
		iTween.MoveTo(myCameraTransform.gameObject, iTween.Hash("time", 3f, "position", destPosition, "islocal", true, "oncomplete", "MainCameraComplete","oncompletetarget",this.gameObject));
		iTween.RotateTo(myCameraTransform.gameObject, iTween.Hash("time", 3f, "rotation", Vector3.zero, "islocal", true));
		}
	}
	
	private void MainCameraComplete()
	{
		enabled = true;
	}
	
	public Transform Target
	{
		get
		{
			return target;
		}
		set
		{
			target = value;
		}
	}
	
	void Update ()
	{
		if(target)
		{
			// The pivot follows the target even while input is blocked, so blocking freezes only
			// the rotation.
			myTransform.position = target.position;
			//输入被屏蔽时不允许旋转视角
			if(blockInput)
			{
				return;
			}
			
		
			nTouch = Input.touchCount;
			
			if(nTouch == 1)
			{
				touch1 = Input.GetTouch(0);
				if(touch1.phase == TouchPhase.Moved)
				{
					dpos = touch1.deltaPosition;
					dx = dpos.x;
					dy = dpos.y;
					// A 10-pixel drag at speed 10 adds 10 * 10 * 0.02 = 2 degrees.
					wantedx += dx * xSpeed * 0.02f;
					wantedy += dy * ySpeed * 0.02f;
					// Only pitch is clamped; yaw accumulates without limit, and LerpAngle takes
					// the shortest way around to it.
					wantedy = Mathf.Clamp(wantedy, yMinLimit, yMaxLimit);
				}
			}
			
			// Each frame closes 3 * deltaTime of the remaining angle, which is about 5% at 60 fps.
			x = Mathf.LerpAngle(x,wantedx,Time.deltaTime*3f);
	        y = Mathf.LerpAngle(y,wantedy,Time.deltaTime*3f);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0f);
			
			
            // A fixed 0.5 per frame smooths more as the frame rate rises; yMinLimit and yMaxLimit
            // are applied to wantedy above.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation,rotation,0.5f);
			
		}
		else
		{
			// Update stays off until LookOn or MainCameraComplete enables the component again.
			enabled = false;
		}
	}
	
	void OnApplicationQuit()
	{
		gameQuit = true;
	}
	void PlayerInit(GameObject player)
	{
		if(player)
		{
			// This camera is switched off whenever a player object is spawned.
			myCamera.enabled = false;
		}
	}
}
