/*
 * Patrols fixed waypoints from the entity's FixedAutoWayPointManager until the target is within
 * aware distance, then switches to RunAwayPlayerFollowState. Entry picks the closest waypoint and
 * starts rotating toward it. Each execute advances to the next waypoint once the current one is
 * within pickNextWaypointDistance, then steers toward the stored heading. Every changeRotateTime
 * seconds it re-aims at the current waypoint, because the stored heading goes stale as the entity
 * moves.
 */
using UnityEngine;

public class FixedPatrolState:State
{
    private static FixedPatrolState single = null;
    /// <summary>
    /// A waypoint counts as reached inside this radius; e.g. at 799 units away the next waypoint is
    /// picked, at 800 it is not.
    /// </summary>
    public float pickNextWaypointDistance = 800f;//到达路径点的距离
    /// <summary>
    /// Seconds between re-aims at the current waypoint.
    /// </summary>
    public float changeRotateTime = 1f;

    private FixedPatrolState() { }
    public static FixedPatrolState Instance()
    {
        if (single == null){ single = new FixedPatrolState();}
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
        Transform tr = entity.AIObj.transform;
        FixedAutoWayPointManager wps = entity.fixedAutoWayPointManager;
        entity.curPointTF = wps.FindClosest(ref entity, tr.position);
        // The heading is kept as Euler angles of a look rotation with world up, the form the
        // rotation helpers take.
        entity.rotateTowardDirection = Quaternion.LookRotation(entity.curPointTF.position - tr.position, Vector3.up).eulerAngles;
        EnemyAIUtil.startRotateDirection_new(ref entity);
        entity.lastRotateTime = Time.time;
    }
    public bool AIExcute(ref AIEntity entity)
    {
        if (EnemyAIUtil.IsInAwareDistance(ref entity))
        {
            entity.lastEnterTime = Time.time;
            entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
            return false;
        }

        EnemyAIUtil.debugInfo("execute PatrolState");
        FixedPatrol(ref entity);
        return true;
    }
    public void AIExit(AIEntity entity)
    {

    }

    public void FixedPatrol(ref AIEntity entity)
    {
        Transform tr = entity.AIObj.transform;
        FixedAutoWayPointManager wps = entity.fixedAutoWayPointManager;
        // Reaching is checked before steering, so a newly picked waypoint is steered toward in the
        // same tick.
        if(Vector3.Distance(entity.curPointTF.position, tr.position) < pickNextWaypointDistance)
        {
            entity.curPointTF = wps.FixedPickNextWayPoint(ref entity);
            entity.rotateTowardDirection = Quaternion.LookRotation(entity.curPointTF.position - tr.position, Vector3.up).eulerAngles;
            EnemyAIUtil.startRotateDirection_new(ref entity);
            entity.lastRotateTime = Time.time;
        }

        float persistTime = entity.fixedPatrolPersistTime;
        EnemyAIUtil.setRotateDirection_new(ref entity, entity.rotateTowardDirection, persistTime);

        // The heading is recomputed from the current position even when no waypoint was reached,
        // which corrects drift.
        if (entity.lastRotateTime + changeRotateTime < Time.time)
        {
            entity.rotateTowardDirection = Quaternion.LookRotation(entity.curPointTF.position - tr.position, Vector3.up).eulerAngles;
            EnemyAIUtil.startRotateDirection_new(ref entity);
            entity.lastRotateTime = Time.time;
        }
    }
}
