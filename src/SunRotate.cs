using UnityEngine;


/// <summary>
/// Turns the backdrop only while a camera can see it.
/// </summary>
public class SunRotate : MonoBehaviour
{
	private float rotateSpeed = -5.0f;
	
	// Use this for initialization
	void Start()
	{
		// Starts idle; OnBecameVisible turns Update back on.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Turns about 5 degrees per second clockwise around world Z whatever the frame rate.
		transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed, Space.World);
	}

	void OnBecameVisible()
	{
		enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}
}
