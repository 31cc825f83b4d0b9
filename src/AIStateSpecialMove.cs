/*
 * Chooses which special-move implementation an AI uses, based on the current game mode, and starts
 * a special move on an entity. Instance caches its choice in a static field until clearObj clears
 * it. startSpecial flags the entity, records the command and stores a reference orientation taken
 * at that moment.
 */
using System;

using UnityEngine;
using P31RestKit;

public class MissileInfo
{
    public float distanceSqrm;
    public Transform srcTF;
    public Transform destTF;
}

/// <summary>
/// 此状态用来判断是否进行特殊机动
/// 
/// AIStateRunAwayPlayer
/// AIStateRunAwayPlayerFollow
/// 
/// 两种状态下的转换的判断
/// </summary>
public abstract class SpecialMoveState : State
{
    /// <summary>
    /// Holds the mode-chosen implementation (not used in co-op), fixed on the first call until clearObj is called.
    /// </summary>
    private static SpecialMoveState single = null;

    public abstract void AIEnter(AIEntity aiObj);

    public abstract bool AIExcute(ref AIEntity aiObj);

    public abstract void AIExit(AIEntity aiObj);

    protected SpecialMoveState()
    {
    }

    //处理单一的单例
    public static SpecialMoveState Instance(PersonType personType)
    {
        if (single == null)
        {
            // In 1v1 and 2v2 the robot implementation is cached; any other non-co-op mode caches
            // the AI implementation.
            if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.VER_1v1 ||
                MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.VER_2v2)
            {
                single = RobotSpecialMoveState.Instance();
            }
            else if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.SUR_COOP)
            {
                // Co-op chooses on every call from personType and returns without caching, so
                // single stays null and each co-op call checks the mode again.
                if(personType == PersonType.virtualPerson)
                {
                    return RobotSpecialMoveState.Instance();
                }
                else
                {
                    return AISpecialMoveState.Instance();
                } 
            }
            else
            {
                single = AISpecialMoveState.Instance();
            }
        }
        return single;
    }

    public static void clearObj()
    {
        single = null;
    }

    //开始特殊机动
    public static void startSpecial(ref AIEntity entity, String commandStr)
    {
        // Setting doSpecial makes RobotSpecialMoveState.AIExcute run the stored command on each
        // call instead of judging new threats.
        entity.doSpecial = true;
        entity.currentSpecialBehaviour = new AISpecialBehaviour(commandStr);

        Transform entityTransform = entity.AIObj.transform;
        //存储当前的欧拉角，特殊机动会用
        entity.balanceRotate = (entityTransform.rotation* Quaternion.Euler(180f, 0, 0)).eulerAngles  + new Vector3(0,0,180f);
        entity.balanceRotateQua = Quaternion.Euler(entity.balanceRotate);
          
       
    }

   
}
