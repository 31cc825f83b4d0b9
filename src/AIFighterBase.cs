/*
 * Holds the state and helpers shared by AI fighters. InitCommon caches child transforms by fixed
 * path names and must run before anything else uses them. Each LateUpdate projects the fighter
 * onto the HUD camera to place its target rect. MissileFire_Base and CannonFire_Base spawn pooled
 * projectiles and copy this fighter's damage, owner name, alias and camp onto them.
 * BeLockedMessage and NotBeLockedMessage move one scene-wide lock marker onto or off this
 * fighter's rect.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AIFighterBase : MonoBehaviour
{
	/// <summary>
	/// Ids of every damage causer, passed to GameManager.Statistics on death.
	/// </summary>
	public List<string> assistPlayers = new List<string>();

	public float HP = 100.0f;
	public float fighterSpeed = 200.0f;
	public float originSpeed = 200.0f;
	public float maxSpeed = 300.0f;
	public float minSpeed = 120.0f;
	public float searchRotateSpeed = 40.0f;
	public Transform leftMissile;
	public Transform rightMissile;
	public GameObject HUDCamera;
	public Camera HUDCamera_camera;
	public GameObject targetRect;
	public GameObject damageSmoke;
	public SpriteText playerAlias;
	public SpriteText aiAlias;
	public UIProgressBar blood;
	public PackedSprite rankIcon;
	public Transform targetRectTransform;
	public Transform myTransform;
	public float missileDamage = 20.0f;
	public float cannonDamage = 1.0f;
	public float cannonDamageRange = 20.0f;
	/// <summary>
	/// Passed to each cannon bullet as its travel distance.
	/// </summary>
	private float cannonAttackDistance = 1500.0f;
	public bool isBeCannonFired;
	public float cannonContinueTime = 2.0f;
	public float cannonFireRateTime = 0.2f;
	public float lockDiatance = 3200.0f;
	public float missileTraceDegree = 55.0f;
	public bool isBeLocked;
	public bool isLocked;
	public bool isLocking;
	private float updateInterval = 0.5f;
	/// <summary>
	/// Reference HP used as the denominator for the blood bar and the wounded-smoke threshold.
	/// </summary>
	public float HPTemp;
	/// <summary>
	/// Passed to missiles as their double-damage probability.
	/// </summary>
	public float x2Attack = 0.0f;
	private float cannonSpeed = 2000.0f;
	public Transform glowPositionL;
	public Transform glowPositionR;
	public Transform rotationFromL;
	public Transform rotationToL;
	public Transform rotationFromR;
	public Transform rotationToR;
	
	public Transform glowPositionL2;
	public Transform glowPositionR2;
	public Transform rotationFromL2;
	public Transform rotationToL2;
	public Transform rotationFromR2;
	public Transform rotationToR2;

	public int AIFlightGrade;

	/// <summary>
	/// AI Fighter Attribute.
	/// </summary>
	public Camera lookOnCamera;
	public FighterCommon fighterCommon;
	public PlayerEventSync playerEventSync;
	public bool isLocal;
	public bool hasMissile;
	public EnemyAI2 enemyAI;
	public Transform cannonPool;
	public Transform cannonPool2;
	public Transform fighterTransform;
	private Vector3 screenPosition;
	/// <summary>
	/// Shared scene object "TargetRectLock": one marker for all fighters, reparented to whichever
	/// one is locked.
	/// </summary>
	public Transform targetRectLockVal;
	public ItweenMove targetRectLockValPackedSprite;
	public Transform target;
	private GameObject missileObj;
	/// <summary>
	/// Alternates 0/1 so cannon shots switch between left and right muzzles; cannonIndex2 does the
	/// same for the second pair.
	/// </summary>
	private int cannonIndex = 0;
	private int cannonIndex2 = 0;
	public bool isFire = false;
	public Transform cannonTarget;
	private Vector3 forwardDirection;
	private BulletMove bulletMove;
	private BulletMove bulletMove2;
	private GameObject cannonObj;
	private GameObject cannonObj2;

	#region Function in base class
	//For final setting. Only called one time for difficulty of mission
	public void setGrade(AIGradeProperty aiProperty)
	{
		AIFlightGrade = aiProperty.Grade;
		missileDamage = aiProperty.MissileDamage;
		cannonDamage = aiProperty.CannonDamage;
		fighterSpeed = aiProperty.Speed;
		missileTraceDegree = aiProperty.MissileTraceDegree;
		cannonContinueTime = aiProperty.CannonContinueTime;
		cannonDamageRange = aiProperty.CannonDamageRange;
		lockDiatance = aiProperty.MissileLockDistance;
		hasMissile = aiProperty.hasMissile;
		x2Attack = aiProperty.X2Attack;
	}

	/// <summary>
	/// Needs children Fighter, CannonPool, ML and MR, plus scene objects HUDCamera and
	/// TargetRectLock. CannonPool2 is optional, and its transforms are set only when it exists.
	/// </summary>
	public void InitCommon()
	{
		myTransform = transform;
		enemyAI = GetComponent<EnemyAI2>();
		fighterCommon = GetComponent<FighterCommon>();
		fighterTransform = myTransform.Find("Fighter");
		cannonPool = fighterTransform.Find("CannonPool");
		cannonPool2 = fighterTransform.Find("CannonPool2");
		leftMissile = fighterTransform.Find("ML");
		rightMissile = fighterTransform.Find("MR");
		
		HUDCamera = GameObject.Find("HUDCamera");
		HUDCamera_camera = HUDCamera.camera;
		
		glowPositionL = cannonPool.Find("InstantBullet_L/glowPositionL");
		rotationFromL = cannonPool.Find("InstantBullet_L/glowPositionFrom");
		rotationToL = cannonPool.Find("InstantBullet_L/glowPositionTo");
		
		glowPositionR = cannonPool.Find("InstantBullet_R/glowPositionR");
		rotationFromR = cannonPool.Find("InstantBullet_R/glowPositionFrom");
		rotationToR= cannonPool.Find("InstantBullet_R/glowPositionTo");

		if(null != cannonPool2)
		{
			glowPositionL2 = cannonPool2.Find("InstantBullet_L/glowPositionL");
			rotationFromL2 = cannonPool2.Find("InstantBullet_L/glowPositionFrom");
			rotationToL2 = cannonPool2.Find("InstantBullet_L/glowPositionTo");
			
			glowPositionR2 = cannonPool2.Find("InstantBullet_R/glowPositionR");
			rotationFromR2 = cannonPool2.Find("InstantBullet_R/glowPositionFrom");
			rotationToR2= cannonPool2.Find("InstantBullet_R/glowPositionTo");
		}
		
		targetRectLockVal = GameObject.Find("TargetRectLock").transform;
		targetRectLockValPackedSprite = targetRectLockVal.GetComponent<ItweenMove>();

		playerEventSync = GetComponent<PlayerEventSync>();
	}

	/// <summary>
	/// Runs after movement, so the rect matches this frame's position.
	/// </summary>
	void LateUpdate()
	{
		TargetRect();
	}

	public void TargetRect()
	{
		if(null != targetRectTransform && null != fighterTransform)
		{
			if(null != MonoSingleton<CameraManager>.inst.CurrentCamera)
			{
				screenPosition = MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToScreenPoint(fighterTransform.position);
				// A point in front of the camera has z > 0 and is set to depth 100 so the rect
				// lies on the HUD plane.
				if(screenPosition.z > 0)
				{
					//显示屏幕内的敌机标志
					screenPosition.z = 100.0f;
				}
	            targetRectTransform.position = HUDCamera_camera.ScreenToWorldPoint(screenPosition);
			}
			else
			{
				// With no current camera the rect is parked at -forward; the check avoids
				// rewriting it every frame.
				if(targetRectTransform.position != -Vector3.forward)
				{
					targetRectTransform.position = -Vector3.forward;
				}
			}
		}
	}
	#endregion
	
	#region Begin Missile and Cannon
	/// <summary>
	/// The spawned missile gets its name and view id from the caller so that all clients refer to
	/// the same missile; it chases the current target field.
	/// </summary>
	public void MissileFire_Base(Transform trans, string name, PhotonViewID viewID, string missileType)
	{
		missileObj = (GameObject)MonoSingleton<PoolManager>.inst.Pools["MissilePool"].Spawn(trans.position, trans.rotation);
		missileObj.name = name;
		missileObj.GetComponent<PhotonView>().viewID = viewID;
		Missile missileScript = missileObj.GetComponent<Missile>();
		missileScript.target = target;
		missileScript.missileType = missileType;
		missileScript.damage = missileDamage;
		missileScript.limitRotateAngle2 = missileTraceDegree;
		missileScript.damageTransform = myTransform;
		missileScript.damageName = myTransform.name;
		missileScript.x2DamageProbability = x2Attack;
		missileScript.isLocal = this.isLocal;
		missileScript.isAI = true;
		missileScript.alias = fighterCommon.userInfo.userAlias;
		missileScript.camp = fighterCommon.userInfo.camp;
		missileScript.MoveForward();
	}

	/// <summary>
	/// Does nothing without a cannonTarget. Each shot's rotation is a random Lerp between the from
	/// and to transforms, which spreads the bullets.
	/// </summary>
	public void CannonFire_Base()
	{
		if(null != cannonTarget)
		{
			//cannon param
			forwardDirection = cannonTarget.position - myTransform.position;
			glowPositionL.rotation = Quaternion.LookRotation(forwardDirection, glowPositionL.up);
			if(cannonIndex == 0)
			{
				cannonObj = (GameObject)MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionL.position, 
				                                                                  Quaternion.Lerp(rotationFromL.rotation, rotationToL.rotation, UnityEngine.Random.value));
				cannonIndex = 1;
			}
			else if(cannonIndex == 1)
			{
				cannonObj = (GameObject)MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionR.position, 
				                                                                  Quaternion.Lerp(rotationFromR.rotation, rotationToR.rotation, UnityEngine.Random.value));
				cannonIndex = 0;
			}
			
			bulletMove = cannonObj.GetComponent<BulletMove>();
			
			bulletMove.isLocal = isLocal;
			bulletMove.damageTransform = this.myTransform;
			bulletMove.damage = this.cannonDamage;
			bulletMove.distance = this.cannonAttackDistance;
			bulletMove.colliderSize = 30.0f;
			bulletMove.damageName = myTransform.name;
			bulletMove.enemyTag = fighterCommon.enemyTag;
			bulletMove.alias = fighterCommon.userInfo.userAlias;
			bulletMove.camp = fighterCommon.userInfo.camp;
			isFire = true;
			bulletMove.MoveForward();

			// When the second gun pair exists it fires in the same call.
			if(null != cannonPool2)
			{
				CannonFire_Base2();
			}
		}
	}

	public void CannonFire_Base2()
	{
		if(null != cannonTarget)
		{
			//cannon param
			forwardDirection = cannonTarget.position - myTransform.position;
			glowPositionL2.rotation = Quaternion.LookRotation(forwardDirection, glowPositionL2.up);
			if(cannonIndex2 == 0)
			{
				cannonObj2 = (GameObject)MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionL2.position, 
				                                                                  Quaternion.Lerp(rotationFromL2.rotation, rotationToL2.rotation, UnityEngine.Random.value));
				cannonIndex2 = 1;
			}
			else if(cannonIndex2 == 1)
			{
				cannonObj2 = (GameObject)MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionR2.position, 
				                                                                  Quaternion.Lerp(rotationFromR2.rotation, rotationToR2.rotation, UnityEngine.Random.value));
				cannonIndex2 = 0;
			}
			
			bulletMove2 = cannonObj2.GetComponent<BulletMove>();
			
			bulletMove2.isLocal = isLocal;
			bulletMove2.damageTransform = this.myTransform;
			bulletMove2.damage = this.cannonDamage;
			bulletMove2.distance = this.cannonAttackDistance;
			bulletMove2.colliderSize = 30.0f;
			bulletMove2.damageName = myTransform.name;
			bulletMove2.enemyTag = fighterCommon.enemyTag;
			bulletMove2.alias = fighterCommon.userInfo.userAlias;
			bulletMove2.camp = fighterCommon.userInfo.camp;
			isFire = true;
			bulletMove2.MoveForward();
		}
	}
	#endregion

	/// <summary>
	/// Plays the marker move, then broadcasts after 1.1 s only if NotBeLockedMessage has not
	/// cleared isBeLocked in between.
	/// </summary>
	public void BeLockedMessage()
	{
		if(null != targetRectLockVal)
		{
			targetRectLockVal.parent = targetRectTransform;
			targetRectLockVal.localPosition = Vector3.zero;
			targetRectLockValPackedSprite.Move();
			isBeLocked = true;
			Invoke("DelayBroadcast", 1.1f);		
		}
	}

	void DelayBroadcast()
	{
		if(isBeLocked)
		{
			Messenger.Broadcast("BeLockedMessage");
		}
	}

	public void NotBeLockedMessage()
	{
		if(null != targetRectLockVal)
		{
			targetRectLockValPackedSprite.HideAll();
			isBeLocked = false;
		}
	}
}
