/*
 * Passes renderer visibility changes as EnableUpdate(true or false) to this object and its
 * parents, without requiring any receiver.
 */
using UnityEngine;

public class EnableScriptUpwards : MonoBehaviour
{

	void OnBecameVisible()
	{
		SendMessageUpwards("EnableUpdate",true,SendMessageOptions.DontRequireReceiver);
	}
	
	void OnBecameInvisible()
	{
		SendMessageUpwards("EnableUpdate",false,SendMessageOptions.DontRequireReceiver);
	}
}
