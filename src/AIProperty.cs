/*
 * Holds the difficulty tables for AI and robot opponents as static arrays indexed by level 0 to 7,
 * and turns them into per-level property objects when initAIIntelligentProperty runs. That method
 * reads one row per level from the intelligence, robot grade and behaviour tables, copies the
 * numbers into new AIIntelligentProperty, RobotIntelligentProperty and RobotGradeProperty objects,
 * and builds six behaviour lists per level. Each list goes through updateBehaviourListPropValue,
 * which turns raw weights into running totals ending at 1. The object arrays hold null until that
 * method has run, so it must be called before anything reads them.
 */
using UnityEngine;
using System.Collections.Generic;
public class AIProperty {
	/// <summary>
	/// initAIIntelligentProperty loops up to IntelligentPropertyLength and uses that same index on
	/// the two robot arrays and on every table it reads. Those array lengths and table row counts
	/// must therefore be at least that value, or the loop throws IndexOutOfRangeException.
	/// </summary>
	private const int GradePropertyLength = 8;
	private const int IntelligentPropertyLength = 8;
	private const int RobotIntelligentPropertyLength = 8;
	private const int RobotGradePropertyLength = 8;
	/// <summary>
	/// Eight rows, one per level. Only the first column is nonzero, rising from -0.75 at row 0 to
	/// 0.4 at row 7, with row 5 at zero.
	/// </summary>
	public static float[][] AIgradeProperty = new float[][]{
		new float[]{-0.75f,0,0,0,0},
		new float[]{-0.6f,0,0,0,0},
		new float[]{-0.5f,0,0,0,0},
		new float[]{-0.4f,0,0,0,0},
		new float[]{-0.2f,0,0,0,0},
		new float[]{0,0,0,0,0},
		new float[]{0.2f,0,0,0,0},
		new float[]{0.4f,0,0,0,0}
	};//AI难度决定的属性步骤

	#region AI机体属性
	public static float[][] AIFighterClassProperty = new float[][]{
		new float[]{0,0.05f,0.10f,0,0},
		new float[]{0,0,0,0.02f,0.02f},
		new float[]{0.10f,0,0,0,0,0},
	};//AI3种类型机体的属性差异
	#endregion

	#region AI基础
	/// <summary>
	/// RobotBaseProperty keeps the same five-slot order and differs only in missile damage, 25
	/// instead of 15. initAIIntelligentProperty multiplies RobotBaseProperty slot by slot with
	/// robotGradeData.
	/// </summary>
	public static float[] AIBaseProperty = new float[]{100,15,2,200,40};//hp,missileDamage,cannonDamage,moveSpeed,searchRotateSpeed
	public static float[] RobotBaseProperty = new float[]{100,25,2,200,40};
	#endregion

	#region AI每一阶的属性增幅比
	/// <summary>
	/// Per-level multipliers for the five RobotBaseProperty slots, one row per level; each cell
	/// times the matching base value gives the absolute increase. Example, level 3: HP 0.3×100=30,
	/// missile 0.15×25=3.75, cannon 0.2×2=0.4, speed 0×200=0 (the speed column is zero on every
	/// row), search rotation 0.15×40=6.
	/// </summary>
	public static float[,] robotGradeData = new float[,]{{0.0f,0.0f,0.00f,0,0},
														 {0.1f,0.1f,0.10f,0,0.1f},
														 {0.2f,0.1f,0.15f,0,0.1f},
														 {0.3f,0.15f,0.2f,0,0.15f},
														 {0.4f,0.2f,0.25f,0,0.15f},
														 {0.5f,0.25f,0.3f,0,0.2f},
														 {0.6f,0.3f,0.35f,0,0.2f},
														 {0.7f,0.35f,0.4f,0,0.25f}}; //robot属性，血量，导弹，加农炮，速度，索敌
	#endregion
	
	#region AI每个等级的角色属性
	/// <summary>
	/// Filled by initAIIntelligentProperty with one object per level; every slot is null until
	/// then.
	/// </summary>
	public static AIIntelligentProperty[] intelligentProperty = new AIIntelligentProperty[IntelligentPropertyLength];
	public static RobotIntelligentProperty[] robotIntelligentProperty = new RobotIntelligentProperty[RobotIntelligentPropertyLength];
	
	/// <summary>
	/// One row per level, read by column index. Column 0 is searchTime, columns 1 to 3 become the
	/// three-entry canSearchTime array in that order, column 4 is fireProb, column 5
	/// startSpecialMoveTime and column 6 specialProp. Down the rows canSearchTime falls, from 20,
	/// 25, 30 at level 0 to 4, 5, 6 at level 7.
	/// </summary>
	public static float[,] intelligentData = new float[,]{//searchTime,(canSearchTime:laser-missile,missile-missile,cannon-cannon),fireProb,startSpecialMoveTime,specialProb
		{2.0f,20,25,30,0.5f,1,0},
		{4.0f,15,20,25,0.75f,1,0.1f},
		{5.0f,13,17,21,0.8f,1.5f,0.2f},
		{6.0f,11,14,17,0.8f,1.5f,0.2f},
		{8.0f,9,11,13,0.85f,1.5f,0.25f},
		{8.0f,7,8,9,0.85f,2f,0.25f},
		{8.0f,5,6,7,0.9f,2f,0.3f},
		{8.0f,4,5,6,0.9f,2f,0.3f}};
		
	/// <summary>
	/// Absolute per-level increases computed from robotGradeData and RobotBaseProperty; null until
	/// initAIIntelligentProperty runs.
	/// </summary>
	public static RobotGradeProperty[] robotGradeProperty = new RobotGradeProperty[RobotGradePropertyLength];
	/// <summary>
	/// Five columns per level. Column 1 is wrapped in a one-element canSearchTime array, and
	/// columns 2, 3 and 4 go to fireProb, startSpecialMoveTime and specialProp.
	/// </summary>
	public static float[,] robotIntelligentData = new float[,]{
		{3.0f,5,0.9f,1.0f,0.65f},
		{5.0f,4,0.9f,1.0f,0.7f},
		{7.0f,3,0.95f,1.5f,0.75f},
		{9.0f,3,1.0f,1.5f,0.8f},
		{12.0f,2,1.0f,1.5f,0.9f},
		{12.0f,2,1.0f,2.0f,0.95f},
		{15,1,1.0f,2.0f,1.0f},
		{15,1,1.0f,2.0f,1.0f}}; //搜索时间，最大仇恨值，集火概率（对a最大仇恨机神），额外速度和旋转系数的取得时间，额外速度和旋转系数
	#endregion
	#region AI行为模式表 距离XX左 [曲线移动，本体旋转，水平位移]*3
	/// <summary>
	/// Fifteen weights per level, taken in column order by the left list. Columns 0-2 are
	/// leftHorizon, leftHorizonIn and leftHorizonOut; 3-5 are the leftUp trio; 6-8 the leftDown
	/// trio; 9-11 top, topIn and topOut; 12-14 down, downIn and downOut. Row 0 splits as 0.30,
	/// 0.05, 0.05, 0.30, 0.30 across those trios.
	/// </summary>
	public static float[,] leftBehaviourData = new float[,]{//概率数组：左（goaway，leftRotate，left）*3（left，up，down）、上（goaway，aiRotate，up）*3（left，up，down）、下（goaway，aiRotate，down）*3（left，up，down）
		{0.24f,0.03f,0.03f,0.04f,0.005f,0.005f,0.04f,0.005f,0.005f,0.21f,0.045f,0.045f,0.21f,0.045f,0.045f},
		{0.14f,0.045f,0.045f,0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.15f,0.05f,0.05f,0.15f,0.05f,0.05f},
		{0.12f,0.04f,0.04f,0.12f,0.04f,0.04f,0.12f,0.04f,0.04f,0.1f,0.06f,0.04f,0.1f,0.06f,0.04f},
		{0.12f,0.05f,0.03f,0.12f,0.05f,0.03f,0.12f,0.05f,0.03f,0.08f,0.07f,0.05f,0.08f,0.07f,0.05f},
		{0.11f,0.06f,0.03f,0.11f,0.06f,0.03f,0.11f,0.06f,0.03f,0.07f,0.08f,0.05f,0.07f,0.08f,0.05f},
		{0.11f,0.07f,0.02f,0.11f,0.07f,0.02f,0.11f,0.07f,0.02f,0.07f,0.09f,0.04f,0.07f,0.09f,0.04f},
		{0.05f,0.04f,0.01f,0.15f,0.12f,0.03f,0.15f,0.12f,0.03f,0.0525f,0.07f,0.0225f,0.0525f,0.07f,0.0225f},
		{0.05f,0.045f,0.005f,0.15f,0.135f,0.015f,0.15f,0.135f,0.015f,0.0525f,0.07f,0.0225f,0.0525f,0.07f,0.0225f}};
	
	/// <summary>
	/// Same fifteen-column order as leftBehaviourData, used for the leftAway list. Row 0 puts all
	/// its weight on the Out entries (0.2, 0.05, 0.05, 0.35, 0.35). Rows 4 to 7 put the same
	/// amounts on the In entries.
	/// </summary>
	public static float[,] lefAwayBehaviourData = new float[,]{//概率数组：左（goaway,aiRotate,left）*3（left，up，down）、上（goaway，aiRotate，up）*3（left，up，down）、下（goaway，aiRotate，down）*3（left，up，down）
		{0f,0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f},
		{0.16f,0.02f,0.02f,0.04f,0.005f,0.005f,0.04f,0.005f,0.005f,0.28f,0.035f,0.035f,0.28f,0.035f,0.035f},
		{0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.245f,0.0525f,0.0525f,0.245f,0.0525f,0.0525f},
		{0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.245f,0.0525f,0.0525f,0.245f,0.0525f,0.0525f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f}};
		
	/// <summary>
	/// Same numbers as leftBehaviourData, but columns 0 to 8 map to the right-side names. Columns 9
	/// to 14 map to the same top and down names as the left list.
	/// </summary>
	public static float[,] rightBehaviourData = new float[,]{//概率数组：右（goaway，rightRotate，right）*3（left，up，down）、上（goaway，aiRotate，up）*3（left，up，down）、下（goaway，aiRotate，down）*3（left，up，down）
		{0.24f,0.03f,0.03f,0.04f,0.005f,0.005f,0.04f,0.005f,0.005f,0.21f,0.045f,0.045f,0.21f,0.045f,0.045f},
		{0.14f,0.045f,0.045f,0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.15f,0.05f,0.05f,0.15f,0.05f,0.05f},
		{0.12f,0.04f,0.04f,0.12f,0.04f,0.04f,0.12f,0.04f,0.04f,0.1f,0.06f,0.04f,0.1f,0.06f,0.04f},
		{0.12f,0.05f,0.03f,0.12f,0.05f,0.03f,0.12f,0.05f,0.03f,0.08f,0.07f,0.05f,0.08f,0.07f,0.05f},
		{0.11f,0.06f,0.03f,0.11f,0.06f,0.03f,0.11f,0.06f,0.03f,0.07f,0.08f,0.05f,0.07f,0.08f,0.05f},
		{0.11f,0.07f,0.02f,0.11f,0.07f,0.02f,0.11f,0.07f,0.02f,0.07f,0.09f,0.04f,0.07f,0.09f,0.04f},
		{0.05f,0.04f,0.01f,0.15f,0.12f,0.03f,0.15f,0.12f,0.03f,0.0525f,0.07f,0.0225f,0.0525f,0.07f,0.0225f},
		{0.05f,0.045f,0.005f,0.15f,0.135f,0.015f,0.15f,0.135f,0.015f,0.0525f,0.07f,0.0225f,0.0525f,0.07f,0.0225f}};
	
	/// <summary>
	/// Same numbers as lefAwayBehaviourData, read in the same column order for the rightAway list.
	/// </summary>
	public static float[,] rightAwayBehaviourData = new float[,]{//概率数组：右（goaway,aiRotate,right）*3（left，up，down）、上（goaway，aiRotate，up）*3（left，up，down）、下（goaway，aiRotate，down）*3（left，up，down）
		{0f,0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f},
		{0.16f,0.02f,0.02f,0.04f,0.005f,0.005f,0.04f,0.005f,0.005f,0.28f,0.035f,0.035f,0.28f,0.035f,0.035f},
		{0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.245f,0.0525f,0.0525f,0.245f,0.0525f,0.0525f},
		{0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.07f,0.015f,0.015f,0.245f,0.0525f,0.0525f,0.245f,0.0525f,0.0525f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f},
		{0f,0.2f,0f,0f,0.05f,0f,0f,0.05f,0f,0f,0.35f,0f,0f,0.35f,0f}};
	#endregion
	
	#region AI行为模式表 距离远处 left,right,top,down的比例
	/// <summary>
	/// Ten weights per level, mapped in column order to top, leftUpHorizon, rightUpHorizon, down,
	/// leftDownHorizon, rightDownHorizon, left, leftHorizonIn, right and rightHorizonIn. Higher
	/// levels move weight from top and down onto the two In columns: 0.25 each at level 0, 0.4 each
	/// at level 7.
	/// </summary>
	public static float[,] farBehaviourData = new float[,]{//top,leftUp,rightUp,down,leftDown,rightDown,left,leftIn,right,rightIn
		{0.1f,0.05f,0.05f,0.1f,0.05f,0.05f,0.05f,0.25f,0.05f,0.25f},
		{0.1f,0.05f,0.05f,0.1f,0.05f,0.05f,0.05f,0.25f,0.05f,0.25f},
		{0.05f,0.05f,0.05f,0.05f,0.05f,0.05f,0.05f,0.3f,0.05f,0.3f},
		{0.05f,0.05f,0.05f,0.05f,0.05f,0.05f,0.05f,0.3f,0.05f,0.3f},
		{0,0.05f,0.05f,0,0.05f,0.05f,0.05f,0.35f,0.05f,0.35f},
		{0,0.05f,0.05f,0,0.05f,0.05f,0.05f,0.35f,0.05f,0.35f},
		{0,0,0,0,0.1f,0.1f,0.05f,0.35f,0.05f,0.35f},
		{0,0,0,0,0.05f,0.05f,0.05f,0.4f,0.05f,0.4f}};
	#endregion
	
	#region AI行为模式表 距离近处 left,right,top,down的比例
	/// <summary>
	/// Six weights per level for leftCircle, rightCircle, leftHorizonOut, leftHorizonIn,
	/// rightHorizonOut and rightHorizonIn, in that order. Level 0 gives the circles no weight, so
	/// its running totals are 0, 0, 0.4, 0.8, 0.9, 1.
	/// </summary>
	public static float[,] nearBehaviourData = new float[,]{//左，右，左远，左近，右远，右近
		{0,0,0.4f,0.4f,0.1f,0.1f},
		{0.4f,0.4f,0.05f,0.05f,0.05f,0.05f},
		{0.4f,0.4f,0.05f,0.05f,0.05f,0.05f},
		{0.4f,0.4f,0.05f,0.05f,0.05f,0.05f},
		{0.3f,0.3f,0.1f,0.1f,0.1f,0.1f},
		{0.3f,0.3f,0.1f,0.1f,0.1f,0.1f},
		{0.3f,0.3f,0.1f,0.1f,0.1f,0.1f},
		{0.3f,0.3f,0.1f,0.1f,0.1f,0.1f}};
	#endregion
	
	
	/// <summary>
	/// Calling this again replaces every object and list with new ones, so references taken earlier
	/// keep the old data.
	/// </summary>
	public static void initAIIntelligentProperty () {
		for(int i=0 ; i < IntelligentPropertyLength; i++) {
			intelligentProperty[i] = new AIIntelligentProperty();
			intelligentProperty[i].searchTime = intelligentData[i,0];
			intelligentProperty[i].canSearchTime = new float[3]{intelligentData[i,1],intelligentData[i,2],intelligentData[i,3]};
			intelligentProperty[i].fireProb = intelligentData[i,4];
			intelligentProperty[i].startSpecialMoveTime = intelligentData[i,5];
			intelligentProperty[i].specialProp = intelligentData[i,6];
			
			robotIntelligentProperty[i] = new RobotIntelligentProperty();
			robotIntelligentProperty[i].searchTime = robotIntelligentData[i,0];
			robotIntelligentProperty[i].canSearchTime = new float[1]{robotIntelligentData[i,1]};
			robotIntelligentProperty[i].fireProb = robotIntelligentData[i,2];
			robotIntelligentProperty[i].startSpecialMoveTime = robotIntelligentData[i,3];
			robotIntelligentProperty[i].specialProp = robotIntelligentData[i,4];
			
			robotGradeProperty[i] = new RobotGradeProperty();
			robotGradeProperty[i].increaseOfHP = robotGradeData[i,0] * RobotBaseProperty[0];
			robotGradeProperty[i].increaseOfMissleDamage = robotGradeData[i,1] * RobotBaseProperty[1];
			robotGradeProperty[i].increaseOfCannonDamage = robotGradeData[i,2] * RobotBaseProperty[2];
			robotGradeProperty[i].increaseOfSpeed = robotGradeData[i,3] * RobotBaseProperty[3];
			robotGradeProperty[i].increaseOfSearchRotateSpeed = robotGradeData[i,4] * RobotBaseProperty[4];
			
			// Entries must be added in column order, because each entry takes the weight from the
			// column at its position and the running totals depend on list order. The third
			// constructor argument is 5 in every list except the two circle entries of the near
			// list, which pass 15.
			List<AIBehaviour> leftBehaviourList = new List<AIBehaviour>(15);
			leftBehaviourList.Add(new AIBehaviour("leftHorizon",leftBehaviourData[i,0],5));
			leftBehaviourList.Add(new AIBehaviour("leftHorizonIn",leftBehaviourData[i,1],5));
			leftBehaviourList.Add(new AIBehaviour("leftHorizonOut",leftBehaviourData[i,2],5));
			leftBehaviourList.Add(new AIBehaviour("leftUpHorizon",leftBehaviourData[i,3],5));
			leftBehaviourList.Add(new AIBehaviour("leftUpHorizonIn",leftBehaviourData[i,4],5));
			leftBehaviourList.Add(new AIBehaviour("leftUpHorizonOut",leftBehaviourData[i,5],5));
			leftBehaviourList.Add(new AIBehaviour("leftDownHorizon",leftBehaviourData[i,6],5));
			leftBehaviourList.Add(new AIBehaviour("leftDownHorizonIn",leftBehaviourData[i,7],5));
			leftBehaviourList.Add(new AIBehaviour("leftDownHorizonOut",leftBehaviourData[i,8],5));
			leftBehaviourList.Add(new AIBehaviour("top",leftBehaviourData[i,9],5));
			leftBehaviourList.Add(new AIBehaviour("topIn",leftBehaviourData[i,10],5));
			leftBehaviourList.Add(new AIBehaviour("topOut",leftBehaviourData[i,11],5));
			leftBehaviourList.Add(new AIBehaviour("down",leftBehaviourData[i,12],5));
			leftBehaviourList.Add(new AIBehaviour("downIn",leftBehaviourData[i,13],5));
			leftBehaviourList.Add(new AIBehaviour("downOut",leftBehaviourData[i,14],5));
			updateBehaviourListPropValue(ref leftBehaviourList);
			// The same list object goes to both the AI and the robot property of this level, so a
			// change made through one is seen through the other.
			intelligentProperty[i].leftBehaviourList = leftBehaviourList;
			robotIntelligentProperty[i].leftBehaviourList = leftBehaviourList;
			
			List<AIBehaviour> leftAwayBehaviourList = new List<AIBehaviour>(15);
			leftAwayBehaviourList.Add(new AIBehaviour("leftHorizon",lefAwayBehaviourData[i,0],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftHorizonIn",lefAwayBehaviourData[i,1],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftHorizonOut",lefAwayBehaviourData[i,2],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftUpHorizon",lefAwayBehaviourData[i,3],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftUpHorizonIn",lefAwayBehaviourData[i,4],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftUpHorizonOut",lefAwayBehaviourData[i,5],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftDownHorizon",lefAwayBehaviourData[i,6],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftDownHorizonIn",lefAwayBehaviourData[i,7],5));
			leftAwayBehaviourList.Add(new AIBehaviour("leftDownHorizonOut",lefAwayBehaviourData[i,8],5));
			leftAwayBehaviourList.Add(new AIBehaviour("top",lefAwayBehaviourData[i,9],5));
			leftAwayBehaviourList.Add(new AIBehaviour("topIn",lefAwayBehaviourData[i,10],5));
			leftAwayBehaviourList.Add(new AIBehaviour("topOut",lefAwayBehaviourData[i,11],5));
			leftAwayBehaviourList.Add(new AIBehaviour("down",lefAwayBehaviourData[i,12],5));
			leftAwayBehaviourList.Add(new AIBehaviour("downIn",lefAwayBehaviourData[i,13],5));
			leftAwayBehaviourList.Add(new AIBehaviour("downOut",lefAwayBehaviourData[i,14],5));
			updateBehaviourListPropValue(ref leftAwayBehaviourList);
			intelligentProperty[i].leftAwayBehaviourList = leftAwayBehaviourList;
			robotIntelligentProperty[i].leftAwayBehaviourList = leftAwayBehaviourList;
			
			List<AIBehaviour> rightBehaviourList = new List<AIBehaviour>(15);
			rightBehaviourList.Add(new AIBehaviour("rightHorizon",rightBehaviourData[i,0],5));
			rightBehaviourList.Add(new AIBehaviour("rightHorizonIn",rightBehaviourData[i,1],5));
			rightBehaviourList.Add(new AIBehaviour("rightHorizonOut",rightBehaviourData[i,2],5));
			rightBehaviourList.Add(new AIBehaviour("rightUpHorizon",rightBehaviourData[i,3],5));
			rightBehaviourList.Add(new AIBehaviour("rightUpHorizonIn",rightBehaviourData[i,4],5));
			rightBehaviourList.Add(new AIBehaviour("rightUpHorizonOut",rightBehaviourData[i,5],5));
			rightBehaviourList.Add(new AIBehaviour("rightDownHorizon",rightBehaviourData[i,6],5));
			rightBehaviourList.Add(new AIBehaviour("rightDownHorizonIn",rightBehaviourData[i,7],5));
			rightBehaviourList.Add(new AIBehaviour("rightDownHorizonOut",rightBehaviourData[i,8],5));
			rightBehaviourList.Add(new AIBehaviour("top",rightBehaviourData[i,9],5));
			rightBehaviourList.Add(new AIBehaviour("topIn",rightBehaviourData[i,10],5));
			rightBehaviourList.Add(new AIBehaviour("topOut",rightBehaviourData[i,11],5));
			rightBehaviourList.Add(new AIBehaviour("down",rightBehaviourData[i,12],5));
			rightBehaviourList.Add(new AIBehaviour("downIn",rightBehaviourData[i,13],5));
			rightBehaviourList.Add(new AIBehaviour("downOut",rightBehaviourData[i,14],5));
			updateBehaviourListPropValue(ref rightBehaviourList);
			intelligentProperty[i].rightBehaviourList = rightBehaviourList;
			robotIntelligentProperty[i].rightBehaviourList = rightBehaviourList;
			
			List<AIBehaviour> rightAwayBehaviourList = new List<AIBehaviour>(15);
			rightAwayBehaviourList.Add(new AIBehaviour("rightHorizon",rightAwayBehaviourData[i,0],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightHorizonIn",rightAwayBehaviourData[i,1],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightHorizonOut",rightAwayBehaviourData[i,2],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightUpHorizon",rightAwayBehaviourData[i,3],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightUpHorizonIn",rightAwayBehaviourData[i,4],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightUpHorizonOut",rightAwayBehaviourData[i,5],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightDownHorizon",rightAwayBehaviourData[i,6],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightDownHorizonIn",rightAwayBehaviourData[i,7],5));
			rightAwayBehaviourList.Add(new AIBehaviour("rightDownHorizonOut",rightAwayBehaviourData[i,8],5));
			rightAwayBehaviourList.Add(new AIBehaviour("top",rightAwayBehaviourData[i,9],5));
			rightAwayBehaviourList.Add(new AIBehaviour("topIn",rightAwayBehaviourData[i,10],5));
			rightAwayBehaviourList.Add(new AIBehaviour("topOut",rightAwayBehaviourData[i,11],5));
			rightAwayBehaviourList.Add(new AIBehaviour("down",rightAwayBehaviourData[i,12],5));
			rightAwayBehaviourList.Add(new AIBehaviour("downIn",rightAwayBehaviourData[i,13],5));
			rightAwayBehaviourList.Add(new AIBehaviour("downOut",rightAwayBehaviourData[i,14],5));
			updateBehaviourListPropValue(ref rightAwayBehaviourList);
			intelligentProperty[i].rightAwayBehaviourList = rightAwayBehaviourList;
			robotIntelligentProperty[i].rightAwayBehaviourList = rightAwayBehaviourList;
			
			List<AIBehaviour> farBehaviourList = new List<AIBehaviour>(10);
			farBehaviourList.Add(new AIBehaviour("top",farBehaviourData[i,0],5));
			farBehaviourList.Add(new AIBehaviour("leftUpHorizon",farBehaviourData[i,1],5));
			farBehaviourList.Add(new AIBehaviour("rightUpHorizon",farBehaviourData[i,2],5));
			farBehaviourList.Add(new AIBehaviour("down",farBehaviourData[i,3],5));
			farBehaviourList.Add(new AIBehaviour("leftDownHorizon",farBehaviourData[i,4],5));
			farBehaviourList.Add(new AIBehaviour("rightDownHorizon",farBehaviourData[i,5],5));
			farBehaviourList.Add(new AIBehaviour("left",farBehaviourData[i,6],5));
			farBehaviourList.Add(new AIBehaviour("leftHorizonIn",farBehaviourData[i,7],5));
			farBehaviourList.Add(new AIBehaviour("right",farBehaviourData[i,8],5));
			farBehaviourList.Add(new AIBehaviour("rightHorizonIn",farBehaviourData[i,9],5));
			updateBehaviourListPropValue(ref farBehaviourList);
			intelligentProperty[i].farBehaviourList = farBehaviourList;
			robotIntelligentProperty[i].farBehaviourList = farBehaviourList;
			
			List<AIBehaviour> nearBehaviourList = new List<AIBehaviour>(6);
			nearBehaviourList.Add(new AIBehaviour("leftCircle",nearBehaviourData[i,0],15));
			nearBehaviourList.Add(new AIBehaviour("rightCircle",nearBehaviourData[i,1],15));
			nearBehaviourList.Add(new AIBehaviour("leftHorizonOut",nearBehaviourData[i,2],5));
			nearBehaviourList.Add(new AIBehaviour("leftHorizonIn",nearBehaviourData[i,3],5));
			nearBehaviourList.Add(new AIBehaviour("rightHorizonOut",nearBehaviourData[i,4],5));
			nearBehaviourList.Add(new AIBehaviour("rightHorizonIn",nearBehaviourData[i,5],5));
			updateBehaviourListPropValue(ref nearBehaviourList);
			intelligentProperty[i].nearBehaviourList = nearBehaviourList;
			robotIntelligentProperty[i].nearBehaviourList = nearBehaviourList;
		}
	}
	
	/// <summary>
	/// Turns each entry's prop into a running total, so entry k holds the sum of weights 0 to k.
	/// Example, near level 1 weights 0.4, 0.4, 0.05, 0.05, 0.05, 0.05 become 0.4, 0.8, 0.85, 0.9,
	/// 0.95, 1. An empty list is left untouched, a one-entry list gets 1, and a zero-weight entry
	/// repeats the total before it.
	/// </summary>
	private static void updateBehaviourListPropValue(ref List<AIBehaviour> behaviourList) {
		int length = behaviourList.Count;
		float temp = 0;
		for(int i = 0 ; i < length; i++) {
			temp += behaviourList[i].prop;
			behaviourList[i].prop = temp;
			// The last entry is set to exactly 1 whatever the sum was. For leftBehaviourData row 1
			// the weights add to 0.93, so the last entry, downOut, spans 0.88 to 1 instead of its
			// own 0.05.
			if(i == length-1)
				behaviourList[i].prop = 1;
		}
	}
}
