/*
 * Every chargetTimeInterval seconds, retargets an AI entity to the closest transform in its target
 * list, storing the time of the last retarget on the entity.
 */
using UnityEngine;

public class ChangeTargetStateCoop : ChangeTargetState
{

    private static ChangeTargetStateCoop single;
    public float chargetTimeInterval = 1f;
    private ChangeTargetStateCoop()
	{

	}

    public static new ChangeTargetStateCoop Instance()
    {
        if (single == null)
            single = new ChangeTargetStateCoop();
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        if (entity.chargeTargetTime + chargetTimeInterval < Time.time)
        {
            entity.chargeTargetTime = Time.time;
            entity.targetTransform = findNearstTarget(ref entity);
        }
        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {
    }

    private Transform findNearstTarget(ref AIEntity entity)
    {
        // This runs before counting, so the length and indices below refer to the cleaned list; an
        // empty list sets targetTransform to null.
        EnemyAIUtil.removeNullTargets(ref entity);
        int targetsLength = entity.targets.Count;
        if (targetsLength == 0)
            return null;
        Transform agent = entity.AIObj.transform;
        // Squared distances keep the same order as real distances: targets 3 and 4 units away
        // compare as 9 and 16. The strict less-than keeps the earliest target on a tie.
        float distance = (entity.targets[0].position - agent.position).sqrMagnitude;
        Transform result = entity.targets[0];
        for (int i = 1; i < targetsLength; i++)
        {
            Transform tmp = entity.targets[i];
            float tmpDis = (tmp.position - agent.position).sqrMagnitude;
            if (tmpDis < distance)
            {
                distance = tmpDis;
                result = tmp;
            }
        }
        return result;
    }

    public static new void clearObj()
    {
        single = null;
    }

}
