/*
 * Rotates the object about its local Z axis, running Update only while the object is visible to a
 * camera.
 */
using UnityEngine;

public class SunRotate2 : MonoBehaviour
{
	private Transform myTransform;
	/// <summary>
	/// Degrees per second, so -5 gives a quarter turn in 18 seconds.
	/// </summary>
	private float rotateSpeed1 = -5f;
	
	private void Awake()
	{
		this.myTransform = this.transform;
	}
	
	private void Start () 
	{
		this.enabled = false;
	}
	
	private void Update () 
	{
		this.myTransform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed1, Space.Self);
	}
	
	private void OnBecameVisible()
	{
		this.enabled = true;
	}
	
	private void OnBecameInvisible()
	{
		this.enabled = false;
	}
}
