/*
 * Decides on each AI tick whether a robot fighter should start an evasive special move, and
 * carries the move out once it is running. AIExcute first runs an active move, aiming and firing
 * the cannon when in range. Otherwise it checks for a burst of cannon hits, which can start a
 * "back" move, and then for a missile lock, which after a short delay starts a "left" or "right"
 * dodge away from the missile's side. All per-fighter state lives on the AIEntity passed by ref.
 * The class itself is a lazily created singleton holding two squared-distance thresholds.
 */
using System;

using UnityEngine;
using P31RestKit;

/// <summary>
/// 机器人的特殊机动状态，用来判断
/// 
/// AIStateRunAwayRobot
/// AIStateRunAwayPlayerFollowRobot
/// AIStateRobotTopSpining
/// 
/// 三者之间的转换
/// </summary>
public class RobotSpecialMoveState : SpecialMoveState
{
    /// <summary>
    /// This is separate from the base class's static of the same name; Instance here always returns
    /// the robot object.
    /// </summary>
    private static RobotSpecialMoveState single = null;

    /// <summary>
    /// Both values are squared distances compared with entity.beFiringDistanceSqrm, so 1000 units
    /// becomes 1,000,000.
    /// </summary>
    public float beFiringDistance = Mathf.Pow(1000f,2f);//是否被发射中的距离
    public float judgeRotateTargetDistance = Mathf.Pow(1500f, 2f);//远离发射导弹的时候要不要直接对着他

    private RobotSpecialMoveState()
    {
    }

    //处理单一的单例
    public static RobotSpecialMoveState Instance()
    {
        if (single == null)
        {
            single = new RobotSpecialMoveState();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {

    }

    public override bool AIExcute(ref AIEntity entity)
    {
        if (entity.doSpecial)
        {
            EnemyAIUtil.debugInfo("execute RobotSpecialMoveState");
            if (EnemyAIUtil.isInCannonCondition(ref entity))
            {
                cannonFireRotate(ref entity);
                cannonFire(ref entity);
            }
            doSpecialMove(ref entity);
            // AIExcute returns true only while a special move is running; the threat checks below
            // make it return false even when they start a move or hold a lock.
            return true;
        }

        // 机炮波次
        if (judgeCannonFire(ref entity))
        {
            return false;
        }
        // 导弹波次
		if (judgeMissileFire2(ref entity))
		{
			return false;
		}

        return false;
    }

    public override void AIExit(AIEntity entity)
    {

    }

    private bool judgeCannonFire(ref AIEntity entity)
    {
        //判断他是否已经重置过了
        if (!entity.isCannonFireFirst)                                                                       
        {
            // Once a hit burst has begun, it is reset after 2 seconds of game time so that old
            // hits do not keep adding up.
            if (entity.cannonFireFirstTime + 2 < Time.time)
            {
                EnemyAIUtil.beCannonFireReset(ref entity);
            }

        }
        if (entity.fighterBase.isBeCannonFired)
        {
            if (entity.isCannonFireFirst)
            {
                entity.isCannonFireFirst = false;
                entity.cannonFireFirstTime = Time.time;
            }
            entity.cannonFireCount++;

            // Example: first hit at 10.0 and fifth at 10.6 passes; a fifth hit at 11.2 does not,
            // and the window resets on the first call after 12.0.
            if (entity.cannonFireCount >= 5 && (Time.time - entity.cannonFireFirstTime < 1))
            {
                Transform entityTransform = entity.AIObj.transform;
                Transform targetTransform = entity.targetTransform;
                if (targetTransform == null)
                {
                    return false;
                }

                float dotValue = Vector3.Dot(entityTransform.forward, targetTransform.forward);
                // A dot below -0.7 means the two forward vectors are more than about 134 degrees
                // apart, close to head-on; in that case the burst is cleared and no move starts.
                if (dotValue < -0.7f)
                {
                    EnemyAIUtil.beCannonFireReset(ref entity);
                    return false;
                }
                else
                {
                    startSpecial(ref entity, "back");
                    return true;
                }
            }
        }
        return false;
    }

    private bool judgeMissileFire(ref AIEntity entity)
    {
        // Follows the same lock-then-delay flow as judgeMissileFire2, but waits 0.2 s inside
        // beFiringDistance and 0.5 s beyond it.
        if (EnemyAIUtil.BeLocked(ref entity) && entity.beFiringDistanceSqrm != 0 && !entity.isBeLocked)
        {
            entity.isBeLocked = true;
            entity.specailAwareTime = Time.time;
            if (entity.beFiringDistanceSqrm < beFiringDistance)
            {
                entity.specailAwareIntervalTime = 0.2f;
            }
            else
            {
                entity.specailAwareIntervalTime = 0.5f;
            }
        }
        if (entity.isBeLocked)
        {
            cannonFireRotate(ref entity);
            if (entity.specailAwareTime + entity.specailAwareIntervalTime < Time.time)
            {
                if (entity.beFiringDistanceSqrm < entity.beFiringAwareDistance)
                {
                    startSpecialMove(ref entity);
                }
            }
            return true;
        }
        return false;
    }

    private bool judgeMissileFire2(ref AIEntity entity)
    {
		// Unity's bool conversion is false when there is no missile transform or it has been
		// destroyed.
		if (!entity.beFiringMissileTF) return false;

        // isBeLocked latches, so the lock time, the 0.1 s delay and the turn choice are set once
        // per lock rather than on every tick.
        if (EnemyAIUtil.BeLocked(ref entity) && entity.beFiringDistanceSqrm != 0 && !entity.isBeLocked)
        {
            entity.isBeLocked = true;
            entity.specailAwareTime = Time.time;
            entity.specailAwareIntervalTime = 0.1f;
            entity.isFiringRotateTarget = isRotateTarget(ref entity);
        }

        if (entity.isBeLocked)
        {
            Transform entityTransform = entity.AIObj.transform;

            if (entity.specailAwareTime + entity.specailAwareIntervalTime < Time.time)
            {
                if (entity.beFiringDistanceSqrm < entity.beFiringAwareDistance)
				{
					// 使用相对坐标判断
					Vector3 pos = entityTransform.InverseTransformPoint(entity.beFiringMissileTF.position);
					// A positive local z means the missile is ahead of the fighter; a missile
					// behind it does not trigger a dodge.
					if (pos.z > 0)
					{
						startSpecialMove(ref entity);
					}
                }
            }
            return true;
        }
        return false;
    }

    private bool isRotateTarget(ref AIEntity entity)
    {
        bool isRotateTarget = true;
        Transform entityTransform = entity.AIObj.transform;
        Transform beFiringMissileTF = entity.beFiringMissileTF;
        if (beFiringMissileTF == null)
        {
            return true;
        }
        // The result can be false only within 1500 units; when farther away, or when there is no
        // missile, it is true.
        if (entity.beFiringDistanceSqrm < judgeRotateTargetDistance)
        {
            Vector3 relativeVec =entityTransform.position - beFiringMissileTF.position;
            Vector3 forwardDir = entityTransform.forward;
            float dotValue = Vector3.Dot(relativeVec.normalized, forwardDir.normalized);
            // relativeVec points from the missile to the fighter; a dot strictly between 0 and 0.4
            // puts that vector about 66 to 90 degrees off the nose, which makes the result false.
            if (dotValue>0&&dotValue<0.4)
            {
               isRotateTarget = false;
            }
        }

        return isRotateTarget;
    }

    private void setBeFireRotation(ref AIEntity entity)
    {
        Transform entityTransform = entity.AIObj.transform;
        Transform beFiringMissileTF = entity.beFiringMissileTF;

        if (beFiringMissileTF == null)
        {
            return;
        }

        Quaternion beFiringRotate = Quaternion.identity;
        if (entity.isFiringRotateTarget)
        {
            // True turns toward the missile and false turns away from it, with 60 passed as the
            // last argument.
            beFiringRotate = Quaternion.LookRotation(beFiringMissileTF.position - entityTransform.position, Vector3.up);
        }
        else
        {
            beFiringRotate = Quaternion.LookRotation(entityTransform.position - beFiringMissileTF.position, Vector3.up);
        }
        EnemyAIUtil.setRotateDirection_new2(ref entity, beFiringRotate, 60.0f);
    }

    //开始特殊机动
    private void startSpecialMove(ref AIEntity entity)
    {
        Transform entityTransform = entity.AIObj.transform;
        Transform targetTransform = entity.targetTransform;
        Transform beFiringMissileTF = entity.beFiringMissileTF;
        //如果没有目标对象，返回。
        if (targetTransform == null || beFiringMissileTF == null)
        {
            return;
        }

        Vector3 tempVec = beFiringMissileTF.position - entityTransform.position;
        Vector3 rightDir = entityTransform.right;
        float dotValue = Vector3.Dot(tempVec, rightDir);
        // A positive dot means the missile lies to the right, so the move goes left; zero or
        // negative, including dead ahead, goes right.
        if (dotValue > 0)
        {
            SpecialMoveState.startSpecial(ref entity, "left");
        }
        else
        {
            SpecialMoveState.startSpecial(ref entity, "right");
        }

    }




    //判断是否开始特殊机动
    public bool judgeSpecialMove(float specialProp)
    {
        float value = UnityEngine.Random.value;
        // Random.value lies in [0,1], so this is true with a chance of about specialProp; with
        // 0.3, only values above 0.7 pass.
        if (value > (1 - specialProp))
        {
            return true;
        }
        return false;
    }

    private void doSpecialMove(ref AIEntity entity)
    {
        // The command is fixed when startSpecial runs, so the same move repeats each tick while
        // doSpecial stays set.
        doCommand(ref entity, entity.currentSpecialBehaviour.command);
    }


    //执行一个命令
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
        else if (commandStr == "rapidBack")
        {
            EnemyAIUtil.DoRapidBack(ref entity);
        }
        else
        {
            // Any string other than the four named commands runs DoTop.
            EnemyAIUtil.DoTop(ref entity);
        }
    }


    //开始射击炮弹
    public void cannonFire(ref AIEntity entity)
    {
        Transform targetTransform = entity.targetTransform;
        if (targetTransform == null)
        {
            return;
        }

        AIFighterBase fighterBase = entity.fighterBase;

        // Rate limit example: with cannonFireRateTime 0.1 and the last shot at 5.0, the next
        // broadcast comes on the first call after 5.1.
        if (entity.lastCannonFireTime + fighterBase.cannonFireRateTime < Time.time)
        {
            entity.lastCannonFireTime = Time.time;
            Messenger<AIEntity>.Broadcast("AICannonFire", entity);
        }
    }

    //调整角度对准目标
    public void cannonFireRotate(ref AIEntity entity)
    {
        // AIExcute calls this before cannonFire, so the aim is updated at searchRotateSpeed before
        // any shot is sent.
        EnemyAIUtil.setRotateDirection_predict(ref entity, entity.searchRotateSpeed);
    }
}
