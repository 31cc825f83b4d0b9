using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	//锁定目标
	public Transform enemyTarget = null;
	
	public Transform myTransform;
	
	private Camera myCamera = null;
	
	private Quaternion currentRotation;
	
	// The height we want the camera to be above the target
	public float height = 5.0f;
	
	// The distance in the x-z plane to the target
	public float distance = 10;
	
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	/// <summary>
	/// Scales distance; flipped to -1 to swing the camera to the other side of the target when
	/// locking on.
	/// </summary>
	public float f = 1.0f;

	private bool lockFlipped = false;

	void Awake()
	{
		myTransform = transform;
		
		myCamera = camera;
	}
	
	void LateUpdate () {
		
		// Early out if we don't have a target
		if (!target)
		{
				// With no target or an inactive one, the camera and this script shut off and stay
				// off until re-enabled.
				myCamera.enabled = false;
				this.enabled = false;
				return;
		}
		if(!target.gameObject.active)
		{
				myCamera.enabled = false;
				this.enabled = false;
				return;
		}

		
		// Calculate the current rotation angles
		float wantedHeight = target.position.y + height;
		// The camera's current yaw, damped toward the target's yaw plus 90 degrees.
		float currentYaw = myTransform.eulerAngles.y;
		
		if(enemyTarget)
		{
			currentRotation = Quaternion.LookRotation(enemyTarget.position - target.position);
		}
		else
		{
			// Damp the rotation around the y-axis
			float wantedRotationAngle = target.eulerAngles.y + 90;
			currentYaw = ClampAngle(currentYaw, -360, 360);
			wantedRotationAngle = ClampAngle(wantedRotationAngle, -360, 360);
			currentYaw = Mathf.LerpAngle(currentYaw, wantedRotationAngle, rotationDamping * Time.deltaTime);
			currentRotation = Quaternion.Euler(0, currentYaw,0);
		}

		
		// Convert the angle into a rotation, by which we then reposition the camera
		// Set the position of the camera on the x-z plane to:

		myTransform.position = target.position;
		// Placed distance*f behind the target along the chosen rotation, then raised to the target
		// height plus height.
		myTransform.position -= currentRotation * Vector3.forward * distance * f;
		// Set the height of the camera
		myTransform.position = new Vector3(myTransform.position.x,wantedHeight,myTransform.position.z);
		
		// Always look at the target
		if(enemyTarget)
		{
			myTransform.rotation = Quaternion.LookRotation(enemyTarget.position - myTransform.position);
			//自动调整左右Y， 不然无法有锁定效果
			Vector3 enemyTargetDir = enemyTarget.position - myTransform.position;
			Vector3 TargetDir = target.position - myTransform.position;
			float angle = Vector3.Angle(TargetDir,enemyTargetDir);
			
			Debug.Log("angle : " + angle);
			
			// Past 30 degrees between target and lock target, side and height flip; this happens
			// once per lock and is undone when the lock ends.
			if(angle > 30f && !lockFlipped)
			{
				f *= -1f;
				height *= -1f;
				lockFlipped = true;
			}
		}
		else
		{
			if(lockFlipped)
			{
				f *= -1f;
				height *= -1f;
				lockFlipped = false;
			}
			myTransform.rotation = Quaternion.LookRotation(target.position - myTransform.position);
		}
	}
	
	
	
	/// <summary>
	/// One wrap of 360 brings -720..720 into range before clamping.
	/// </summary>
	float ClampAngle(float angle,float min, float max)
	{
		if (angle<-360)
		angle += 360;
		if (angle > 360)
		angle -=360;
		return Mathf.Clamp (angle,min,max);
	}
	
	// This function is called by Unity every editor frame. Implementing it allows you to display
	// a custom gizmo in the scene which can be used for debugging purposes or simply to give the developer
	// a visual reference to something that might not otherwise be apparent.	
	void OnDrawGizmos () {
	    if (target) {
	        iTween.DrawLine(new Vector3[]{myTransform.position,target.position},Color.red);
	    }
	    
	    if (enemyTarget) {
			iTween.DrawLine(new Vector3[]{myTransform.position,enemyTarget.position},Color.cyan);
	    }
	}
}
