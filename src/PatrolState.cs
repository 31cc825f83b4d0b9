/*
 * Patrols with the AutoWayPointManager on the entity's own object and leaves for SearchTargetState
 * once the target is within aware distance. Every rebuildPatrolTimeInterval seconds it rebuilds
 * the waypoint list and re-picks the closest waypoint before EnemyAIUtil.Patrol moves the entity.
 */
using UnityEngine;

public class PatrolState : State
{
    private static PatrolState single = null;
    private PatrolState() { }
    public static PatrolState Instance()
    {
        if (single == null)
        {
            single = new PatrolState();
        }
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
        Transform tr = entity.AIObj.transform;
        AutoWayPointManager wps = tr.GetComponent<AutoWayPointManager>();
        entity.curWayPoint = wps.FindClosest(tr.position);
        EnemyAIUtil.debugInfo("enter PatrolState");
    }
    public bool AIExcute(ref AIEntity entity)
    {
        if (EnemyAIUtil.IsInAwareDistance(ref entity))
        {
            entity.sm.ChangeState(SearchTargetState.Instance());
            return false;
        }

        EnemyAIUtil.debugInfo("execute PatrolState");
        Transform tr = entity.AIObj.transform;

        // Nothing happens until the interval expires; e.g. with preRebuildTime 0 and a 5 s
        // interval, the first rebuild runs once Time.time passes 5.
        if (entity.preRebuildTime + entity.rebuildPatrolTimeInterval > Time.time)
        {

        }
        else {
            AutoWayPointManager wps = tr.GetComponent<AutoWayPointManager>();
            wps.RebuildWaypointList();
            // Re-picking after the rebuild keeps curWayPoint taken from the rebuilt list.
            entity.curWayPoint = wps.FindClosest(tr.position);
            entity.preRebuildTime = Time.time;
        }

        EnemyAIUtil.Patrol(ref entity);

        return true;
    }
    public void AIExit(AIEntity entity)
    {

    }
}
