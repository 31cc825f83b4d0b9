using UnityEngine;

public class CameraVelocity : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Debug.Log("Camea : " + camera.velocity.x + " | " + camera.velocity.y +"|"+ camera.velocity.z);
	}
}
