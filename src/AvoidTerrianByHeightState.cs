/*
 * Keeps an AI aircraft from flying too low. When its world height drops under a threshold, it
 * picks a nose-up heading and turns toward it for a fixed time. AIExcute returns true while
 * avoidance owns the frame. The start time and target rotation are stored on each AIEntity, so
 * every entity keeps its own interval while sharing the singleton.
 */
using Pathfinding;
using UnityEngine;

public class AvoidTerrianByHeightState : State {

    private static AvoidTerrianByHeightState single;
    /// <summary>
    /// Below this world height the aircraft pitches up.
    /// </summary>
    private float awareHeight = 500f;
    public float avoidTerrianPersistTime =1f;
    private float rotateSpeed = 30f;

    private AvoidTerrianByHeightState() {

    }

    public static AvoidTerrianByHeightState Instance()
    {
        if (single == null)
            single = new AvoidTerrianByHeightState();
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
    }

    //avoid out terrain situation
    //first:rotate agent to target position,then go ahead along forward direction 
    public bool AIExcute(ref AIEntity entity)
    {
        if (InAvoidTimeInterval(ref entity))
        {
            doAvoidOutRangeXZ(ref entity);
            EnemyAIUtil.debugInfo("execute AvoidTerrianByHeightState");
            return true;
        }
        // Clearing the start time before the height check lets a new interval begin at once when
        // the previous one has expired and the aircraft is still low.
        entity.avoidTerrianByHeightStartTime = 0f;
        Transform selfTransform = entity.AIObj.transform;
        if (selfTransform.position.y < awareHeight)
        {
            if (entity.avoidTerrianByHeightStartTime == 0f)
            {
                entity.avoidTerrianByHeightStartTime = Time.time;
                // Pitch -90 points the nose straight up while keeping the current yaw and roll.
                entity.currentGlobalQuaternion = Quaternion.Euler(-90f, selfTransform.eulerAngles.y, selfTransform.eulerAngles.z);
            }
            // Returns true on the frame avoidance starts, although turning only begins on the next
            // call inside the interval.
            return true;
        }
        return false;
    }

    public void AIExit(AIEntity entity)
    {
    }

    public void doAvoidOutRangeXZ(ref AIEntity entity)
    {
        EnemyAIUtil.setRotateDirection_new2(ref entity, entity.currentGlobalQuaternion, rotateSpeed);
    }

    public bool InAvoidTimeInterval(ref AIEntity entity)
    {
        // Example: a start at 10.0 with a 1 second persist time stays true until Time.time reaches
        // 11.0.
        if ((entity.avoidTerrianByHeightStartTime + this.avoidTerrianPersistTime) > Time.time)
            return true;
        return false;
    }
}
