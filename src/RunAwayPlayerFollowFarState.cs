/*
 * Follows the target at far range, steering by behaviours taken from entity.farBehaviourList and
 * holding each for a random 6 to 14 seconds. Entry copies the far list into entity.behaviourList,
 * picks a behaviour and turns it into a target rotation with doCommand_new2. Each execute first
 * checks search time (to SearchTargetState), then aware distance (to RunAwayPlayerFollowState). It
 * re-picks the behaviour when its time runs out, then steers toward lastRunAwayQuaternion at
 * otherRotateSpeed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunAwayPlayerFollowFarState : State
{
    private static RunAwayPlayerFollowFarState single = null;
    /// <summary>
    /// The list is filled only by the private constructor, so getBehaviourTime needs Instance to
    /// have run at least once.
    /// </summary>
    public static List<float> behaviourTimeList = new List<float>();
    private RunAwayPlayerFollowFarState()
    {
        behaviourTimeList.Clear();
        behaviourTimeList.Add(6f);
        behaviourTimeList.Add(8f);
        behaviourTimeList.Add(10f);
        behaviourTimeList.Add(12f);
        behaviourTimeList.Add(14f);
    }
    public static RunAwayPlayerFollowFarState Instance()
    {
        if (single == null)
        {
            single = new RunAwayPlayerFollowFarState();
        }
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
        entity.lastEnterStateTime = Time.time;
        entity.lastRotateTime = Time.time;
        entity.behaviourList = entity.farBehaviourList;
        entity.currentAIBehaviour = getCommandPara_new(ref entity);
        // The behaviour's own time is replaced by a random entry from behaviourTimeList.
        entity.currentAIBehaviour.time = getBehaviourTime();

        entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2(entity.currentAIBehaviour, ref entity);
        EnemyAIUtil.debugInfo("enter RunAwayPlayerFollowFarState");
    }
    public bool AIExcute(ref AIEntity entity)
    {
        EnemyAIUtil.debugInfo("execute RunAwayPlayerFollowFarState");
        // Search time is checked first, so it wins when both conditions hold.
        if (EnemyAIUtil.canSearchTime(ref entity))
        {
            entity.sm.ChangeState(SearchTargetState.Instance());
            return false;
        }

        // 如果玩家距离自己很近的时候，则转为绕敌状态。
        if (EnemyAIUtil.IsInAwareDistance(ref entity))
        {
            entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
            return false;
        }

        // lastRotateTime marks when the current behaviour began; e.g. entering at 20 s with an 8 s
        // behaviour re-picks after 28 s.
        if (entity.lastRotateTime + entity.currentAIBehaviour.time < Time.time)
        {
            entity.lastRotateTime = Time.time;
            entity.currentAIBehaviour = getCommandPara_new(ref entity);
            entity.currentAIBehaviour.time = getBehaviourTime();
            entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2(entity.currentAIBehaviour, ref entity);
        }

        float persistTime = entity.otherRotateSpeed;
        EnemyAIUtil.setRotateDirection_new2(ref entity, entity.lastRunAwayQuaternion, persistTime);

        return true;
    }
    public void AIExit(AIEntity entity)
    {
        entity.lastRandomSignal = Vector3.zero;

    }

    public static float getBehaviourTime()
    {
        int length = behaviourTimeList.Count;
        // Subtracting 0.01 keeps the truncated index below Count; e.g. Count 5 gives
        // Random.Range(0, 4.99), so indexes 0 to 4, with 4 slightly less likely than the others.
        int index = (int)Random.Range(0, length - 0.01f);
        return behaviourTimeList[index];
    }

    private AIBehaviour getCommandPara_new(ref AIEntity entity)
    {
        AIBehaviour aibehaviour = new AIBehaviour();
        // Without a behaviour list, a default AIBehaviour is returned.
        if (entity.behaviourList != null)
        {
            aibehaviour = EnemyAIUtil.getBehaviour(entity.behaviourList);
        }

        return aibehaviour;
    }
}
