using UnityEngine;

public class WindPowerRotate : MonoBehaviour {
	private Transform thisTransform;
	// Use this for initialization
	void Start() {
		thisTransform = transform;
		
		// Random starting angle so that several of these elements in a scene do not turn in step.
		thisTransform.Rotate(0, 0, Random.value * 360);
	}
	
	// Update is called once per frame
	void Update() {
		// Turns at 180 degrees per second whatever the frame rate, i.e. one full turn every 2
		// seconds.
		thisTransform.Rotate(0, 0, 180 * Time.deltaTime);
	}
}
