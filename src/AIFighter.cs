/*
 * Runs one AI-controlled fighter, either simulated on this machine or mirrored from another. On
 * the master server the fighter is local: its EnemyAI2 runs, and the "AIFire" and "AICannonFire"
 * broadcasts make it fire while playerEventSync sends each shot to the other clients. On other
 * clients the *_Remote methods take the same events as '|'-separated strings and replay them.
 * Every hit goes through ApplyDamage, which lowers HP and updates the blood bar and smoke. When HP
 * reaches zero, the local copy calls Dead, which syncs the kill, records statistics, explodes and
 * destroys the object. OnDestroy then unregisters the listeners and returns the pooled target rect
 * and smoke.
 */
using System;
using System.Linq;
using System.Globalization;
using UnityEngine;

public class AIFighter : AIFighterBase 
{
	/// <summary>
	/// Toggles between 0 and 1 on each missile shot, so successive missiles leave from leftMissile
	/// and rightMissile in turn.
	/// </summary>
	int LeftOfRight = 0;
	/// <summary>
	/// The last damage source is kept so that CheckHp can still call Dead with the right killer
	/// after authority moves to this client.
	/// </summary>
	string causeDamage;
	string causeAlias;
	Camps causeCamp;
	/// <summary>
	/// View id given to the next spawned missile's PhotonView; it is allocated locally or rebuilt
	/// from the remote string.
	/// </summary>
	PhotonViewID viewID = PhotonViewID.unassigned;
	string missileName = "Missile";
	/// <summary>
	/// Set on application quit so that OnDestroy skips broadcasts and pool returns during shutdown.
	/// </summary>
	bool gameQuit = false;

	void Awake()
	{
		// Every fighter receives every broadcast, so each handler filters for its own object
		// before acting.
		Messenger<float, float, string, Transform, int, string, Camps>.AddListener("WeaponApplyDamage", WeaponApplyDamage);
		Messenger<AIEntity>.AddListener("AIFire", MissileFire);
		Messenger<AIEntity>.AddListener("AICannonFire", CannonFire);
		
		// Must run before the lines below, which use enemyAI and the transforms it caches.
		InitCommon();
		
		// Only the master server simulates AI; other clients follow synced events with their AI
		// turned off.
		if(GameManager.inst.IsMasterServer())
		{
			isLocal = true;
		}
		else
		{
			isLocal = false;
			
		}
		
		if(isLocal)
		{
			enemyAI.enabled = true;
		}
		else
		{
			enemyAI.enabled = false;
		}

		// The target rect and damage smoke are taken from pools here and given back in OnDestroy.
		targetRect = (GameObject)MonoSingleton<PoolManager>.inst.Pools["TargetRectPool"].Spawn(Vector3.zero, Quaternion.identity);
		targetRectTransform = targetRect.transform;
		
		blood = targetRect.transform.Find("Blood").GetComponent<UIProgressBar>();
		playerAlias = targetRectTransform.Find("PlayerAlias").GetComponent<SpriteText>();
		rankIcon = targetRectTransform.Find("RankIcon").GetComponent<PackedSprite>();
		aiAlias = targetRectTransform.Find("AIAlias").GetComponent<SpriteText>();
		damageSmoke = (GameObject)MonoSingleton<PoolManager>.inst.Pools["DamageSmokePool"].Spawn(Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// When authority changes, becoming local calls CheckHp, because remote copies never call Dead
	/// themselves and may already be at zero HP.
	/// </summary>
	public bool ISLocal
	{
		set
		{
			isLocal = value;
			if(isLocal)
			{
				enemyAI.enabled = true;
				CheckHp();
			}
			else
			{
				enemyAI.enabled = false;
			}
		}
	}

	void Start()
	{
		if(fighterCommon.playerType == PlayerType.Enemy)
		{
			damageSmoke.GetComponent<DamageSmokeMove>().Init(myTransform);
		}

		playerAlias.Text = fighterCommon.userInfo.userAlias;
		aiAlias.Text = fighterCommon.userInfo.userAlias;

		// Robots and boss-wave fighters show the player alias plus a rank icon derived from
		// vsRating; the others show only the AI alias.
		if(enemyAI.IsRobot() || fighterCommon.isBossWave)
		{
			aiAlias.Hide(true);
			playerAlias.Hide(false);
			rankIcon.Hide(false);
			rankIcon.PlayAnim(DataManager.rankNames[UserProfile.VsRatingToRank(fighterCommon.userInfo.vsRating)]);
		}
		else
		{
			playerAlias.Hide(true);
			aiAlias.Hide(false);
			rankIcon.Hide(true);
		}

		if(fighterCommon.playerType == PlayerType.Enemy)
		{
			blood.SetColor(Color.red);
			targetRectTransform.GetComponent<PackedSprite>().SetColor(Color.yellow);
		}
		else if(fighterCommon.playerType == PlayerType.Friend)
		{
			blood.SetColor(Color.green);
			targetRectTransform.GetComponent<PackedSprite>().SetColor(Color.green);
		}

		// The bar shows the ratio of HP to HPTemp, e.g. 60 / 100 gives 0.6.
		blood.Value = HP / HPTemp;
	}

	/// <summary>
	/// Fields read: [0] the target object name or "null", [4] the missile name, [5] the full view
	/// id, [6] the owner player id, [7] the missile type. A target that cannot be found becomes
	/// null.
	/// </summary>
	public void MissileFire_Remote(string param)
	{
		string[] strArray = param.Split('|');
		if(strArray[0] == "null")
		{
			target = null;
		}
		else
		{			
			GameObject targetObject = GameObject.Find(strArray[0]);
			if(null != targetObject)
			{
				target = targetObject.transform;
			}
			else
			{
				target = null;
			}
		}
		
		missileName = strArray[4];
		string missileType = strArray[7];
		// The owner's block is removed from the full id to get the local id, e.g. owner 2 with a
		// full id of 2*MAX_VIEW_IDS+7 gives 7.
		viewID = new PhotonViewID((int.Parse(strArray[5]) - (int.Parse(strArray[6]) * PhotonNetwork.MAX_VIEW_IDS)), PhotonPlayer.Find(int.Parse(strArray[6])));
		if(LeftOfRight == 0)
		{
			MissileFire_Base(leftMissile, missileName, viewID, missileType);
			LeftOfRight += 1;
		}
		else if(LeftOfRight == 1)
		{
			MissileFire_Base(rightMissile, missileName, viewID, missileType);
			LeftOfRight = 0;
		}
	}

	/// <summary>
	/// No missile is fired when the game is over, in Training, in cannon-only games, or when the
	/// grade set hasMissile to false; otherwise only the fighter whose name matches the broadcast
	/// entity fires.
	/// </summary>
	public void MissileFire(AIEntity entity)
	{
		if(GameManager.inst.gameState == GameState.GameOver || UserProfile.inst.gameInfo.gameMode == GameModes.Training || UserProfile.inst.gameInfo.cannonOnly)
		{
			return;
		}

		if(!hasMissile)
		{
			//No Missile launch.
			return;
		}
		
		if(entity.AIObj.name == myTransform.name)
		{
			target = entity.targetTransform;
			// A fresh view id and a GUID-based name make the missile unique. They are sent before
			// spawning so that remote clients spawn it under the same name and id.
			viewID = PhotonNetwork.AllocateViewID();
			missileName = "Missile" + Guid.NewGuid().ToString("N");
			
			if(null != playerEventSync)
			{
				playerEventSync.MissileFireEvent(target, 0f, 0f, 0f, missileName, viewID, fighterCommon.userInfo.currentMissile);
			}
			
			if(LeftOfRight == 0)
			{
				MissileFire_Base(leftMissile, missileName, viewID, fighterCommon.userInfo.currentMissile);
				LeftOfRight += 1;
			}
			else if(LeftOfRight == 1)
			{
				MissileFire_Base(rightMissile, missileName, viewID, fighterCommon.userInfo.currentMissile);
				LeftOfRight = 0;
			}
		}
	}
	

	/// <summary>
	/// Field [1] is the target name or "null"; field [0] is parsed as a bool.
	/// </summary>
	public void CannonFire_Remote(string param)
	{
		string[] strArray = param.Split('|');
		if(strArray[1] == "null")
		{
			cannonTarget = null;
		}
		else
		{			
			GameObject targetObject = GameObject.Find(strArray[1]);
			if(null != targetObject)
			{
				cannonTarget = targetObject.transform;
			}
			else
			{
				cannonTarget = null;
			}
		}
		
		bool arg = bool.Parse(strArray[0]);
		CannonFire_Base();
	}
	
	//fire for local player
	public void CannonFire(AIEntity entity)
	{
		if(GameManager.inst.gameState == GameState.GameOver)
		{
			return;
		}
		
		// Matches by object reference. The event is sent to other clients first, then the cannon
		// fires here.
		if(entity.AIObj == gameObject)
		{
			cannonTarget = entity.targetTransform;
			playerEventSync.CannonFireEventAI(true, cannonTarget);
			CannonFire_Base();
		}
	}

	/// <summary>
	/// Fields: damage and modulus, parsed with the invariant culture so '.' is the decimal
	/// separator on any device, then causer, weaponFlag, alias and camp, the camp parsed
	/// case-insensitively. Flag 1 keeps the hit from being sent on again.
	/// </summary>
	public void ApplyDamage_Remote(string param)
	{
		string[] strArray = param.Split('|');
		ApplyDamage(float.Parse(strArray[0], CultureInfo.InvariantCulture), float.Parse(strArray[1], CultureInfo.InvariantCulture), strArray[2], 1, int.Parse(strArray[3]), strArray[4], (Camps)Enum.Parse(typeof(Camps), strArray[5], true));
	}

	/// <summary>
	/// Accepts hits on either the root or the "Fighter" child; flag 0 marks the hit as local so it
	/// gets forwarded.
	/// </summary>
	private void WeaponApplyDamage(float damage, float damageModulus, string whoCauseDamage, Transform trans, int weaponFlag, string alias, Camps camp)
	{
		if(trans == myTransform || trans == fighterTransform)
		{
			ApplyDamage(damage, damageModulus, whoCauseDamage, 0, weaponFlag, alias, camp);
		}
	}

	public void ApplyDamage(float damage, float damageModulus, string whoCauseDamage, int flag, int weaponFlag, string alias, Camps camp)
	{
		// HP at or below 0 means the jet is already dead, so further hits are ignored.
		if(HP <= 0)
		{
			//It is dead.
			return;
		}

		// Recorded for CheckHp; the assist list holds each distinct causer only once.
		causeDamage = whoCauseDamage;
		causeAlias = alias;
		causeCamp = camp;

		if(!assistPlayers.Contains(whoCauseDamage))
		{
			assistPlayers.Add(whoCauseDamage);
		}

		// Only locally originated hits (flag 0) are broadcast; replayed hits arrive with flag 1.
		if(flag == 0 && null != playerEventSync)
		{
			playerEventSync.ApplyDamageEvent(damage, damageModulus, whoCauseDamage, weaponFlag, alias, camp);
		}

		// For example, HP 25 minus damage 20 leaves 5, and the bar shows 0.05 when HPTemp is 100.
		HP -= damage;
		blood.Value = HP / HPTemp;

		// A modulus of 2 marks a double-damage hit; the message and crit count apply only when
		// this user caused it.
		if(whoCauseDamage == UserProfile.inst.UserId && damageModulus == 2)
		{
			Messenger.Broadcast("ShowX2DamageMessage");
			GameManager.inst.AddCritCount(causeCamp);
		}

		// Only the local copy runs Dead; a remote copy waits for DestroyGameObject_Remote or for
		// CheckHp. A killing hit skips the small hit effect.
		if(HP <= 0)
		{
			if(isLocal)
			{
				Dead(whoCauseDamage, alias, camp);
			}
		}
		else
		{
			// weaponFlag 0 plays the missile effect and 1 plays the cannon effect, offset randomly
			// within a radius of 5; other values play nothing.
			if(weaponFlag == 0)
			{
				//Missile Type is instant, plane explosion effect
				ExplosionManager.inst.MissileExplosion(fighterTransform.position);
				SoundManager.inst.PlayMissileExplosionSound("MissileExplosionSound");
			}
			else if(weaponFlag == 1)
			{
				//cannon Type is instant, plane explosion effect
				ExplosionManager.inst.CannonExplosion(fighterTransform.position + UnityEngine.Random.insideUnitSphere * 5);
			}
		}
		
		// With HPTemp at 100, HP 45 turns on the wounded smoke and HP 20 the before-dead smoke;
		// exactly 30 triggers neither.
		if(HP < HPTemp*0.5f && HP > 30.0f)
		{
			damageSmoke.SendMessage("WoundedEnable");
		}
		if(HP < 30.0f)
		{
			damageSmoke.SendMessage("BeforeDeadEnable");
		}
	}

	public void CheckHp()
	{
		if(HP <= 0)
		{
			Dead(causeDamage, causeAlias, causeCamp);
		}
	}

	/// <summary>
	/// Picks one net message: a kill by this user, a "Terrain" crash, or "causer killed fighter".
	/// isFriend is passed for this fighter's alias and its negation for the killer's.
	/// </summary>
	void Statistics(string name, string causeAlias, Camps causeCamp)
	{
		bool isFriend = false;
		if(fighterCommon.userInfo.camp == UserProfile.inst.myCamp)
		{
			isFriend = true;
		}
		
		if(name == UserProfile.inst.UserId)
		{
			TextManager.inst.AddNetInfo("You killed " + Utils.ProcLength(fighterCommon.userInfo.userAlias, false) + "!");
		}
		else if(name == "Terrain")
		{
			TextManager.inst.AddNetInfo(Utils.ProcLength(fighterCommon.userInfo.userAlias, isFriend) + " crashed!");
		}
		else
		{
			TextManager.inst.AddNetInfo(Utils.ProcLength(causeAlias, !isFriend) + " killed " + Utils.ProcLength(fighterCommon.userInfo.userAlias, isFriend) + "!");
		}
		
		//Statistics and save player data.
		GameManager.inst.Statistics(name, causeAlias, causeCamp, fighterCommon.userInfo.personType, AIFlightGrade, fighterCommon.userInfo.camp, gameObject.name, assistPlayers,  fighterTransform.position);
	}
	
	/// <summary>
	/// Fields: causer id, alias, camp. Does what Dead does without sending the event again.
	/// </summary>
	void DestroyGameObject_Remote(string param)
	{
		string[] strArray = param.Split('|');
		Statistics(strArray[0], strArray[1], (Camps)Enum.Parse(typeof(Camps), strArray[2], true));
		//Big explosion effect
		ExplosionManager.inst.BigExplosion(fighterTransform.position);
		SoundManager.inst.PlayPlaneExplosionSound("PlaneExplosionSound");
		Destroy(gameObject);
	}

	/// <summary>
	/// The event is sent first so that other clients run DestroyGameObject_Remote; statistics,
	/// explosion and destruction follow here.
	/// </summary>
	void Dead(string whoCauseDamage, string causeAlias, Camps causeCamp)
	{
		if(null != playerEventSync)
		{
			playerEventSync.DestroyGameObjectEvent(whoCauseDamage, causeAlias, causeCamp);
		}
		
		Statistics(whoCauseDamage, causeAlias, causeCamp);
		ExplosionManager.inst.BigExplosion(fighterTransform.position);
		SoundManager.inst.PlayPlaneExplosionSound("PlaneExplosionSound");
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		Messenger<float, float, string, Transform, int, string, Camps>.RemoveListener("WeaponApplyDamage", WeaponApplyDamage);
		Messenger<AIEntity>.RemoveListener("AIFire", MissileFire);
		Messenger<AIEntity>.RemoveListener("AICannonFire", CannonFire);
		
		// Skips broadcasts and pool returns while quitting or loading a level.
		if(gameQuit || Application.isLoadingLevel)
		{
			return;
		}

		Messenger<GameObject, PlayerType, PersonType>.Broadcast("AIDestroys", gameObject, fighterCommon.playerType, fighterCommon.userInfo.personType);
		Messenger.Broadcast("AIDestroy");
		
		// The shared lock marker may be parented to this rect. It is detached and parked at the
		// position TargetRect also uses before the rect goes back to the pool.
		if(targetRectLockVal && targetRectLockVal.parent == targetRectTransform)
		{
			targetRectLockVal.parent = null;
			targetRectLockVal.position = -Vector3.forward;
		}
		if(targetRect)
		{
			MonoSingleton<PoolManager>.inst.Pools["TargetRectPool"].Unspawn(targetRect);
		}
		if(damageSmoke)
		{
			MonoSingleton<PoolManager>.inst.Pools["DamageSmokePool"].Unspawn(damageSmoke);
		}
	}

	/// <summary>
	/// Hitting terrain or Water deals 10000 damage with flag 0, so the death is synced; the
	/// "Terrain" causer selects the crash message.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if(isLocal && HP > 0)
		{
			if(col.gameObject.tag == "Terrain")
			{
				ApplyDamage(10000.0f, 1, "Terrain", 0, 1, string.Empty, Camps.NULL);
			}
			if(col.gameObject.name.Equals("Water"))
			{
				ApplyDamage(10000.0f, 1, "Water", 0, 1, string.Empty, Camps.NULL);
			}
		}
	}

	/// <summary>
	/// Same rule for trigger colliders.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if(isLocal && HP > 0)
		{
			if(col.gameObject.tag == "Terrain")
			{
				ApplyDamage(10000.0f, 1, "Terrain", 0, 1, string.Empty, Camps.NULL);
			}
			if(col.gameObject.name.Equals("Water"))
			{
				ApplyDamage(10000.0f, 1, "Water", 0, 1, string.Empty, Camps.NULL);
			}
		}
	}

	/// <summary>
	/// Read in OnDestroy, which Unity calls after this method during shutdown.
	/// </summary>
	void OnApplicationQuit()
	{
		gameQuit = true;
	}
}
