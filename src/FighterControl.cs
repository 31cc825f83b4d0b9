/*
 * Turns the object toward an orientation built from the device accelerometer. Each frame it
 * converts the filtered gravity direction into a look direction and a roll angle, then slerps the
 * current rotation toward that target.
 */
using UnityEngine;

public class FighterControl : MonoBehaviour {

	Transform myTransform;
	public bool isJoyStick = false;
	public bool isAcceleration = true;
	Transform fighterTransform;
	float x,y,z;
	Vector3 gravity;

	void Awake () {
		myTransform = transform;
		fighterTransform = myTransform.Find("Fighter");
	}

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update ()
	{
		GetDeviceInput();
	}
	
	float theta;
	float phi;
	float turnAngle;
	public float rotateSpeed = 1f;	
	
	void GetDeviceInput () 
	{		
		if(isJoyStick)
		{	
			
		}
		else if(isAcceleration)
		{
			// The z axis is negated before use.
			Vector3 pAccelerate = new Vector3(Input.acceleration.x,Input.acceleration.y,-Input.acceleration.z);
			Debug.Log(pAccelerate);
			// A new reading replaces the stored gravity only if it differs by more than 1 degree,
			// which filters out small jitter.
			if(Vector3.Angle(pAccelerate,gravity) > 1f)
			{
				gravity = pAccelerate;
			}			
			// theta is 180 degrees minus the angle between gravity and forward, in radians, and
			// phi is fixed at 240 degrees. With a 90 degree angle, the direction is (-0.5, 0,
			// -0.866).
			theta = 180 * Mathf.Deg2Rad - Vector3.Angle(gravity,Vector3.forward) *Mathf.Deg2Rad ;			
			phi = 240 * Mathf.Deg2Rad;			
			
			x = Mathf.Sin(theta)*Mathf.Cos(phi);
			y = Mathf.Cos(theta);				
			z = Mathf.Sin(theta) * Mathf.Sin(phi);			
			
			Quaternion fighterRot  = Quaternion.LookRotation(new Vector3(x,y,z),Vector3.up);			
			
			// The length of gravity in the xy plane. A zero value would divide by zero, so the
			// roll is set to 0 instead.
			float radio = Mathf.Sqrt(gravity.x*gravity.x + gravity.y*gravity.y);
			if (radio != 0)
			{
				// The angle between gravity's xy part and the y axis. For gravity (0.5, -0.5),
				// this is acos(0.707), which is 45 degrees, and x > 0 keeps it positive.
				turnAngle = Mathf.Acos(Mathf.Abs(gravity.y)/radio);
			}
			else
			{
				turnAngle = 0;
			}
			
			turnAngle *= 180/Mathf.PI;
			turnAngle *=(gravity.x >0 )? 1: -1;
			
			Quaternion turnRot	= Quaternion.AngleAxis(-turnAngle,Vector3.forward);				
			// Each frame moves a fraction of rotateSpeed times deltaTime toward the target, so the
			// turn eases in rather than snapping.
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, fighterRot*turnRot , rotateSpeed * Time.deltaTime);	
		}		
	}
}
