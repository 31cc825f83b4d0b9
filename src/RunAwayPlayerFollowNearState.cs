/*
 * Handles the close-range escape and then returns to RunAwayPlayerFollowState. On entry, an entity
 * with intelligent == 0 always takes a timed breakaway using a random left or right horizon-out
 * command. Other entities draw from nearBehaviourList: a leftCircle or rightCircle draw builds six
 * waypoints on a level circle of radius 800, flies them for nearStepOneTime and then switches to a
 * horizon-out breakaway for nearStepTwoTime. Any other draw is used directly as the breakaway.
 * Waypoints, the current index and all timers are stored in AIEntity fields because one singleton
 * instance is shared.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunAwayPlayerFollowNearState : State
{
	private static RunAwayPlayerFollowNearState single;
	
	/// <summary>
	/// Stored squared so it can be compared with sqrMagnitude without a square root; a waypoint
	/// counts as reached within 150 units.
	/// </summary>
	public float pickNextWaypointDistance = Mathf.Pow(150,2);  //转换目标点的距离差的平方

	public float changeRotateTime = 0.3f;   	//用于修改绕圈飞行中的方向切换

	public static List<float> behaviourTimeList = new List<float>();

	private RunAwayPlayerFollowNearState(){
		behaviourTimeList.Clear();
		behaviourTimeList.Add(6f);
		behaviourTimeList.Add(8f);
		behaviourTimeList.Add(10f);
		behaviourTimeList.Add(12f);
		behaviourTimeList.Add(14f);
	}

	public static RunAwayPlayerFollowNearState Instance()
	{
		if(single == null){
			single = new RunAwayPlayerFollowNearState();
		}
		return single;
	}

	public void AIEnter(AIEntity entity){

		if (entity.intelligent == 0) {
			missileEnter(ref entity);
		} else {
			cannonEnter(ref entity);
		}



		EnemyAIUtil.debugInfo("enter RunAwayPlayerFollowNearState");
	}

	public void cannonEnter(ref AIEntity entity){

		entity.lastEnterStateTime = Time.time;
		// isStepTwoStart lets cannonExecute set up the breakaway exactly once, on the first tick
		// after circling ends.
		entity.isStepTwoStart = true;
		
		AIBehaviour current = EnemyAIUtil.getBehaviour (entity.nearBehaviourList);

		if (current.command == "leftCircle" ||
			current.command == "rightCircle") {
			entity.inNearCircle = true;
			// The direction has to be chosen before getCirclePoints, which reads nearDirectionLeft
			// to set the turn sign. Index 0 makes points[1] the first target.
			getDirection(ref entity);
			getCirclePoints(ref entity);
			entity.currentNearIndex = 0; 
			
		} else {
			entity.inNearCircle = false;
			entity.stepTwoStartTime = Time.time;
			entity.stepTwoStartChangeTime = Time.time;
			entity.currentAIBehaviour = current;
			entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2 (entity.currentAIBehaviour, ref entity);
		}
	}

	public void missileEnter(ref AIEntity entity){
		
		AIBehaviour current = EnemyAIUtil.getBehaviour (entity.nearBehaviourList);
		
		entity.lastEnterStateTime = Time.time;
		entity.isStepTwoStart = true;

		entity.inNearCircle = false;
		entity.stepTwoStartTime = Time.time;
		entity.stepTwoStartChangeTime = Time.time;
		entity.currentAIBehaviour = getCurrentAIBehaviour ();
		entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2 (entity.currentAIBehaviour, ref entity);
	}

	public bool AIExcute(ref AIEntity entity){

		EnemyAIUtil.debugInfo("execute RunAwayPlayerFollowNearState");

		bool isExcuteStateOver = true;
		// Both branches call cannonExecute, so the intelligent flag only changes what AIEnter sets
		// up.
		if (entity.intelligent == 0) {
			isExcuteStateOver = cannonExecute (ref entity);
		} else {
			isExcuteStateOver = cannonExecute (ref entity);
		}
		return isExcuteStateOver;

	}

	public bool cannonExecute(ref AIEntity entity){
		//如果超出寻找时间就转为继续寻找
		if (EnemyAIUtil.canSearchTime (ref entity)) {
			entity.sm.ChangeState (SearchTargetState.Instance ());
			return false;
		}

		
		// An entity that is not circling goes straight to step two, because its behaviour and
		// timers were already set on entry.
		if (!entity.inNearCircle) {
			if (! IsStepTwoOver (ref entity)) {
				doStepTwo (ref entity);
				return true;
			}
			entity.sm.ChangeState (RunAwayPlayerFollowState.Instance ());
			return false;
		} else {
			if (! IsStepOneOver (ref entity)) {
				doStepOne (ref entity);
				return true;
			}
			if (entity.isStepTwoStart) {
				entity.isStepTwoStart = false;
				entity.stepTwoStartTime = Time.time;
				entity.stepTwoStartChangeTime = Time.time;
				entity.currentAIBehaviour = getCurrentAIBehaviour ();
				entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2 (entity.currentAIBehaviour, ref entity);
			}

			if (! IsStepTwoOver (ref entity)) {
				doStepTwo (ref entity);
				return true;
			}
			
			entity.sm.ChangeState (RunAwayPlayerFollowState.Instance ());
			return true;
		}
		
	}
	
	public void AIExit(AIEntity entity){
	
		entity.lastRandomSignal = Vector3.zero;
	
	}
	
	public static float getBehaviourTime(){
		int maxRange = behaviourTimeList.Count;
		// The float overload of Random.Range includes its max, so the 0.01 margin keeps the
		// truncated index below Count. With five entries the range is 0 to 4.99, which gives
		// indexes 0 to 4.
		int randomIndex = (int)Random.Range (0, maxRange - 0.01f);
		return behaviourTimeList [randomIndex];
	}

	public bool IsStepOneOver(ref AIEntity entity){
		
		// The duration comes from the entity's nearStepOneTime rather than a field on this state,
		// so it is set per entity.
		if(entity.lastEnterStateTime + entity.nearStepOneTime < Time.time){
			return true;
		}else{
			return false;
		}
	}
	
	public bool IsStepTwoOver(ref AIEntity entity){
		
		if(entity.stepTwoStartTime + entity.nearStepTwoTime < Time.time){
			return true;
		}else{
			return false;
		}
	}
	
	public void doStepOne(ref AIEntity entity){
		
		Transform selfTF = entity.AIObj.transform;
		Transform playerTF = entity.targetTransform;

		Vector3 currentPosition = selfTF.position;
		Vector3 destPosition = getDestPosition (ref entity);

		// This is a squared distance. For example, 120 units gives 14400, which is below 22500, so
		// the next waypoint is chosen and the heading snaps toward it.
		float distance = (destPosition - currentPosition).sqrMagnitude;
		
		if (distance < pickNextWaypointDistance) {
			updateIndex(ref entity);
			destPosition = getDestPosition (ref entity);
			entity.lastRunAwayQuaternion = Quaternion.LookRotation (destPosition - currentPosition,Vector3.up);
			entity.lastRotateTime = Time.time;
		}

		float rotateSpeed = entity.otherRotateSpeed;
		EnemyAIUtil.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);

		//时间到直接计算
		if (entity.lastRotateTime + changeRotateTime < Time.time) {
			entity.lastRunAwayQuaternion = Quaternion.LookRotation (destPosition - currentPosition,Vector3.up);
			entity.lastRotateTime = Time.time;
		}
	}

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
		if (entity.stepTwoStartChangeTime + entity.nearStepTwoChangeTime < Time.time) {
			entity.stepTwoStartChangeTime = Time.time;
		}
		
		entity.lastRunAwayQuaternion = EnemyAIUtil.doCommand_new2 (entity.currentAIBehaviour, ref entity);
		float rotateSpeed = entity.otherRotateSpeed;
		
		EnemyAIUtil.setRotateDirection_new2 (ref entity, entity.lastRunAwayQuaternion, rotateSpeed);
	}

	//保存当前方向
	public void getDirection(ref AIEntity entity){
		float value = Random.value;
		if (value > 0.5f) {
			entity.nearDirectionLeft = true;
		} else {
			entity.nearDirectionLeft = false;
		}
	}

	//保存绕圆飞行的点
	private void getCirclePoints(ref AIEntity entity){
		//用于保存绕飞的点
		Transform myTF = entity.AIObj.transform;
		Transform targetTF = entity.targetTransform;

		List<Vector3> points = entity.nearCirclePoints;

		if(targetTF == null){
			return;
		}

		// This is the level vector from the target to the entity; with y set to zero the circle
		// stays flat.
		Vector3 positionFrom = myTF.position - targetTF.position;
		positionFrom.y = 0;

		float height = (myTF.position.y + targetTF.position.y)/2;

		Vector3 myPosition = new Vector3 (myTF.position.x, height, myTF.position.z);
		// Assigning by index requires nearCirclePoints to already hold at least six entries,
		// because List<T> throws ArgumentOutOfRangeException otherwise. With no target, the method
		// returns earlier and the old points stay in place.
		points [0] = myPosition;

		
		Quaternion rotation = Quaternion.LookRotation (positionFrom, Vector3.up);
		
		//计算圆的中心点
		Vector3 centorFront = myTF.position - positionFrom.normalized * 800f;
		centorFront.y = height;
		
		float rightLeft = 60;
		if (entity.nearDirectionLeft) {
			rightLeft = -60;
		}

		// Each pass turns 60 degrees further around the centre, with a negative angle for a left
		// turn. Together with points[0], this gives six points 60 degrees apart.
		for (int i=1; i<6; i++) {
			Quaternion newRotation = rotation * Quaternion.Euler (0, rightLeft, 0);
			Vector3 destPosition = (centorFront + (newRotation * Vector3.forward).normalized * 800);
			points [i] = destPosition;
			rotation = newRotation;
		}
	}

	//获得当前定位点
	private Vector3 getDestPosition(ref AIEntity entity){

		Vector3 destPosition = Vector3.zero;
		// Returns the waypoint after the current index and wraps from 5 to 0, so index 5 means
		// flying back to points[0].
		if (entity.currentNearIndex == 5) {
			destPosition = entity.nearCirclePoints [0];
		} else {
			destPosition = entity.nearCirclePoints [entity.currentNearIndex +1];
		}
		return destPosition;
	}

	//更新定位点下标
	private void updateIndex(ref AIEntity entity){
		if (entity.currentNearIndex == 5) {
			entity.currentNearIndex = 0;
		} else {
			entity.currentNearIndex ++;
		}
	}

	//调试连线
	private void drawCircleLine(ref AIEntity entity){

		List<Vector3> points = entity.nearCirclePoints;

		for (int i = 0; i < 6; i++) {
			if (i == 5) {
				Debug.DrawLine(points[i],points[0],Color.red);
				break;
			}
			Debug.DrawLine(points[i],points[i+1],Color.red);
		}
	}
	
}
