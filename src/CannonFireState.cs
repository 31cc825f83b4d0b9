/*
 * Runs the cannon attack for an AI entity, using one lazily created instance, while all per-entity
 * timing lives on the AIEntity. On entry it records the entry time and the cannon time, and it may
 * broadcast one "AIFire" if EnemyAIUtil.isFire agrees. Each execute turns the entity toward a
 * predicted target. Once cannonRotateTime has passed since entry, it checks the cannon condition
 * and fires at the fighter's rate. When cannonContinueTime plus one second has elapsed, it hands
 * over to RunAwayPlayerFollowFarState.
 */
using UnityEngine;

public class CannonFireState : State
{
    private static CannonFireState single = null;
    private CannonFireState() { }
    public static CannonFireState Instance()
    {
        if (single == null)
        {
            single = new CannonFireState();
        }
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
        EnemyAIUtil.debugInfo("enter CannonFireState");
        // Stamping lastCannonFireTime on entry makes the first cannon shot wait a full
        // cannonFireRateTime.
        entity.lastCannonFireTime = Time.time;
        entity.lastEnterStateTime = Time.time;
        if (EnemyAIUtil.isFire(ref entity))
        {
            entity.lastFireTime = Time.time;
            Messenger<AIEntity>.Broadcast("AIFire", entity);
        }
    }

    public bool AIExcute(ref AIEntity entity)
    {
        EnemyAIUtil.debugInfo("execute CannonFireState");
        RotateTowardCannonTarget(ref entity);
        // The entity only aims during the first cannonRotateTime seconds; e.g. entering at 10 s
        // with a 2 s rotate time, firing checks start after 12 s.
        if (entity.lastEnterStateTime + entity.cannonRotateTime < Time.time)
        {
            if (!EnemyAIUtil.isInCannonCondition(ref entity))
            {
                entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
            }
            cannonFire(ref entity);
        }
        return true;
    }

    public void AIExit(AIEntity entity)
    {
    }

    public void cannonFire(ref AIEntity entity)
    {
        Transform tr = entity.AIObj.transform;
        Transform target = entity.targetTransform;
        if (target == null)
        {
            return;
        }
        AIFighterBase fighterBase = entity.fighterBase;
        // The window is counted from state entry, so it includes the rotation time.
        if (entity.lastEnterStateTime + fighterBase.cannonContinueTime + 1f > Time.time)
        {
            if (entity.lastCannonFireTime + fighterBase.cannonFireRateTime < Time.time)
            {
                entity.lastCannonFireTime = Time.time;
                Messenger<AIEntity>.Broadcast("AICannonFire", entity);
            }
        }
        else
        {
            entity.sm.ChangeState(RunAwayPlayerFollowFarState.Instance());
        }
    }

    public void RotateTowardCannonTarget(ref AIEntity entity)
    {
        Transform tr = entity.AIObj.transform;
        Transform target = entity.targetTransform;
        if (target == null)
        {
            return;
        }
        // The rotation runs 20 faster than the normal search rotation speed.
        EnemyAIUtil.setRotateDirection_predict(ref entity, entity.searchRotateSpeed+20f);
    }
}
