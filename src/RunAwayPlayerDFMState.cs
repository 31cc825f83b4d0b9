/*
 * On entry, draws a random signal vector into entity.lastRandomSignal. Otherwise it only logs:
 * execute always returns true and makes no transition or steering change itself.
 */
using UnityEngine;

public class RunAwayPlayerDFMState : State
{
    private static RunAwayPlayerDFMState single = null;
    private RunAwayPlayerDFMState() { }
    public static RunAwayPlayerDFMState Instance()
    {
        if (single == null)
        {
            single = new RunAwayPlayerDFMState();
        }
        return single;
    }

    public void AIEnter(AIEntity entity)
    {
        entity.lastRandomSignal = EnemyAIUtil.getRandomVectorSignal();
        EnemyAIUtil.debugInfo("enter RunAwayPlayerDFMState");
    }
    public bool AIExcute(ref AIEntity entity)
    {
        EnemyAIUtil.debugInfo("execute RunAwayPlayerDFMState");
        return true;
    }
    public void AIExit(AIEntity entity)
    {

    }

    public Vector3 getRandomAllureDirection(ref AIEntity srcEntity)
    {
        // Always returns Vector3.zero.
        return Vector3.zero;
    }

    public void RotateTowardRunAwayAllureFollow(ref AIEntity srcEntity)
    {
       
    }
}
