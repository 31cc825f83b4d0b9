using UnityEngine;

/// <summary>
/// The autopilot's camera rig. While AutoFly flies the plane it sets Target to the plane and
/// enemyTarget to the nearest enemy; the rig keeps 10 units above the plane and faces the enemy,
/// or looks where the plane looks when there is none.
/// </summary>
public class AutoCamera : MonoBehaviour
{
    public Transform Target;
    public Transform enemyTarget;
    public Vector3 offset = new Vector3(0f, 10f, 0f);

    void LateUpdate()
    {
        if (!Target)
        {
            return;
        }
        transform.position = Target.position + offset;
        if (enemyTarget)
        {
            transform.LookAt(enemyTarget);
        }
        else
        {
            transform.rotation = Target.rotation;
        }
    }
}
