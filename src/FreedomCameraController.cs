using UnityEngine;
/// <summary>
/// Freedom camera controller.
/// simple camera to follow player or the second target.
/// </summary>
public class FreedomCameraController : MonoBehaviour {

    public Camera myCamera;
    public Transform enemyTarget;
    private Transform target;
    private Transform myTransform;

	// Use this for initialization
	void Awake () {
        myTransform = transform;
        myCamera = GetComponentInChildren<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
        if (target)
        {

            if (!enemyTarget)
            {
                // With no enemy, the rig follows the target. With one, it sits 10 units above the
                // target and faces the enemy.
                myTransform.position = target.position;
            }
            else if (enemyTarget)
            {
                //keep camera look at two targets
                myTransform.position = target.position + new Vector3(0, 10f, 0);
                myTransform.LookAt(enemyTarget);
            }
        }
        else
        {
            // When the target is lost, the camera and this script both turn themselves off.
            myCamera.enabled = false;
            this.enabled = false;
        }
	}

    public Transform Target
    {
        get
        {
            return target;
        }

        set
        {
           

            target = value;

            
            // Setting a target turns the camera and script on, and setting null turns them off.
            if (value != null)
            {
                myCamera.enabled = true;
                this.enabled = true;
            }
            else
            {
                myCamera.enabled = false;
                this.enabled = false;
            }
        }
    }
}
