/*
 * Flies the fighter automatically. While enabled, each frame climbs away from terrain detected on
 * layer 21 within 500 units below, otherwise chases the nearest enemy or runs a wandering turn
 * when none exists, and triggers scripted loops, rolls and flips. The camera rig is updated in
 * LateUpdate. StartOfAutoFly must run before the "AutoFlyAction" message can switch the mode on,
 * because it registers the listeners and caches every component that Update dereferences. The
 * outer transform carries the heading, while an inner transform (fighterTF or playerTempTF, picked
 * by isFirst) carries the visible roll. The three setZoom methods share currentZoom and one
 * SmoothDamp velocity vector.
 */
using UnityEngine;
using System.Collections.Generic;
public class AutoFly : MonoBehaviour {
	private Transform thisTransform;
	
	private Transform fighterTF;
	private Transform playerTempTF;
	public Transform autoCameraParentTF;//camera Parent
	public Transform autoCameraTF;
	public Camera autoCamera;
	public Camera mainCamera;
	public Bridge bridge;
	
	private List<Transform> notNullenemys = new List<Transform>();
	private ExecuteOrder executeOrder;
	private PlayerControl5 playerControl;
	private FighterBaseClass fighterBase;
	private DFMFly dfmFly;
	private ZoomCameraCombine zoomCameraCombine;
	private SpeedControl speedControl;
	
	public bool isAuto = false;
	
	public Transform enemyTF;
	
	/// <summary>
	/// x (180) is the pitch of the vertical half loop. z (720) bounds the roll of
	/// setHorizenSpecialRotate, and half of it (360) bounds setHorizenSpecialRotate2.
	/// </summary>
	private Vector3 specialMoveScale = new Vector3(180,0,720);
	
	private Vector3 targetPos = Vector3.zero;
	
	private float flyWithNoEnemyTimeInterval = 10;
	private bool isFirst = true;
	
	public float speedForward;
	public float currentSpeedForward;
	public float speedForwardVelocity;
	
	private bool isFlyWithNoEnemy;
	private float lastFlyWithNoEnemyTime;
	
	/// <summary>
	/// Steering target offset while terrain is below: a point 2000 units straight above the current
	/// position.
	/// </summary>
	private Vector3 avoidTerrainPos = new Vector3(0,2000,0);
	
	private bool flyWithNoEnemyLeft;
	private bool isSpecialRotateAngleRun;
	public bool isSpecialMove;
	public bool isHorizonMove;
	public bool isLeftMove;
	private float startNoFindTime;
	private float noFindTime = 3;
	private bool doOneStep;
	private bool doTwoStep;
	private bool doThreeStep;
	
	private Vector3 noEnemyRotateVelocity = Vector3.zero;
	private Vector3 noEnemyRotateAngle = Vector3.zero;
	/// <summary>
	/// y is the total yaw (100 degrees) turned by the wandering maneuver; z is its bank target,
	/// reset to +90 or -90 in initFlyWithNoEnemyPara.
	/// </summary>
	private Vector3 noEnemyRotateAngleScalar = new Vector3(0,100,90);
	
	private float flightZ;
	private float startStopTime;
	private float stopTime = 3;
	
	public Vector3 preTargetPos = Vector3.zero;
	/// <summary>
	/// Seconds to chase and to rest; getTargetPos picks one entry of each at random per cycle.
	/// </summary>
	public int[] flyFollowTimes = new int[3]{3,4,5};
	public int[] flyRestTimes = new int[3]{1,2,3};
	public float flyRestTime = 3;
	public float flyFollowTime = 3;
	public float lastRestTime;
	public float lastFollowTime;
	private bool doUpRotate;
	private bool doUp;
	private float upRotateIntervalTime = 5;
	private float lastUpRotateTime;
	private float upRotateAngle;
	private float upRotateVelocity;
	/// <summary>
	/// Stored squared (500 units) so canDoUpRotate can compare it directly with sqrMagnitude.
	/// </summary>
	private float canDoUpRotateDistance = Mathf.Pow(500,2);
	private float upRotateProp = 0.5f;
	
	public float changeDirectionTime = 5;
	public float startDirectionTime;
	public float randomSignal = 1;
	public float destZ;

	private Quaternion balanceRotateQua = Quaternion.identity;
	private Vector3 cameraFollowPositionVelocity = Vector3.zero;
	private Vector3 specialRotateVelocity = Vector3.zero;
	private Vector3 specialRotated = Vector3.zero;
	private float playerTempSpeedVelocity;
	private float leftSpeed;
	private float verticalRotateStartTime;
	private bool isAutoAdjustOver = true;
	private Vector3 autoAdjustVelocity = Vector3.zero;
	
	private float currentLerpSpeed = 1f;
	
	private Vector3 currentZoom = Vector3.zero;
	
	private float rotateZVelocity;
	/// <summary>
	/// Pairs with removeListener in OnDestroy. "NextWaveOver" opens the stop window and "AIDestroy"
	/// stamps startNoFindTime.
	/// </summary>
	void  addListener ()
	{
		Messenger.AddListener("AutoFlyAction", AutoFlyAction);
		Messenger.AddListener("NextWaveOver", AIResearch);
		Messenger.AddListener("AIDestroy", AIDestroy);

		Messenger<bool>.AddListener("isAuto",isAutoAction);

	}

	void  removeListener ()
	{
		Messenger.RemoveListener("AutoFlyAction", AutoFlyAction);
		Messenger.RemoveListener("NextWaveOver", AIResearch);
		Messenger.RemoveListener("AIDestroy", AIDestroy);

		Messenger<bool>.RemoveListener("isAuto",isAutoAction);

	}
	void  Awake ()
	{
		thisTransform = transform;
		// Update and LateUpdate stay off until AutoFlyAction enables the component, since the
		// cached references are null before StartOfAutoFly.
		enabled = false;
	}
	public void StartOfAutoFly ()
	{
		addListener();
		
		executeOrder = thisTransform.GetComponent<ExecuteOrder>();
		bridge = FindObjectOfType(typeof(Bridge)) as Bridge;
		mainCamera = executeOrder.cameraTF.gameObject.camera;
		fighterTF = executeOrder.modelTF;
		playerTempTF = executeOrder.playerTempTF;
		fighterBase = executeOrder.fighterBase;
		playerControl = executeOrder.playerControl;
		dfmFly = executeOrder.dfmFly;
		speedControl = executeOrder.speedControl;
		
		autoCamera = bridge.autoCamera;
		autoCameraTF = autoCamera.transform;
		autoCameraParentTF = autoCameraTF.parent;
		zoomCameraCombine = autoCameraTF.GetComponent<ZoomCameraCombine>();
	}

	void  OnDestroy ()
	{
		removeListener();
	}
	
	void  Update (){
		
		// With time paused no steering or camera damping advances this frame.
		if(Time.deltaTime == 0)
			return;
		if (isAuto)
		{
			changeDirection();
			doAutoFly();
			// Local move: forward at the player's speed, sideways by leftSpeed, which
			// doHorizonSpecial sets to ±500 and the roll methods damp toward 0.
			thisTransform.Translate(leftSpeed * Time.deltaTime,0, playerControl.playerSpeed * Time.deltaTime);
		}
		// Extra camera forward offset added in setZoomCameraForward: 0 when released, -30 (pulled
		// back) while boosting, 10 otherwise, eased over 0.5 s.
		if(speedControl.isReleased){
			speedForward = 0;
		}else  if(speedControl.isUpSpeed){
			speedForward = -30;
		}else{
			speedForward = 10;
		}
		currentSpeedForward = Mathf.SmoothDamp(currentSpeedForward,speedForward,ref speedForwardVelocity,0.5f);
	}
	/// <summary>
	/// Runs after Update's movement, so the camera follows this frame's position.
	/// </summary>
	void  LateUpdate (){
		if (isAuto) {
			if(Time.deltaTime == 0)
				return;
			doCameraFollow();
		}
	}
	/// <summary>
	/// Every changeDirectionTime seconds while an enemy exists, draws a new sign. Only a flip of
	/// the sign sets destZ to ±90, which fly() then turns into a forced bank. randomSignal also
	/// decides which side the camera yaws 25 degrees toward.
	/// </summary>
	private void changeDirection(){
		if(!enemyTF)
			return;
		if(startDirectionTime + changeDirectionTime <Time.time){
			float preRandom = randomSignal;
			float nowRandom = getRandomSignal();
			if(preRandom != nowRandom){
				if(nowRandom == 1)
					destZ = 90;
				else 
					destZ = -90;
			}
			randomSignal = nowRandom;
			startDirectionTime = Time.time;
		}
	}
	/// <summary>
	/// The local randomSignal shadows the field, so the field is left unchanged here.
	/// </summary>
	private float getRandomDirectionAngle(){
		float rotateZ = 0;
		float randomSignal = getRandomSignal();
		if(randomSignal == 1)
			rotateZ = 90;
		else
			rotateZ = -90;
		return rotateZ;
	}
	
	/// <summary>
	/// Priority per frame: terrain climb first; then, with no enemy and no maneuver running, search
	/// and otherwise continue or start the wandering turn. Otherwise (enemy present or maneuver
	/// running) the fighter either levels out during the stop window or fights.
	/// </summary>
	void doAutoFly(){
		RaycastHit hit;
		if(Physics.Raycast(thisTransform.position,Vector3.down,out hit,500,1<<21)){
			if(hit.transform != null){
				Vector3 avoidPos = thisTransform.position + avoidTerrainPos;
				fly(avoidPos);
				return;
			}
		}
		// isDoSpecial lets a loop or flip already under way finish after the enemy is destroyed;
		// flyWithEnemy checks enemyTF before steering at it.
		if (!enemyTF && !isDoSpecial()) {
			findEnemy();
			if(enemyTF ){
				return;
			}
			if(isFlyWithNoEnemy){
				flyWithNoEnemy();
				return;
			}
			// A new wandering turn may start at most once per flyWithNoEnemyTimeInterval (10 s);
			// its first step runs on the next frame.
			if(!canFlyWithNoEnemy()){
					return;
			}

			isFlyWithNoEnemy = true;
			lastFlyWithNoEnemyTime = Time.time;
			initFlyWithNoEnemyPara();
		} else {
			isFlyWithNoEnemy = false;
			// For stopTime (3 s) after "NextWaveOver", roll and camera offsets ease to neutral
			// instead of chasing.
			if (isStopTime()) {
				noEnemyFlyInnerRotateAdjust ();
				noEnemyFlyOuterRotateAdjust ();
				noEnemyFlyCameraPosAdjust ();
			} else {
				flyWithEnemy ();
			}
		}
	}
	private bool isDoSpecial(){
		if(doUpRotate || isSpecialMove)
			return true;
		return false;
	}
	/// <summary>
	/// The first call copies fighterTF's pose into playerTempTF and starts a ±500 sideways slide.
	/// Clearing isFirst makes getInnerFighter return playerTempTF. Later calls advance the roll
	/// until setHorizenReset sets isFirst again.
	/// </summary>
	private void doHorizonSpecial(){
		if (isFirst)
		{
			isFirst = false;
			isSpecialRotateAngleRun = true;
			playerTempTF.rotation = fighterTF.rotation;
			playerTempTF.position = fighterTF.position;
			if (isLeftMove)
			{
				leftSpeed = -500;
			}else {
				leftSpeed = 500;
			}
		} else {
			setHorizenSpecialRotate2 ();
		}
	}
	/// <summary>
	/// The first call stores the upright attitude to settle into after the half loop. Pitching 180
	/// about local x reverses forward and turns the fighter upside down, and adding 180 to the
	/// Euler z rolls it back upright, leaving only the heading reversed.
	/// </summary>
	private void doVerticalSpecial(){
		if(isFirst){
			isFirst = false;
			Vector3 euler = (thisTransform.rotation * Quaternion.Euler(180, 0, 0)).eulerAngles + new Vector3(0,0,180);
			
			balanceRotateQua = Quaternion.Euler(euler);
		} else{
			setVerticalSpecialRotate();
			setVerticalSpecialCameraPos();
		}
	}
	/// <summary>
	/// Right offset is half the roll measured back to level, clamped to ±30: a roll of 80 gives
	/// DeltaAngle -80, then -40, clamped to -30. During the climb (under 180) and the 0.5 s pause
	/// after it, the up and forward offsets target -25 over 0.5 s, otherwise 0 over 1 s.
	/// </summary>
	private void setVerticalSpecialCameraPos(){
		
		Transform innerFighter = getInnerFighter();
		
		float rotateZ = Mathf.DeltaAngle(innerFighter.localEulerAngles.z,0);
		
		Vector3 autoLocalPos = autoCameraTF.localPosition;
		Vector3 cameraZoom = Vector3.zero;
		cameraZoom.x = rotateZ *0.5f;
		
		cameraZoom.x = Mathf.Clamp(cameraZoom.x,-30,30);
		float needTime = 0.5f;
		if(specialRotated.x < 180 || isVerticalRotateStaticTime()){
			needTime = 0.5f;
			cameraZoom.y = -25;
			cameraZoom.z = -25;
		}else {
			needTime = 1;
			cameraZoom.y = 0;
			cameraZoom.z = 0;
		}
		setZoomCameraUp(cameraZoom.y,needTime);
		setZoomCameraForward(cameraZoom.z,needTime);
		setZoomCameraRight(cameraZoom.x,needTime);
	}
	/// <summary>
	/// Resets velocities so the damping starts fresh. A positive DeltaAngle (roll between 180 and
	/// 360) marks the turn as left with a bank target of +90; otherwise it is right with -90.
	/// </summary>
	private void initFlyWithNoEnemyPara(){
		noEnemyRotateAngle = Vector3.zero;
		noEnemyRotateVelocity = Vector3.zero;
		cameraFollowPositionVelocity = Vector3.zero;
		Transform innerFighter =  getInnerFighter();
		if(Mathf.DeltaAngle(innerFighter.localEulerAngles.z,0) > 0){
			flyWithNoEnemyLeft = true;
			noEnemyRotateAngleScalar.z = 90;
		}else {
			flyWithNoEnemyLeft = false;
			noEnemyRotateAngleScalar.z = -90;
		}
		doOneStep = true;
	}
	/// <summary>
	/// Step one banks, turns and swings the camera to one side. Step two swings it to the other
	/// side and aims it along the heading. Step three levels out and stays active until doAutoFly
	/// clears isFlyWithNoEnemy on finding an enemy.
	/// </summary>
	private void flyWithNoEnemy(){
		if(doOneStep){
			noEnemyFlyInnerRotate();
			noEnemyFlyOuterRotate();
			noEnemyFlyCameraPosOne();
		}else if(doTwoStep){
			noEnemyFlyInnerRotate();
			noEnemyFlyOuterRotate();
			noEnemyFlyCameraPosTwo();
			doCameraFollowPlayer();
		}else if(doThreeStep){
			noEnemyFlyInnerRotateAdjust();
			noEnemyFlyOuterRotateAdjust();
			doCameraFollowPlayer();
			noEnemyFlyCameraPosAdjust();
		}
	}
	/// <summary>
	/// Aims the camera rig along the flight heading, kept upright, tilted 10 degrees and yawed ±25,
	/// at most 40 degrees per second.
	/// </summary>
	private void doCameraFollowPlayer(){
		Quaternion destQua = Quaternion.LookRotation(thisTransform.forward,Vector3.up) * Quaternion.Euler(10,randomSignal*25,0);
		autoCameraParentTF.rotation = Quaternion.RotateTowards(autoCameraParentTF.rotation,destQua,Time.deltaTime * 40);
		
	}
	private void noEnemyFlyCameraPosOne(){
		Vector3 cameraZoom = Vector3.zero;
		if(flyWithNoEnemyLeft){
			cameraZoom.x = -35;
		}else {
			cameraZoom.x = 35;
		}
		cameraZoom.z = -35;
		
		float needTime = 0.5f;
		setZoomCameraForward(cameraZoom.z,needTime);
		setZoomCameraRight(cameraZoom.x,needTime);
		// Moves to step two once the offset written back to ZoomCameraCombine is within 5 units of
		// the target.
		if(Mathf.Abs(zoomCameraCombine.currentZoomRight - cameraZoom.x) < 5){
			doOneStep = false;
			doTwoStep = true;
		}
	}
	private void noEnemyFlyCameraPosTwo(){
		
		Vector3 cameraZoom = Vector3.zero;
		if(flyWithNoEnemyLeft){
			cameraZoom.x = 35;
		}else {
			cameraZoom.x = -35;
		}
		cameraZoom.z = -35;
		
		float needTime = 0.65f;
		setZoomCameraForward(cameraZoom.z,needTime);
		setZoomCameraRight(cameraZoom.x,needTime);
		if(Mathf.Abs(zoomCameraCombine.currentZoomRight - cameraZoom.x) < 5){
			doTwoStep = false;
			doThreeStep = true;
		}
	}
	/// <summary>
	/// All three camera offsets return to zero.
	/// </summary>
	private void noEnemyFlyCameraPosAdjust(){
		Vector3 cameraZoom = Vector3.zero;
		
		float needTime = 0.65f;
		setZoomCameraForward(cameraZoom.z,needTime);
		setZoomCameraUp(cameraZoom.y,needTime);
		setZoomCameraRight(cameraZoom.x,needTime);
	}
	private void noEnemyFlyInnerRotate(){
		Transform innerFighter = getInnerFighter();
		Vector3 fighterLocalAngles = innerFighter.localEulerAngles;
		
		// SmoothDampAngle handles the 0/360 wrap while easing the bank toward ±90 over about 1 s.
		fighterLocalAngles.z= Mathf.SmoothDampAngle(fighterLocalAngles.z,noEnemyRotateAngleScalar.z,ref noEnemyRotateVelocity.z,1f);
		
		innerFighter.localEulerAngles = fighterLocalAngles;
	}
	private void noEnemyFlyInnerRotateAdjust(){
		Transform innerFighter = getInnerFighter();
		
		Vector3 fighterLocalAngles = innerFighter.localEulerAngles;
		fighterLocalAngles.z= Mathf.SmoothDampAngle(fighterLocalAngles.z,0,ref noEnemyRotateVelocity.z,1f);
		innerFighter.localEulerAngles = fighterLocalAngles;
	}
	/// <summary>
	/// Yaws in world space by steps that add up to exactly 100 degrees. SmoothDamp aims at 120 so
	/// it doesn't slow near 100, and the step that crosses 100 is cut to the remainder: at 95 with
	/// a damped value of 102 it turns 5 and stores 102, after which every step is 0. A left turn
	/// negates the step.
	/// </summary>
	private void noEnemyFlyOuterRotate(){
		
		float rotateY = 0;
		if(noEnemyRotateAngle.y <=noEnemyRotateAngleScalar.y){
			float tempRotatF = Mathf.SmoothDamp(noEnemyRotateAngle.y,noEnemyRotateAngleScalar.y + 20,ref noEnemyRotateVelocity.y,1);
			if(tempRotatF >= noEnemyRotateAngleScalar.y){
				rotateY = noEnemyRotateAngleScalar.y - noEnemyRotateAngle.y;
			}else{
				rotateY = tempRotatF - noEnemyRotateAngle.y;
			}
			noEnemyRotateAngle.y = tempRotatF;
		}
		
		if(flyWithNoEnemyLeft)
			rotateY = -rotateY;
		
		thisTransform.Rotate(0,rotateY,0,Space.World);
	}
	/// <summary>
	/// Removes roll from the outer transform while keeping its heading, at 180 degrees per second.
	/// </summary>
	private void noEnemyFlyOuterRotateAdjust(){
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation,Quaternion.LookRotation(thisTransform.forward,Vector3.up),Time.deltaTime * 180);
	}
	
	/// <summary>
	/// The vertical loop and the upward flip each take the whole frame. The horizontal roll runs
	/// alongside normal steering.
	/// </summary>
	private void flyWithEnemy () {
		if (isDoVerticalSpecial()) {
			doVerticalSpecial ();
			return;
		}
		if (duUp ()) {
			return;
		}
		if (isDoHorizonSpecial()) {
			doHorizonSpecial ();
		}
		if (enemyTF) {
			Vector3 enemyPos = getTargetPos ();
			fly (enemyPos);
		}
	}
	/// <summary>
	/// Alternates chase and rest windows. While resting it returns the last aim point and zeroes
	/// lastFollowTime, so the next chase draws a fresh duration. While chasing it leads the enemy
	/// along its forward by 100 × distance/2000: at 4000 units, 200 units ahead. When the chase
	/// expires a rest window of random length starts.
	/// </summary>
	private Vector3 getTargetPos(){
		if(lastRestTime + flyRestTime> Time.time){
			lastFollowTime = 0;
			return preTargetPos;
		}
		if(lastFollowTime == 0){
			lastFollowTime = Time.time;
			updateFlyFollowTime();
		}
		if(lastFollowTime + flyFollowTime> Time.time){
			float distance = Vector3.Distance(enemyTF.position,thisTransform.position);
			float helpDistance = distance/2000;
			Vector3 destPos = enemyTF.position + enemyTF.forward.normalized * 100 * helpDistance;
			preTargetPos = destPos;
		}else {
			lastRestTime = Time.time;
			updateFlyRestTime();
		}
		return preTargetPos;
	}
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so every index is a valid pick.
	/// </summary>
	private void updateFlyFollowTime(){
		int length = flyFollowTimes.Length;
		int index = Random.Range(0,length);
		
		flyFollowTime = flyFollowTimes[index];
	}
	private void updateFlyRestTime(){
		int length = flyRestTimes.Length;
		int index = Random.Range(0,length);
		
		flyRestTime = flyRestTimes[index];
	}
	private bool isDoVerticalSpecial(){
		if(isSpecialMove && !isHorizonMove)
			return true;
		return false;
	}
	private bool isDoHorizonSpecial(){
		if(isSpecialMove && isHorizonMove)
			return true;
		return false;
	}
	/// <summary>
	/// flightZ eases toward destZ. While more than 1 degree away, the roll is forced to flightZ.
	/// Once close, both reset to 0 and the bank follows the turn through getRotateZ_new. In both
	/// cases the turn is limited to 40 degrees per second.
	/// </summary>
	void  fly (Vector3 targetPosition) {
		flightZ=Mathf.Lerp(flightZ,destZ,Time.deltaTime*2); 
		if(Mathf.Abs(flightZ - destZ) < 1){
			flightZ = 0;
			destZ = 0;
			setRotateDirection_new(targetPosition,40);
		}else{
			setRotateDirection_new2(targetPosition,40,flightZ);
		}
	}	
	/// <summary>
	/// Returns true only while a flip is in progress, so the caller skips other steering. When the
	/// enemy is behind and canDoUpRotate passes, it starts a flip costing 20 power, pitching up
	/// with about 70% chance. It returns false on that frame, so steering still runs once.
	/// </summary>
	public bool duUp () {
		if (doUpRotate) {
			upRotateAction ();
			return true;
		} 
		else if (isAIBack () && canDoUpRotate()) {
			float random = Random.value;
			if(random > 0.3f){
				doUp = true;
			}else {
				doUp = false;
			}
			fighterBase.power = fighterBase.power - 20;
			doUpRotate = true;
			lastUpRotateTime = Time.time;
		}
		return false;
	}
	/// <summary>
	/// Power under 20 broadcasts a warning and refuses. Otherwise it needs 5 s since the last
	/// attempt and more than 500 units of distance. The timer restarts on each attempt, even when
	/// the 50% roll in doUpPropSuccess fails.
	/// </summary>
	public bool canDoUpRotate(){
		if(fighterBase.power <20 ){
			Messenger.Broadcast("UpdatePowerStateWarn");
			return false;
		}
		if(!doUpRotate){
			float sqrDistance = (enemyTF.position - thisTransform.position).sqrMagnitude;
			if(lastUpRotateTime + upRotateIntervalTime < Time.time && sqrDistance > canDoUpRotateDistance){
				lastUpRotateTime = Time.time;
				if(doUpPropSuccess()){
					return true;
				}
			}
		}
		return false;
	}
	public bool doUpPropSuccess(){
		float random = Random.value;
		if(random > (1-upRotateProp)){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Pitches by steps that add up to 250 degrees (SmoothDamp toward 340 over 2 s, with the last
	/// step cut to the remainder); doUp pitches the nose up. Past 180 it also rights the roll. Once
	/// the total exceeds 250 the counters reset and the flip ends.
	/// </summary>
	void upRotateAction () {
	
		float interRotateX = 250;
		if(upRotateAngle <= interRotateX){
			float tempAngle = Mathf.SmoothDamp(upRotateAngle,interRotateX + 90,ref upRotateVelocity,2);
			float rotateAngle = 0;
			if(tempAngle >= interRotateX){
				rotateAngle = interRotateX - upRotateAngle;
			}else {
				rotateAngle = tempAngle - upRotateAngle;
			}

			upRotateAngle = tempAngle;
			if(doUp){
				thisTransform.Rotate(-rotateAngle,0,0);
			}else {
				thisTransform.Rotate(rotateAngle,0,0);
			}
			if(upRotateAngle >180){
				thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation,Quaternion.LookRotation(thisTransform.forward,Vector3.up),100 * Time.deltaTime);
			}
			if(upRotateAngle > interRotateX){
				upRotateAngle = 0;
				upRotateVelocity = 0;
				doUpRotate = false;
			}
		}
	}
	/// <summary>
	/// The camera rig only moves while an enemy exists.
	/// </summary>
	void  doCameraFollow () {
		if(!enemyTF)
			return;
		doCameraFollowRotate();
		doCameraFollowPosition();
	}
	/// <summary>
	/// Aims the rig from the fighter at the enemy with a 10 degree tilt and a ±25 degree yaw. It
	/// turns faster when the enemy leaves the view.
	/// </summary>
	private void doCameraFollowRotate(){
		Vector3 viewPoint = autoCamera.WorldToViewportPoint(enemyTF.position);
		float lerpSpeed = getLerpSpeed(viewPoint);
		Quaternion destQua = Quaternion.LookRotation(enemyTF.transform.position - thisTransform.position,Vector3.up) * Quaternion.Euler(10,randomSignal*25,0);
		autoCameraParentTF.rotation = Quaternion.Slerp(autoCameraParentTF.rotation,destQua,Time.deltaTime * lerpSpeed); 
		
	}
	/// <summary>
	/// Right offset follows the bank, as in setVerticalSpecialCameraPos. During the first 180
	/// degrees of a flip the up and forward offsets target -25; otherwise they target 0.
	/// </summary>
	private void doCameraFollowPosition(){
		
		Transform innerFighter = getInnerFighter();
		
		float rotateZ = Mathf.DeltaAngle(innerFighter.localEulerAngles.z,0);
		
		Vector3 autoLocalPos = autoCameraTF.localPosition;
		Vector3 cameraZoom = Vector3.zero;
		cameraZoom.x = rotateZ *0.5f;
		
		cameraZoom.x = Mathf.Clamp(cameraZoom.x,-30,30);
		
		if(doUpRotate){
			if(upRotateAngle < 180){
				cameraZoom.y = -25;
				cameraZoom.z = -25;
			}else {
				cameraZoom.y = 0;
				cameraZoom.z = 0;
			}
		}
		float needTime = 0.5f;
		
		setZoomCameraUp(cameraZoom.y,needTime);
		setZoomCameraRight(cameraZoom.x,needTime);
		setZoomCameraForward(cameraZoom.z,needTime);
	}
	
	/// <summary>
	/// Skips destroyed entries. When none remain, enemyTF keeps its current value, which is null
	/// whenever doAutoFly calls this.
	/// </summary>
	void  findEnemy () {
		notNullenemys.Clear();
		foreach(GameObject enemy in GameManager.inst.Enemys){
			
			if (enemy==null) continue;
			notNullenemys.Add(enemy.transform);
		}
		if (notNullenemys.Count>0) 
		{
			enemyTF = getNearestEnemy(thisTransform,notNullenemys);
			bridge.autoCameraScript.enemyTarget = enemyTF;
		}
	}
	/// <summary>
	/// The list must be non-empty. Squared distances avoid square roots, and the strict comparison
	/// keeps the earlier enemy on a tie.
	/// </summary>
	private Transform getNearestEnemy(Transform playerTF,List<Transform> enemys){
		Transform currentEnemyTF = enemys[0];
		
		float playerDistance = (playerTF.position - currentEnemyTF.position).sqrMagnitude;
		
		foreach(Transform enemyTF in enemys){
			float tempDistance = (playerTF.position - enemyTF.position).sqrMagnitude;
			if(playerDistance > tempDistance){
				playerDistance = tempDistance;
				currentEnemyTF = enemyTF;
			}
		}
		return currentEnemyTF;
	}	
	/// <summary>
	/// Rolls playerTempTF's copied angles by up to 720 degrees (damped toward 810 over 1 s) while
	/// the slide decays, then resets. A left move adds the roll.
	/// </summary>
	private void setHorizenSpecialRotate(){
		if(specialRotated.z <= specialMoveScale.z){
			if(!isSpecialRotateAngleRun)
				return;
			leftSpeed = Mathf.SmoothDamp(leftSpeed,0,ref playerTempSpeedVelocity,0.5f);
			specialRotated.z = Mathf.SmoothDamp(specialRotated.z,specialMoveScale.z + 90,ref specialRotateVelocity.z,1);
			Vector3 cameraZoom = Vector3.zero;
			if(isLeftMove){
				cameraZoom.x = 40;
				cameraZoom.z = -40;
				fighterTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0,0,specialRotated.z);
				
			}else{
				cameraZoom.x = -40;
				cameraZoom.z = -40;
				fighterTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0,0,specialRotated.z);;
			}
			
			float needTime = 0.5f;
			setZoomCameraRight(cameraZoom.x,needTime);
			setZoomCameraForward(cameraZoom.z,needTime);
			
		}else {
			cameraFollowPositionVelocity = Vector3.zero;
			setHorizenReset();
		}
	}
	/// <summary>
	/// Half-size variant: rolls up to 360 degrees (toward 365 over 0.68 s), with the opposite sign
	/// convention to setHorizenSpecialRotate. A left move subtracts the roll. Once past 360 it
	/// resets.
	/// </summary>
	private void setHorizenSpecialRotate2(){

		if(specialRotated.z <= specialMoveScale.z/2){
			if(!isSpecialRotateAngleRun)
				return;
			leftSpeed = Mathf.SmoothDamp(leftSpeed,0,ref playerTempSpeedVelocity,0.5f);
			specialRotated.z = Mathf.SmoothDamp(specialRotated.z,specialMoveScale.z/2 + 5,ref specialRotateVelocity.z,0.68f);
			Vector3 cameraZoom = Vector3.zero;
			cameraZoom.z = -40;
			if(isLeftMove){
				cameraZoom.x = 40;
				fighterTF.localEulerAngles = playerTempTF.localEulerAngles - new Vector3(0,0,specialRotated.z);
				
			}else{
				cameraZoom.x = -40;
				fighterTF.localEulerAngles = playerTempTF.localEulerAngles + new Vector3(0,0,specialRotated.z);
			}

			float needTime = 0.35f;
			setZoomCameraRight(cameraZoom.x,needTime);
			setZoomCameraForward(cameraZoom.z,needTime);
			
		}else {
			cameraFollowPositionVelocity = Vector3.zero;
			setHorizenReset();
		}
	}
	/// <summary>
	/// Setting isFirst back to true returns getInnerFighter to fighterTF. The end of the maneuver
	/// is reported to fighterBase.
	/// </summary>
	private void setHorizenReset(){
		isFirst = true;
		isSpecialRotateAngleRun = false;
		specialRotated = Vector3.zero;
		specialRotateVelocity = Vector3.zero;
		playerTempSpeedVelocity = 0;
		isSpecialMove = false;
		fighterBase.SetIsSpecailMove(isSpecialMove);
	}
	/// <summary>
	/// Phase one pitches up 180 degrees by clipped steps (toward 270 over 0.6 s) and stamps the end
	/// time. After a 0.5 s hold, the model's roll eases to zero and the outer rotation turns toward
	/// balanceRotateQua at 120 degrees per second. When both are within 0.5 degrees, the counters
	/// clear and the move ends.
	/// </summary>
	private void setVerticalSpecialRotate(){
		float rotateX = 0;
		if(specialRotated.x <= specialMoveScale.x){
			float tempAngle = Mathf.SmoothDamp(specialRotated.x,specialMoveScale.x + 90,ref specialRotateVelocity.x,0.6f);
			
			if(tempAngle >= specialMoveScale.x){
				rotateX = specialMoveScale.x - specialRotated.x;
			}else {
				rotateX = tempAngle - specialRotated.x;
			}
			specialRotated.x = tempAngle;
			
			thisTransform.Rotate(-rotateX,0,0);
			if(specialRotated.x > specialMoveScale.x){
				isAutoAdjustOver = false;
				verticalRotateStartTime = Time.time;
			}
		}else{
			if(isVerticalRotateStaticTime()){
				return;
			}
			if(!isAutoAdjustOver){
				autoAdjustModel(fighterTF,0.3f);
				autoAdjustPlayer(120f);
				float innerAngle = Quaternion.Angle(thisTransform.rotation,balanceRotateQua);
				
				if(Mathf.Abs(Mathf.DeltaAngle(fighterTF.localEulerAngles.z,0))<0.5 && innerAngle < 0.5f){
					isAutoAdjustOver = true;
				}
			}else {
				specialRotated = Vector3.zero;
				autoAdjustVelocity = Vector3.zero;
				specialRotateVelocity = Vector3.zero;
				setVerticalReset();
			}
		}
	}
	/// <summary>
	/// 30.0f / 60 makes a 0.5 s hold.
	/// </summary>
	private bool isVerticalRotateStaticTime(){
		if(verticalRotateStartTime + 30.0f / 60 > Time.time){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Only the local z (roll) eases to zero; x and y are kept.
	/// </summary>
	public void autoAdjustModel(Transform modelTF,float needTime){
		Vector3 modelTFa = modelTF.localEulerAngles;
		modelTFa.z = Mathf.SmoothDampAngle(modelTFa.z,0,ref autoAdjustVelocity.z,needTime);
		modelTF.localRotation = Quaternion.Euler(modelTFa);
	}
	public void autoAdjustPlayer(float rotateSpeed){
		Quaternion preQua = thisTransform.rotation;
		Quaternion destQua = balanceRotateQua;
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation,destQua,Time.deltaTime *rotateSpeed);
	}
	private void setVerticalReset(){
		isFirst = true;
		isSpecialMove = false;
		fighterBase.SetIsSpecailMove(isSpecialMove);
	}
	/// <summary>
	/// Ignored during the player's own special move. Turning off restores the main camera and
	/// clears the rig's target. Turning on first exits DFM flight, places the rig 10 units above
	/// the fighter, switches to the auto camera, targets the first enemy if any and sets the HUD
	/// camera mode. The closing broadcast also reaches this object's isAutoAction.
	/// </summary>
	void  AutoFlyAction () {
		if (playerControl.isSpecialMove) {
			return;
		}
		if (isAuto) {
			isAuto = false;
			enabled = false;
			autoCameraTF.parent.position = fighterTF.position + new Vector3 (0, 10, 0);
			MonoSingleton<CameraManager>.inst.CurrentCamera = mainCamera; 
			bridge.autoCameraScript.Target = null;
		} else {
			cancelOtherFly();
			isAuto = true;
			enabled = true;
			autoCameraTF.parent.position= fighterTF.position + new Vector3(0,10,0);

			MonoSingleton<CameraManager>.inst.CurrentCamera = autoCamera;
			bridge.autoCameraScript.Target = fighterTF;
			if(GameManager.inst.Enemys.Count > 0 && GameManager.inst.Enemys[0] != null )
				bridge.autoCameraScript.enemyTarget = GameManager.inst.Enemys[0].transform;
		
			MenuOfHUDPage.cameraButtonCount = MenuOfHUDPage.CameraButtonCount_AUTO;
		}
		Messenger<bool>.Broadcast("isAuto",isAuto);
	}
	private void cancelOtherFly(){
		if(dfmFly.isDFMFlyAction){
			
			MonoSingleton<DFMController>.inst.ExitDFM();
		}
	}
	/// <summary>
	/// Turning auto off clears any horizontal roll state.
	/// </summary>
	public void isAutoAction(bool isAuto){
		if(isAuto){
		} else {
			setHorizenReset();
		}
	}
	/// <summary>
	/// Returns -1 when Random.value exceeds 0.5, otherwise 1.
	/// </summary>
	public float getRandomSignal(){
		if(Random.value > 0.5)
			return -1;
		return 1;
	}
	/// <summary>
	/// Target speed is 1 with the enemy inside the central 80% of the viewport and 3 otherwise.
	/// currentLerpSpeed eases toward it so the camera doesn't jerk.
	/// </summary>
	private float getLerpSpeed(Vector3 targetViewPoint){
		float lerpSpeed = 1f;
		if(IsInCameraViewport(targetViewPoint)){
			lerpSpeed = 1f;
		}else {
			lerpSpeed = 3f;
		}
		
		currentLerpSpeed = Mathf.Lerp(currentLerpSpeed,lerpSpeed ,Time.deltaTime * 5);
		return currentLerpSpeed;
	}
	/// <summary>
	/// z below 0 means the point is behind the camera.
	/// </summary>
	private bool IsInCameraViewport(Vector3 targetViewPoint){
		
		if(targetViewPoint.z < 0)
			return false;
		if(targetViewPoint.x < 0.1 || targetViewPoint.x >0.9 || targetViewPoint.y < 0.1 || targetViewPoint.y > 0.9){
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Turns toward the target at most rotateSpeed degrees per second. The bank comes from the full
	/// remaining turn between the old and desired rotations, smoothed over 0.6 s. The inner
	/// transform's local x and y are zeroed.
	/// </summary>
	public void setRotateDirection_new(Vector3 targetPos,float rotateSpeed){
		Quaternion preQua = thisTransform.rotation;
		Quaternion destQua = Quaternion.LookRotation(targetPos - thisTransform.position,Vector3.up);   
		Quaternion rotateTowardsQua = Quaternion.RotateTowards(preQua,destQua,Time.deltaTime * rotateSpeed);
		thisTransform.rotation = rotateTowardsQua;
		float rotateZ = getRotateZ_new(thisTransform,preQua,destQua);
		Transform innerFighter =  getInnerFighter();
		float innerRotateZ = innerFighter.localEulerAngles.z;
		innerRotateZ = Mathf.SmoothDampAngle(innerRotateZ,rotateZ,ref rotateZVelocity,0.6f);
		
		innerFighter.localEulerAngles =new Vector3(0,0,innerRotateZ);
	}

	/// <summary>
	/// Same turn as setRotateDirection_new, but the bank target is given directly.
	/// </summary>
	public void setRotateDirection_new2(Vector3 targetPos,float rotateSpeed,float destRotateZ){
		Quaternion preQua = thisTransform.rotation;
		Quaternion destQua = Quaternion.LookRotation(targetPos - thisTransform.position,Vector3.up);   
		Quaternion rotateTowardsQua = Quaternion.RotateTowards(preQua,destQua,Time.deltaTime * rotateSpeed);
		thisTransform.rotation = rotateTowardsQua;

		Transform innerFighter =  getInnerFighter();
		float innerRotateZ = innerFighter.localEulerAngles.z;
		innerRotateZ = Mathf.SmoothDampAngle(innerRotateZ,destRotateZ,ref rotateZVelocity,0.6f);
		
		innerFighter.localEulerAngles =new Vector3(0,0,innerRotateZ);
	}
	private Transform getInnerFighter(){
		Transform innerFighter;
		if(isFirst){
			innerFighter = fighterTF;
		}else {
			innerFighter = playerTempTF;
		}
		return innerFighter;
	}
	/// <summary>
	/// rotateSum is the negated yaw of the remaining turn. Under 10 degrees there is no bank. From
	/// 10 to 30 a hyperbola applies: -20 gives 10.5 - 52 = -41.5, and 20 gives 41.5. At 30 or more
	/// the bank is ±45. The curve meets ±45 near 30.
	/// </summary>
	public float getRotateZ_new(Transform srcTF,Quaternion preQua,Quaternion destQua){
		float rotateZ = 0;
		
		Quaternion offsetQua =  Quaternion.Inverse(preQua) *destQua;
		float rotateSum = Mathf.DeltaAngle(offsetQua.eulerAngles.y,0);
		
		if(Mathf.Abs(rotateSum) < 10){
			rotateZ = 0;
		}else if(Mathf.Abs(rotateSum) <30){
			if(rotateSum < 0){
				rotateZ = (-210)/rotateSum - 52;
			}else {
				rotateZ = (-210)/rotateSum + 52;
			}
		}else {
			if(rotateSum <0){
				rotateZ = -45;
			}else{
				rotateZ = 45;
			}
		}
		return rotateZ;
	}

	/// <summary>
	/// True when the enemy lies more than about 107 degrees from the nose (cosine below -0.3).
	/// </summary>
	public bool isAIBack(){
		Transform selfTF = thisTransform;
		Transform targetTF = enemyTF;
		if(!targetTF)
			return false;
		
		Vector3 curGoalDistance = targetTF.position - selfTF.position;
		float cosA = Vector3.Dot(selfTF.forward.normalized,curGoalDistance.normalized);

		if(cosA <-0.3f){
			return true;
		}

		return false;
	}
	/// <summary>
	/// enemyTF must be set. True when the fighter is over 200 units above the enemy.
	/// </summary>
	public bool isPlayerTop(){
		Transform selfTF = thisTransform;
		Transform targetTF = enemyTF;
		if(selfTF.position.y - targetTF.position.y >200){
			return true;
		}
		return false;
	}
	public void AIResearch(){
		startStopTime = Time.time;
	}
	/// <summary>
	/// isFindTime then reports false for noFindTime (3 s).
	/// </summary>
	public void AIDestroy(){
		startNoFindTime = Time.time;	
	}
	public bool isStopTime(){
		if(startStopTime + stopTime > Time.time){
			return true;
		}
		return false;
	}
	public bool isFindTime(){
		if(startNoFindTime + noFindTime > Time.time){
			return false;
		}
		return true;
	}
	public bool canFlyWithNoEnemy(){
		if(lastFlyWithNoEnemyTime + flyWithNoEnemyTimeInterval < Time.time){
			return true;
		}
		return false;
	}
	/// <summary>
	/// All three setters share currentZoom and cameraFollowPositionVelocity. Resetting that
	/// velocity elsewhere affects all axes.
	/// </summary>
	private void setZoomCameraUp(float zoomDest, float needTime)
	{
		currentZoom.y = Mathf.SmoothDamp (currentZoom.y, zoomDest,ref cameraFollowPositionVelocity.y,needTime);
		zoomCameraCombine.currentZoomUp = currentZoom.y;
	}
	public void setZoomCameraRight(float targetZoomRight, float needTime)
	{
		currentZoom.x =Mathf.SmoothDamp(currentZoom.x,targetZoomRight,ref cameraFollowPositionVelocity.x,needTime);
		zoomCameraCombine.currentZoomRight = currentZoom.x;
	}
	public void setZoomCameraForward(float targetZoomForward, float needTime)
	{
		
		currentZoom.z = Mathf.SmoothDamp(currentZoom.z,targetZoomForward,ref cameraFollowPositionVelocity.z,needTime);
		// The speed offset is added after damping: a -25 target while boosting gives -55.
		zoomCameraCombine.currentZoomForward = currentZoom.z + currentSpeedForward;
		
	}
}
