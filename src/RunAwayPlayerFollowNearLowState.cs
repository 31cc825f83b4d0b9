/*
 * Drives a two-phase sideways escape at close range, then hands control back to
 * RunAwayPlayerFollowState. AIEnter picks a random left or right horizon-out behaviour, stamps the
 * entry times and raises closeDistanceCoefficient to 3, which AIExit sets to 1.8. Each AIExcute
 * tick checks the search timeout first. While step one lasts, it steers toward a yawed point ahead
 * of the target. After that, it replays the chosen behaviour through EnemyAIUtil.doCommand_new2
 * until step two's window closes. The state object is a shared singleton, so all progress for an
 * entity is kept in AIEntity fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunAwayPlayerFollowNearLowState : State
{
	private static RunAwayPlayerFollowNearLowState single;
	
	public float stepOneTime = 5f;		//用于第一步保持时间
	public float stepTwoTime = 5f;   	//用于第二步保持时间
	public float stepTwoChangeTime = 1.5f;

	public static List<float> behaviourTimeList = new List<float>();

	private RunAwayPlayerFollowNearLowState(){
		// Clearing first means the static list holds exactly the five values 6, 8, 10, 12 and 14
		// after construction.
		behaviourTimeList.Clear();
		behaviourTimeList.Add(6f);
		behaviourTimeList.Add(8f);
		behaviourTimeList.Add(10f);
		behaviourTimeList.Add(12f);
		behaviourTimeList.Add(14f);
	}

	public static RunAwayPlayerFollowNearLowState Instance()
	{
		if(single == null){
			single = new RunAwayPlayerFollowNearLowState();
		}
		return single;
	}

	public void AIEnter(AIEntity entity){

		missileEnter(ref entity);

		startUpSpeed(ref entity);
		EnemyAIUtil.debugInfo("enter RunAwayPlayerFollowNearLowState");
	}

	public void missileEnter(ref AIEntity entity){

		entity.currentAIBehaviour = getCurrentAIBehaviour ();
		if(entity.currentAIBehaviour.command == "leftHorizonOut"){
			entity.nearDirectionLeft = true;
		}else{
			entity.nearDirectionLeft = false;
		}
		// Both timers start now, but doStepOne moves stepTwoStartTime forward on every step-one
		// tick, so step two's stepTwoTime window in effect starts when step one ends.
		entity.lastEnterStateTime = Time.time;
		entity.stepTwoStartTime = Time.time;
		entity.stepTwoStartChangeTime  = 0;
	}

	public bool AIExcute(ref AIEntity entity){

		EnemyAIUtil.debugInfo("execute RunAwayPlayerFollowNearLowState");

		return cannonExecute (ref entity);

	}

	public bool cannonExecute(ref AIEntity entity){
		//如果超出寻找时间就转为继续寻找
		if (EnemyAIUtil.canSearchTime (ref entity)) {
			entity.sm.ChangeState (SearchTargetState.Instance ());
			return false;
		}


		// With the defaults, entering at t=10 keeps step one running until just after t=15. The
		// last doStepOne call sets stepTwoStartTime to about 15, so step two runs until about
		// t=20, and then the state hands off.
		if (! IsStepOneOver (ref entity)) {
			doStepOne (ref entity);
			return true;
		}

		if (! IsStepTwoOver (ref entity)) {
			doStepTwo (ref entity);
			return true;
		}

		//回到跟随机动
		entity.sm.ChangeState (RunAwayPlayerFollowState.Instance ());
		return false;
		
	}
	
	public void AIExit(AIEntity entity){
	
		entity.lastRandomSignal = Vector3.zero;

		stopUpSpeed (ref entity);
	
	}

	public bool IsStepOneOver(ref AIEntity entity){

		if(entity.lastEnterStateTime + stepOneTime < Time.time){
			return true;
		}else{
			return false;
		}
	}

	public bool IsStepTwoOver(ref AIEntity entity){
		
		if(entity.stepTwoStartTime + stepTwoTime < Time.time){
			return true;
		}else{
			return false;
		}
	}

	public void doStepOne(ref AIEntity entity){
		
		Transform selfTF = entity.AIObj.transform;
		Transform playerTF = entity.targetTransform;
		if(playerTF == null){
			return;
		}

		Vector3 playerDirection = playerTF.forward.normalized;
		// The aim point is 1500 units ahead of the target along its level facing, with y dropped,
		// so the yaw offset below is measured from that line and not from the direction to the
		// target.
		Vector3 destPosition = playerTF.position + new Vector3(playerDirection.x,0,playerDirection.z) * 1500f;
		Quaternion rotation = Quaternion.LookRotation(destPosition - selfTF.position,Vector3.up);

		// With int arguments, Random.Range excludes its upper bound, so the offset is a whole
		// number from 30 to 69 degrees.
		float randRotate = Random.Range (30, 70);

		if(entity.nearDirectionLeft){
			// Positive yaw turns right in Unity's left-handed frame, so nearDirectionLeft adds
			// negative yaw here.
			rotation *= Quaternion.Euler(0,-randRotate,0);
		}else{
			rotation *= Quaternion.Euler(0,randRotate,0);
		}

		
		EnemyAIUtil.setRotateDirection_new2 (ref entity, rotation, entity.otherRotateSpeed);
		
		entity.stepTwoStartTime = Time.time;
	}

	/// <summary>
	/// The duration is always 5 seconds, and Random.value above 0.5 picks left, so the two sides
	/// come up about equally often.
	/// </summary>
	private AIBehaviour getCurrentAIBehaviour(){

		AIBehaviour behaviour = new AIBehaviour();

		behaviour.time = 5f;

		float r1 = Random.value;
		if (r1 > 0.5f) {
			behaviour.command = "leftHorizonOut";
		} else {
			behaviour.command = "rightHorizonOut";
		}

		return behaviour;
	}

	public void doStepTwo(ref AIEntity entity){

		entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2 (entity.currentAIBehaviour, ref entity);
		float rotateSpeed = entity.otherRotateSpeed;

		EnemyAIUtil.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
	}

	private void startUpSpeed(ref AIEntity entity){
		
		entity.startSpeedUpTime = Time.time;
		
		// The coefficient is 3 only while this state runs; stopUpSpeed, called from AIExit, puts
		// it back to 1.8, so the value drops back only if AIExit runs.
		entity.closeDistanceCoefficient = 3f;
	}

	private void stopUpSpeed(ref AIEntity entity){
		
		entity.startSpeedUpTime = 0f;
		
		entity.closeDistanceCoefficient = 1.8f;
	}
}
