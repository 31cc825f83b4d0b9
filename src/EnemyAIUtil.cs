/*
 * Static helpers that run an enemy fighter's AI frame by frame, all working on one AIEntity passed
 * by ref. That entity carries the target transform, the body transform (AIObj), a separately
 * banked transform (fighterTF), timers and SmoothDamp velocities. Predicates compare squared
 * distances with entity thresholds and angles with fixed limits to pick states. Steering methods
 * turn the body toward the target, a waypoint or a given rotation, then bank fighterTF using
 * getRotateZ_new. The Do* manoeuvres must be called every frame, keep their progress in
 * specialRotated, and on completion call setSpecialMoveReset and stamp lastSpecialOverTime; every
 * method that reads targetTransform first returns false, identity or nothing when it is null.
 */
using UnityEngine;
using System.Collections.Generic;

//AI行为的工具类
public class EnemyAIUtil {
	
	/// <summary>
	/// Gates debugInfo; output also needs Debug.isDebugBuild, so setting this to true prints
	/// nothing in a release player.
	/// </summary>
	public static bool showDebug = false;
	//pick next waypoint
	public static float pickNextWaypointDistance=200;
	/// <summary>
	/// Square of pickNextWaypointDistance (200 × 200 = 40000), so Patrol can compare against
	/// sqrMagnitude without a square root; the two values must be changed together.
	/// </summary>
	public static float pickNextWaypointDistancePow=40000;
	
	//run away face vector setting
	static public Vector3 runAwayFaceRelativePositionScale = new Vector3(1000,500,0);
	//调试信息
	public static void debugInfo(string info) {
        // Both flags must be true for the message to reach the console.
        if (Debug.isDebugBuild && showDebug) {
            Debug.Log(info);
        }
    }
	
	//移除空的Targets
	public static void removeNullTargets(ref AIEntity entity) {
        // Copies the non-null entries in their original order into a fresh list and swaps it in;
        // Unity's overloaded null test also drops transforms whose objects were destroyed, and any
        // code holding the old list still sees the nulls.
        List<Transform> targetList = new List<Transform>();
		int count = entity.targets.Count;
        for (int i = 0; i < count; i++) {
            Transform target = entity.targets[i];
            if (target != null) {
                targetList.Add(target);
            }
        }
		entity.targets = targetList;
    }
	
	//靠近目标（根据距离)
	public static bool isNearTarget(ref AIEntity entity) {
        Transform srcTF = entity.AIObj.transform;
        Transform destTF = entity.targetTransform;
		if(destTF==null ){
			return false;
		}	
		// nearDistance is compared with a squared distance, so it must hold the squared range (a
		// 100 unit radius needs 10000); exactly equal counts as not near.
		float distanceSqrm = (destTF.position - srcTF.position).sqrMagnitude;
        if(distanceSqrm < entity.nearDistance){
			return true;
		}
		return false;
    }
	
	//根据行为指令计算目标朝向
	public static Quaternion doCommand_new2(AIBehaviour behaviour, ref AIEntity entity) {
		Transform srcTF = entity.AIObj.transform;
        Transform destTF = entity.targetTransform;
		if(destTF==null ){
			return Quaternion.identity;
		}
		string command = behaviour.command;
		// Only the yaw of each transform is kept, so the resulting heading ignores the target's
		// pitch and roll; side commands offset the target's heading, while top/down commands pitch
		// from this AI's own heading.
		Quaternion targetYaw = Quaternion.Euler(0, destTF.eulerAngles.y, 0);
		Quaternion selfYaw = Quaternion.Euler(0, srcTF.eulerAngles.y, 0);
		// A negative X Euler angle pitches the nose up in Unity, positive pitches it down, so up
		// and down variants tilt 45 degrees away from level.
		Quaternion upPitch = Quaternion.Euler(-45, 0, 0);
		Quaternion downPitch = Quaternion.Euler(45, 0, 0);
		bool isBack = isBackOfTarget(ref entity);
		// Behind the target (see isBackOfTarget) "In" turns 45 degrees off the target's heading
		// and "Out" 150; in front the two swap, so each keyword yields the opposite offset
		// depending on position.
		float inAngle = isBack ? 45f : 150f;
		float outAngle = isBack ? 150f : 45f;
		Quaternion destQua;
		switch (command) {
			case "leftHorizon":
				// Example: target yaw 30 gives world yaw -60 for leftHorizon, and 120 for
				// rightHorizon.
				destQua = targetYaw * Quaternion.Euler(0, -90, 0);
				break;
			case "leftHorizonIn":
				destQua = targetYaw * Quaternion.Euler(0, -inAngle, 0);
				break;
			case "leftHorizonOut":
				destQua = targetYaw * Quaternion.Euler(0, -outAngle, 0);
				break;
			case "leftUpHorizon":
				destQua = targetYaw * Quaternion.Euler(0, -90, 0) * upPitch;
				break;
			case "leftUpHorizonIn":
				destQua = targetYaw * Quaternion.Euler(0, -inAngle, 0) * upPitch;
				break;
			case "leftUpHorizonOut":
				destQua = targetYaw * Quaternion.Euler(0, -outAngle, 0) * upPitch;
				break;
			case "leftDownHorizon":
				destQua = targetYaw * Quaternion.Euler(0, -90, 0) * downPitch;
				break;
			case "leftDownHorizonIn":
				destQua = targetYaw * Quaternion.Euler(0, -inAngle, 0) * downPitch;
				break;
			case "leftDownHorizonOut":
				destQua = targetYaw * Quaternion.Euler(0, -outAngle, 0) * downPitch;
				break;
			case "top":
				// ±89 stops just short of straight up or down while keeping the AI's current yaw.
				destQua = Quaternion.Euler(-89, srcTF.eulerAngles.y, 0);
				break;
			case "topIn":
				// topIn/topOut pitch past level by the in/out angle, so 150 turns the nose over
				// the top and points it partly backward.
				destQua = selfYaw * Quaternion.Euler(-inAngle, 0, 0);
				break;
			case "topOut":
				destQua = selfYaw * Quaternion.Euler(-outAngle, 0, 0);
				break;
			case "down":
				destQua = Quaternion.Euler(89, srcTF.eulerAngles.y, 0);
				break;
			case "downIn":
				destQua = selfYaw * Quaternion.Euler(inAngle, 0, 0);
				break;
			case "downOut":
				destQua = selfYaw * Quaternion.Euler(outAngle, 0, 0);
				break;
			case "rightHorizon":
				destQua = targetYaw * Quaternion.Euler(0, 90, 0);
				break;
			case "rightHorizonIn":
				destQua = targetYaw * Quaternion.Euler(0, inAngle, 0);
				break;
			case "rightHorizonOut":
				destQua = targetYaw * Quaternion.Euler(0, outAngle, 0);
				break;
			case "rightUpHorizon":
				destQua = targetYaw * Quaternion.Euler(0, 90, 0) * upPitch;
				break;
			case "rightUpHorizonIn":
				destQua = targetYaw * Quaternion.Euler(0, inAngle, 0) * upPitch;
				break;
			case "rightUpHorizonOut":
				destQua = targetYaw * Quaternion.Euler(0, outAngle, 0) * upPitch;
				break;
			case "rightDownHorizon":
				destQua = targetYaw * Quaternion.Euler(0, 90, 0) * downPitch;
				break;
			case "rightDownHorizonIn":
				destQua = targetYaw * Quaternion.Euler(0, inAngle, 0) * downPitch;
				break;
			case "rightDownHorizonOut":
				destQua = targetYaw * Quaternion.Euler(0, outAngle, 0) * downPitch;
				break;
			default:
				// Unknown commands, including a null command string, fall through to identity,
				// which points along world +Z.
				destQua = Quaternion.identity;
				break;
		}
		return destQua;
	}
	
	//按概率选取行为
	public static AIBehaviour getBehaviour(List<AIBehaviour> behaviourList) {
		// Each prop is a cumulative upper bound and the previous entry's prop is the lower bound,
		// so the list must be sorted ascending; e.g. props 0.3, 0.7, 1.0 with a roll of 0.5 pick
		// the second entry (chance 0.4).
		AIBehaviour behaviour = null;
		float randomDo = Random.value;
		int count = behaviourList.Count;
		for (int i = 0; i < count; i++) {
			AIBehaviour current = behaviourList[i];
			float upperProp = current.prop;
			float lowerProp = 0;
			if (i != 0) {
				lowerProp = behaviourList[i - 1].prop;
			}
			// Returns null for an empty list or when the roll is not below the last prop,
			// including a roll of exactly 1.0 because Random.value can return 1.
			if (randomDo < upperProp && randomDo >= lowerProp) {
				behaviour = current;
				break;
			}
		}
		return behaviour;
	}
	
	//是否在警戒距离内
	public static bool IsInAwareDistance(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}
		// awareDistance is squared like the other range fields; unlike isNearTarget the boundary
		// is inclusive.
		if ((srcTF.position - destTF.position).sqrMagnitude <= srcEntity.awareDistance) {
			return true;
		}
		return false;
	}
	
	//向左翻滚
	public static void DoLeft(ref AIEntity entity) {
		// A two-turn barrel roll to the left: total roll accumulates in specialRotated.z over
		// repeated calls until it passes 720, then one further call resets the entity.
		float rotateZ = 0;
		Transform srcTF = entity.AIObj.transform;
		if (entity.specialRotated.z <= 720) {
			// SmoothDamp only approaches its target asymptotically, so aiming at 810 makes the
			// value actually cross 720 in finite time.
			float rotated = Mathf.SmoothDamp(entity.specialRotated.z, 810, ref entity.specialRotateVelocity.z, 1f);
			// Clamping the last step means the roll applied to fighterTF sums to exactly 720
			// degrees even when the accumulator overshoots.
			if (rotated >= 720) {
				rotateZ = 720 - entity.specialRotated.z;
			} else {
				rotateZ = rotated - entity.specialRotated.z;
			}
			entity.specialRotated.z = rotated;
			entity.fighterTF.Rotate(0, 0, rotateZ);
			// During the first full turn sideways speed eases toward 400, then back to 0;
			// specialRotateVelocity.y is reused as the smoothing velocity for this speed.
			if (entity.specialRotated.z <= 360) {
				entity.leftSpeed = Mathf.SmoothDamp(entity.leftSpeed, 400, ref entity.specialRotateVelocity.y, 0.5f);
			} else {
				entity.leftSpeed = Mathf.SmoothDamp(entity.leftSpeed, 0, ref entity.specialRotateVelocity.y, 0.5f);
			}
			// Moves the body along its own local -X, while the roll is applied only to fighterTF.
			srcTF.Translate(-entity.leftSpeed * Time.deltaTime, 0, 0);
		} else {
			entity.leftSpeed = 0;
			// Clearing specialRotated here is what stops the roll; lastSpecialOverTime is
			// untouched by the reset, so the order of these two lines does not matter.
			setSpecialMoveReset(ref entity);
			entity.lastSpecialOverTime = Time.time;
		}
	}
	
	//向右翻滚
	public static void DoRight(ref AIEntity entity) {
		// Mirror of DoLeft: rolls the opposite way, eases speed toward 500 instead of 400, and
		// moves along local +X using the same leftSpeed field.
		float rotateZ = 0;
		Transform srcTF = entity.AIObj.transform;
		if (entity.specialRotated.z <= 720) {
			float rotated = Mathf.SmoothDamp(entity.specialRotated.z, 810, ref entity.specialRotateVelocity.z, 1f);
			if (rotated >= 720) {
				rotateZ = 720 - entity.specialRotated.z;
			} else {
				rotateZ = rotated - entity.specialRotated.z;
			}
			entity.specialRotated.z = rotated;
			entity.fighterTF.Rotate(0, 0, -rotateZ);
			if (entity.specialRotated.z <= 360) {
				entity.leftSpeed = Mathf.SmoothDamp(entity.leftSpeed, 500, ref entity.specialRotateVelocity.y, 0.5f);
			} else {
				entity.leftSpeed = Mathf.SmoothDamp(entity.leftSpeed, 0, ref entity.specialRotateVelocity.y, 0.5f);
			}
			srcTF.Translate(entity.leftSpeed * Time.deltaTime, 0, 0);
		} else {
			entity.leftSpeed = 0;
			entity.lastSpecialOverTime = Time.time;
			setSpecialMoveReset(ref entity);
		}
	}
	
	//向后翻转
	public static void DoBack(ref AIEntity entity) {
		// Pitches the body up through a 180 degree half loop, holds it for one second, then levels
		// the model and body before resetting.
		float rotateX = 0;
		Transform srcTF = entity.AIObj.transform;
		if (entity.specialRotated.x <= 180) {
			float rotated = Mathf.SmoothDamp(entity.specialRotated.x, 270, ref entity.specialRotateVelocity.x, 1f);
			if (rotated >= 180) {
				rotateX = 180 - entity.specialRotated.x;
			} else {
				rotateX = rotated - entity.specialRotated.x;
			}
			entity.specialRotated.x = rotated;
			srcTF.Rotate(-rotateX, 0, 0);
			// Crossing 180 starts the one-second hold measured by isVerticalRotateStaticTime and
			// arms the levelling phase.
			if (entity.specialRotated.x > 180) {
				entity.isAutoAdjustOver = false;
				entity.verticalRotateStartTime = Time.time;
			}
		} else if (!isVerticalRotateStaticTime(ref entity)) {
			if (!entity.isAutoAdjustOver) {
				autoAdjustModel(ref entity, 0.3f);
				// Rolls fighterTF back to zero over about 0.3 s and turns the body toward
				// balanceRotateQua at 120 degrees per second.
				autoAdjustPlayer2(ref entity, 120f);
				Transform fighterTF = entity.fighterTF;
				float angle = Quaternion.Angle(srcTF.rotation, entity.balanceRotateQua);
				// DeltaAngle handles wrap-around, so a local roll of 359.8 counts as 0.2 from
				// level; both checks must be under half a degree.
				if (Mathf.Abs(Mathf.DeltaAngle(fighterTF.localEulerAngles.z, 0)) < 0.5 && angle < 0.5) {
					entity.isAutoAdjustOver = true;
				}
			} else {
				// Reached on the call after levelling finishes; zeroing autoAdjustVelocity keeps
				// leftover smoothing speed from affecting the next levelling.
				setSpecialMoveReset(ref entity);
				entity.lastSpecialOverTime = Time.time;
				entity.autoAdjustVelocity = Vector3.zero;
			}
		}
	}
	
	//快速向后翻转
	public static void DoRapidBack(ref AIEntity entity) {
		// A slower, deeper loop of up to 235 degrees that can stop early once the nose points near
		// the target; it stalls while the target is null.
		float rotateX = 0;
		Transform srcTF = entity.AIObj.transform;
		Transform destTF = entity.targetTransform;
		if (destTF == null) {
			return;
		}
		float maxRotateX = 235f;
		if (entity.specialRotated.x <= maxRotateX) {
			// Aiming 90 past the limit with a 2.5 s smoothing time gives the same finite-time
			// crossing as in DoBack, but slower.
			float rotated = Mathf.SmoothDamp(entity.specialRotated.x, maxRotateX + 90, ref entity.specialRotateVelocity.x, 2.5f);
			if (rotated >= maxRotateX) {
				rotateX = maxRotateX - entity.specialRotated.x;
			} else {
				rotateX = rotated - entity.specialRotated.x;
			}
			entity.specialRotated.x = rotated;
			srcTF.Rotate(-rotateX, 0, 0);
			// Within 10 degrees of the target direction, the accumulator is forced just past the
			// limit so the next call goes straight to levelling.
			if (Vector3.Angle(srcTF.forward, destTF.position - srcTF.position) < 10f) {
				entity.isAutoAdjustOver = false;
				entity.verticalRotateStartTime = Time.time;
				entity.specialRotated.x = maxRotateX + 0.1f;
				return;
			}
			if (entity.specialRotated.x > maxRotateX) {
				entity.isAutoAdjustOver = false;
				entity.verticalRotateStartTime = Time.time;
			}
		} else if (!entity.isAutoAdjustOver) {
			autoAdjustModel(ref entity, 0.3f);
			autoAdjustPlayer2(ref entity, 120f);
			Transform fighterTF = entity.fighterTF;
			float angle = Quaternion.Angle(srcTF.rotation, entity.balanceRotateQua);
			if (Mathf.Abs(Mathf.DeltaAngle(fighterTF.localEulerAngles.z, 0)) < 0.5 && angle < 0.5) {
				entity.isAutoAdjustOver = true;
			}
		} else {
			setSpecialMoveReset(ref entity);
			entity.lastSpecialOverTime = Time.time;
			entity.autoAdjustVelocity = Vector3.zero;
		}
	}
	
	//模型自动回正
	public static void autoAdjustModel(ref AIEntity entity, float needTime) {
		Transform fighterTF = entity.fighterTF;
		Vector3 fighterEuler = fighterTF.localEulerAngles;
		// Only the local Z (roll) is smoothed toward 0; the model's local X and Y are written back
		// unchanged.
		fighterEuler.z = Mathf.SmoothDampAngle(fighterEuler.z, 0, ref entity.autoAdjustVelocity.z, needTime);
		fighterTF.localRotation = Quaternion.Euler(fighterEuler);
	}
	
	//机体转向平衡姿态
	public static void autoAdjustPlayer2(ref AIEntity entity, float needTime) {
		Transform srcTF = entity.AIObj.transform;
		Quaternion balanceQua = entity.balanceRotateQua;
		// needTime acts as a rate here: the maximum turn per call is deltaTime × needTime degrees,
		// e.g. 120 at 60 fps allows 2 degrees per frame.
		srcTF.rotation = Quaternion.RotateTowards(srcTF.rotation, balanceQua, Time.deltaTime * needTime);
	}
	
	//向上拉升
	public static void DoTop(ref AIEntity entity) {
		Transform srcTF = entity.AIObj.transform;
		// Pulls the nose up 70 degrees over repeated calls, holds for one second, then resets
		// without levelling the body.
		if (entity.specialRotated.x <= 70) {
			float rotated = Mathf.SmoothDamp(entity.specialRotated.x, 90, ref entity.specialRotateVelocity.x, 0.5f);
			float rotateX = 0;
			if (rotated >= 70) {
				rotateX = 70 - entity.specialRotated.x;
			} else {
				rotateX = rotated - entity.specialRotated.x;
			}
			entity.specialRotated.x = rotated;
			srcTF.Rotate(-rotateX, 0, 0);
			if (entity.specialRotated.x > 70) {
				entity.verticalSpeedStartTime = Time.time;
			}
		} else if (!isVerticalSpeedStaticTime(ref entity)) {
			setSpecialMoveReset(ref entity);
			entity.lastSpecialOverTime = Time.time;
		}
	}
	
	//重置特殊动作状态
	public static void setSpecialMoveReset(ref AIEntity entity) {
		// Zeroing the accumulator and velocities lets the next manoeuvre start from zero; it also
		// clears lock and firing flags and the cannon-fire state.
		entity.specialRotated = Vector3.zero;
		entity.specialRotateVelocity = Vector3.zero;
		entity.doSpecial = false;
		entity.isBeLocked = false;
		entity.isBeFiring = false;
		entity.beFiringDistanceSqrm = 0;
		beCannonFireReset(ref entity);
	}
	
	public static bool isVerticalRotateStaticTime(ref AIEntity entity) {
		// True during the first second after verticalRotateStartTime.
		if (entity.verticalRotateStartTime + 1f > Time.time) {
			return true;
		}
		return false;
	}
	
	public static bool isVerticalSpeedStaticTime(ref AIEntity entity) {
		if (entity.verticalSpeedStartTime + 1f > Time.time) {
			return true;
		}
		return false;
	}
	
	//自动回正
	public static void autoAdjust(ref AIEntity entity, float needTime) {
		Transform srcTF = entity.AIObj.transform;
		Transform fighterTF = entity.fighterTF;
		Vector3 fighterEuler = fighterTF.localEulerAngles;
		fighterEuler.z = Mathf.SmoothDampAngle(fighterEuler.z, 0, ref entity.autoAdjustVelocity.z, needTime);
		Vector3 srcEuler = srcTF.eulerAngles;
		// The fighter roll uses autoAdjustVelocity.z and the body roll uses autoAdjustVelocity.x,
		// so the two smoothings do not interfere.
		srcEuler.z = Mathf.SmoothDampAngle(srcEuler.z, entity.balanceRotate.z, ref entity.autoAdjustVelocity.x, needTime);
		// Completion is tested on the newly smoothed values before they are applied, so the
		// finishing call still writes them.
		if (Mathf.Abs(Mathf.DeltaAngle(fighterEuler.z, 0)) < 0.5 && Mathf.Abs(Mathf.DeltaAngle(srcEuler.z, entity.balanceRotate.z)) < 0.5) {
			entity.isAutoAdjustOver = true;
			entity.autoAdjustVelocity = Vector3.zero;
		}
		fighterTF.localRotation = Quaternion.Euler(fighterEuler);
		srcTF.rotation = Quaternion.Euler(srcEuler);
	}
	
	//判定目标是否在视野角度内且在视野范围内
	public static bool CanSeeTarget(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}	
		
		// The angle is measured to a point 100 units ahead of the target along its forward axis
		// (in its local units), not to the target itself; canSeeDistance is squared and both
		// bounds are inclusive.
		Vector3 destVector3= destTF.TransformPoint(0,0,100);
		if ((srcTF.position-destTF.position).sqrMagnitude<=srcEntity.canSeeDistance  && Vector3.Angle(srcTF.forward, destVector3 - srcTF.position)<=srcEntity.canSeeAngle) {
           return true;
        }
        return false;
    }
 	
	//敌机是否在目标的视野范围内
	public static bool CanBeSawByPlayer(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}
		// Mirror test from the target's side: the angle is between the target's forward and the
		// direction to this AI, using this AI's own canSeeDistance and canSeeAngle.
		Vector3 fromVector3 = srcTF.position-destTF.position;
        if ((srcTF.position-destTF.position).sqrMagnitude<=srcEntity.canSeeDistance  && Vector3.Angle(destTF.forward, fromVector3)<=srcEntity.canSeeAngle) {
            return true;
        }
        return false;
    }
	
	public static bool canSearchTime(ref AIEntity entity) {
        // True once canSearchTime seconds have passed since lastEnterTime.
        if (entity.lastEnterTime + entity.canSearchTime < Time.time) {
            return true;
        }
        return false;
    }
	
	//判断是否在安全距离
	public static bool InSafeDistance(ref AIEntity srcEntity) {
        Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}	
		float distanceSqrm = (srcTF.position - destTF.position).sqrMagnitude;
        // safeDistance is squared; null target or a distance below it returns false, while exactly
        // equal counts as safe.
        if (distanceSqrm <srcEntity.safeDistance) {//安全区判断
            return false;
        }
        return true;
    }
	
	 
	 //判断是否在目标的后方
	public static bool isBackOfTarget(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}
        Vector3 destVector3 = destTF.position - srcTF.position;
        // A positive dot means the target faces away from this AI; e.g. target at the origin
        // facing +Z and AI at z = -100 gives a vector (0,0,100) and a dot of 100, so the AI is
        // behind.
        if (Vector3.Dot(destTF.forward, destVector3) > 0) {
            return true;
        }
        return false;
    }
	//判断是否在目标的前方
	public static bool isFrontOfTarget(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}
		Vector3 desVector3 = destTF.position - srcTF.position;
		// dirAngle is a cosine, not an angle: below -0.5 means the target lies more than 120
		// degrees off this AI's nose; together with headings within 55 degrees, the AI is ahead of
		// the target, facing roughly the same way.
		float dirAngle =Vector3.Dot(srcTF.forward,desVector3.normalized);
		float dirAngle2 = Vector3.Angle(srcTF.forward,destTF.forward);
        if ( dirAngle <-0.5f && dirAngle2<55f) {
            return true;
        }
        return false;
    }
	
	//NPC相关
	public static void beCannonFireReset(ref AIEntity entity){
		entity.isCannonFireFirst=true;
		entity.cannonFireCount=0;
	}
	
	//判定目标是否处于被锁定状态
	public static bool BeLocked(ref AIEntity srcEntity) {
		// Reads only isBeFiring; isBeLocked is not consulted.
		if(srcEntity.isBeFiring ){
			return true;
		}
		return false;
    }
	
	//判定目标是否处于被锁定状态2
	public static bool BeLocked2(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}
		// The target must carry a FighterBaseClass component, otherwise reading playerObj.target
		// throws.
		FighterBaseClass playerObj= destTF.GetComponent<FighterBaseClass>();
		
		if(playerObj.target!=null && playerObj.target==srcTF){
			return true;	
		}
	
		return false;
    }
	
	//分子弹环是否满
	public static bool DFMRingFull(ref AIEntity srcEntity){
		return false;
	}
	
	//通知目标，被锁定
	public static void sendBelockedMessageToTarget(ref AIEntity srcEntity){
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;	
		// Receivers get this AI's transform and a flag of true; the unlock variant below sends the
		// same message with false.
		LockObject lockObj = new LockObject();
		lockObj.flag=true;
		lockObj.trans=srcTF;
		if(destTF!=null){
			destTF.SendMessage("SetBeLocked",lockObj);
		}
		
	}
	
	//通知目标，被解锁
	
	public static void sendNotBelockedMessageToTarget(ref AIEntity srcEntity){
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;	
		LockObject lockObj = new LockObject();
		lockObj.flag=false;
		lockObj.trans=srcTF;
		if(destTF!=null){
			// Unity's SendMessage reaches every component on the target's GameObject that has a
			// SetBeLocked method.
			destTF.SendMessage("SetBeLocked",lockObj);
		}
		
	}
	
	 
	   
	//是否可以出大招
	public static bool isInCannonCondition(ref AIEntity srcEntity){
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}
		
        Vector3 destVector3 = destTF.position - srcTF.position;
        float distanceSqrm = destVector3.sqrMagnitude;
        float srcAngle = Vector3.Angle(srcTF.forward, destVector3);
		// enterCannonDistance is squared; the nose must also be within 15 degrees of the target.
		if (distanceSqrm<srcEntity.enterCannonDistance && srcAngle<15f) {
            return true;
        }
		return false;
		
	}
	
	  
	//判断是否开火
	public static bool isFire(ref AIEntity srcEntity) {
		bool isFire=false;
		float randomDo = UnityEngine.Random.value;
        // The roll passes with probability about fireProb (0.2 needs a value above 0.8), and only
        // after fireRate seconds since lastFireTime; lastFireTime is not updated here.
        if (randomDo > (1 - srcEntity.fireProb) &&  srcEntity.lastFireTime + srcEntity.fireRate < Time.time) {
			isFire = true;
        }
		return isFire;
	}
    //逃跑相关
    //判断与目标距离是否满足开始生气走位的条件
	public static bool InRunAwayFaceCondition(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}		
		
        // enterRunAwayFaceDistance is squared, inclusive at the first check.
        float distanceSqrm = (srcTF.position - destTF.position).sqrMagnitude;
        if (distanceSqrm <= srcEntity.enterRunAwayFaceDistance) {
			// Over 165 degrees between the two forward vectors means the AI and target are heading
			// in nearly opposite directions.
			if (Vector3.Angle(srcTF.forward, destTF.forward) > 165) {//位于目标后半球或目标的后方
                return true;
            }
			// Also triggers when the target is within 15 degrees of the nose.
			if (Vector3.Angle(srcTF.forward, destTF.position - srcTF.position) < 15 && distanceSqrm <srcEntity.enterRunAwayFaceDistance) {
                return true;
            }
		} 
		return false;	
	}
	
    //判断
    public static bool OutRunAwayFaceCondition(ref AIEntity srcEntity) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return false;
		}	
		
        // Leaving the range always ends the mode; inside it, the mode ends only if headings differ
        // by under 120 degrees and the target is over 30 degrees off the nose.
        if ((srcTF.position - destTF.position).sqrMagnitude <= srcEntity.leaveRunAwayFaceDistance) {
            if ( Vector3.Angle(srcTF.forward, destTF.forward) <  120  &&  Vector3.Angle(srcTF.forward, destTF.position - srcTF.position) > 30) {
                return true;
            }
		}else{
			return true;	
		}
		return false;	
	}
	
	//用来随机产生一个正负号
	public static Vector3 getRandomVectorSignal() {
        return new Vector3(getRandomSignal(), getRandomSignal(), getRandomSignal());
    }
    //取得随机符号
    public static float getRandomSignal() {
        // Roughly even odds; a value of exactly 0.5 gives +1.
        if (Random.value > 0.5) {
            return -1;
        }
        return 1;
    }
	//靠近
	public static void setRotateDirection_new2(ref AIEntity srcEntity,float rotateSpeed) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return;
		}
			Transform fighterTF = srcEntity.fighterTF;
            
            
            Quaternion srcQua = srcTF.rotation;
            Vector3 destPosition = destTF.position;
            Vector3 srcPosition = srcTF.position;
            Quaternion destQua = Quaternion.LookRotation(destPosition - srcPosition, Vector3.up);
            // Turns the body toward the target by at most deltaTime × rotateSpeed degrees per
            // call, with world up as the up reference.
            Quaternion newQua = Quaternion.RotateTowards(srcQua, destQua, Time.deltaTime * rotateSpeed);
            srcTF.rotation = newQua;
	        
	        // The bank is computed from the rotation before this call's step to the full
	        // destination, so it reflects the remaining turn, not the step just taken.
	        float destLocalRotateZ = getRotateZ_new(srcTF, srcQua, destQua);
			float fighterRotateZ=fighterTF.localEulerAngles.z;
            fighterRotateZ = Mathf.SmoothDampAngle(fighterRotateZ, destLocalRotateZ, ref srcEntity.rotateZVelocity, 0.6f);
            	
			
			// Overwrites the model's local X and Y with zero, leaving only the smoothed bank.
			fighterTF.localEulerAngles = new Vector3(0,0,fighterRotateZ);
            
		
	}
    
    /// <summary>
    /// Same as the method above but turns toward a supplied rotation, so no target is needed.
    /// </summary>
    public static void setRotateDirection_new2(ref AIEntity srcEntity, Quaternion destQua, float rotateSpeed) {
        
        Transform srcTF = srcEntity.AIObj.transform;

        Transform fighterTF = srcEntity.fighterTF;


        Quaternion srcQua = srcTF.rotation;
        
        Quaternion newQua = Quaternion.RotateTowards(srcQua, destQua, Time.deltaTime * rotateSpeed);
        srcTF.rotation = newQua;

        float destLocalRotateZ = getRotateZ_new(srcTF, srcQua, destQua);
        float fighterRotateZ = fighterTF.localEulerAngles.z;
        fighterRotateZ = Mathf.SmoothDampAngle(fighterRotateZ, destLocalRotateZ, ref srcEntity.rotateZVelocity, 0.6f);


        fighterTF.localEulerAngles = new Vector3(0, 0, fighterRotateZ);

    }
	//可预判
	public static void setRotateDirection_predict(ref AIEntity srcEntity,float rotateSpeed) {
		Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return;
		}
			Transform fighterTF = srcEntity.fighterTF;
            
            
            Quaternion srcQua = srcTF.rotation;
            Vector3 destPosition = destTF.position;
            Vector3 srcPosition = srcTF.position;
            
			float distance = Vector3.Distance(destPosition, srcPosition);
			// Lead point: predictTime = distance / 2000 and the aim point moves 200 × predictTime
			// along the target's forward; at 1000 units that is 0.5 and 100 units ahead, i.e.
			// distance / 10.
			float predictTime =distance/2000;
			
			
			Vector3 predictPosition = destTF.position + destTF.forward*200*predictTime;
			Quaternion destQua = Quaternion.LookRotation(predictPosition - srcPosition, Vector3.up);
            Quaternion newQua = Quaternion.RotateTowards(srcQua, destQua, Time.deltaTime * rotateSpeed);
            srcTF.rotation = newQua;
	       
	        float destLocalRotateZ = getRotateZ_new(srcTF, srcQua, destQua);
			float fighterRotateZ=fighterTF.localEulerAngles.z;
            fighterRotateZ = Mathf.SmoothDampAngle(fighterRotateZ, destLocalRotateZ, ref srcEntity.rotateZVelocity, 0.6f);
            	
			
			fighterTF.localEulerAngles = new Vector3(0,0,fighterRotateZ);
            
		
	}

    public static float getRotateZ_new(Transform srcTF, Quaternion preQua, Quaternion destQua) {
        float destLocalRotateZ = 0;
        // Expresses the destination in the current rotation's frame; DeltaAngle(y, 0) returns the
        // negated yaw wrapped to -180..180.
        Quaternion diffQua = Quaternion.Inverse(preQua) * destQua;
        float yValue = Mathf.DeltaAngle(diffQua.eulerAngles.y, 0);
        // Under 10 degrees of yaw gives no bank; between 10 and 30 the bank follows ±(52 -
        // 210/|y|), e.g. yValue -20 → 10.5 - 52 = -41.5, -10 → -31, -30 → -45; beyond 30 it is
        // capped at ±45.
        if (Mathf.Abs(yValue) < 10) {
            destLocalRotateZ = 0;
        }
        else if (Mathf.Abs(yValue) < 30) {
            if (yValue < 0) {
                destLocalRotateZ = -210 / yValue - 52;
            }
            else {
                destLocalRotateZ = -210 / yValue + 52;
            }
        }
        else {
            if (yValue < 0) {
                destLocalRotateZ = -45;
            }
            else {
                destLocalRotateZ = 45;
            }
        }
        return destLocalRotateZ;
    }

	/// <summary>
	/// Must run before setRotateDirection_new, which interpolates from the time and angles stored
	/// here.
	/// </summary>
	public static  void startRotateDirection_new(ref AIEntity srcEntity) {
            Transform srcTF = srcEntity.AIObj.transform;
			srcEntity.startTime = Time.time;
	        srcEntity.srcEulerAngle = srcTF.eulerAngles;
			
	}
	
	
	
 	public static void RotateToward(ref AIEntity srcEntity,float rotatePersistTime,float rotateTowardSpeed) {
		
		
	}
	
	public static void setRotateDirection_new(ref AIEntity srcEntity, Vector3 destVector3 ,  float needTime  ) {
            Transform srcTF = srcEntity.AIObj.transform;
           	
	        Vector3 currentEulerAngle = Vector3.zero;
            // Fraction of needTime elapsed, clamped to 1; with needTime 2 and 1 s elapsed each
            // axis is halfway. needTime must be positive.
            float passTime = (Time.time - srcEntity.startTime) / needTime;
			if (passTime >= 1.0f) {
				currentEulerAngle = destVector3;
				passTime=1.0f;
			} else  {
				// LerpAngle takes the shortest way round on each axis independently.
				currentEulerAngle.x = Mathf.LerpAngle(srcEntity.srcEulerAngle.x, destVector3.x, passTime);
                currentEulerAngle.y = Mathf.LerpAngle(srcEntity.srcEulerAngle.y, destVector3.y, passTime);
                currentEulerAngle.z = Mathf.LerpAngle(srcEntity.srcEulerAngle.z, destVector3.z, passTime);
			}
			
			
			Quaternion srcQua = srcTF.rotation;
			
			Quaternion destQua = Quaternion.Euler(currentEulerAngle);
			// Here the destination is this frame's interpolated rotation, so the yaw difference is
			// only one step and the bank stays 0 unless a single step exceeds 10 degrees.
			float destLocalRotateZ = getRotateZ_new(srcTF, srcQua, destQua);

			Transform fighterTF = srcEntity.fighterTF;
			float fighterRotateZ=fighterTF.localEulerAngles.z;
			fighterRotateZ=Mathf.SmoothDampAngle(fighterRotateZ, destLocalRotateZ  , ref srcEntity.rotateZVelocity , 1f);
			srcTF.rotation = Quaternion.Euler(currentEulerAngle);
			fighterTF.localEulerAngles = new Vector3(0,0,fighterRotateZ);
            
		
	}
	//-----------
	//AI巡逻方式
	public static void Patrol(ref AIEntity srcEntity) {
        Transform srcTF = srcEntity.AIObj.transform;
        // Within 200 units of the current waypoint (squared 40000) the next one is picked before
        // steering.
        if ((srcEntity.curWayPoint.transform.position - srcTF.position).sqrMagnitude <pickNextWaypointDistancePow) {
			// These logs run on every switch regardless of showDebug.
			Debug.Log("srcEntity.curWayPoint1="+srcEntity.curWayPoint.transform.localPosition);
            srcEntity.curWayPoint = PickNextWayPoint(srcEntity.curWayPoint, srcTF);
			Debug.Log("srcEntity.curWayPoint2="+srcEntity.curWayPoint.transform.localPosition);
        }
        PatrolRotateToward(srcEntity.curWayPoint, srcTF);
    }
    //找到周围的轨迹点
    public static AutoWayPoint PickNextWayPoint(AutoWayPoint currentWaypoint, Transform srcTF) {
        AutoWayPoint NextWayPoint = currentWaypoint;
        // -10 is below any possible dot product (-1 minimum), so the first connected point other
        // than the current one always wins initially; with none, the current waypoint is kept.
        float pickScore = -10;
        foreach (AutoWayPoint point in currentWaypoint.connected) {
            Vector3 forwardVector = Vector3.Normalize(point.transform.position - srcTF.position);
            // Dot of the unit direction with forward prefers the point most nearly straight ahead;
            // ties keep the earlier point.
            float score = Vector3.Dot(forwardVector, srcTF.forward);
            if (score > pickScore && point != currentWaypoint) {
                pickScore = score;
                NextWayPoint = point;
            }
        }
        return NextWayPoint;
    }
    //朝向轨迹点
    public static void PatrolRotateToward(AutoWayPoint currentWaypoint, Transform srcTF) {
        Vector3 forwardVector = currentWaypoint.transform.position - srcTF.position;
        // Slerp with t = deltaTime closes a fixed fraction of the remaining angle each frame, so
        // turning slows as alignment improves.
        srcTF.rotation = Quaternion.Slerp(srcTF.rotation, Quaternion.LookRotation(forwardVector, srcTF.up), Time.deltaTime);
    }
	
	//--------
	//远离
	public static Quaternion getRunAwayFaceQuaternion(ref AIEntity srcEntity) {
        Transform srcTF = srcEntity.AIObj.transform;
        Transform destTF = srcEntity.targetTransform;
		if(destTF==null ){
			return Quaternion.identity;
		}
        // Picks a point in the target's local frame, offset by lastRandomSignal times the scale,
        // in the target's own plane (z = 0); with signs (-1, 1) that is 1000 units to its left and
        // 500 above.
        Vector3 destVector3 = destTF.TransformPoint(srcEntity.lastRandomSignal.x * runAwayFaceRelativePositionScale.x,
                                                      srcEntity.lastRandomSignal.y * runAwayFaceRelativePositionScale.y,
                                                      0);

        Vector3 runAwayFaceVector = destVector3 - srcTF.position;
        Quaternion runAwayFaceQua = Quaternion.LookRotation(runAwayFaceVector, srcTF.up);
        return runAwayFaceQua;
    }
}
