/*
 * Moves the bullet target marker away from a fixed spot 82 units ahead. The sideways offset
 * follows the camera's sideways zoom, and the vertical offset follows the camera offset's pitch.
 * Start needs a parent that has a ZoomCameraCombine and a grandparent.
 */
using UnityEngine;

public class BulletTarget : MonoBehaviour {
	public Transform thisTransform;
	public Transform cameraOffsetTF;	
	public ZoomCameraCombine zoomCameraCombine;	
    Vector3 originLocal = new Vector3(0f,0f,82f);
    public Vector3 offset = new Vector3(0.18f,0.56f,1.0f);
	// Use this for initialization
	void Start () 
	{
		thisTransform = transform;				
        cameraOffsetTF = thisTransform.parent.parent;
        zoomCameraCombine = thisTransform.parent.GetComponent<ZoomCameraCombine>();
		thisTransform.localPosition = originLocal;	
	}
		
	// Update is called once per frame
	void Update ()
	{
        Vector3 oldLocalPosition = thisTransform.localPosition;
        Vector3 deltaVector = Vector3.zero;
        deltaVector.x = zoomCameraCombine.currentZoomRight;        
        deltaVector.x *= offset.x;

        // DeltaAngle maps the pitch into the range -180 to 180. For a pitch of 350, DeltaAngle
        // gives 10, which becomes -10 and then -5.6 after scaling.
        deltaVector.y = -Mathf.DeltaAngle(cameraOffsetTF.localEulerAngles.x,0);
        deltaVector.y *= offset.y;
		thisTransform.localPosition = originLocal + deltaVector;
	}
}
