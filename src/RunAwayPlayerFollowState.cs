/*
 * Main escape-follow state: it routes by distance and otherwise flies timed steering commands.
 * Each tick checks, in this order, the search timeout, leaving the aware distance (to
 * RunAwayPlayerFollowFarState) and getting near the target (to RunAwayPlayerFollowNearState). For
 * startRunAwayFollowTimeInterval after entry, it only re-rolls whether the left or right behaviour
 * list is active. After that, whenever the current behaviour's time has run out, it draws a new
 * behaviour and gives it a random 6 to 14 second duration. It then turns the behaviour into a
 * target rotation, which setRotateDirection_new2 steers toward on every tick.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunAwayPlayerFollowState : State
{
	private static RunAwayPlayerFollowState single;

	public static List<float> behaviourTimeList = new List<float>();

	private RunAwayPlayerFollowState(){
		behaviourTimeList.Clear();
		behaviourTimeList.Add(6f);
		behaviourTimeList.Add(8f);
		behaviourTimeList.Add(10f);
		behaviourTimeList.Add(12f);
		behaviourTimeList.Add(14f);
	}

	public static RunAwayPlayerFollowState Instance()
	{
		if(single == null){
			single = new RunAwayPlayerFollowState();
		}
		return single;
	}

	public void AIEnter(AIEntity entity){
		
		entity.lastEnterStateTime = Time.time;
		// With lastRotateTime at zero, the timing check after the opening interval passes as soon
		// as Time.time exceeds the old behaviour's time.
		entity.lastRotateTime = 0f;

		EnemyAIUtil.debugInfo("enter RunAwayPlayerFollowState");
	}

	public bool AIExcute(ref AIEntity entity){

		EnemyAIUtil.debugInfo("execute RunAwayPlayerFollowState");

		//如果超出寻找时间就转为继续寻找
		if (EnemyAIUtil.canSearchTime (ref entity)) {
			entity.sm.ChangeState (SearchTargetState.Instance ());
			return false;
		}

		//如果超出最大范围进行切换状态
		if (!EnemyAIUtil.IsInAwareDistance (ref entity)) {
			entity.sm.ChangeState (RunAwayPlayerFollowFarState.Instance ());
			return false;
		}

		//如果小于最小范围，切换状态
		if (EnemyAIUtil.isNearTarget (ref entity)) {
			entity.sm.ChangeState (RunAwayPlayerFollowNearState.Instance ());
			return false;
		}
		
		//一开始有一个动作保持过度
		if (entity.lastEnterStateTime + entity.startRunAwayFollowTimeInterval > Time.time) {

			// lastChangeDirectionTime is moved forward on every tick, so the changeDirectionTime
			// window for switching sides starts when the opening interval ends.
			entity.lastChangeDirectionTime = Time.time;
			//根据左右边从切换直线的指令 序列
			changeBehaviourListRandom(ref entity);
			return true;
		}
		
		if (entity.lastRotateTime + entity.currentAIBehaviour.time < Time.time) {
			//如果时间到达就重算下一步的目的点

			entity.lastRotateTime = Time.time;
			entity.currentAIBehaviour = getCommandPara_new(ref entity);
			// The duration that came with the drawn behaviour is replaced by a random value from
			// behaviourTimeList.
			entity.currentAIBehaviour.time = getBehaviourTime();
			entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2(entity.currentAIBehaviour,ref entity);
		}
		
		float rotateSpeed = entity.otherRotateSpeed;
		
		EnemyAIUtil.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);

		return true;

	}
	
	public void AIExit(AIEntity entity){
	
		entity.lastRandomSignal = Vector3.zero;
	
	}

	public static float getBehaviourTime(){
		int maxRange = behaviourTimeList.Count;
		// The 0.01 margin keeps the truncated index below Count; with five entries that gives
		// indexes 0 to 4.
		int randomIndex = (int)Random.Range (0, maxRange - 0.01f);
		return behaviourTimeList [randomIndex];
	}

	private AIBehaviour getCommandPara(ref AIEntity entity){
		
		List<AIBehaviour> runAwayBehaviours = entity.behaviourList;
		AIBehaviour command = new AIBehaviour ();
		int count = runAwayBehaviours.Count;
		float behaviourTime = 0;
		for (int i=0; i<count; i++) {
			AIBehaviour behaviour = runAwayBehaviours [i];
			behaviourTime += behaviour.time;
			if (entity.lastRotateTime + behaviourTime > Time.time) {
				
				command = behaviour;
				break;
			}
			
			if (i == count - 1) {
				//如果时间到达就重算下一步的目的点
				
				entity.lastRotateTime = Time.time;
				entity.currentAIBehaviour.command = string.Empty;
			}
		}
		return command;
	}

	private AIBehaviour getCommandPara_new(ref AIEntity entity){

		AIBehaviour command = new AIBehaviour ();
		//随机按照左右变的序列获得下一次
		if (entity.lastChangeDirectionTime + entity.changeDirectionTime < Time.time) {
			float value = Random.value;
			if(value > 0.5f){
				changeBehaviourList (ref entity);
			}
			entity.lastChangeDirectionTime = Time.time;
				
		}

		// If behaviourList is null, a newly constructed AIBehaviour is returned.
		if (entity.behaviourList != null) {
			command = EnemyAIUtil.getBehaviour (entity.behaviourList);
		}

		return command;

	}

	//一开始随机切换直线和方向
	private void changeBehaviourListRandom(ref AIEntity entity){
		float value = Random.value;
		Transform destTF = entity.AIObj.transform;
		Transform playerTF = entity.targetTransform;

		if(value > 0.5f){
			//设置左右方向综合操控类型,true == left
			entity.currentLeft = false;
			entity.behaviourList = entity.rightBehaviourList;
		}else{
			entity.currentLeft = true;
			entity.behaviourList = entity.leftBehaviourList;
		}
	}

	//切换一次左右状态
	private void changeBehaviourList(ref AIEntity entity){

		Transform destTF = entity.AIObj.transform;
		Transform playerTF = entity.targetTransform;

		if(entity.currentLeft){
			entity.currentLeft = false;
			entity.behaviourList = entity.rightBehaviourList;
		}else{
			entity.currentLeft = true;
			entity.behaviourList = entity.leftBehaviourList;
		}
	}

	private Vector3 doCommand(AIBehaviour behaviour,ref AIEntity entity){
		
		
		Transform selfTF = entity.AIObj.transform;
		Transform destTF = entity.targetTransform;
		
		string command = behaviour.command;
		float changeTime = behaviour.time;
		
		if(destTF == null){
			return Vector3.zero;
		}

		Quaternion rotation = Quaternion.identity;
		Vector3 rotateRandom = Vector3.zero;
		
		if(command == "top"){
			rotation = Quaternion.Euler(-90,selfTF.eulerAngles.y,0);
		}else if(command == "keep"){
			rotation = selfTF.rotation;
		}else if(command == "horizon"){
			rotation = Quaternion.Euler(0,destTF.eulerAngles.y,0) * Quaternion.Euler(0,90,0);
		}else if(command == "down"){
			rotation = Quaternion.Euler(90,selfTF.eulerAngles.y,0);
		}else{
			rotation = Quaternion.identity;
		}

		return rotation.eulerAngles;
		
	}
	
	public Vector3 getBackDirection(Transform destTF){
		Vector3 direction = -destTF.forward;
		direction = direction.normalized;
		// Only y is clamped after normalising, so the result is a mostly level direction opposite
		// the target's facing and can end up slightly shorter than unit length.
		direction.y = Mathf.Clamp (direction.y, -0.1f, 0.1f);
		return direction;
	}
	
	public Vector3 getRightDirection(Transform destTF){
		Vector3 direction = destTF.right;
		direction = direction.normalized;
		direction.y = Mathf.Clamp (direction.y, -0.2f, 0.2f);
		return direction;
	}
	
	public Vector3 getTopDirection(Transform destTF){

		float r1 = Random.value;

		int symbol = 1;

		if (r1 > 0.5f) {
			symbol = -1;
		}

		// x and z get jitter of 0 to 0.1 before normalising, so the result points nearly straight
		// up or down, with even odds for each.
		Vector3 direction = new Vector3 (Random.Range (0.0f, 0.1f), 1f * symbol, Random.Range (0.0f, 0.1f));
		direction = direction.normalized;

		return direction;
	}
	
}
