/*
 * Runs a two-step close-range manoeuvre with a speed-up: entry sets closeDistanceCoefficient to 3
 * and exit restores 1.8 and clears startSpeedUpTime. Step one rotates via the
 * setRotateDirection_new2 overload without a target rotation for stepOneTime seconds. Step two
 * then steers for stepTwoTime seconds by a random leftHorizonIn or rightHorizonIn command through
 * doCommand_new2. Search time sends the entity to SearchTargetState; finishing both steps sends it
 * to RunAwayPlayerFollowState.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunAwayPlayerFollowNearHighState : State
{
    private static RunAwayPlayerFollowNearHighState single = null;
    public static List<float> behaviourTimeList = new List<float>();

    public float stepOneTime = 3f;
    public float stepTwoTime = 5f;
    private RunAwayPlayerFollowNearHighState()
    {
        behaviourTimeList.Clear();
        behaviourTimeList.Add(6f);
        behaviourTimeList.Add(7f);
        behaviourTimeList.Add(8f);
        behaviourTimeList.Add(9f);
        behaviourTimeList.Add(10f);
    }
    public static RunAwayPlayerFollowNearHighState Instance()
    {
        if (single == null)
        {
            single = new RunAwayPlayerFollowNearHighState();
        }
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
        missileEnter(ref entity);
        startUpSpeed(ref entity);
        EnemyAIUtil.debugInfo("enter RunAwayPlayerFollowNearHighState");
    }

    public void missileEnter(ref AIEntity entity)
    {
        AIBehaviour aiBehaviour = EnemyAIUtil.getBehaviour(entity.nearBehaviourList);

        entity.lastEnterStateTime = Time.time;
        entity.isStepTwoStart = true;
        entity.stepTwoStartTime = Time.time;
        entity.stepTwoStartChangeTime = Time.time;
        // The command is chosen once on entry, so step two keeps the same side throughout.
        entity.currentAIBehaviour = getCurrentAIBehaviour();
    }

    public bool AIExcute(ref AIEntity entity)
    {
        EnemyAIUtil.debugInfo("execute RunAwayPlayerFollowNearHighState");
        return cannonExecute(ref entity);
    }

    public bool cannonExecute(ref AIEntity entity)
    {
        if (EnemyAIUtil.canSearchTime(ref entity))
        {
            entity.sm.ChangeState(SearchTargetState.Instance());
            return false;
        }

        // Steps are checked in order, so step two runs only once step one has ended.
        if (!IsStepOneOver(ref entity))
        {
            doStepOne(ref entity);
            return true;
        }
        if (!IsStepTwoOver(ref entity))
        {
            doStepTwo(ref entity);
            return true;
        }

        entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
        return false;
    }

    public void AIExit(AIEntity entity)
    {
        entity.lastRandomSignal = Vector3.zero;
        stopUpSpeed(ref entity);
    }

    public bool IsStepOneOver(ref AIEntity entity)
    {
        if (entity.lastEnterStateTime + stepOneTime < Time.time)
        {
            return true;
        }
        return false;
    }

    public bool IsStepTwoOver(ref AIEntity entity)
    {
        if (entity.stepTwoStartTime + stepTwoTime < Time.time)
        {
            return true;
        }
        return false;
    }

    private AIBehaviour getCurrentAIBehaviour()
    {
        AIBehaviour aiBehaviour = new AIBehaviour();
        // Five seconds matches the default stepTwoTime.
        aiBehaviour.time = 5f;
        float tempF = Random.value;
        if (tempF > 0.5f)
        {
            aiBehaviour.command = "leftHorizonIn";
        }
        else
        {
            aiBehaviour.command = "rightHorizonIn";
        }
        return aiBehaviour;
    }

    public void doStepOne(ref AIEntity entity)
    {
        float persistTime = entity.otherRotateSpeed;
        EnemyAIUtil.setRotateDirection_new2(ref entity, persistTime);
        // Step one keeps pushing stepTwoStartTime forward, so step two's clock starts at its first
        // tick; e.g. entering at 10 s gives step two from about 13 s to about 18 s.
        entity.stepTwoStartTime = Time.time;
    }

    public void doStepTwo(ref AIEntity entity)
    {
        // The change timestamp is reset every half of stepTwoTime, 2.5 s by default.
        if (entity.stepTwoStartChangeTime + stepTwoTime / 2f < Time.time)
        {
            entity.stepTwoStartChangeTime = Time.time;
        }

        // The rotation is recomputed from the fixed command on every tick instead of only when a
        // behaviour expires.
        entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2(entity.currentAIBehaviour, ref entity);

        float persistTime = entity.otherRotateSpeed;
        EnemyAIUtil.setRotateDirection_new2(ref entity, entity.lastRunAwayQuaternion, persistTime);
    }

    private void startUpSpeed(ref AIEntity entity)
    {
        entity.startSpeedUpTime = Time.time;
        // Raised on entry and lowered to 1.8 on exit, so the change lasts only for this state.
        entity.closeDistanceCoefficient = 3f;
    }
    private void stopUpSpeed(ref AIEntity entity)
    {
        entity.startSpeedUpTime = 0f;
        entity.closeDistanceCoefficient = 1.8f;
    }
}
