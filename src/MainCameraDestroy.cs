/*
 * Sets up this camera when it wakes. When it is destroyed during play in main camera perspective,
 * it broadcasts its last position and rotation, except while a level is loading or the app is
 * quitting.
 */
using UnityEngine;

public class MainCameraDestroy : MonoBehaviour
{
	private bool gameQuit = false;

	private void Awake()
	{
		base.camera.clearFlags = CameraClearFlags.SolidColor;
		base.camera.farClipPlane = 14500f;
	}

	private void OnDestroy()
	{
		if (!gameQuit && !Application.isLoadingLevel && MonoSingleton<CameraManager>.inst.inMainCameraPerspective)
		{
			Messenger<Vector3, Quaternion>.Broadcast("MainCameraDestroy", base.transform.position, base.transform.rotation);
		}
	}

	private void OnApplicationQuit()
	{
		// Marks quitting so the destroy that follows does not broadcast.
		gameQuit = true;
	}
}
