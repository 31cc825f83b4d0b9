/*
 * Tuning values for AI decisions: behaviour lists chosen by the player's side and distance, plus
 * search and firing timings. The behaviour lists have no initializer, so they stay null until
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIIntelligentProperty {
	// 左侧相遇的行为
	public List<AIBehaviour> leftBehaviourList;
	
	// 右侧相遇的行为
	public List<AIBehaviour> rightBehaviourList;
	
	// AI主动搜索的时间
	public float searchTime = 3.0f;
	
	// 被攻击3次，玩家离开AI的视线，AI会进入主动攻击模式的时间
	public float[] canSearchTime = new float[]{20f, 25f, 30f};
	
	// 听声辩位后开火的概率
	public float fireProb = 0.3f;
	
	// AI的特殊属性
	public float specialProp;
	
	// 距离远时的行为
	public List<AIBehaviour> farBehaviourList;
	
	// 距离近时的行为
	public List<AIBehaviour> nearBehaviourList;
	
	// 左侧远离玩家的行为
	public List<AIBehaviour> leftAwayBehaviourList;
	
	// 右侧远离玩家的行为
	public List<AIBehaviour> rightAwayBehaviourList;
	
	// 开始动态摆位的时间
	public float startSpecialMoveTime = 2.0f;
}
