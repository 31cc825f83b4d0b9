/*
 * Runs the locally controlled plane: Awake seeds per-weapon ammo tables from the user profile,
 * subscribes to Messenger events, and builds fighter, missile and cannon stats from DataManager
 * tables, tech levels, durability and owned props. Button events arrive through Messenger;
 * missiles alternate between a left and right mount, each dropped by an iTween move whose
 * completion callback launches the missile and schedules a remount after reloadTime. Cannon fire
 * drains a per-cannon firing-time budget that Update refills and a coroutine resets after cooling.
 * Damage comes in locally through WeaponApplyDamage or remotely as a pipe-separated string, and
 * lethal damage runs Dead, then Statistics, then Destroy. OnDestroy removes each listener added in
 * Awake and, unless the app is quitting or a level is loading, writes the remaining ammo back to
 * the profile.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

public class Fighter : FighterBaseClass
{
		/// <summary>
		/// Found in Start at "Fighter/GunFire"; switched on while cannon rounds fire and off on
		/// release, move-off or the start of cooling.
		/// </summary>
		public GameObject gunFire;
		/// <summary>
		/// Assigned only when the child "Fighter/GunFire2" exists, so every use checks it first.
		/// </summary>
		public GameObject gunFire2;
		public GameModes gameMode;
		/// <summary>
		/// Counted up in Statistics and reset to 0 in InitFighter; in 1v1 and 2v2, deaths above 6
		/// stop costing durability.
		/// </summary>
		private int myCurrentDeath;
		/// <summary>
		/// Remaining count per missile name: seeded in Awake, mirrored from tempMissileCount on
		/// each fire, raised by rewards, scanned by GetBestMissile and saved to the profile in
		/// OnDestroy.
		/// </summary>
		private Dictionary<string, int> missileCount = new Dictionary<string, int> ();
		/// <summary>
		/// Cannon counterpart of missileCount, updated in CannonFire and AddRewardCannon and saved
		/// in OnDestroy.
		/// </summary>
		private Dictionary<string, int> cannonCount = new Dictionary<string, int> ();
		private PlaneObject po;
		private MissileObject mo;
		private CannonObject co;
		/// <summary>
		/// Profile map from fighter name to tech name to owned level; each stat lookup checks
		/// ContainsKey first and falls back to a default level.
		/// </summary>
		private Dictionary<string, Dictionary<string, int>> ownerTechs;
		/// <summary>
		/// Scratch value reused for every tech lookup; each stat overwrites it just before reading
		/// the tech table, so a stat must never read it before its own assignment.
		/// </summary>
		private int techLevel;
		/// <summary>
		/// Set from the fighter's wear in InitFighter and passed to GetProperty for HP, speed, turn
		/// speed and weapon damage; range and tracking stats pass 1f instead.
		/// </summary>
		private float duraPercent = 1.0f;
		/// <summary>
		/// Working count for the selected missile; MissileAction only checks it for non-base
		/// missiles.
		/// </summary>
		public int tempMissileCount;
		private int consumeMissileCount;
		public float DFMAddMissileDegree = 10f;
		/// <summary>
		/// Remembers whether the DFM button was last lit, so the "off" message goes out once per
		/// change instead of every frame; starting true makes the first unlocked frame send one
		/// "off".
		/// </summary>
		private bool DFMLight = true;
		private bool isBaseType_missile;
		/// <summary>
		/// Local y target, z target and duration of the iTween drop that lowers a missile from its
		/// mount before launch.
		/// </summary>
		public float yPosition = -8.5437f;
		public float zPosition = -5f;
		public float yPositionTime = 0.1f;
		/// <summary>
		/// Mount busy flags: set when a drop starts, cleared by MountMissileLeft or
		/// MountMissileRight after reloadTime.
		/// </summary>
		private bool isLeft;
		private bool isRight;
		/// <summary>
		/// Name and view ID for the right-side launch; the left side has its own pair below so both
		/// missiles can be in flight at once without overwriting each other's identity.
		/// </summary>
		private string missileName = "Missile";
		private PhotonViewID viewID = PhotonViewID.unassigned;
		private string leftMissileName = "Missile";
		private PhotonViewID leftViewID = PhotonViewID.unassigned;
	
		public int tempCannonCount;
		private int consumeCannonCount;
		private bool isBaseType_cannon;
		/// <summary>
		/// Remaining firing time per cannon name: drained in CannonFire, refilled in
		/// RecoveryContinueTime and reset to full by the CoolCannon coroutine.
		/// </summary>
		private Dictionary<string, float> continueTimeTemps = new Dictionary<string, float> ();
		/// <summary>
		/// Cooling marker per cannon: 0 means ready, cannonCoolingTime while cooling, so the
		/// cooling branch of CannonFire starts only one coroutine.
		/// </summary>
		private Dictionary<string, float> coolingTimeTemps = new Dictionary<string, float> ();
		/// <summary>
		/// Full firing-time budget per cannon, stored only the first time that cannon is
		/// initialized.
		/// </summary>
		private Dictionary<string, float> cannonContinueTimes = new Dictionary<string, float> ();
		/// <summary>
		/// Every cannon initialized so far; RecoveryContinueTime walks this list so unselected
		/// cannons keep recovering.
		/// </summary>
		public List<string> cannonNames = new List<string> ();
		float continueTimeTemp;
		float coolingTimeTemp;
		/// <summary>
		/// Scheduled time of the next cannon round, advanced by cannonFireRateTime per round.
		/// </summary>
		private float nextFireTime;

		/// <summary>
		/// Set in OnApplicationQuit so OnDestroy skips broadcasts and profile writes during
		/// shutdown.
		/// </summary>
		private bool gameQuit;

		#region Init

		void Awake ()
		{
				// Dictionary.Add throws on a duplicate key, so when the current missile is the
				// base missile it is added once with 0; otherwise the owned count and a base entry
				// of 0 are both added.
				if (MonoSingleton<UserProfile>.inst.CurrentMissile == MonoSingleton<UserProfile>.inst.baseMissile) {
						missileCount.Add (MonoSingleton<UserProfile>.inst.CurrentMissile, 0);
				} else {
						missileCount.Add (MonoSingleton<UserProfile>.inst.CurrentMissile, MonoSingleton<UserProfile>.inst.OwnerMissileCounts [MonoSingleton<UserProfile>.inst.CurrentMissile]);
						missileCount.Add (MonoSingleton<UserProfile>.inst.baseMissile, 0);
				}
				if (MonoSingleton<UserProfile>.inst.CurrentCannon == MonoSingleton<UserProfile>.inst.baseCannon) {
						cannonCount.Add (MonoSingleton<UserProfile>.inst.CurrentCannon, 0);
				} else {
						cannonCount.Add (MonoSingleton<UserProfile>.inst.CurrentCannon, MonoSingleton<UserProfile>.inst.OwnerCannonCounts [MonoSingleton<UserProfile>.inst.CurrentCannon]);
						cannonCount.Add (MonoSingleton<UserProfile>.inst.baseCannon, 0);
				}
				// Must be set before the Init calls, which all branch on Training.
				gameMode = MonoSingleton<UserProfile>.inst.gameInfo.gameMode;

				Messenger<float,float,string,Transform,int,string,Camps>.AddListener ("WeaponApplyDamage", WeaponApplyDamage);

				Messenger<POINTER_INFO>.AddListener ("MissileButtonAction", MissileButtonAction);
		
				Messenger<POINTER_INFO>.AddListener ("CannonButtonAction", CannonButtonAction);
				Messenger<string>.AddListener ("ChangeMissile", ChangeMissile);
				Messenger<string>.AddListener ("ChangeCannon", ChangeCannon);


				Messenger.AddListener ("DFMAction", DFMAction);
				Messenger.AddListener ("RefreshWeaponAward", RefreshWeaponAward);
				Messenger.AddListener ("OwnerMissileChanged", OwnerMissileChanged);
				Messenger.AddListener ("OwnerCannonChanged", OwnerCannonChanged);
				Messenger<string,int>.AddListener ("AddRewardCannon", AddRewardCannon);
				Messenger<string,int>.AddListener ("AddRewardMissile", AddRewardMissile);
				isLocal = true;

				// InitFighter has to run first: InitMissile and InitCannon read po, ownerTechs and
				// duraPercent that it sets.
				InitCommon ();
				string airframe;
				if (gameMode == GameModes.Training) {
						InitFighter (MonoSingleton<UserProfile>.inst.trainingFighter);
						InitMissile (MonoSingleton<UserProfile>.inst.trainingMissile);
						InitCannon (MonoSingleton<UserProfile>.inst.trainingCannon);
						airframe = MonoSingleton<UserProfile>.inst.trainingFighter;
				} else {
						InitFighter (MonoSingleton<UserProfile>.inst.CurrentFighter);
						InitMissile (MonoSingleton<UserProfile>.inst.CurrentMissile);
						InitCannon (MonoSingleton<UserProfile>.inst.CurrentCannon);
						airframe = MonoSingleton<UserProfile>.inst.CurrentFighter;
				}

				// sharedMaterial is the material asset itself, so textures set here apply to every
				// renderer sharing it; each slot is filled only when empty, the normal map from
				// the downloaded asset and the colour map from Resources by airframe name.
				Material planeMaterial = myTransform.Find ("Fighter/Airframe").GetComponent<Renderer> ().sharedMaterial;
				if (planeMaterial.GetTexture ("_NormalTex") == null) {
						planeMaterial.SetTexture ("_NormalTex", MonoSingleton<DownloadObbExample>.inst.asset.Load (airframe, typeof(Texture)) as Texture);
				}
				if (planeMaterial.GetTexture ("_MainTex") == null) {
						planeMaterial.SetTexture ("_MainTex", Resources.Load ("Textures/PlaneColor/" + airframe) as Texture);
				}
		}

		void Start ()
		{
				//火炎
				gunFire = myTransform.Find ("Fighter/GunFire").gameObject;
				if (myTransform.Find ("Fighter/GunFire2")) {
						gunFire2 = myTransform.Find ("Fighter/GunFire2").gameObject;
				}
				// The plane's own camera becomes CameraManager's current camera.
				MainCamera = myTransform.Find ("CameraOffset/Main Camera").camera;
				consumeMissileCount = 0;
				consumeCannonCount = 0;
				MonoSingleton<CameraManager>.inst.CurrentCamera = MainCamera;
				// Start runs after Awake, so HP and power already equal HPTemp and powerTemp and
				// both bars start at 1; both missile icons are shown.
				Messenger<float>.Broadcast ("UpdateHPValue", HP / HPTemp);
				Messenger<float>.Broadcast ("UpdatePowerValue", power / powerTemp);
				Messenger<bool>.Broadcast ("MissileHideLeft", false);
				Messenger<bool>.Broadcast ("MissileHideRight", false);
		}

		/**
		 * fighter
		 */
		private void InitFighter (string name)
		{
				// Each stat below picks a tech level from ownerTechs[name] (default 0 when missing
				// or in Training) and feeds that tech's property value at the level into
				// Utils.GetProperty or a base-times-(1+value) formula.
				po = DataManager.Planes [name];
				ownerTechs = MonoSingleton<UserProfile>.inst.OwnerTechs;
				duraPercent = Utils.GetDuraPercent (MonoSingleton<UserProfile>.inst.Durability (name), po.durability);
				
				// Owned count of the prop at propNames[2]; when positive outside Training HP is
				// multiplied, e.g. HP 1000 with propAddAmor 0.2 becomes 1200.
				int propAddAmor = MonoSingleton<UserProfile>.inst.OwnerProps [DataManager.propNames [2]];
				// Called before hasMissile and the add* fields are read below.
				po.GetAdditionProperty ();
				hasMissile = po.hasMissile;
				
				if (gameMode != GameModes.Training && ownerTechs [name].ContainsKey ("ArmorTech"))
						techLevel = ownerTechs [name] ["ArmorTech"];
				else
						techLevel = 0;
				HP = Utils.GetProperty (po.hp, duraPercent, new float[]{
						po.addHp,
						DataManager.Techs ["ArmorTech"].propertys [0].propertyValue [techLevel]
				});

				if (gameMode != GameModes.Training && propAddAmor > 0) {
						HP *= 1 + DataManager.propAddAmor;
				}

				power = po.power;
				// Training gives effectively unlimited power.
				if (gameMode == GameModes.Training)
						power = 99999;
		
				if (gameMode != GameModes.Training && ownerTechs [name].ContainsKey ("HighSpeedPropeller")) {
						techLevel = ownerTechs [name] ["HighSpeedPropeller"];
				} else
						techLevel = 0;
				fighterSpeed = Utils.GetProperty (po.speed, duraPercent, new float[]{
						DataManager.Techs ["HighSpeedPropeller"].propertys [0].propertyValue [techLevel]
				});
				
				if (gameMode != GameModes.Training && ownerTechs [name].ContainsKey ("AdvancedTransformationEngine"))
						techLevel = ownerTechs [name] ["AdvancedTransformationEngine"];
				else
						techLevel = 0;
				rotateSpeed = Utils.GetProperty (po.rotateSpeed, duraPercent, new float[]{
						po.addRotateSpeed,
						DataManager.Techs ["AdvancedTransformationEngine"].propertys [0].propertyValue [techLevel]
				});
				
				x2Attack = po.x2Attack + po.addX2Attack;
				
				
				if (gameMode != GameModes.Training && ownerTechs [name].ContainsKey ("ImprovedLaunchRail"))
						techLevel = ownerTechs [name] ["ImprovedLaunchRail"];
				else
						techLevel = 0;
				
				// Reload time grows with the tech value: a base of 4 s and a value of 0.25 give 4
				// + 4 * 0.25 = 5 s.
				reloadTime = po.properties.missileReloadTime + po.properties.missileReloadTime * DataManager.Techs ["ImprovedLaunchRail"].propertys [0].propertyValue [techLevel];

				if (gameMode != GameModes.Training && ownerTechs [name].ContainsKey ("EnergyTech"))
						techLevel = ownerTechs [name] ["EnergyTech"];
				else
						techLevel = 0;
				recoveryOfPowerPerSecond = po.properties.powerResume + po.properties.powerResume * DataManager.Techs ["EnergyTech"].propertys [0].propertyValue [techLevel];
				if (gameMode != GameModes.Training && ownerTechs [name].ContainsKey ("HawkeyeSystem"))
						techLevel = ownerTechs [name] ["HawkeyeSystem"];
				else
						techLevel = 5;
				DFMRange = po.properties.DFMRange + po.properties.DFMRange * DataManager.Techs ["HawkeyeSystem"].propertys [0].propertyValue [techLevel];
				// Square of half the range, for comparing squared distances without a square root:
				// DFMRange 200 gives 100 * 100 = 10000.
				DFMRangeDistance = DFMRange * 0.5f * (DFMRange * 0.5f);
				// Extra tracking angle used in MissileFire while inside the DFM ring, taken from
				// the tech's second property.
				DFMAddMissileDegree = po.properties.missileDegree * DataManager.Techs ["HawkeyeSystem"].propertys [1].propertyValue [techLevel];
		
		
				// Speed band around the cruise speed: fighterSpeed 90 gives maxSpeed 90 * 1.25 =
				// 112.5 and minSpeed 90 * 0.75 = 67.5.
				maxSpeed = fighterSpeed * (1 + fighterSpeed / (360));
				minSpeed = fighterSpeed * (1 - fighterSpeed / (360));
		
				// Starting maxima kept as denominators for the HP and power bar ratios.
				powerTemp = power;
				HPTemp = HP;
		
				myCurrentDeath = 0;
		}

		/**
		 * missile
		 */
		private void InitMissile (string name)
		{
				// Owned count of the prop at propNames[1]; when positive outside Training it
				// boosts both missile and cannon damage.
				int propAtackFire = MonoSingleton<UserProfile>.inst.OwnerProps [DataManager.propNames [1]];
		
				mo = DataManager.Missiles [name];
				// Missile and cannon techs are read for CurrentFighter, and only outside Training,
				// so the training fighter never needs an ownerTechs entry.
				if (gameMode != GameModes.Training && ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter].ContainsKey ("StabilityControlSystem"))
						techLevel = ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter] ["StabilityControlSystem"];
				else
						techLevel = 0;
				
				// Training uses fixed values: 500 damage and a 360-degree tracking angle.
				if (gameMode == GameModes.Training) {
						missileDamage = 500f;
				} else {
						// Base missile damage comes from the plane, then the missile's bonus and
						// the tech value are applied through GetProperty with durability.
						missileDamage = Utils.GetProperty (po.missileDamage, duraPercent, new float[]{
								mo.addMissileDamage,
								DataManager.Techs ["StabilityControlSystem"].propertys [0].propertyValue [techLevel]
						});
				}

				if (gameMode != GameModes.Training && propAtackFire > 0) {
						missileDamage *= 1 + DataManager.propAddAttack;
				}
		
				if (gameMode != GameModes.Training && ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter].ContainsKey ("RocketProjectileRotationStability"))
						techLevel = ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter] ["RocketProjectileRotationStability"];
				else
						techLevel = 0;
				if (gameMode == GameModes.Training) {
						missileTraceDegree = 360;
				} else {
		
						missileTraceDegree = Utils.GetProperty (mo.properties.missileDegree, 1f, new float[]{
								mo.addMissileDegree,
								DataManager.Techs ["RocketProjectileRotationStability"].propertys [0].propertyValue [techLevel]
						});
				}
				missileAttackRange = mo.properties.missileRange;
				// Planes without missiles lock at cannon range instead; the result is squared for
				// squared-distance checks.
				lockDistance = Utils.GetProperty (mo.properties.missileAttackDistance, 1f, new float[]{
						mo.addMissileAttackDistance});

				if (!po.hasMissile) {
						lockDistance = cannonAttackDistance;
				}
				lockDistance *= lockDistance;
				isBaseType_missile = mo.isBaseType;
				// Base missiles start at 0 because their count is never checked; special missiles
				// load their count from the training table or missileCount, which must already
				// hold name.
				if (isBaseType_missile) {
						tempMissileCount = 0;
				} else {
						if (gameMode == GameModes.Training) {
								tempMissileCount = MonoSingleton<UserProfile>.inst.trainingMissilesCount [name];
						} else {
								tempMissileCount = missileCount [name];
						}
				}
				consumeMissileCount = 0;
				// The count UI is refreshed before the mount meshes are swapped for the new
				// missile.
				Messenger<int,bool>.Broadcast ("UpdateMissileCount", tempMissileCount, isBaseType_missile);
				LoadMissileObj (name);
		}

		void LoadMissileObj (string missileName)
		{
				// The texture goes on the left missile's shared material, the mesh on both mounts;
				// planes without missiles skip this.
				if (hasMissile) {
						leftMissile.renderer.sharedMaterial.mainTexture = Resources.Load ("Textures/Missiles/" + missileName) as Texture;
						Mesh m = (Mesh)Resources.Load ("Models/Missiles/" + missileName, typeof(Mesh));
						leftMissile.GetComponent<MeshFilter> ().sharedMesh = m;
						rightMissile.GetComponent<MeshFilter> ().sharedMesh = m;
				}
		}

		/**
		 * Cannon
		 */
		private void InitCannon (string name)
		{
				// Same pattern as InitMissile: the plane gives base damage, the cannon and tech
				// add bonuses, and the attack prop multiplies outside Training.
				co = DataManager.Cannons [name];
		
				int propAtackFire = MonoSingleton<UserProfile>.inst.OwnerProps [DataManager.propNames [1]];
		
				if (gameMode != GameModes.Training && ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter].ContainsKey ("FracturingTech"))
						techLevel = ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter] ["FracturingTech"];
				else
						techLevel = 0;
				
				cannonDamage = Utils.GetProperty (po.cannonDamage, duraPercent, new float[]{
						co.addCannonDamage,
						DataManager.Techs ["FracturingTech"].propertys [0].propertyValue [techLevel]
				});

				if (gameMode != GameModes.Training && propAtackFire > 0) {
						cannonDamage *= 1 + DataManager.propAddAttack;
				}
		
				if (gameMode != GameModes.Training && ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter].ContainsKey ("AdvancedLauncher"))
						techLevel = ownerTechs [MonoSingleton<UserProfile>.inst.CurrentFighter] ["AdvancedLauncher"];
				else
						techLevel = 0;

				// Firing-time budget is not reduced by wear (durability 1f).
				cannonContinueTime = Utils.GetProperty (co.properties.cannonContinueTime, 1f, new float[]{
						co.addCannonContinueTime,
						DataManager.Techs ["AdvancedLauncher"].propertys [0].propertyValue [techLevel]
				});
				cannonCoolingTime = co.properties.cannonCoolTime;
				// Stored only on first initialization, so switching back to a cannon keeps its
				// partly drained or cooling state.
				if (!cannonContinueTimes.ContainsKey (name)) {
						cannonContinueTimes.Add (name, cannonContinueTime);
				}
				if (!continueTimeTemps.ContainsKey (name)) {
						continueTimeTemps.Add (name, cannonContinueTime);
				}
		
				// 0 marks the cannon as ready to fire.
				if (!coolingTimeTemps.ContainsKey (name)) {
						coolingTimeTemps.Add (name, 0);
				}
		
				continueTimeTemp = cannonContinueTime;
				cannonAttackRange = Utils.GetProperty (co.properties.cannonRange, 1f, new float[]{
						co.aadCannonRange});

				cannonAttackDistance = co.properties.cannonAttackDistance;
				isBaseType_cannon = co.isBaseType;
				if (isBaseType_cannon) {
						tempCannonCount = 0;
				} else {
						if (gameMode == GameModes.Training) {
								tempCannonCount = MonoSingleton<UserProfile>.inst.trainingCannonsCount [name];
						} else {
								tempCannonCount = cannonCount [name];
						}
				}
				// Registering the name lets RecoveryContinueTime refill this cannon after the
				// player switches away.
				if (!cannonNames.Contains (name)) {
						cannonNames.Add (name);
				}

				consumeCannonCount = 0;
				Messenger<int,bool>.Broadcast ("UpdateCannonCount", tempCannonCount, isBaseType_cannon);
		}

		#endregion

		void Update ()
		{

				// Per frame: lock tracking, power regeneration, cannon budget recovery, then the
				// DFM button light.
				UpdateForLockTarget ();
				RecoveryPower ();
				RecoveryContinueTime ();
				
				
				//量の点灯を判断
				if (targetLockTime > DFMTime && !MonoSingleton<CameraManager>.inst.inAutoCameraPerspective) {
						// "true" is sent every frame while the lock time exceeds DFMTime outside
						// auto-camera view; "false" only on the first frame after.
						Messenger<bool>.Broadcast ("LightDFMButton", true);
						DFMLight = true;
				} else {
						if (DFMLight) {
								Messenger<bool>.Broadcast ("LightDFMButton", false);
								DFMLight = false;
						}
				}
		}

		#region Action

		public void MissileButtonAction (POINTER_INFO ptr)
		{
				// Missiles fire only on taps, not on holds.
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {			
						MissileAction ();
				}
		}

		public void CannonButtonAction (POINTER_INFO ptr)
		{
				// Holding sends NO_CHANGE or PRESS events, each firing; TAP is in both lists, so a
				// tap fires and then stops firing straight away.
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
						CannonAction ();
				}
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
						isCannonFire = false;
						Messenger<bool>.Broadcast ("CannonFireAction", false);
						gunFire.SetActiveRecursively (false);
						if (gunFire2) {
								gunFire2.SetActiveRecursively (false);
						}
						// Remote copies are told that firing stopped.
						if (playerEventSync) {
								playerEventSync.CannonFireEvent (isCannonFire);
						}
				}
		}

		public
				void MissileAction ()
		{
				// Nothing happens after game over or on planes without missiles.
				if (GameManager.inst.gameState == GameState.GameOver) {
						return;
				}
				if (!hasMissile) {
						return;
				}
				// Broadcast on every accepted press, even when no missile leaves a mount.
				Messenger.Broadcast ("MissileFire");
				// Base missiles are unlimited; special missiles fire while the count is positive,
				// and emptying or being already empty plays an animation suggesting the best other
				// missile.
				if (isBaseType_missile) {
						MissileFire ();
				} else if (tempMissileCount > 0) {
						MissileFire ();
						if (tempMissileCount <= 0) {
								Messenger<string>.Broadcast ("PlayAnimMissile", GetBestMissile (fighterCommon.userInfo.currentMissile));		
						}
				} else {
						Messenger<string>.Broadcast ("PlayAnimMissile", GetBestMissile (fighterCommon.userInfo.currentMissile));
				}
				if (!isBaseType_missile) {
						Messenger<int,bool>.Broadcast ("UpdateMissileCount", tempMissileCount, isBaseType_missile);
				}
		}

		public void ChangeMissile (string name)
		{
				// In Training the outgoing missile's remaining count is saved so switching back
				// restores it; elsewhere missileCount already holds it.
				if (gameMode == GameModes.Training) {
						MonoSingleton<UserProfile>.inst.trainingMissilesCount [fighterCommon.userInfo.currentMissile] = tempMissileCount;
						MonoSingleton<UserProfile>.inst.trainingMissile = name;
				}
				fighterCommon.userInfo.currentMissile = name;
				InitMissile (fighterCommon.userInfo.currentMissile);
		}

		public void MissileFire ()
		{
				// iTween moves only the given y and z in local space with an exponential ease-in,
				// then calls the named oncomplete method on this object.
				Hashtable para = new Hashtable ();
				para.Add ("y", yPosition);
				para.Add ("z", zPosition);
				para.Add ("isLocal", true);
				para.Add ("time", yPositionTime);
				para.Add ("easetype", iTween.EaseType.easeInExpo);
				para.Add ("oncompletetarget", gameObject);
		
				// Inside the DFM ring tracking widens, e.g. 30 + 10 = 40 degrees.
				if (MonoSingleton<DFMController>.inst.inRing) {
						tempMissileTraceDegree = missileTraceDegree + DFMAddMissileDegree;
				} else {
						tempMissileTraceDegree = missileTraceDegree;
				}
		
				// The left mount is used first, then the right; when both are busy or hidden
				// nothing fires. The count drops here, when the drop starts, not at launch.
				if ((leftMissile.renderer.enabled) && !isLeft) {
						Messenger<bool>.Broadcast ("MissileHideLeft", true);
						para.Add ("oncomplete", "LeftMissileFallComplete");
						iTween.MoveTo (leftMissile.gameObject, para);
						isLeft = true;
						tempMissileCount--;
						missileCount [fighterCommon.userInfo.currentMissile] = tempMissileCount;
						if (playerEventSync) {
								// A 32-hex-digit Guid name and a network view ID are made now and
								// kept in fields so the fall callback launches the local missile
								// under the same identity sent to other clients.
								leftMissileName = "Missile" + System.Guid.NewGuid ().ToString ("N");
								leftViewID = PhotonNetwork.AllocateViewID ();
								playerEventSync.MissileFireEvent (target, tempMissileTraceDegree, x2Attack, missileDamage, leftMissileName, leftViewID, fighterCommon.userInfo.currentMissile);
						}
				} else if ((rightMissile.renderer.enabled) && !isRight) {
						Messenger<bool>.Broadcast ("MissileHideRight", true);
						para.Add ("oncomplete", "RightMissileFallComplete");
						iTween.MoveTo (rightMissile.gameObject, para);
						isRight = true;
						tempMissileCount--;
						missileCount [fighterCommon.userInfo.currentMissile] = tempMissileCount;
						if (playerEventSync) {
								missileName = "Missile" + System.Guid.NewGuid ().ToString ("N");
								viewID = PhotonNetwork.AllocateViewID ();
								playerEventSync.MissileFireEvent (target, tempMissileTraceDegree, x2Attack, missileDamage, missileName, viewID, fighterCommon.userInfo.currentMissile);
						}
				}
		}

		void LeftMissileFallComplete ()
		{
				// Hides the mount mesh, launches the real missile under the stored name and view
				// ID, puts the mesh back at its mount position, and schedules the remount; Invoke
				// looks up MountMissileLeft by string, so renaming that method breaks the remount
				// silently.
				leftMissile.renderer.enabled = false;
				PlayMissileFireSound ();
				MissileFire_Base (leftMissile, leftMissileName, leftViewID, fighterCommon.userInfo.currentMissile);
				leftMissile.localPosition = missilePositionL;
				Invoke ("MountMissileLeft", reloadTime);
		}

		void RightMissileFallComplete ()
		{
				// Right-side counterpart, using missileName and viewID.
				rightMissile.renderer.enabled = false;
				PlayMissileFireSound ();
				MissileFire_Base (rightMissile, missileName, viewID, fighterCommon.userInfo.currentMissile);
				rightMissile.localPosition = missilePositionR;
				Invoke ("MountMissileRight", reloadTime);
		}

		void MountMissileLeft ()
		{
				// Shows the mounted missile again, frees the mount for MissileFire and shows its
				// UI icon.
				if (!leftMissile.renderer.enabled) {
						leftMissile.renderer.enabled = true;
				}
				isLeft = false;
				Messenger<bool>.Broadcast ("MissileHideLeft", false);
		}

		void MountMissileRight ()
		{
				if (!rightMissile.renderer.enabled) {
						rightMissile.renderer.enabled = true;
				}
				isRight = false;
				Messenger<bool>.Broadcast ("MissileHideRight", false);
		}

		void PlayMissileFireSound ()
		{
				if (isBaseType_missile) {
						SoundManager.inst.PlayMissileFireSound ("MissileFireSound_Base");						
				} else {
						SoundManager.inst.PlayMissileFireSound ("MissileFireSound_Special");
				}
		}

		void PlayCannonFireSound ()
		{
				if (isBaseType_cannon) {
						SoundManager.inst.PlayCannonFireSound ("CannonFireSound_Base");						
				} else {
						SoundManager.inst.PlayCannonFireSound ("CannonFireSound_Special");
				}
		}

		public void CannonAction ()
		{
				// Runs for each firing button event; a special cannon with no rounds left only
				// plays the suggestion animation for the best other cannon.
				if (isBaseType_cannon) {
						CannonFire ();
				} else if (tempCannonCount > 0) {
						CannonFire ();
				} else {
						Messenger<string>.Broadcast ("PlayAnimCannon", GetBestCannon (fighterCommon.userInfo.currentCannon));
				}
				if (!isBaseType_cannon) {
						Messenger<int,bool>.Broadcast ("UpdateCannonCount", tempCannonCount, isBaseType_cannon);
				}
		}

		private void ChangeCannon (string name)
		{
				// In Training the outgoing cannon's count is saved before switching; InitCannon
				// keeps the new cannon's stored budget if it was used before.
				if (gameMode == GameModes.Training) {
						MonoSingleton<UserProfile>.inst.trainingCannonsCount [fighterCommon.userInfo.currentCannon] = tempCannonCount;
						MonoSingleton<UserProfile>.inst.trainingCannon = name;
				}
				fighterCommon.userInfo.currentCannon = name;
				InitCannon (fighterCommon.userInfo.currentCannon);
		}

		public
				void CannonFire ()
		{
				// No firing after game over.
				if (GameManager.inst.gameState == GameState.GameOver) {
						return;
				}
				// Fires while the remaining budget is zero or more, so the budget can dip just
				// below zero on the last frame.
				if (continueTimeTemps [fighterCommon.userInfo.currentCannon] >= 0) {
						// When the schedule is more than one interval behind, as after a release,
						// it is reset to one frame ago so firing resumes with one round instead of
						// a burst making up the gap.
						if (Time.time - cannonFireRateTime > nextFireTime) {
								nextFireTime = Time.time - Time.deltaTime;
						}
						// Fires every round due this frame: at rate 0.1 s and deltaTime 0.25,
						// reset time t - 0.25 gives rounds at t - 0.25, t - 0.15 and t - 0.05,
						// three in all.
						while (nextFireTime < Time.time && (isBaseType_cannon || tempCannonCount > 0)) {
								if (!isCannonFire) {
										isCannonFire = true;
										if (playerEventSync) {
												playerEventSync.CannonFireEvent (isCannonFire);
										}
								}
								PlayCannonFireSound ();
								// The fighter named "B17" uses two rounds per shot; only special
								// cannons are clamped at 0, since base cannons never check their
								// count.
								if (MonoSingleton<UserProfile>.inst.CurrentFighter == "B17") {
										tempCannonCount -= 2;
								} else {
										tempCannonCount--;
								}
								if (!isBaseType_cannon && tempCannonCount < 0) {
										tempCannonCount = 0;
								}
								// Mirrored so OnDestroy saves the current count.
								cannonCount [fighterCommon.userInfo.currentCannon] = tempCannonCount;
								nextFireTime += cannonFireRateTime;
								CannonFire_Base ();
								gunFire.SetActiveRecursively (true);
								if (gunFire2) {
										gunFire2.SetActiveRecursively (true);
								}
						}
						// The budget drains by one frame time per call; a full budget of 5 with 2
						// left shows progress 1 - 2/5 = 0.6.
						continueTimeTemps [fighterCommon.userInfo.currentCannon] -= Time.deltaTime;
						Messenger<float,string>.Broadcast ("UpdateCannonProgress", 1 - continueTimeTemps [fighterCommon.userInfo.currentCannon] / cannonContinueTimes [fighterCommon.userInfo.currentCannon], fighterCommon.userInfo.currentCannon);
						Messenger<bool>.Broadcast ("CannonFireAction", true);
				} else if (continueTimeTemps [fighterCommon.userInfo.currentCannon] < 0 && coolingTimeTemps [fighterCommon.userInfo.currentCannon] == 0) {
						isCannonFire = false;
						if (playerEventSync) {
								playerEventSync.CannonFireEvent (isCannonFire);
						}
						SoundManager.inst.PlayCannonFireSound ("CannonCoolingSound");
						coolingTimeTemps [fighterCommon.userInfo.currentCannon] = cannonCoolingTime;
						Messenger<bool>.Broadcast ("CannonFireAction", false);
						gunFire.SetActiveRecursively (false);
						if (gunFire2) {
								gunFire2.SetActiveRecursively (false);
						}
						StartCoroutine (CoolCannon (fighterCommon.userInfo.currentCannon, cannonCoolingTime));
				}
		}

		IEnumerator CoolCannon (string name, float time)
		{
				// Takes the cannon name so the right entry is reset even if the player switches
				// cannons during cooling; the budget returns to full and the bar to empty.
				yield return new WaitForSeconds (time);
				coolingTimeTemps [name] = 0;
				continueTimeTemps [name] = cannonContinueTimes [name];
				Messenger<float,string>.Broadcast ("UpdateCannonProgress", 0, name);		
		}

		void RecoveryContinueTime ()
		{
				// Each frame every known cannon regains one second of budget per second, capped at
				// full: 4.99 of 5 plus 0.02 gives 5. The selected cannon is skipped while firing,
				// and budgets at or below zero wait for CoolCannon.
				foreach (string name in cannonNames) {
						if (name == fighterCommon.userInfo.currentCannon) {
								if (isCannonFire) {
										continue;
								} else {
										Messenger<float,string>.Broadcast ("UpdateCannonProgress", 1 - continueTimeTemps [name] / cannonContinueTimes [name], name);
								}
						}
						if (continueTimeTemps [name] > 0) {
								if (continueTimeTemps [name] + Time.deltaTime < cannonContinueTimes [name]) {
										continueTimeTemps [name] += Time.deltaTime;
								} else {
										continueTimeTemps [name] = cannonContinueTimes [name];
								}
						}
				}
		}

		void CoolCannon ()
		{
				coolingTimeTemp = 0f;
				continueTimeTemp = cannonContinueTime;
				Messenger<float,string>.Broadcast ("UpdateCannonProgress", 0, fighterCommon.userInfo.currentCannon);
		}

		#endregion

		#region Damage

		private void WeaponApplyDamage (float damage, float damageModulus, string whoCauseDamage, Transform trans, int weaponFlag, string alias, Camps camp)
		{
				// Damage messages reach every listener; only the one whose transform matches
				// applies it, with flag 0 marking a local hit.
				if (trans == myTransform || trans == fighterTransform) {
						ApplyDamage (damage, damageModulus, whoCauseDamage, 0, weaponFlag, alias, camp);
				}
		}

		public
				void ApplyDamage_Remote (string param)
		{
				// Expects "damage|modulus|cause|weaponFlag|alias|camp"; floats parse with the
				// invariant culture so a "." decimal works on any device locale, the camp parses
				// case-insensitively, and flag 1 stops the hit being re-sent. Missing fields or
				// bad numbers throw.
				string[] args = param.Split (new []{'|'});
				ApplyDamage (float.Parse (args [0], CultureInfo.InvariantCulture), float.Parse (args [1], CultureInfo.InvariantCulture), args [2], 1, int.Parse (args [3]), args [4], (Camps)Enum.Parse (typeof(Camps), args [5], true));
		}
		public void ApplyDamage (float damage, float damageModulus, string whoCauseDamage, int flag, int weaponflag, string alias, Camps camp)
		{
				// HP at or below 0 means the plane is already dead, so further hits are ignored.
				if (HP <= 0) {
						return;
				}
				// Weapon flag 0 rolls the avatar's chance, given to Utils.Choose as weights
				// probability and 1 - probability; when 0 is chosen, 200 damage with reduceDamage
				// 0.3 becomes 140.
				if (weaponflag == 0) {
						float probability = DataManager.Avatars [MonoSingleton<UserProfile>.inst.CurrentAvatar].property.probability;
						int index = Utils.Choose (probability, 1 - probability);
						if (index == 0) {
								damage *= 1 - DataManager.Avatars [MonoSingleton<UserProfile>.inst.CurrentAvatar].property.reduceDamage;
								TextManager.inst.ShowReduceMessage ();
						}
				}

				// Only locally detected hits are forwarded to remote copies, so a remote hit is
				// never echoed back.
				if (flag == 0 && playerEventSync) {
						playerEventSync.ApplyDamageEvent (damage, damageModulus, whoCauseDamage, weaponflag, alias, camp);
				}
				HP -= damage;
				Messenger<float>.Broadcast ("UpdateHPValue", HP / HPTemp);

				if (HP <= 0) {
						Dead (whoCauseDamage, alias, camp);
				} else {
						// Cannon hits (flag 1) show a cracked-glass effect and skip the camera
						// shake; others explode 20 units ahead of the plane, or 50 in cockpit
						// view.
						if (weaponflag == 1) {
								Messenger.Broadcast ("ShowGlassHole");
								SoundManager.inst.PlayCannonHitSound ("CannonHitSound");
								return;
						}
						MonoSingleton<CameraManager>.inst.ShakeCamera ();
						SoundManager.inst.PlayMissileExplosionSound ("MissileExplosionSound");
						int val = 2;
						if (MonoSingleton<CameraManager>.inst.isCock) {
								val = 5;
						}
						ExplosionManager.inst.SmallExplosion (fighterTransform.position + fighterTransform.forward * val * 10);
				}
		}

		private void Statistics (string name, string causeAlias, Camps camp)
		{
				myCurrentDeath++;
		
				// Every non-Training death costs 50 durability, except the seventh and later
				// deaths in 1v1 and 2v2.
				bool deathLimitReached = (gameMode == GameModes.VER_1v1 || gameMode == GameModes.VER_2v2) && myCurrentDeath > 6;
				if (!deathLimitReached && gameMode != GameModes.Training) {
						MonoSingleton<UserProfile>.inst.AddFighterDurability (MonoSingleton<UserProfile>.inst.CurrentFighter, -50.0f);
				}

				// A cause of "Terrain" shows the crash message instead of the killer's name.
				if (name == "Terrain") {
						TextManager.inst.AddNetInfo ("You crashed!");
				} else {
						TextManager.inst.AddNetInfo ("You are killed by " + Utils.ProcLength (causeAlias, false) + "!");
				}

				GameManager.inst.Statistics (name, causeAlias, camp, PersonType.realyPerson, 0, fighterCommon.userInfo.camp, gameObject.name);
		}

		public void Dead (string whoCauseDamage, string causeAlias, Camps causeCamp)
		{
				// Remote copies are destroyed first; Destroy then triggers OnDestroy, which saves
				// the remaining ammo.
				if (playerEventSync) {
						playerEventSync.DestroyGameObjectEvent (whoCauseDamage, causeAlias, causeCamp);
				}
				Statistics (whoCauseDamage, causeAlias, causeCamp);
				ExplosionManager.inst.BigExplosion (fighterTransform.position + fighterTransform.forward * 5);
				SoundManager.inst.PlayPlaneExplosionSound ("PlaneExplosionSound");
				Destroy (gameObject);
		}

		#endregion

		void OnDestroy ()
		{
				// Listeners are removed before the early return, so they are gone even during quit
				// or level load.
				Messenger<float,float,string,Transform,int,string,Camps>.RemoveListener ("WeaponApplyDamage", WeaponApplyDamage);
		
				Messenger<POINTER_INFO>.RemoveListener ("MissileButtonAction", MissileButtonAction);
		
				Messenger<POINTER_INFO>.RemoveListener ("CannonButtonAction", CannonButtonAction);
				Messenger<string>.RemoveListener ("ChangeMissile", ChangeMissile);
				Messenger<string>.RemoveListener ("ChangeCannon", ChangeCannon);
		
				
				Messenger.RemoveListener ("DFMAction", DFMAction);
				Messenger.RemoveListener ("RefreshWeaponAward", RefreshWeaponAward);
				Messenger.RemoveListener ("OwnerMissileChanged", OwnerMissileChanged);
				Messenger.RemoveListener ("OwnerCannonChanged", OwnerCannonChanged);
				Messenger<string,int>.RemoveListener ("AddRewardCannon", AddRewardCannon);
				Messenger<string,int>.RemoveListener ("AddRewardMissile", AddRewardMissile);

				// During shutdown or level loading, broadcasts, sounds and profile writes are
				// skipped.
				if (gameQuit || Application.isLoadingLevel) {
						return;
				}

				Messenger.Broadcast ("PlayerDestroy");

				if (SoundManager.Exists ()) {
						SoundManager.inst.StopFlySound ();
				}

				if (targetRectLockVal) {
						targetRectLockValPackedSprite.HideAll ();
				}

				// Outside Training every entry in both tables is written back, including base
				// weapons at their counts; Training only resets its training data.
				if (gameMode != GameModes.Training) {
						foreach (KeyValuePair<string, int> temp in cannonCount) {
								MonoSingleton<UserProfile>.inst.SetOwnerCannons (temp.Key, temp.Value);
						}
						foreach (KeyValuePair<string, int> temp in missileCount) {
								MonoSingleton<UserProfile>.inst.SetOwnerMissiles (temp.Key, temp.Value);
						}
				} else {
						MonoSingleton<UserProfile>.inst.ResetTrainingData ();
				}
		}


		/// <summary>
		/// Rewards go into cannonCount, and also into tempCannonCount when the reward is for the
		/// selected cannon.
		/// </summary>
		private void AddRewardCannon (string cannonName, int count)
		{
				if (cannonName == fighterCommon.userInfo.currentCannon) {
						tempCannonCount += count;
				}
				if (cannonCount.ContainsKey (cannonName)) {
						cannonCount [cannonName] += count;
				} else {
						cannonCount.Add (cannonName, count);
				}
		}

		private void AddRewardMissile (string missileName, int count)
		{
				// Missile counterpart of AddRewardCannon; a new name added here becomes a
				// GetBestMissile candidate and is saved in OnDestroy.
				if (missileName == fighterCommon.userInfo.currentMissile) {
						tempMissileCount += count;
				}
				if (missileCount.ContainsKey (missileName)) {
						missileCount [missileName] += count;
				} else {
						missileCount.Add (missileName, count);
				}
		}

		void OnApplicationPause (bool pause)
		{
		}

		void OnApplicationQuit ()
		{
				// Unity calls this before destroying objects on exit, so OnDestroy sees the flag.
				gameQuit = true;
		}

		private void RefreshWeaponAward ()
		{
		}

		private void OwnerMissileChanged ()
		{
				// Suggests the highest-ranked owned missile with nothing excluded.
				Messenger<string>.Broadcast ("PlayAnimMissile", GetBestMissile ());
		}

		private string GetBestMissile (string exclude = "")
		{
				// Returns the name at the highest DataManager.missileNames index, as written to
				// num by Utils.Contains, among missileCount entries with a positive count and not
				// equal to exclude. With names [A, B, C] and counts {B: 3, C: 0}, B wins; with no
				// candidate, index 0 is returned.
				int index = 0;

				foreach (KeyValuePair<string, int> temp in missileCount) {
						Debug.Log (temp.Key + " |" + exclude);
						if (temp.Key == exclude) {
								continue;
						}
						int num = 0;
						Utils.Contains (DataManager.missileNames, temp.Key, out num);
						if (num > index && missileCount [DataManager.missileNames [num]] > 0) {
								index = num;
						}
				}
				return DataManager.missileNames [index];
		}

		private string GetBestCannon (string exclude = "")
		{
				// Same ranking as GetBestMissile, over cannonCount and DataManager.cannonNames.
				int index = 0;
		
				foreach (KeyValuePair<string, int> temp in cannonCount) {
						Debug.Log (temp.Key + " |" + exclude);
						if (temp.Key == exclude) {
								continue;
						}
						int num = 0;
						Utils.Contains (DataManager.cannonNames, temp.Key, out num);
						if (num > index && cannonCount [DataManager.cannonNames [num]] > 0) {
								index = num;
						}
				}
				return DataManager.cannonNames [index];
		}

		#region PLANE_WORK

		private void OwnerCannonChanged ()
		{
				// Suggests the highest-ranked owned cannon with nothing excluded.
				Messenger<string>.Broadcast ("PlayAnimCannon", GetBestCannon ());
		}

		#endregion
}
