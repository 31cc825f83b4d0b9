/*
 * Groups public references to the HUD, look-on and automatic cameras; it has no behaviour.
 */
using UnityEngine;

public class Bridge : MonoBehaviour {
	
	public GameObject HUDCamera;
    public Camera HUDCamera_camera;
		
	public GameObject lookOnCamera;
	public FreedomCameraController freedomCameraController;
	public Camera autoCamera;
	public AutoCamera autoCameraScript;

}
