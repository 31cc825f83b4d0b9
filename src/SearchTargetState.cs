/*
 * Search phase that waits, turns toward the target and hands off to a firing state. On an entity's
 * first search it idles for firstSearchWaitTime and then restarts its clock, and after searchTime
 * it gives up and moves to RunAwayPlayerFollowState. When EnemyAIUtil.CanSeeTarget holds, it picks
 * CannonFireState inside enterCannonStateDistance, RobotFireState for robot AIs, and AIFireState
 * otherwise. Otherwise it rotates toward the target on each tick.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchTargetState : State
{
	private static SearchTargetState single;
	public static int lastWaitTimeIndex;
	/// <summary>
	/// This is 1000 units squared, compared with sqrMagnitude in RotateTowardSearchTarget.
	/// </summary>
	public float closeDistanceSqrtm = Mathf.Pow(1000,2);

	public static List<float> firstSearchWaitTimeList;
	
	private SearchTargetState(){
	}

	/// <summary>
	/// The static constructor fills the static fields once before first use, whether or not
	/// Instance() has been called.
	/// </summary>
	static SearchTargetState(){
	
		lastWaitTimeIndex = 0;
		
		List<float> aList = new List<float>();
		aList.Add(0);
		aList.Add(2);
		aList.Add(4);
		aList.Add(6);
		SearchTargetState.firstSearchWaitTimeList = aList;
	}
	
	public static SearchTargetState Instance()
	{
		if(single == null){
			single = new SearchTargetState();
		}
		return single;
	}
	
	public void AIEnter(AIEntity entity){
		

		Transform selfTF = entity.AIObj.transform;
		Transform targetTF = entity.targetTransform;

		entity.lastEnterStateTime = Time.time;
		
		if(targetTF == null){
			return;
		}
		
	}

	public bool AIExcute(ref AIEntity entity){

		
		EnemyAIUtil.debugInfo("execute SearchTargetState");

		if(entity.isFirstEnterSearch){
			if(inWaitIntervalue(ref entity)){
				return false;
			}else{
				entity.isFirstEnterSearch = false;
				// Restarting the clock makes searchTime count from the end of the wait rather than
				// from entry.
				entity.lastEnterStateTime = Time.time;
			}
		}

		//如果超出寻找时间就转为逃跑跟随
		if(!inSeartTimeInterval(ref entity)){
			entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
			return false;
		}


		//如果看到目标，并且进入可射击距离
		if(EnemyAIUtil.CanSeeTarget(ref entity)){
			
			Transform selfTF = entity.AIObj.transform;
			Transform targetTF = entity.targetTransform;
			
			//计算距离
			float dis = (selfTF.position - targetTF.position).sqrMagnitude;

			// The distance here is squared, so enterCannonStateDistance has to be stored squared
			// for the comparison to be in the same units.
			if (dis < entity.enterCannonStateDistance) 
			{
				entity.sm.ChangeState(CannonFireState.Instance());
			}
			else if(entity.isRobotAI)
			{
				entity.sm.ChangeState(RobotFireState.Instance());
			}
			else
			{
				entity.sm.ChangeState(AIFireState.Instance());
			}
			return false;
				
		}
		
		//转向搜索目标
		RotateTowardSearchTarget(ref entity);
		return true;

	}
	
	public void AIExit(AIEntity entity){
		
		entity.lastEnterTime = Time.time;
		
	}

	public bool inWaitIntervalue(ref AIEntity entity){
		if(entity.lastEnterStateTime + entity.firstSearchWaitTime > Time.time){
			return true;
		}
		return false;
	}

	public bool inSeartTimeInterval(ref AIEntity entity){
		if(entity.lastEnterStateTime + entity.searchTime < Time.time){
			return false;
		}
		return true;
	}

	public void RotateTowardSearchTarget(ref AIEntity entity){
		
		Transform selfTF = entity.AIObj.transform;
		Transform targetTF = entity.targetTransform;
		
		if(targetTF == null){
			return;
		}

		if (entity.intelligent == 0) {
			EnemyAIUtil.setRotateDirection_predict (ref entity, entity.searchRotateSpeed);
		} else {
			float dis = (targetTF.position - selfTF.position).sqrMagnitude;
			if (dis < closeDistanceSqrtm) {
				if (EnemyAIUtil.isFrontOfTarget (ref entity)) {
					// A robot AI that is close, in front of the target and not already in a
					// special move starts "rapidBack". Every other case steers with
					// setRotateDirection_predict.
					if (!entity.doSpecial && entity.isRobotAI) {
						SpecialMoveState.startSpecial (ref entity, "rapidBack");
					} else {
						EnemyAIUtil.setRotateDirection_predict (ref entity, entity.searchRotateSpeed);
					}
				} else {
					EnemyAIUtil.setRotateDirection_predict (ref entity, entity.searchRotateSpeed);
				}
			} else {
				EnemyAIUtil.setRotateDirection_predict (ref entity, entity.searchRotateSpeed);
			}
		}
	}

	public static float getWaitTime(){
		int maxRange = SearchTargetState.firstSearchWaitTimeList.Count;
		int randomIndex = (int)Random.Range (0, maxRange - 0.01f);
		// If the roll repeats the previous index, it moves to the next one and wraps at the end.
		// For example, last index 3 and a roll of 3 gives 4, which wraps to 0, so two waits in a
		// row never use the same index.
		if(SearchTargetState.lastWaitTimeIndex == randomIndex){
			randomIndex ++;
			if (randomIndex == SearchTargetState.firstSearchWaitTimeList.Count) {
				randomIndex = 0;
			}
		}

		SearchTargetState.lastWaitTimeIndex = randomIndex;
		
		return SearchTargetState.firstSearchWaitTimeList[randomIndex];
	}
}
