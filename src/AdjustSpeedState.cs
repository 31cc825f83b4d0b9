/*
 * Raises an AI fighter's speed while a speed-up is flagged on its entity, and eases it back
 * otherwise. Both changes are smoothed with Mathf.SmoothDamp through the entity's speedUpVelocity.
 * The tuning values live on the shared singleton, while the timer, coefficient and velocity live
 * on each AIEntity. AIExcute always returns false.
 */
using Pathfinding;
using UnityEngine;

public class AdjustSpeedState : State
{
    private static AdjustSpeedState single;

    public float originSpeed = 200;
    public float upSpeed = 60;
    public float closeDistanceCoefficient = 1.8f;
    private AdjustSpeedState()
    {

    }

    public static AdjustSpeedState Instance()
    {
        if (single == null)
            single = new AdjustSpeedState();
        return single;
    }

    public void AIEnter(AIEntity entity) 
    {
        EnemyAIUtil.debugInfo("enter AdjustSpeedState");
    }

    public bool AIExcute(ref AIEntity entity) 
    {
        autoAdjustSpeed(ref entity);
        EnemyAIUtil.debugInfo("excute AdjustSpeedState");
        return false;
    }

    public void AIExit(AIEntity entity) 
    {
    }

    private void autoAdjustSpeed(ref AIEntity entity)
    {
        //get transform of which to deal
        Transform selfTransform = entity.AIObj.transform;
        Transform targetTransform = entity.targetTransform;
        if (targetTransform == null)
            return;
        AIFighterBase selfFightBase = entity.fighterBase;
        // Squared distance, compared directly against closeDistance and against closeDistance
        // times the coefficient.
        float distance = (selfTransform.position - targetTransform.position).sqrMagnitude;
        float angle = Vector3.Angle(targetTransform.forward, selfTransform.forward);
        if (distance < entity.closeDistance)
        {
            Vector3 targetPoint = selfTransform.InverseTransformPoint(targetTransform.position);
            // A negative local Z means the target is behind this fighter.
            if (targetPoint.z < 0)
            {
                if (entity.startSpeedUpTime == 0)
                {
                    entity.closeDistanceCoefficient = closeDistanceCoefficient;
                }
            }
            else if (entity.startSpeedUpTime != 0)
            {
                // A target in front ends any running speed-up at once.
                entity.startSpeedUpTime = 0;
                entity.closeDistanceCoefficient = closeDistanceCoefficient;
            }
        }
        if (entity.startSpeedUpTime != 0)
        {
            // With the defaults the target speed is 200 + 60 = 260, reached over roughly one
            // second. The speed-up ends once the squared distance exceeds closeDistance times the
            // coefficient, which is 1.8 by default.
            selfFightBase.fighterSpeed = Mathf.SmoothDamp(selfFightBase.fighterSpeed, originSpeed + upSpeed, ref entity.speedUpVelocity, 1f);
            if (distance > entity.closeDistance * entity.closeDistanceCoefficient)
                entity.startSpeedUpTime = 0;
            return;
        }
        // The 1-unit tolerance stops the damping once the speed is near the fighter's own
        // originSpeed, which may differ from this state's 200.
        if (entity.startSpeedUpTime == 0 && Mathf.Abs(selfFightBase.fighterSpeed - selfFightBase.originSpeed) > 1)
        {
            selfFightBase.fighterSpeed = Mathf.SmoothDamp(selfFightBase.fighterSpeed, selfFightBase.originSpeed, ref entity.speedUpVelocity, 0.5f);
            return;
        }
    }


}
