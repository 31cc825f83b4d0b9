/*
 * A dispatcher that switches state on its first tick. It picks RunAwayPlayerFaceState when
 * EnemyAIUtil.InRunAwayFaceCondition holds, otherwise RunAwayPlayerFollowState if the player can
 * see the entity, and ToSafeDistanceState in every other case.
 */
using UnityEngine;

public class RunAwayState : State
{
	private static RunAwayState single;
	
	private RunAwayState(){
	}
	
	public static RunAwayState Instance()
	{
		if(single == null){
			single = new RunAwayState();
		}
		return single;
	}
	
	public void AIEnter(AIEntity entity){
		
		UnityEngine.Debug.Log("enter RunAwayState");


	}
	
	public bool AIExcute(ref AIEntity entity){

		UnityEngine.Debug.Log("excute RunAwayState");

		//切换为跑左右脸的角度状态
		if (EnemyAIUtil.InRunAwayFaceCondition (ref entity)) {
			entity.sm.ChangeState (RunAwayPlayerFaceState.Instance ());
			return false;
		}

		//检测有雷达
		if (EnemyAIUtil.CanBeSawByPlayer (ref entity)) {
			entity.sm.ChangeState (RunAwayPlayerFollowState.Instance ());
		} else {
			entity.sm.ChangeState (ToSafeDistanceState.Instance ());
		}
		return true;
		
	}
	
	public void AIExit(AIEntity entity){
		UnityEngine.Debug.Log("exit RunAwayState");
	}
	
}
