/*
 * Drives one AI fighter. Awake creates the AIEntity and wires in the Fighter child, AIFighterBase
 * and FighterCommon. Start adds six near-circle points, registers the global states, enters
 * RunAwayPlayerFollowFarState, copies the team tags and initialises the timers. Each frame, Update
 * runs the state machine and then moves the fighter forward at fighterSpeed. The public setters
 * forward tuning to the entity, so they only work after Awake has created it.
 */
using UnityEngine;

public class EnemyAI2 : MonoBehaviour {
	// AI机体实体
	private AIEntity entity;
	
	public SpriteText showDebugText;
	
	#region unity 变量
	
	private Transform thisTransform;
	public Transform fighterTF;
	
	#endregion
	
	public AIFighterBase fighterBase;
	
	public FixedAutoWayPointManager fixedAutoWayPointManager;
	
	public FighterCommon fighterCommon;
	
	void Awake() {
		thisTransform = transform;
		
		entity = new AIEntity(this.gameObject);
		
		// Looks up a direct child named "Fighter". The result is null if no such child exists.
		fighterTF = transform.Find("Fighter");
		fighterBase = thisTransform.GetComponent<AIFighterBase>();
		fighterCommon = thisTransform.GetComponent<FighterCommon>();
		
		entity.fighterBase = this.fighterBase;
		
		// Copies whatever was assigned to this component's field before Awake ran.
		entity.fixedAutoWayPointManager = this.fixedAutoWayPointManager;
		
		entity.fighterTF = this.fighterTF;
	}
	
	void Start() {
		for(int i = 0;i < 6;++i) {
			entity.nearCirclePoints.Add(Vector3.zero);
		}
		
		entity.sm.AddGlobalState(AvoidTerrianState.Instance());
		
		entity.sm.AddGlobalState(TargetNullState.Instance());
		
		entity.sm.AddGlobalState(ChangeTargetState.Instance());
		
		entity.sm.AddGlobalState(AvoidTerrianByHeightState.Instance());
		
		entity.sm.AddGlobalState(AvoidOutRangeState.Instance());
		
		entity.sm.AddGlobalState(SpecialMoveState.Instance(fighterCommon.userInfo.personType));
		
		entity.sm.AddGlobalState(AdjustSpeedState.Instance());
		
		entity.sm.ChangeState(RunAwayPlayerFollowFarState.Instance());
		
		entity.enemyTag = fighterCommon.enemyTag;
		entity.friendTag = fighterCommon.friendTag;
		
		initStateData();
	}
	
	public void setIntelligent(int AIIntelligentGrade) {
		entity.setIntelligent(AIIntelligentGrade);
	}
	
	public void setRobotIntelligent(int RobotIntelligentGrade) {
		entity.setRobotIntelligent(RobotIntelligentGrade);
		
		setRobotBasePara();
	}
	
	/// <summary>
	/// Doubles the current value, so 30 becomes 60, and a second call makes it 120.
	/// </summary>
	public void setBossRobotSearchTime() {
		entity.canSearchTime = entity.canSearchTime * 2;
	}
	
	private void setRobotBasePara() {
		fighterBase.cannonContinueTime = 4;
	}
	
	public void setAgility(float forwardForce,float rotateSpeed) {
		entity.setAgility(forwardForce,rotateSpeed);
	}
	
	public void setAttack(float lockDistance) {
		entity.setAttack(lockDistance);
	}
	
	// Update is called once per frame
	void Update() {
		
		// A zero frame delta, as when the time scale is 0, skips both AI logic and movement.
		if(Time.deltaTime == 0) {
			return;
		}
		
		if(entity.sm != null)
			entity.sm.machineExcute();
		
		// Moves along local z after the states have run, using the speed they may have changed
		// this frame.
		thisTransform.Translate(0,0,fighterBase.fighterSpeed * Time.deltaTime);
	}
	
	public void SetBeFiring() {
		entity.isBeFiring = true;
	}
	
	/// <summary>
	/// Tracks only the first reported missile. Its squared distance is updated while it stays
	/// active and targets this fighter. Otherwise the record is cleared so that a later report can
	/// start tracking a new missile.
	/// </summary>
	public void SetBeFiringDistance(MissileInfo missileInfo) {
		Transform mTF = missileInfo.srcTF;
		
		if(entity.beFiringMissileTF == null) {
			entity.beFiringMissileTF = mTF;
		}
		
		Missile m = entity.beFiringMissileTF.GetComponent<Missile>();
		
		if(entity.beFiringMissileTF.gameObject.active && m.target == this.thisTransform) {
			if(entity.beFiringMissileTF == mTF) {
				entity.beFiringDistanceSqrm = missileInfo.distanceSqrm;
			}
		} else {
			entity.beFiringDistanceSqrm = 0;
			entity.beFiringMissileTF = null;
		}
	}
	
	private void initStateData() {
		initSearchStateData();
		initSpecialMoveStateData();
	}
	
	/// <summary>
	/// Sets the first search delay once at start-up.
	/// </summary>
	private void initSearchStateData() {
		entity.firstSearchWaitTime = SearchTargetState.getWaitTime();
	}
	
	private void initSpecialMoveStateData() {
		entity.lastSpecialOverTime = Time.time;
	}
	
	public bool IsRobot() {
		return entity.isRobotAI;
	}
}
