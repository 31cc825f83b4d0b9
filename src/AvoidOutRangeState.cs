/*
 * Turns an AI entity back toward a central point when it climbs above a height limit or strays too
 * far horizontally from the world origin. Leaving the bounds stores a start time and a heading
 * toward centerPoint on the entity. For the next avoidOutRangePersistTime seconds, each tick
 * rotates toward that heading and returns true. The state does nothing while a special move runs.
 */
using UnityEngine;

public class AvoidOutRangeState : State {

    private static AvoidOutRangeState single;
    //在地图之内的不做规避
    private float upRange = 3500f;
    /// <summary>
    /// This is a squared radius, so it compares with the squared XZ distance from the origin
    /// without a square root.
    /// </summary>
    private float xzRange = Mathf.Pow(10480f, 2);
    public Vector3 centerPoint = new Vector3(0f, 2000f, 0f);
    public float avoidOutRangePersistTime = 2.5f;
    private float rotateSpeed = 40f;
    
    private AvoidOutRangeState() { 
    
    }

    public static AvoidOutRangeState Instance()
    {
        if (single == null)
            single = new AvoidOutRangeState();
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
    }

    //avoid out terrain situation
    //first:rotate agent to target position,then go ahead along forward direction 
    public bool AIExcute(ref AIEntity entity)
    {
        if (entity.doSpecial) { return false; }
        if (InAvoidTimeInterval(ref entity))
        {
            doAvoidOutRangeXZ(ref entity);
            EnemyAIUtil.debugInfo("execute AvoidOutRangeState y");
            return true;
        }
        entity.avoidOutRangeStartTime = 0f;
        Transform selfTransform = entity.AIObj.transform;
        //2D
        Vector2 srcVector = new Vector2(selfTransform.position.x, selfTransform.position.z);
        if (selfTransform.position.y > this.upRange || srcVector.sqrMagnitude>this.xzRange)
        {
            // The start time was cleared just above, so this always holds: each out-of-bounds tick
            // restarts the window and recomputes the heading, and rotation begins on the next
            // tick.
            if (entity.avoidOutRangeStartTime == 0f)
            {
                entity.avoidOutRangeStartTime = Time.time;
                entity.currentGlobalQuaternion = Quaternion.LookRotation(centerPoint - selfTransform.position, Vector3.up);
            }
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
        // When the start time is 0, this also holds during the first avoidOutRangePersistTime
        // seconds of Time.time.
        if ((entity.avoidOutRangeStartTime + this.avoidOutRangePersistTime) > Time.time)
            return true;
        return false;
    }
}
