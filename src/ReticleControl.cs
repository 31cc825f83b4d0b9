/*
 * Drives the HUD aiming reticle. Each frame it projects the player's BulletTarget child through
 * the current game camera, eases toward that screen point, and places the reticle in the HUD
 * camera's world. Its four corner sprites spread apart as a shared static progress rises while
 * isPressed is set, and close as it falls. PlayerInit supplies the player, its child transforms
 * and its components; until then Update only parks the reticle at the origin.
 */
using UnityEngine;

public class ReticleControl : MonoBehaviour
{
	public GameObject player;
	public Transform crossHair;
	public Transform cameraOffset;
	public Transform playerTemp;
	public Transform bulletTarget;
	public Transform reticleCenter;
	public PackedSprite reticle1;
	public PackedSprite reticle2;
	public PackedSprite reticle3;
	public PackedSprite reticle4;
	public Camera HUDCamera;

	private Vector3 farPos = new Vector3(0, 0, 2000);
	/// <summary>
	/// Static so ReticlePos can read it; it stays null until Start runs, so ReticlePos called
	/// earlier throws.
	/// </summary>
	static Transform myTransform;
	private Vector3 currentScreenPoint = Vector3.forward;

	public static bool autoAim = false;
	private Transform modelTF;
	/// <summary>
	/// Kept near 0 to 1 by UpdateReticle, and shared by every instance through the static
	/// accessors.
	/// </summary>
	static float dotProgress;
	public static bool isPressed;

	private PlayerControl5 playerControl;
	private FlyControl flyControl;
	private SpecialRotate specialRotate;
	private ExecuteOrder executeOrder;
	private CockpitFly cockpitFly;

	public static Vector3 ReticlePos()
	{
		return myTransform.position;
	}

	void Awake () {
		Messenger<GameObject>.AddListener("PlayerInit", PlayerInit);
	}

	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		HUDCamera = GameObject.Find("HUDCamera").camera;
		myTransform.position = Vector3.zero;
	}

	void OnDestroy () {
		Messenger<GameObject>.RemoveListener("PlayerInit", PlayerInit);
	}

	public static void SetProgress( float fProgress) {
		dotProgress = fProgress;
	}

	public static void AddProgress( float fProgress) {
		dotProgress += fProgress;
	}
	public static float Progress() {
		return dotProgress;
	}
	// Update is called once per frame
	void Update ()
	{
		if(player && CameraManager.inst.CurrentCamera && !CameraManager.inst.isShakingCamera) {
			// Rolls the reticle centre by the fighter model's local Z angle so it banks with the
			// plane.
			reticleCenter.rotation = Quaternion.Euler(0, 0, modelTF.localEulerAngles.z);
			if(doOpenningAnim()){
				myTransform.position = Vector3.zero;
				return;
			}
			UpdateReticle();
			ReticleCenterMove();
			if(cockpitFly.isCockpitView && playerControl.isSpecialMove && playerControl.isHorizonMove)
				return;

			Vector3 worldPoint = CameraManager.inst.CurrentCamera.WorldToScreenPoint(bulletTarget.position);
			// A fixed depth of 100 is set before easing; farPos then adds 2000, so the HUD camera
			// unprojects at depth 2100.
			worldPoint.z = 100;			
			// A factor of deltaTime times 6 closes about 10% of the gap per frame at 60 fps, so
			// the reticle trails its target.
			currentScreenPoint = Vector3.Lerp(currentScreenPoint, worldPoint, Time.deltaTime * 6.0f);
			myTransform.position = HUDCamera.ScreenToWorldPoint(currentScreenPoint + farPos);
		} else {
			myTransform.position = Vector3.zero;
		}
	}

	void UpdateReticle() {
		if(isPressed) {
			// Fills at 2 per second, about half a second from 0 to 1. One step may pass 1 (0.99 +
			// 0.04 = 1.03) before the next frame clamps it.
			if(Progress() < 1) {
				AddProgress(2 * Time.deltaTime);
			}else {
				SetProgress(1f);
			}
		}else {
			if(Progress() > 0f) {
				// Empties twice as fast, at 4 per second, with the same one-frame overshoot below
				// 0.
				AddProgress(-4 * Time.deltaTime);
			}else {
				SetProgress(0f);
			}
		}
	}

	void ReticleCenterMove() {
		//左上
		Vector3 LeftUp = new Vector3(dotProgress * -3f - 5.5f, dotProgress * 3f + 6.5f, 0f);
		// At progress 0 the upper-left corner sits at (-5.5, 6.5) and at 1 at (-8.5, 9.5); every
		// corner moves 3 units outward on each axis.
		reticle1.transform.localPosition = LeftUp;
		// 右上
		Vector3 RightUp = new Vector3(dotProgress * 3f + 7f, dotProgress * 3f + 6.5f, 0f);
		reticle2.transform.localPosition = RightUp;
		// 左下
		Vector3 LeftDown = new Vector3(dotProgress * -3f - 5.5f, dotProgress * -3f - 7f, 0f);
		reticle3.transform.localPosition = LeftDown;
		// 右下
		Vector3 RightDown = new Vector3(dotProgress * 3f + 7f, dotProgress * -3f - 7f, 0f);
		reticle4.transform.localPosition = RightDown;
	}

	private bool doOpenningAnim() {
		// Reports true while the player's opening animation is still running, which makes Update
		// hold the reticle at the origin.
		if(executeOrder.anim.isOver)
			return false;
		return true;
	}

	void PlayerInit (GameObject obj) {
		enabled = true;
		player = obj;
		// These child paths must exist under the player, since Update dereferences modelTF and
		// bulletTarget.
		cameraOffset = player.transform.Find("CameraOffset");
		playerTemp = player.transform.Find("PlayerTemp");
		bulletTarget = player.transform.Find("cloneObj/BulletTarget");
		modelTF = player.transform.Find("Fighter");
		playerControl = player.transform.GetComponent<PlayerControl5>();
		executeOrder = player.transform.GetComponent<ExecuteOrder>();
		cockpitFly = player.transform.GetComponent<CockpitFly>();
		flyControl = playerControl.flyControl;
		specialRotate = playerControl.specialRotate;
	}

	private bool doVerticleLeft() {
		return false;
	}
}
