/*
 * Keeps the HUD reticle over the on-screen position of the fighter's auto bullet target while auto
 * mode is on. Start caches the scene objects, subscribes to the "isAuto" message and disables the
 * component, so LateUpdate runs only after isAutoAction has turned auto mode on.
 */
using UnityEngine;

public class AutoFlyRect : MonoBehaviour {
	GameObject HUDCamera;
	Camera HUDCamera_camera;
	AutoFly autoFly;
	Transform thisTransform;
	Transform bulletTargetTF;
	Transform reticleTF;
	ReticleControl reticleControl;
	/// <summary>
	/// Last value received from the "isAuto" message; LateUpdate moves the reticle only while it is
	/// true.
	/// </summary>
	bool isAuto;
	Transform autoTargetRectTF;
	
	void Awake()
	{
		thisTransform = transform;
	}
	
	void Start()
	{
		autoFly  = thisTransform.GetComponent<AutoFly>();
		bulletTargetTF = thisTransform.Find("cloneObj/AutoBulletTarget");
		HUDCamera = GameObject.Find("HUDCamera");
		HUDCamera_camera = HUDCamera.camera;		
		reticleTF = GameObject.Find("/UI/HUDPage/Reticle").transform;
		reticleControl = reticleTF.GetComponent<ReticleControl>();
		autoTargetRectTF = GameObject.Find("/UI/HUDPage/AutoTarget").transform;		
		Messenger<bool>.AddListener("isAuto",new Callback<bool>(isAutoAction));		
		// Stays disabled until an "isAuto" message with true enables it.
		this.enabled = false;
	}
	
	void OnDestroy()
	{
		// Only hides the auto target marker if it was found in Start.
		if (autoTargetRectTF)
		{
			autoTargetRectTF.renderer.enabled = false;
		}		
		Messenger<bool>.RemoveListener("isAuto",new Callback<bool>(isAutoAction));
	}
	
	void LateUpdate()
	{
		// LateUpdate runs after Update, so the reticle follows the bullet target's position for
		// this frame.
		if(isAuto)
		{
			AutoTargetRect();
		}
	}
	
	public void isAutoAction(bool isAutoPara)
	{
		isAuto = isAutoPara;
		// Turning auto mode off also hides the auto target marker, because a disabled component no
		// longer runs LateUpdate.
		if(isAuto)
		{
			this.enabled = true;
		}
		else
		{
			this.enabled = false;
			autoTargetRectTF.renderer.enabled = false;
		}
	}
	
	void AutoTargetRect()
	{		
		targetRectUpdate();
	}
	
	void autoTargetRectUpdate()
	{
		Transform currentTarget = autoFly.enemyTF;
		if(currentTarget)
		{					
			if(!autoTargetRectTF.renderer.enabled)
			{
				autoTargetRectTF.renderer.enabled = true;
			}			
			Vector3 targetPosition = getBulletTargetPos(currentTarget.position,currentTarget.forward);			
			Vector3 screenPoint = MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToScreenPoint(targetPosition);
			screenPoint.z = 1;
			autoTargetRectTF.position = HUDCamera_camera.ScreenToWorldPoint(screenPoint);
		}
		else
		{
			if(autoTargetRectTF.renderer.enabled)
			{
				autoTargetRectTF.renderer.enabled = false;
			}
		}
	}
	
	void targetRectUpdate()
	{
		// Projects the bullet target through the active game camera into screen pixels. For
		// example, a target drawn at (640, 360) keeps those pixel coordinates.
		Vector3 screenPoint = MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToScreenPoint(bulletTargetTF.position);
		// The depth is replaced with 100, so the reticle sits 100 units in front of the HUD
		// camera, whatever the target's real distance.
		screenPoint = new Vector3(screenPoint.x,screenPoint.y,100);
		// Converts the same pixel back through the HUD camera, so the reticle lands on the point
		// where the target appears on screen.
		reticleTF.position = HUDCamera_camera.ScreenToWorldPoint(screenPoint);	
	}
	
	Vector3 getBulletTargetPos(Vector3 targetPos,Vector3 targetForward)
	{
		float dis = Vector3.Distance(thisTransform.position,targetPos);
		float correctValue = dis/2000;
		Vector3 destPos = targetPos + targetForward.normalized *200 *correctValue;
		return destPos;
	}
	
}
