/*
 * Spins the propeller about its local z axis, switching between a 6-second phase that eases toward
 * 60 and an 8-second phase that eases slowly toward -2000. The component disables itself while no
 * camera can see it.
 */
using UnityEngine;

public class PropellerRotate : MonoBehaviour {
	
	public float interval = 1;
	
	private Transform myTransform;
	
	private float updateInterval;
	
	private float rotateSpeed = 60f;
	private float lowSpeedTime = 6.0f;
	private float highSpeedTime = 8.0f;
	
	private float rotateTime;
	
	private bool isLowSpeedRotate = true;

	// Use this for initialization
	void Awake () {
	
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isLowSpeedRotate) {

			if (rotateTime < lowSpeedTime) {

				rotateTime += Time.deltaTime;
				
			} else {

				// The value set when a phase ends seeds the next phase: after 6 s the speed jumps
				// to -1 and then eases toward -2000, and after 8 s it jumps to 2000 and eases back
				// toward 60.
				rotateSpeed = -1f;

				rotateTime = 0;
				isLowSpeedRotate = false;
			}
		
			rotateSpeed = Mathf.Lerp(rotateSpeed, 60f, Time.deltaTime);
			
		} else {
			
			if (rotateTime < highSpeedTime) {
				
				rotateTime += Time.deltaTime;
				
			} else {
				
				rotateSpeed = 2000f;
				
				rotateTime = 0;
				isLowSpeedRotate = true;
			}
			
			rotateSpeed = Mathf.Lerp(rotateSpeed, -2000f, Time.deltaTime * 0.1f);
		}
		
		myTransform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);

	}
	
	
	void OnBecameVisible()
	{
		this.enabled = true;
	}
	
	void OnBecameInvisible()
	{
		this.enabled = false;
	}
}
