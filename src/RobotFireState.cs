/*
 * Handles firing outside the CLASSIC and SUR_COOP modes. Each execute turns toward the predicted
 * target, then does one of three things: completes a pending second shot, starts a double shot, or
 * makes at most one ordinary shot attempt and leaves for RunAwayPlayerFollowState. A pending
 * double shot keeps the entity in this state by returning early. entity.isDoubleFire and
 * doubleFireIntervalTime carry that pending shot between ticks.
 */
using UnityEngine;

public class RobotFireState : FireState
{
    private static RobotFireState single = null;
    /// <summary>
    /// With 0.7, any Random.value above 0.3 passes the roll.
    /// </summary>
    public float doubleFireProb = 0.7f;//双发概率
    /// <summary>
    /// Seconds that must pass since the last shot before a double shot may start.
    /// </summary>
    private float robotFireRate = 10f;
    private RobotFireState() { }
    public static RobotFireState Instance()
    {
        if (single == null)
        {
            single = new RobotFireState();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
        EnemyAIUtil.debugInfo("enter RobotFireState");
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        doRobotFireRotate(ref entity);
        
        if (entity.isDoubleFire)
        {
            // The second shot waits for the 0.5 or 1 second gap, then clears the flag so the next
            // tick takes the normal path.
            if (entity.lastFireTime + entity.doubleFireIntervalTime < Time.time)
            {
                entity.lastFireTime = Time.time;
                Messenger<AIEntity>.Broadcast("AIFire", entity);
                entity.isDoubleFire = false;
            }
            return true;
        }

        if (isDoubleFire(ref entity))
        {
            entity.isDoubleFire = true;
            entity.doubleFireIntervalTime = getDoubleFireIntervalTime();
            entity.lastFireTime = Time.time;
            Messenger<AIEntity>.Broadcast("AIFire", entity);
            return true;
        }

        if (EnemyAIUtil.isFire(ref entity))
        {
            entity.lastFireTime = Time.time;
            Messenger<AIEntity>.Broadcast("AIFire", entity);
        }

        // The state is left after every single-shot attempt, whether or not a shot was fired.
        entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
        return true;
    }

    public override void AIExit(AIEntity entity)
    {

    }

    private void doRobotFireRotate(ref AIEntity entity)
    {
        EnemyAIUtil.setRotateDirection_predict(ref entity, entity.searchRotateSpeed);
    }

    public bool isDoubleFire(ref AIEntity entity)
    {
        bool tempBoo = false;
        float tempF = Random.value;
        // Both the roll and the cooldown must pass; e.g. with lastFireTime 3 and Time.time 12 the
        // cooldown fails whatever the roll.
        if (tempF > (1 - doubleFireProb) && (entity.lastFireTime + robotFireRate < Time.time))
        {
            tempBoo = true;
        }
        return tempBoo;
    }

    public float getDoubleFireIntervalTime()
    {
        float tempF = 0f;
        float tempValue = Random.value;
        // Even odds of a 0.5 s or a 1 s gap between the two shots.
        if (tempValue > 0.5f)
        {
            tempF = 0.5f;
        }
        else
        {
            tempF = 1f;
        }
        return tempF;
    }
}
