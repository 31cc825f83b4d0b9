using UnityEngine;

/// <summary>
/// A cannon round from "CannonPool". The firing fighter sets it up and calls MoveForward; it then
/// flies straight ahead until it passes within colliderSize of a plane tagged enemyTag, or has
/// covered distance, and goes back to the pool. Only the shooter's own client (isLocal) applies
/// the damage; the copies on other clients are for show.
/// </summary>
public class BulletMove : MonoBehaviour
{
    /// <summary>
    /// Units per second (AIFighterBase.cannonSpeed).
    /// </summary>
    public float speed = 2000f;
    public bool isLocal;
    /// <summary>
    /// The shooter's plane.
    /// </summary>
    public Transform damageTransform;
    public float damage;
    public float distance;
    public float colliderSize;
    public string damageName;
    public string enemyTag;
    public string alias;
    public Camps camp;

    private bool move;
    private float flownDistance;

    public void MoveForward()
    {
        flownDistance = 0;
        move = true;
    }

    void Update()
    {
        if (!move)
        {
            return;
        }
        float step = speed * Time.deltaTime;
        Vector3 from = transform.position;
        transform.Translate(0f, 0f, step);
        flownDistance += step;
        Transform hit = FindHit(from, transform.position);
        if (hit)
        {
            if (isLocal)
            {
                // Same broadcast as a missile hit, with full damage and weapon flag 1 (cannon).
                Messenger<float, float, string, Transform, int, string, Camps>.Broadcast("WeaponApplyDamage", damage, 1f, damageName, hit, 1, alias, camp);
            }
            EndMoveForward();
        }
        else if (flownDistance >= distance)
        {
            EndMoveForward();
        }
    }

    /// <summary>
    /// The first enemy whose body (its "Fighter" child, else the plane itself) lies within
    /// colliderSize of this frame's flight segment, so a fast round cannot pass through it.
    /// </summary>
    Transform FindHit(Vector3 from, Vector3 to)
    {
        if (string.IsNullOrEmpty(enemyTag))
        {
            return null;
        }
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag(enemyTag))
        {
            Transform body = enemy.transform.Find("Fighter");
            if (!body)
            {
                body = enemy.transform;
            }
            if (DistanceToSegment(body.position, from, to) <= colliderSize)
            {
                return body;
            }
        }
        return null;
    }

    static float DistanceToSegment(Vector3 point, Vector3 from, Vector3 to)
    {
        Vector3 segment = to - from;
        float lengthSqr = segment.sqrMagnitude;
        float t = lengthSqr > 0f ? Mathf.Clamp01(Vector3.Dot(point - from, segment) / lengthSqr) : 0f;
        return Vector3.Distance(point, from + segment * t);
    }

    void EndMoveForward()
    {
        move = false;
        MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Unspawn(gameObject);
    }
}
