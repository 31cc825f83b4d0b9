/*
 * Singleton state whose AIExcute returns true on every tick without steering. AIEnter resets
 * lastRotateTime and stamps lastEnterTime, and AIExit clears lastRandomSignal. The helpers work on
 * their own: getCommandPara picks the behaviour active at the current time from the entity's list,
 * and doCommand maps a command name to Euler angles. getBackDirection, getRightDirection and
 * getTopDirection build direction vectors from a transform.
 */
using UnityEngine;
using System.Collections.Generic;


public class RunAwayPlayerFollowState_reback : State
{
	private static RunAwayPlayerFollowState_reback single;
	
	public float backDirectionTimeScale = 1.2f;
	public float leftRightDirectionTimeScale = 2f;
	public float topDirectionTimeScale = 1f;
	
	private RunAwayPlayerFollowState_reback(){
	}
	
	public static RunAwayPlayerFollowState_reback Instance()
	{
		if(single == null){
			single = new RunAwayPlayerFollowState_reback();
		}
		return single;
	}
	
	public void AIEnter(AIEntity entity){
		
		entity.lastRotateTime = 0f;
		entity.lastEnterTime = Time.time;

		EnemyAIUtil.debugInfo("enter RunAwayPlayerFollowState");
	}
	
	public bool AIExcute(ref AIEntity entity){
		return true;
		
	}
	
	public void AIExit(AIEntity entity){
		
		entity.lastRandomSignal = Vector3.zero;
		
	}
	
	private AIBehaviour getCommandPara(ref AIEntity entity){
		
		List<AIBehaviour> runAwayBehaviours = entity.behaviourList;
		AIBehaviour command = new AIBehaviour ();
		int count = runAwayBehaviours.Count;
		// Behaviour times add up from lastRotateTime. For example, with times 2 and 3 and 4
		// seconds elapsed, the sum 2 is already past but 5 is not, so the second behaviour is
		// returned.
		float behaviourTime = 0;
		for (int i=0; i<count; i++) {
			AIBehaviour behaviour = runAwayBehaviours [i];
			behaviourTime += behaviour.time;
			if (entity.lastRotateTime + behaviourTime > Time.time) {
				
				command = behaviour;
				break;
			}
			
			// When the whole list has run out, the clock restarts now and the current command is
			// set to an empty string, and this call returns a newly constructed AIBehaviour.
			if (i == count - 1) {
				//如果时间到达就重算下一步的目的点
				
				entity.lastRotateTime = Time.time;
				entity.currentAIBehaviour.command = string.Empty;
			}
		}
		return command;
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
		
		// Pitch -90 points straight up and 90 straight down, both keeping the entity's own yaw.
		// "horizon" faces 90 degrees right of the target's yaw, and any other command gives
		// identity.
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
		
		// eulerAngles returns values from 0 to 360, so "top" comes back with x equal to 270.
		return rotation.eulerAngles;
		
	}
	
	
	public void RotateTowardRunAwayFollow(ref AIEntity entity){
	}
	
	public bool InRunAwayFollowRotateInterval(ref AIEntity entity){
		return false;
	}
	
	public Vector3 getRandomDirection_bf(ref AIEntity entity){
		return Vector3.zero;
		
	}
	
	public Vector3 getRandomDirection(ref AIEntity entity){

		return Vector3.zero;
	}
	
	public Vector3 getBackDirection(Transform destTF){
		Vector3 direction = -destTF.forward;
		direction = direction.normalized;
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

		float roll = Random.value;

		int symbol = 1;

		if (roll > 0.5f) {
			symbol = -1;
		}

		Vector3 direction = new Vector3 (Random.Range (0.0f, 0.1f), 1f * symbol, Random.Range (0.0f, 0.1f));
		direction = direction.normalized;
		return direction;
	}
	
	public Vector3 getRandomDirection2(ref AIEntity entity){
		
		return Vector3.zero;
		
	}
	
	public void RotateTowardRunAwayAllureFollow(ref AIEntity entity){
	}
	
	public Vector3 getRandomAllureDirection(ref AIEntity entity){
		
		return Vector3.zero;
	}
	
}
