/*
 * Keeps the entity rotating while EnemyAIUtil.OutRunAwayFaceCondition is false and hands over to
 * ToSafeDistanceState once it becomes true. Entry draws a random signal and starts a rotation;
 * exit clears the signal. getRunAwayFaceDirection turns that signal into a heading toward a point
 * offset around the target.
 */
using UnityEngine;

public class RunAwayPlayerFaceState : State 
{
    private static RunAwayPlayerFaceState single = null;
    private RunAwayPlayerFaceState() { }
    public static RunAwayPlayerFaceState Instance()
    {
        if (single == null)
        {
            single = new RunAwayPlayerFaceState();
        }
        return single;
    }

	public void AIEnter(AIEntity entity) 
    {
        // The signal is drawn once per entry, so the offset point stays fixed relative to the
        // target for the whole stay.
        entity.lastRandomSignal = EnemyAIUtil.getRandomVectorSignal();
        EnemyAIUtil.startRotateDirection_new(ref entity);
        entity.lastRotateTime = Time.time;
        EnemyAIUtil.debugInfo("enter RunAwayPlayerFaceState");
	}
	public bool AIExcute(ref AIEntity entity)
    {
        if (EnemyAIUtil.OutRunAwayFaceCondition(ref entity))
        {
            entity.sm.ChangeState(ToSafeDistanceState.Instance());
            return false;
        }
        RotateTowardRunAwayFace(ref entity);
        EnemyAIUtil.debugInfo("execute RunAwayPlayerFaceState");
        return true;
	}
	public void AIExit(AIEntity entity)
    {
        entity.lastRandomSignal = Vector3.zero;
	}

    public Vector3 getRunAwayFaceDirection(ref AIEntity srcEntity)
    {
        Transform tr = srcEntity.AIObj.transform;
        Transform target = srcEntity.targetTransform;
        if (target == null)
        {
            // A missing target yields a zero vector instead of a heading.
            return Vector3.zero;
        }
        // Builds a point in the target's local space, scaled per axis, with zero depth; e.g.
        // signal (1, -1) and scale (100, 50) give local (100, -50, 0), which TransformPoint maps
        // to world space.
        Vector3 allureTarget = target.TransformPoint(
                                                    srcEntity.lastRandomSignal.x * srcEntity.runAwayFaceRelativePositionScale.x,
                                                    srcEntity.lastRandomSignal.y * srcEntity.runAwayFaceRelativePositionScale.y, 0f);
        Vector3 direction = allureTarget - tr.position;
        // The heading is returned as Euler angles, the same form as rotateTowardDirection.
        return Quaternion.LookRotation(direction, Vector3.up).eulerAngles;
    }

    public void RotateTowardRunAwayFace(ref AIEntity entity)
    {
    }
}
