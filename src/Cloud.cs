/*
 * Fades a cloud material in and out by its distance to the player, and turns the cloud to match
 * the current camera's rotation. The player arrives through the "PlayerInit" message. The work
 * runs on a 0.1 s countdown rather than every frame, and the alpha follows distance bands that
 * peak at maxAlpha between 1000 and 4000 units.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	
	private Transform myTransform;
	
	public GameObject player;
	public float distance = 0;
	public Material mat;
	public float maxAlpha = 0.5f;
	
	private float updateInterval = 0.1f;
	private float interval = 0.1f;
	
	void Awake () {
		// The listener is added here and removed in OnDestroy; until PlayerInit arrives, distance
		// keeps its previous value.
		Messenger<GameObject>.AddListener("PlayerInit", PlayerInit);
		
		myTransform = transform;
	}
	
	void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("PlayerInit", PlayerInit);
	}
	
	void PlayerInit(GameObject obj)
	{
		player = obj;
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// updateInterval counts down by frame time, so this block runs about once per interval
		// rather than every frame.
		if(updateInterval <= 0)
		{
			if(MonoSingleton<CameraManager>.inst.CurrentCamera)
			{
				myTransform.rotation = MonoSingleton<CameraManager>.inst.CurrentCamera.transform.rotation;
			}
			if(player)
			{
				distance = Vector3.Distance(player.transform.position, myTransform.position);
			}
			
			
			
		// The bands are: invisible beyond 6000, fading in down to 4000, full maxAlpha down to
		// 1000, fading out down to 300, and invisible inside 300. An unset distance of 0 lands in
		// the last band.
		if(distance > 6000)
		{
			mat.SetColor("_Color", new Color( 1,1,1, 0));
		}
		else if(distance > 4000)
		{
			// At 5000 units, (6000-5000)/2000 = 0.5, and times maxAlpha 0.5 this gives 0.25.
			mat.SetColor("_Color", new Color( 1,1,1, (6000 - distance)/2000 )*maxAlpha);
			
		}
		else if(distance > 1000)
		{
			mat.SetColor("_Color", new Color( 1,1,1, maxAlpha ));
		}
		else if(distance > 300)
		{
			// At 650 units, 0.5 * (350/700) = 0.25; the fade runs from 0 at 300 to maxAlpha at
			// 1000.
			mat.SetColor("_Color", new Color( 1,1,1, maxAlpha*((distance - 300)/700)));
		}
		else
		{
			mat.SetColor("_Color", new Color( 1,1,1, 0));
			
		}
		
			
			
			updateInterval = interval;
		}
		updateInterval -= Time.deltaTime;
	}
}
