/*
 * Sets a sprite cloud's transparency from its squared distance to the current camera and turns it
 * to face the camera when it is near. The check runs on a countdown of interval seconds, and only
 * while some camera sees the renderer. The visibility callbacks switch the component on and off.
 * Alpha is 0 far away, rises to 1, stays there, and then falls again very close to the camera.
 */
using UnityEngine;

public class CloudController : MonoBehaviour {
	
		
		
	
	PackedSprite cloud;
	Transform myTransform;	

	Color color = new Color(1,1,1,1);
	public float maxAlpha = 0.5f;
	
	float distance;
	public float interval = 0.1f;
	float updateInterval = 0.1f;
	int i;
	
	/// <summary>
	/// These thresholds are squared distances, compared against sqrMagnitude: showDis is 6000
	/// units, standDis is 2000 and unShowDis is 500.
	/// </summary>
	int outDis = 36000000 * 4;
	int showDis = 36000000;
	int standDis = 4000000;
	int unShowDis = 250000;

	float alpha;
	
	bool isVisable;
	
	Vector3 position;
		
	void Awake()
	{
		myTransform = transform;
		cloud = myTransform.GetComponent<PackedSprite>();
		
	}
	
	void Start()
	{
		// The cloud starts fully transparent and gets a random roll about z before its first
		// distance check.
		color.a = 0;
		cloud.SetColor(color);
		myTransform.Rotate(0,0,Random.value*360);
	}

	void Update()
	{
		if(!isVisable)
		{
			return;
		}
        if (MonoSingleton<CameraManager>.inst.CurrentCamera)
        {
		    // TransformPoint of the origin gives the camera's world position.
		    position = MonoSingleton<CameraManager>.inst.CurrentCamera.transform.TransformPoint(0f, 0f, 0f);
        
		    if(updateInterval <=0)
		    {
			    // Squared distance avoids a square root, so every threshold it is compared with
			    // must also be squared.
			    distance = (myTransform.position - position).sqrMagnitude;
			    if(distance <= showDis)
			    {
				    // Only within 6000 units is the sprite turned to face the camera.
				    myTransform.LookAt(position);
			    }
			    if(distance > showDis)
			    {
				    alpha = 0;
			    }
			    else if(distance > standDis)
			    {
				    if(!renderer.enabled)
				    {
					    renderer.enabled = true;
				    }
				    // Fades in from 6000 to 2000 away; 4000 away is 20000000 squared, giving alpha =
				    // 0.6.
				    alpha = (showDis - distance)/(showDis-standDis);
			    }
			    else if(distance > unShowDis)
			    {
				    if(!renderer.enabled)
				    {
					    renderer.enabled = true;
				    }
				    alpha = 1;
			    }
			    else if(distance <= unShowDis)
			    { 	
				    if(!renderer.enabled)
				    {
					    renderer.enabled = true;
				    }
				    // This ratio is of squares, so at 250 units alpha is 62500/250000 = 0.25, not
				    // 0.5, and it falls quadratically as the cloud nears.
				    alpha = distance / unShowDis;
			    }
		    
			    if(renderer.enabled)
			    {
				    color.a = Mathf.Clamp01(alpha);
				    cloud.SetColor(color);
			    }
			
			
			    updateInterval = interval;
		    }
		    updateInterval -= Time.deltaTime;
        }
	}
	
	/// <summary>
	/// Unity calls these when any camera starts or stops seeing the renderer. Becoming invisible
	/// disables this component so Update stops, and becoming visible enables it again.
	/// </summary>
	void OnBecameVisible()
	{
		enabled = true;
		renderer.enabled = true;
		isVisable = true;
		
	}
	void OnBecameInvisible()
	{
		enabled = false;
		isVisable = false;
	}
}
