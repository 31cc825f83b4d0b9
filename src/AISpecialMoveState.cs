/*
 * Decides when an AI entity starts a special evasive move and which one it performs. One shared
 * instance keeps a static table of four weighted commands, which the constructor turns into
 * cumulative thresholds. Each tick, AIExcute either keeps running a move already chosen, or waits
 * until the entity has been flagged as locked for startSpecialTime seconds and then rolls against
 * specialProp to start a move or reset. Starting a move stores the drawn behaviour and a flipped
 * balance rotation on the entity. Later ticks pass that behaviour's command to doCommand, which
 * calls the matching EnemyAIUtil helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AISpecialMoveState : SpecialMoveState
{
    private static AISpecialMoveState single;

    /// <summary>
    /// Static and shared by every instance. The constructor clears it before adding entries, so a
    /// second construction neither duplicates entries nor sums values that are already cumulative.
    /// Afterwards each prop holds a running total rather than a weight, and getBehaviour relies on
    /// that.
    /// </summary>
    public static List<AISpecialBehaviour> specialBehaviourList = new List<AISpecialBehaviour>();

    private AISpecialMoveState()
    {
        specialBehaviourList.Clear();
        specialBehaviourList.Add(new AISpecialBehaviour("left", 0.35f));
        specialBehaviourList.Add(new AISpecialBehaviour("right", 0.35f));
        specialBehaviourList.Add(new AISpecialBehaviour("back", 0.2f));
        specialBehaviourList.Add(new AISpecialBehaviour("top", 0.1f));
        // Weights 0.35, 0.35, 0.2 and 0.1 become thresholds 0.35, 0.7, 0.9 and 1.0.
        updateBehaviourListPropValue(ref specialBehaviourList);
    }

    public static new AISpecialMoveState Instance()
    {
        if (single == null)
            single = new AISpecialMoveState();
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        // Once a move has started, every tick runs it and returns true; nothing in this class
        // clears doSpecial.
        if (entity.doSpecial)
        {
            EnemyAIUtil.debugInfo("execute AISpecialMoveState");
            doSpecialMove(ref entity);
            return true;
        }
        //判断是否可以进行必杀
        if (EnemyAIUtil.BeLocked(ref entity) && (!entity.isBeLocked))
        {
            // The lock time is recorded only on the first tick the lock is seen, so the delay
            // below counts from that moment.
            entity.specailAwareTime = Time.time;
            entity.isBeLocked = true;
        }
        // Example: with startSpecialTime 2 and the lock first seen at 10 s, the roll happens on
        // the first tick after 12 s.
        if (entity.isBeLocked && (entity.specailAwareTime + entity.startSpecialTime < Time.time))
        {
            if (judgeSpecialMove(entity.specialProp))
            {
                initSpecial(ref entity);
            }
            else
            {
                EnemyAIUtil.setSpecialMoveReset(ref entity);
            }
        }
        return false;
    }

    public override void AIExit(AIEntity entity)
    {

    }

    private void initSpecial(ref AIEntity entity)
    {
        entity.doSpecial = true;
        entity.currentSpecialBehaviour = getBehaviour();
        Transform monsterTransform = entity.AIObj.transform;
        // Composing with 180 degrees about the local X axis turns the rotation upside down and
        // backward, and 180 is then added to the Z Euler angle; the quaternion form is cached
        // beside the angles.
        entity.balanceRotate = (monsterTransform.rotation * Quaternion.Euler(new Vector3(180, 0, 0))).eulerAngles + new Vector3(0, 0, 180);
        entity.balanceRotateQua = Quaternion.Euler(entity.balanceRotate);
    }

    //judge is special,if not ,then other
    public bool judgeSpecialMove(float specialProp)
    {
        float distrub = UnityEngine.Random.value; ;
        // Passes with a chance of about specialProp: for 0.3, only draws above 0.7 pass.
        if (distrub > (1 - specialProp))
            return true;
        return false;
    }

    private void doSpecialMove(ref AIEntity entity)
    {
        doCommand(ref entity, entity.currentSpecialBehaviour.command);
    }

    private void updateBehaviourListPropValue(ref List<AISpecialBehaviour> behaviourList)
    {
        int length = behaviourList.Count;
        float tempProp = 0;
        for (int i = 0; i < length; i++)
        {
            tempProp += behaviourList[i].prop;
            behaviourList[i].prop = tempProp;
        }
    }

    private AISpecialBehaviour getBehaviour()
    {
        AISpecialBehaviour havestBehaviour = null;
        float distribute = UnityEngine.Random.value;
        for (int index = 0, alength = specialBehaviourList.Count; index < alength; index++)
        {
            AISpecialBehaviour currentBehaviour = specialBehaviourList[index];
            float righHandDistribute = currentBehaviour.prop;
            float leftHandDistribute = 0;
            if (index != 0)
            {
                leftHandDistribute = specialBehaviourList[index - 1].prop;
            }
            // Each entry owns the range from the previous threshold up to its own, so a draw of
            // 0.8 falls between 0.7 and 0.9 and picks back. A draw that is not below the last
            // threshold matches nothing, and null is returned.
            if (distribute < righHandDistribute && distribute >= leftHandDistribute)
            {
                havestBehaviour = currentBehaviour;
                break;
            }
        }
        return havestBehaviour;
    }

    private static AISpecialBehaviour getBehaviour(string commandStr)
    {
        AISpecialBehaviour havestBehaviour = null;
        float distribute = UnityEngine.Random.value;
        for (int index = 0, alength = specialBehaviourList.Count; index < alength; index++)
        {
            AISpecialBehaviour currentBehaviour = specialBehaviourList[index];
            if (currentBehaviour.command == commandStr) { havestBehaviour = currentBehaviour; break; }
        }
        return havestBehaviour;
    }

    private void doCommand(ref AIEntity entity, string commandStr)
    {
        if (commandStr == "left")
        {
            EnemyAIUtil.DoLeft(ref entity);
        }
        else if (commandStr == "right")
        {
            EnemyAIUtil.DoRight(ref entity);
        }
        else if (commandStr == "back")
        {
            EnemyAIUtil.DoBack(ref entity);
        }
        else if (commandStr == "rapidBack") {
            EnemyAIUtil.DoRapidBack(ref entity);
        }
        else
        {
            // Any command other than left, right, back and rapidBack ends here, including top.
            EnemyAIUtil.DoTop(ref entity);
        }
    }
}
