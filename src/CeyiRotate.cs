/*
 * Tilts this object about its local x axis by an angle that follows the vertical acceleration of
 * the PlayerControl5 on its root object. The target angle is smoothed frame by frame, and isLeft
 * flips the sign so that paired objects tilt in opposite directions. Updates stop while the game
 * is paused.
 */
using UnityEngine;

public class CeyiRotate : MonoBehaviour {
    public bool isLeft = true;
    private Transform myTransform;
   
    private float roateX;

    private PlayerControl5 playerControl;


    private Vector3 angleVelocity = Vector3.zero;
    
    // Use this for initialization
	void Start () {
        myTransform = transform;
        Transform t = myTransform.root;
        // Requires a PlayerControl5 on the root object, because setCeiyiRotate reads it every
        // frame.
        playerControl = t.GetComponent<PlayerControl5>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.timeScale != 0)
        {
            setCeiyiRotate();
        }
	}

    public void setCeiyiRotate()
    {
        Vector3 targetLocalAcceleration = playerControl.currentAcceleration;

        float targetAngle = 0;
        
        // The tilt opposes the acceleration: a y value of 0.2 gives a target of -20 degrees.
        targetAngle = -targetLocalAcceleration.y * 100f;
        // SmoothDampAngle uses only angleVelocity.x as its velocity state and takes about 0.5 s to
        // settle on the target.
        roateX = Mathf.SmoothDampAngle(roateX, targetAngle, ref angleVelocity.x, 0.5f);


        // isLeft mirrors the tilt, so left and right objects rotate opposite ways for the same
        // acceleration.
        if (isLeft)
        {
            myTransform.localRotation = Quaternion.Euler(roateX, 0.0f, 0.0f);
        }
        else
        {
            myTransform.localRotation = Quaternion.Euler(-roateX, 0.0f, 0.0f);
        }
        
    }
}
