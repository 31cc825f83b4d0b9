/*
 * Waits without steering until EnemyAIUtil.InSafeDistance holds, then returns to
 * RunAwayPlayerFollowState. The safe-distance check runs before the search timeout, so reaching
 * safety wins when both hold on the same tick.
 */
using UnityEngine;

public class ToSafeDistanceState : State
{
	private static ToSafeDistanceState single;
	
	private ToSafeDistanceState(){
	}
	
	public static ToSafeDistanceState Instance()
	{
		if(single == null){
			single = new ToSafeDistanceState();
		}
		return single;
	}

	public void AIEnter(AIEntity entity){
		EnemyAIUtil.debugInfo("enter ToSafeDistanceState");
	}

	public bool AIExcute(ref AIEntity entity){

		EnemyAIUtil.debugInfo("execute ToSafeDistanceState");

		//检测当前距离是否已经进入安全距离
		if (EnemyAIUtil.InSafeDistance (ref entity)) {
			entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
			return false;
		}

		//如果超出寻找时间就转为继续寻找
		if (EnemyAIUtil.canSearchTime (ref entity)) {
			entity.sm.ChangeState (SearchTargetState.Instance ());
			return false;
		}
		
		return true;
		
	}
	
	public void AIExit(AIEntity entity){

	}
}
