/*
 * Sets up a HUD camera on Start: orthographic, clearing only depth so it draws over earlier
 * cameras, with a fixed aspect and size.
 */
using UnityEngine;

public class HUDCameraSetting : MonoBehaviour {

    public Camera renderCamera;
    public static float fAspect = 1.775f;

	void Start () {

        if (!renderCamera)
        {
            renderCamera = Camera.mainCamera;
        }

        renderCamera.orthographic = true;

        renderCamera.clearFlags = CameraClearFlags.Depth;

        renderCamera.farClipPlane = 49999f;

        renderCamera.aspect = fAspect;

        // Orthographic size 320 makes the view 640 units tall.
        renderCamera.orthographicSize = 320f;
	}
}
