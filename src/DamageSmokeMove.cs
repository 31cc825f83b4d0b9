using UnityEngine;

/// <summary>
/// Smoke trailing a damaged enemy plane, taken from "DamageSmokePool". Init ties it to the plane;
/// the plane then sends WoundedEnable below half health and BeforeDeadEnable near death.
/// </summary>
public class DamageSmokeMove : MonoBehaviour
{
    public ParticleEmitter woundedSmoke;
    public ParticleEmitter beforeDeadSmoke;
    private Transform target;

    /// <summary>
    /// Follows target from now on, with no smoke until the first message.
    /// </summary>
    public void Init(Transform target)
    {
        this.target = target;
        if (woundedSmoke)
        {
            woundedSmoke.emit = false;
        }
        if (beforeDeadSmoke)
        {
            beforeDeadSmoke.emit = false;
        }
    }

    void WoundedEnable()
    {
        if (woundedSmoke)
        {
            woundedSmoke.emit = true;
        }
    }

    void BeforeDeadEnable()
    {
        if (beforeDeadSmoke)
        {
            beforeDeadSmoke.emit = true;
        }
    }

    void LateUpdate()
    {
        if (target)
        {
            transform.position = target.position;
        }
    }
}
