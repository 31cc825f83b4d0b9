/*
 * Holds the per-fighter AI data that the StateMachine reads and writes: tags, targets, timers,
 * distance thresholds and weighted behaviour lists. The constructor builds the StateMachine with
 * this entity, so every state works on the same shared fields. setIntelligent or
 * setRobotIntelligent copies tuning from the AIProperty tables indexed by grade. setAgility and
 * setAttack then override speed, turn rates and lock range. Many distance fields hold the square
 * of a distance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ai entity.
/// </summary>
public class AIEntity {
	public GameObject AIObj;
	
	public string enemyTag;
	
	public string friendTag;
	
	public bool isRobotAI = false;
	
	// 目标对象
	public List<Transform> targets = new List<Transform>();
	
	// 目标的transform
	public Transform targetTransform;
	
	// AI机体state机
	public StateMachine sm;
	
	public Transform fighterTF;
	
	public AIFighterBase fighterBase;
	
	public FixedAutoWayPointManager fixedAutoWayPointManager;
	
	public string targetName;
	
	// 智能等级
	public int intelligent;
	
	public float leftSpeed = 200f;
	
	public float searchTime = 3f;
	
	public float searchRotateSpeed = 40f;
	
	public float otherRotateSpeed = 30f;
	
	public float canSearchTime = 30f;
	
	// AI自动开炮几率
	public float fireProb = 0.7f;
	
	// 是否进了近身流程
	public bool inNearCircle = false;
	public float enterNearStateProp = 0.5f;
	public float judgeEnterNearStateTime = 2f;
	public float lastEnterNearStateTime = 0;
	
	public bool isDoubleFire;
	public float doubleFireIntervalTime = 1f;
	
	public bool isFirstEnterSearch = true;
	public float firstSearchWaitTime;
	public float lastFindTargetTime = 1f;
	
	public bool doSpecial;
	public float startSpecialTime = 1f;
	public float specialProp = 0.2f;
	public float specialIntervalTime = 20f;
	public float lastSpecialOverTime;
	public float specailAwareTime = 0;
	public float specailAwareIntervalTime = 0.5f;
	
	public bool isBeLocked = false;
	public bool isBeFiring = false;
	public float beFiringDistanceSqrm = 0;
	/// <summary>
	/// 900 squared is 810000. Like the other Mathf.Pow fields, it is a squared distance.
	/// </summary>
	public float beFiringAwareDistance = Mathf.Pow(900, 2);
	public Transform beFiringMissileTF;
	
	public bool isFiringRotateTarget = true;
	
	public AISpecialBehaviour currentSpecialBehaviour;
	
	public Vector3 specialRotated = Vector3.zero;
	public Vector3 specialRotateVelocity = Vector3.zero;
	
	public bool isAutoAdjustOver = true;
	public Vector3 autoAdjustVelocity = Vector3.zero;
	
	public Vector3 balanceRotate = Vector3.zero;
	public Quaternion balanceRotateQua = Quaternion.identity;
	
	public float verticalRotateStartTime;
	public float verticalSpeedStartTime;
	
	// 行为列表
	public List<AIBehaviour> behaviourList;
	
	public List<AIBehaviour> leftBehaviourList;
	
	public List<AIBehaviour> leftAwayBehaviourList;
	
	public List<AIBehaviour> rightBehaviourList;
	
	public List<AIBehaviour> rightAwayBehaviourList;
	
	public List<AIBehaviour> farBehaviourList;
	
	public List<AIBehaviour> nearBehaviourList;
	
	public float changeDirectionTime = 30f;
	public float lastChangeDirectionTime;
	
	public AIBehaviour currentAIBehaviour;
	public bool currentLeft = true;
	
	#region nearstate
	
	/// <summary>
	/// Starts empty. EnemyAI2.Start adds six zero vectors, so the list has six slots before states
	/// run.
	/// </summary>
	public List<Vector3> nearCirclePoints = new List<Vector3>();
	
	public float nearStepOneTime = 15f;
	public float nearStepTwoTime = 5f;
	public float nearStepTwoChangeTime = 2.5f;
	
	public bool nearDirectionLeft = false;
	
	public bool isStepTwoStart = false;
	
	public float stepTwoStartTime = 0f;
	
	public float stepTwoStartChangeTime = 0f;
	
	public int currentNearIndex = 0;
	
	public float chargeTargetTime = 0f;
	
	#endregion
	
	public Vector3 currentDir = Vector3.zero;
	public Quaternion currentGlobalQuaternion;
	public float currentGlobalLastRotateTime;
	
	public float hitActorDistance = 600;
	
	public float avoidTerrianStartTime;
	public float detectTerrianIntervalTime = 1f;
	
	public bool isTouchTerrian;
	
	public float avoidTerrianByHeightStartTime;
	
	public float avoidOutRangeStartTime;
	public float avoidOutRangeNeedTime = 2f;
	
	public float startSpeedUpTime;
	
	public float speedUpVelocity;
	
	/// <summary>
	/// Squared: 800 squared gives 640000.
	/// </summary>
	public float closeDistance = Mathf.Pow(800f, 2);
	public float closeDistanceCoefficient = 1.8f;
	
	// 射击间隔
	public float fireRate = 10f;
	
	public float lastFireTime;
	
	public float lastCannonFireTime;
	
	public float enterCoolingTime;
	
	public float startRunAwayFollowTimeInterval = 0;
	
	public float lastEnterTime;
	
	public float cannonRotateTime = 1;
	
	public float lastEnterStateTime;
	
	/// <summary>
	/// Defaults to 2850 squared, which is 8122500. setAttack replaces it with the square of the
	/// given lock distance.
	/// </summary>
	public float canSeeDistance = Mathf.Pow(2850f, 2);
	public float canSeeAngle = 15f;
	public float BackAngle = 60f;
	
	public float enterRunAwayFaceDistance = Mathf.Pow(400f, 2);
	public Vector3 runAwayFaceRelativePositionScale = new Vector3(1000, 500, 0);
	
	public float AIToSafeDistanceTimeOut = 3;
	public float safeDistance = Mathf.Pow(1500f, 2);
	
	public Quaternion lastRunAwayQuaternion;
	
	public float lastRotateTime;
	
	public float rotateZVelocity;
	
	public float cannonFireFirstTime;
	
	public int cannonFireCount = 0;
	
	public Vector3 lastRandomSignal = Vector3.zero;
	
	/// <summary>
	/// 700 squared, which is 490000.
	/// </summary>
	public float nearDistance = Mathf.Pow(700f, 2);
	
	public float enterCannonDistance = Mathf.Pow(1600, 2);
	
	public float enterCannonStateDistance = Mathf.Pow(1700, 2);
	
	/// <summary>
	/// 600 squared, which is 360000.
	/// </summary>
	public float leaveRunAwayFaceDistance = Mathf.Pow(600, 2f);
	
	public bool isCannonFireFirst = true;
	
	// 当前路径点
	public AutoWayPoint curWayPoint;
	public Transform curPointTF;
	/// <summary>
	/// -1 means no fixed patrol point has been chosen yet.
	/// </summary>
	public int currentFixedPointIndex = -1;
	public float fixedPatrolPersistTime = 3f;
	
	public float preRebuildTime;
	public float rebuildPatrolTimeInterval = 45f;
	
	public float awareDistance = Mathf.Pow(2800, 2);
	
	public float eulerZ;
	
	public Vector3 rotateTowardDirection = Vector3.zero;
	
	public float startTime;
	
	public float AILockTime = 2f;
	
	public Vector3 srcEulerAngle = Vector3.zero;
	
	/// <summary>
	/// Creating the state machine here means sm exists from construction. EnemyAI2.Update still
	/// checks it for null before running it.
	/// </summary>
	public AIEntity(GameObject aiObj) {
		AIObj = aiObj;
		sm = new StateMachine(this);
	}
	
	/// <summary>
	/// Flips currentLeft on the entity passed by reference, which need not be this instance.
	/// </summary>
	private void changeBehaviourDirection(ref AIEntity entity) {
		if(entity.currentLeft) {
			entity.currentLeft = false;
		} else {
			entity.currentLeft = true;
		}
	}
	
	/// <summary>
	/// Splits a list by direction and appends clones to the two target lists without clearing them.
	/// Entries marked "left" go only to leftList, and "right" only to rightList. Any other
	/// direction, including null, is cloned into both. For example, {left, 0.2} adds 0.4 to
	/// leftList, while {null, 0.3} adds 0.3 to each list.
	/// </summary>
	private void createLeftRightBehaviourList(ref List<AIBehaviour> behaviourList,ref List<AIBehaviour> leftList,ref List<AIBehaviour> rightList) {
		int count = behaviourList.Count;
		for(int i = 0;i < count;++i) {
			AIBehaviour behaviour = behaviourList[i];
			if(behaviour.direction == "left") {
				leftList.Add(behaviour.cloneDirectionBehaviour());
			} else if(behaviour.direction == "right") {
				rightList.Add(behaviour.cloneDirectionBehaviour());
			} else {
				leftList.Add(behaviour.cloneDirectionBehaviour());
				rightList.Add(behaviour.cloneDirectionBehaviour());
			}
		}
	}
	
	/// <summary>
	/// Ignores the telegram and always reports it as handled.
	/// </summary>
	public bool HandleMessage(Telegram tg){
		return true;
	}
	
	public StateMachine getFSM() {
		return sm;
	}
	
	/// <summary>
	/// The grade must be a valid key of AIProperty.intelligentProperty. The behaviour lists are
	/// assigned by reference, so the entity and the table share the same List objects.
	/// </summary>
	public void setIntelligent(int AIIntelligentGrade) {
		this.intelligent = AIIntelligentGrade;
		
		AIIntelligentProperty intelligentProperty = AIProperty.intelligentProperty[AIIntelligentGrade];
		
		this.searchTime = intelligentProperty.searchTime;
		
		// The integer overload excludes the maximum, so this picks one of entries 0, 1 or 2.
		int index = UnityEngine.Random.Range(0,3);
		this.canSearchTime = intelligentProperty.canSearchTime[index];
		
		this.fireProb = intelligentProperty.fireProb;
		
		this.leftBehaviourList = intelligentProperty.leftBehaviourList;
		this.leftAwayBehaviourList = intelligentProperty.leftAwayBehaviourList;
		
		this.rightBehaviourList = intelligentProperty.rightBehaviourList;
		this.rightAwayBehaviourList = intelligentProperty.rightAwayBehaviourList;
		
		this.farBehaviourList = intelligentProperty.farBehaviourList;
		this.nearBehaviourList = intelligentProperty.nearBehaviourList;
	}
	
	/// <summary>
	/// Unlike setIntelligent, this fixes fireRate at 3, always uses the first canSearchTime entry,
	/// and also sets the special-move start time and probability.
	/// </summary>
	public void setRobotIntelligent(int RobotIntelligentGrade) {
		this.isRobotAI = true;	
		this.intelligent = RobotIntelligentGrade;
		this.fireRate = 3f;
		RobotIntelligentProperty robotIntelligentProperty = AIProperty.robotIntelligentProperty[RobotIntelligentGrade];
		this.searchTime = robotIntelligentProperty.searchTime;		
		this.canSearchTime = robotIntelligentProperty.canSearchTime[0];
		this.fireProb = robotIntelligentProperty.fireProb;
		this.startSpecialTime = robotIntelligentProperty.startSpecialMoveTime;
		this.specialProp = robotIntelligentProperty.specialProp;
		this.leftBehaviourList = robotIntelligentProperty.leftBehaviourList;
		this.leftAwayBehaviourList = robotIntelligentProperty.leftAwayBehaviourList;
		this.rightBehaviourList = robotIntelligentProperty.rightBehaviourList;
		this.rightAwayBehaviourList = robotIntelligentProperty.rightAwayBehaviourList;
		this.farBehaviourList = robotIntelligentProperty.farBehaviourList;
		this.nearBehaviourList = robotIntelligentProperty.nearBehaviourList;
	}
	
	/// <summary>
	/// fighterBase must already be assigned, which EnemyAI2.Awake does. The other-state turn rate
	/// is 10 lower: for example, 40 gives 30, which matches the defaults.
	/// </summary>
	public void setAgility(float forwardForce,float rotateSpeed) {
		this.fighterBase.originSpeed = forwardForce;
		this.fighterBase.fighterSpeed = forwardForce;
		this.searchRotateSpeed = rotateSpeed;
		this.otherRotateSpeed = rotateSpeed - 10f;
	}
	
	/// <summary>
	/// Stores the square of the lock distance, so 2000 becomes 4000000.
	/// </summary>
	public void setAttack(float lockDistance) {
		this.canSeeDistance = Mathf.Pow(lockDistance,2);
	}
}
