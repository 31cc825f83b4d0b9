/*
 * Keeps this object behind and above a target, easing its yaw and height toward the target each
 * frame and then looking at it.
 */
using UnityEngine;

public class SmoothFollow2 : MonoBehaviour
{
    public Transform target;

    private Transform myTransform;

    public float distance = 10f;

    public float height = 5f;

    public float heightDamping = 2f;

    public float rotationDamping = 3f;
    
    private void Awake()
    {
        myTransform = base.transform;
    }

    private void Start()
    {
    }

    /// <summary>
    /// LateUpdate runs after the target's own Update, so it follows this frame's pose.
    /// </summary>
    private void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        float y = target.eulerAngles.y;
        float y2 = target.position.y + height;
        float y3 = myTransform.eulerAngles.y;
        float y4 = myTransform.position.y;
        // Each frame closes damping × deltaTime of the remaining gap; for example, 3 × 0.02 covers
        // 6%. LerpAngle takes the short way across 360°.
        y3 = Mathf.LerpAngle(y3, y, rotationDamping * Time.deltaTime);
        y4 = Mathf.Lerp(y4, y2, heightDamping * Time.deltaTime);
        Quaternion rotation = Quaternion.Euler(0f, y3, 0f);
        myTransform.position = target.position;
        myTransform.position -= rotation * Vector3.forward * distance;
        myTransform.position = new Vector3(myTransform.position.x, y4, myTransform.position.z);
        myTransform.LookAt(target.position);
    }
}
