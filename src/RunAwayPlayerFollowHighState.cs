/*
 * Follows a target that is within aware distance but not near. It leaves for SearchTargetState on
 * search time, for RunAwayPlayerFollowFarState once out of aware distance, and for
 * RunAwayPlayerFollowNearState once near. For startRunAwayFollowTimeInterval seconds after entry
 * it only re-rolls a left or right side each tick. Afterwards it picks behaviours from that side's
 * list, using the away variant within 2000 units, holds each for a random 6 to 14 seconds, and
 * steers toward the resulting rotation. entity.currentLeft, behaviourList and the timing fields
 * carry this between ticks.
 */
using UnityEngine;
using System.Collections.Generic;

// 敌人远离玩家
public class RunAwayPlayerFollowHighState : State
{
    private static RunAwayPlayerFollowHighState single = null;
    /// <summary>
    /// The list is filled only by the private constructor, so getBehaviourTime needs Instance to
    /// have run first.
    /// </summary>
    public static List<float> behaviourTimeList = new List<float>();
    /// <summary>
    /// Holds the squared 2000-unit radius, compared against sqrMagnitude so no square root is
    /// needed.
    /// </summary>
    private float distanceSqrm = Mathf.Pow(2000, 2);
    private RunAwayPlayerFollowHighState()
    {
        behaviourTimeList.Clear();
        behaviourTimeList.Add(6f);
        behaviourTimeList.Add(8f);
        behaviourTimeList.Add(10f);
        behaviourTimeList.Add(12f);
        behaviourTimeList.Add(14f);
    }
    public static RunAwayPlayerFollowHighState Instance()
    {
        if (single == null)
        {
            single = new RunAwayPlayerFollowHighState();
        }
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
        entity.lastEnterStateTime = Time.time;
        // Zeroing lastRotateTime lets the behaviour timer count as expired, so a behaviour is
        // picked as soon as settling ends, provided Time.time exceeds the previous behaviour's
        // time.
        entity.lastRotateTime = 0f;
        EnemyAIUtil.debugInfo("enter RunAwayPlayerFollowHighState");
    }
    public bool AIExcute(ref AIEntity entity)
    {
        EnemyAIUtil.debugInfo("execute RunAwayPlayerFollowHighState");

        if (EnemyAIUtil.canSearchTime(ref entity))
        {
            entity.sm.ChangeState(SearchTargetState.Instance());
            return false;
        }

        if (!EnemyAIUtil.IsInAwareDistance(ref entity))
        {
            entity.sm.ChangeState(RunAwayPlayerFollowFarState.Instance());
            return false;
        }

        if (EnemyAIUtil.isNearTarget(ref entity))
        {
            entity.sm.ChangeState(RunAwayPlayerFollowNearState.Instance());
            return false;
        }
        
        // 进入该状态的一段时间内，不切换方向。
        if (entity.lastEnterStateTime + entity.startRunAwayFollowTimeInterval > Time.time)
        {
            // Stamping this on every settling tick means the first random side flip can come only
            // changeDirectionTime after settling ends.
            entity.lastChangeDirectionTime = Time.time;
            // Because the side is re-rolled every tick, the last roll before settling ends is the
            // one used.
            changeBehaviourListRandom(ref entity);
            return true;
        }

        // lastRotateTime marks when the current behaviour began; e.g. a 10 s behaviour picked at
        // 30 s is replaced after 40 s.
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
        // Subtracting 0.01 keeps the truncated index within 0 to Count - 1.
        int index = (int)Random.Range(0, length - 0.01f);
        return behaviourTimeList[index];
    }

    /// <summary>
    /// Walks behaviourList accumulating times from lastRotateTime and returns the first behaviour
    /// whose cumulative end is still ahead. E.g. times 3 and 4 with lastRotateTime 10: at 12 s the
    /// first, at 15 s the second, and past 17 s it resets lastRotateTime, clears the command and
    /// returns a default. An empty list returns a default without resetting.
    /// </summary>
    private AIBehaviour getCommandPara(ref AIEntity entity)
    {
        List<AIBehaviour> aibehaviourList = entity.behaviourList;
        AIBehaviour aibehaviour = new AIBehaviour();
        int count = aibehaviourList.Count;
        float tempTime = 0f;
        for (int i = 0; i < count; i++)
        {
            AIBehaviour tempBehaviour = aibehaviourList[i];
            tempTime += tempBehaviour.time;
            if (entity.lastRotateTime + tempTime > Time.time)
            {
                aibehaviour = tempBehaviour;
                break;
            }
            if (i == (count - 1))
            {
                entity.lastRotateTime = Time.time;
                entity.currentAIBehaviour.command = string.Empty;
            }
        }

        return aibehaviour;
    }

    private AIBehaviour getCommandPara_new(ref AIEntity entity)
    {
        AIBehaviour aibehaviour = new AIBehaviour();
        // Every changeDirectionTime seconds there is an even chance of switching sides, and the
        // timestamp advances whether or not the switch happens.
        if (entity.lastChangeDirectionTime + entity.changeDirectionTime < Time.time)
        {
            float tempF = Random.value;
            if (tempF > 0.5f)
            {
                changeBehaviourList(ref entity);
            }
            entity.lastChangeDirectionTime = Time.time;
        }
        // The distance check runs on every pick, so crossing the 2000-unit radius takes effect at
        // the next behaviour change.
        updateBehaviourListByDistance(ref entity);

        if (entity.behaviourList != null)
        {
            aibehaviour = EnemyAIUtil.getBehaviour(entity.behaviourList);
        }

        return aibehaviour;
    }

    private void updateBehaviourListByDistance(ref AIEntity entity)
    {
        Transform tr = entity.AIObj.transform;
        Transform target = entity.targetTransform;
        // targetTransform must be non-null here. E.g. a target 1500 units away gives 2,250,000,
        // below 4,000,000, which selects the away list for the current side.
        if ((target.position - tr.position).sqrMagnitude < distanceSqrm)
        {
            if (entity.currentLeft)
            {
                entity.behaviourList = entity.leftAwayBehaviourList;
            }
            else
            {
                entity.behaviourList = entity.rightAwayBehaviourList;
            }
        }
        else {
            if (entity.currentLeft)
            {
                entity.behaviourList = entity.leftBehaviourList;
            }
            else
            {
                entity.behaviourList = entity.rightBehaviourList;
            }
        }
    }

    private void changeBehaviourListRandom(ref AIEntity entity)
    {
        float tempF = Random.value;
        // A roll of exactly 0.5 or less picks left.
        if (tempF > 0.5f)
        {
            entity.currentLeft = false;
        }
        else
        {
            entity.currentLeft = true;
        }
    }

    private void changeBehaviourList(ref AIEntity entity)
    {
        if (entity.currentLeft)
        {
            entity.currentLeft = false;
        }
        else
        {
            entity.currentLeft = true;
        }
    }
}
