/*
 * Animates a rain-streak mesh that falls toward the camera while the player's SpeedControl reports
 * a boost. It enables itself on the PlayerInit message, caching that player's SpeedControl, and
 * disables and hides itself on PlayerDestroy. Each frame it eases the falling speed toward
 * maxSpeed while boosting, or back toward minSpeed after release. It moves the mesh along local -Z
 * and wraps it forward with a random spin once it passes the lower bound.
 */
using UnityEngine;

public class RainBox : MonoBehaviour {
	public Transform cachedTransform;
	public Renderer cachedRenderer;
	public SpeedControl speedControl;
	public float cachedMinZ = 2f;
	public float cachedAreaHeight = 10f;
	public float cachedFallingSpeed = 20f;
	private float speedVelocity;	
	public Vector3 rotate = Vector3.up;
	public float maxSpeed = 50f;
	public float minSpeed = 30f;
	public float speedUpTime = 3f;
	public float speedDownTime = 0.5f;

	void Awake () {
		cachedTransform = transform;
		cachedRenderer = renderer;
		Messenger<GameObject>.AddListener("PlayerInit", PlayerInit);
		Messenger.AddListener("PlayerDestroy", PlayerDestroy);
		// Starting at the slow speed makes the first boost ramp up from minSpeed.
		cachedFallingSpeed = minSpeed;
	}

	void OnDestroy () {
		Messenger<GameObject>.RemoveListener("PlayerInit", PlayerInit);
		Messenger.RemoveListener("PlayerDestroy", PlayerDestroy);
	}

	void PlayerInit (GameObject player) {
		speedControl = player.GetComponent<SpeedControl>();
		enabled = true;
	}

	void PlayerDestroy () {
		speedControl = null;
		enabled = false;
		cachedRenderer.enabled = false;
	}

	void Start () {
		// Stays idle and hidden until PlayerInit enables the component.
		enabled = false;
		cachedRenderer.enabled = false;
	}
	
	void Update () {
		if(speedControl == null){
			cachedRenderer.enabled = false;
			return;
		}
		// A zero frame delta, as when the time scale is zero, hides the rain rather than leaving
		// it frozen on screen.
		if( Time.deltaTime == 0 ){
			cachedRenderer.enabled = false;
			return;
		}
		if(CameraManager.inst.inAutoCameraPerspective) {
			cachedRenderer.enabled = false;
		}
		if (speedControl.isSpeedUp)
		{
			// With the defaults this eases from 30 toward 50 over about 3 seconds; speedVelocity
			// carries over between frames and is shared with the slow-down branch.
			cachedFallingSpeed = Mathf.SmoothDamp(cachedFallingSpeed, maxSpeed, ref speedVelocity, speedUpTime);
			cachedRenderer.enabled = true;
			cachedTransform.localPosition -= Vector3.forward * Time.deltaTime * cachedFallingSpeed;
			// Wraps once the mesh is a full area height below cachedMinZ: with the defaults that
			// is below z = -8, and it then jumps forward 20 units.
			if (cachedTransform.localPosition.z + cachedAreaHeight < cachedMinZ)
			{
				cachedTransform.localPosition = cachedTransform.localPosition + Vector3.forward * cachedAreaHeight * 2;

				//每下落一次作一个随机的旋转 可自调整
				cachedTransform.Rotate(rotate * Random.Range(20, 100), Space.World); 
			}
		}
		else if(speedControl.isReleased) 
		{
			// After release the rain keeps falling while it slows, and it hides once the speed is
			// within 0.5 of minSpeed.
			if (Mathf.Abs(cachedFallingSpeed - minSpeed) > 0.5f)
			{
				cachedFallingSpeed = Mathf.SmoothDamp(cachedFallingSpeed, minSpeed, ref speedVelocity, speedDownTime);
				cachedRenderer.enabled = true;
				cachedTransform.localPosition -= Vector3.forward * Time.deltaTime * cachedFallingSpeed;
				if (cachedTransform.localPosition.z + cachedAreaHeight < cachedMinZ)
				{
					cachedTransform.localPosition = cachedTransform.localPosition + Vector3.forward * cachedAreaHeight * 2;
					
					//每下落一次作一个随机的旋转 可自调整
					cachedTransform.Rotate(rotate * Random.Range(20, 100), Space.World); 
				}
			}
			else
			{
				cachedRenderer.enabled = false;
			}
		}
		else
		{
			cachedRenderer.enabled = false;
			// When neither boosting nor released, the speed resets at once so the next boost
			// starts from minSpeed.
			cachedFallingSpeed = minSpeed;
		}
	}
}
