/*
 * Plain data holder for per-wave stat increases of a named AI: sixteen private fields, each
 * exposed through a get/set property that stores and returns the value unchanged. There is no
 * validation, clamping or derived value, so negative or out-of-range numbers pass through exactly
 * as given.
 */
using UnityEngine;

public class AIWavePropertyData {
	/// <summary>
	/// Fields keep their defaults until a setter runs: nameOfAI is null and every increase reads as
	/// 0.
	/// </summary>
	private string nameOfAI;
	private float increaseOfHP;
	private float increaseOfSpeed;
	private	float increaseOfLockTime;
	private float increaseOfLockRange;
	private float increaseOfMissileDamage;
	private float increaseOfMissileHitProbability;
	private float increaseOfMissileSpeed;
	private float increaseOfMissileReloadTime;
	private	float increaseOfCannonDamage;
	private float increaseOfCannonFireRateTime;
	private float increaseOfCannonContinueTime;
	private float increaseOfCannonCoolingTime;
	private float increaseOfCannonAttackDistance;
	private float increaseOfCannonAttackRange;
	private float increaseOfCannonSpeed;
	
	/// <summary>
	/// Each property passes straight through to its backing field, so reading back returns exactly
	/// what was last set.
	/// </summary>
	public string	NameOfAI {
		get { return nameOfAI; }
		set { nameOfAI = value; }
	}
	public float IncreaseOfHP {
		get { return increaseOfHP; }
		set { increaseOfHP = value; }
	}
	public float IncreaseOfSpeed {
		get { return increaseOfSpeed; }
		set { increaseOfSpeed = value; }
	}
	public float IncreaseOfMissileDamage {
		get { return increaseOfMissileDamage; }
		set { increaseOfMissileDamage = value; }
	}
	public float IncreaseOfMissileHitProbability {
		get { return increaseOfMissileHitProbability; }
		set { increaseOfMissileHitProbability = value; }
	}
	public float IncreaseOfLockTime {
		get { return increaseOfLockTime; }
		set { increaseOfLockTime = value; }
	}
	public float IncreaseOfLockRange {
		get { return increaseOfLockRange; }
		set { increaseOfLockRange = value; }
	}
	public float IncreaseOfMissileSpeed {
		get { return increaseOfMissileSpeed; }
		set { increaseOfMissileSpeed = value; }
	}
	public float IncreaseOfMissileReloadTime {
		get { return increaseOfMissileReloadTime; }
		set { increaseOfMissileReloadTime = value; }
	}
	public float IncreaseOfCannonDamage {
		get { return increaseOfCannonDamage; }
		set { increaseOfCannonDamage = value; }
	}
	public float IncreaseOfCannonFireRateTime {
		get { return increaseOfCannonFireRateTime; }
		set { increaseOfCannonFireRateTime = value; }
	}
	public float IncreaseOfCannonContinueTime {
		get { return increaseOfCannonContinueTime; }
		set { increaseOfCannonContinueTime = value; }
	}
	public float IncreaseOfCannonCoolingTime {
		get { return increaseOfCannonCoolingTime; }
		set { increaseOfCannonCoolingTime = value; }
	}
	public float IncreaseOfCannonAttackDistance {
		get { return increaseOfCannonAttackDistance; }
		set { increaseOfCannonAttackDistance = value; }
	}
	public float IncreaseOfCannonAttackRange {
		get { return increaseOfCannonAttackRange; }
		set { increaseOfCannonAttackRange = value; }
	}
	public float IncreaseOfCannonSpeed {
		get { return increaseOfCannonSpeed; }
		set { increaseOfCannonSpeed = value; }
	}
}
