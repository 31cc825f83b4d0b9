/*
 * Every chargetTimeInterval seconds, points an AI entity at the closer of exactly two targets. Any
 * other target count, or a null entry, leaves targetTransform and the retarget timer untouched.
 */
using Pathfinding;
using UnityEngine;

public class ChangeTargetStateVER_2v2 : ChangeTargetState{


    private static ChangeTargetStateVER_2v2 single;
    public float chargetTimeInterval = 1f;
    private ChangeTargetStateVER_2v2()
	{

	}

    public static new ChangeTargetStateVER_2v2 Instance()
    {
        if (single == null)
            single = new ChangeTargetStateVER_2v2();
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        int targetsLength = entity.targets.Count;
        if (targetsLength == 2)
        {
            Transform targetTransform0 = entity.targets[0];
            Transform targetTransform1 = entity.targets[1];
            if (targetTransform0 == null || targetTransform1 == null)
            {
                return false;
            }
            // The timer only advances when both targets exist, so a check runs as soon as they do
            // if the interval has passed.
            if (entity.chargeTargetTime + chargetTimeInterval < Time.time)
            {
                entity.chargeTargetTime = Time.time;
                Transform agent = entity.AIObj.transform;
                float distance0 = (targetTransform0.position - agent.position).sqrMagnitude;
                float distance1 = (targetTransform1.position - agent.position).sqrMagnitude;
                // Compares squared distances; on a tie the second target wins because the test is
                // strict.
                if (distance0 < distance1)
                {
                    entity.targetTransform = targetTransform0;
                }
                else {
                    entity.targetTransform = targetTransform1;
                }
            }
        }
        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {
    }

    /// <summary>
    /// Hides the base clearObj and clears only this class's cached instance.
    /// </summary>
    public static new void clearObj()
    {
        single = null;
    }
}
