/*
 * Drives a sky camera that draws only layer 24 behind every other camera. In each LateUpdate it
 * copies the current camera's rotation and field of view and sits at that camera's position plus a
 * fixed x offset. It waits at height 10000 until a MainCameraInit message places it next to the
 * given transform. If the material has no texture, one is loaded from the material name and the
 * profile's skyboxId.
 */
using UnityEngine;

public class SkyBoxCameraController : MonoBehaviour
{
	private Camera currentCamera;

	private Camera skyBoxCamera;

	public Material mat;

	private Transform myTransform;

	/// <summary>
	/// This offset keeps the sky camera Constant.SKYBOX_POSITION_X units along x from the view it
	/// mirrors.
	/// </summary>
	private Vector3 addPosition = new Vector3(Constant.SKYBOX_POSITION_X, 0f, 0f);

	private void Awake()
	{
		if (mat.mainTexture == null)
		{
			// Loads the texture from "Textures/Skyboxs/" plus the material name plus the skybox
			// id.
			mat.mainTexture = (Texture2D)Resources.Load("Textures/Skyboxs/" + mat.name + MonoSingleton<UserProfile>.inst.gameInfo.skyboxId, typeof(Texture2D));
		}
		skyBoxCamera = base.camera;
		myTransform = base.transform;
		myTransform.position = new Vector3(0f, 10000f, 0f);
		Messenger<Transform>.AddListener("MainCameraInit", MainCameraInit);
	}

	private void MainCameraInit(Transform trans)
	{
		myTransform.position = trans.position + addPosition;
		myTransform.rotation = trans.rotation;
	}

	private void OnDestroy()
	{
		Messenger<Transform>.RemoveListener("MainCameraInit", MainCameraInit);
	}

	private void Start()
	{
		skyBoxCamera.fieldOfView = Constant.FIELD_OF_VIEW;
		skyBoxCamera.farClipPlane = 42000f;
		skyBoxCamera.clearFlags = CameraClearFlags.SolidColor;
		// A depth of -10 makes this camera render before the scene cameras.
		skyBoxCamera.depth = -10f;
		// 1 << 24 is a bitmask for layer 24 alone.
		skyBoxCamera.cullingMask = 1 << 24;
	}

	/// <summary>
	/// Runs in LateUpdate so the current camera has already moved this frame before it is copied.
	/// </summary>
	private void LateUpdate()
	{
		currentCamera = MonoSingleton<CameraManager>.inst.CurrentCamera;
		if (currentCamera != null)
		{
			myTransform.rotation = currentCamera.transform.rotation;
			myTransform.position = currentCamera.transform.position + addPosition;
			skyBoxCamera.fieldOfView = currentCamera.fieldOfView;
		}
	}
}
