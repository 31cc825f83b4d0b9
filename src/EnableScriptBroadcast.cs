/*
 * When this object's renderer becomes visible or invisible, logs the change and sends
 * EnableUpdate(true or false) to scripts on this object and its children. No receiver is required.
 */
using UnityEngine;

public class EnableScriptBroadcast : MonoBehaviour
{
	
	void OnBecameVisible()
	{
		Debug.Log ("OnBecameVisible");
		BroadcastMessage("EnableUpdate",true,SendMessageOptions.DontRequireReceiver);
	}
	
	void OnBecameInvisible()
	{
		Debug.Log ("OnBecameInvisible");
		BroadcastMessage("EnableUpdate",false,SendMessageOptions.DontRequireReceiver);
	}
}
