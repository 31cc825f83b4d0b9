/*
 * Keeps a secondary camera in step with camera messages. "PlayerInit" switches the camera off, and
 * "MainCameraDestroy" copies the passed position and rotation onto this object.
 */
using UnityEngine;
using System.Collections;

public class SecondCamera : MonoBehaviour {
	
	public Camera secondCamera;
	private Transform myTransform;
	// Use this for initialization
	void Awake () {
		myTransform = transform;
		Messenger<GameObject>.AddListener("PlayerInit", PlayerInit);
		// Listeners are added in Awake but removed in OnDisable, so once the object has been
		// disabled it no longer reacts to either message.
		Messenger<Vector3, Quaternion>.AddListener("MainCameraDestroy", MainCameraDestroy);
	}
	
	void OnDisable()
	{
		Messenger<GameObject>.RemoveListener("PlayerInit", PlayerInit);
		Messenger<Vector3, Quaternion>.RemoveListener("MainCameraDestroy", MainCameraDestroy);
	}
	
	void PlayerInit(GameObject obj)
	{
		secondCamera.enabled = false;
	}
	
	//更新相机状态与外视角相机一致
	void MainCameraDestroy(Vector3 pos, Quaternion rot)
	{
		myTransform.position = pos;
		myTransform.rotation = rot;
	}
	
	IEnumerator SwitchToLookOnMode()
	{
		yield return new WaitForSeconds(0.5f);
		secondCamera.enabled = false;
	}
}
