/*
 * Plain data holder for one AI grade's combat stats: health, movement and turn speed, cannon and
 * torpedo figures, and a doubled-damage value. Each property reads or writes its backing field
 * directly with no range check, so any value, including zero or negative, is stored as given.
 */
using UnityEngine;

public class AIGradeProperty {
	float hp;

	// 运动速度
	float speed;
	
	// 鱼雷伤害
	float missileDamage;
	
	// 火炮伤害
	float cannonDamage;
	
	// 转向速度
	float rotateSpeed;
	
	// 火炮持续射击时间
	float cannonContinueTime;
	
	// 火炮伤害的范围
	float cannonDamageRange;
	
	// 鱼雷锁定的距离
	float missileLockDistance;
	
	// 鱼雷追踪角度
	float missileTraceDegree;
	
	// 掉包后加倍伤害
	float x2Attack;
	
	// 等级
	int grade;
	
	// 有没有鱼雷
	public bool hasMissile;

	/// <summary>
	/// Grade is stored as given. Nothing in this class ties it to the other stats, so callers must
	/// set each stat themselves when the grade changes.
	/// </summary>
	public int Grade {
		get {
			return grade;
		}
		set {
			grade = value;
		}
	}
	
	public float HP {
		get {
			return hp;
		}
		set {
			hp = value;
		}
	}
	
	public float Speed {
		get {
			return speed;
		}
		set {
			speed = value;
		}
	}
	
	public float MissileDamage {
		get {
			return missileDamage;
		}
		set {
			missileDamage = value;
		}
	}
	
	public float CannonDamage {
		get {
			return cannonDamage;
		}
		set {
			cannonDamage = value;
		}
	}
	
	public float RotateSpeed {
		get {
			return rotateSpeed;
		}
		set {
			rotateSpeed = value;
		}
	}
	
	public float CannonContinueTime {
		get {
			return cannonContinueTime;
		}
		set {
			cannonContinueTime = value;
		}
	}
	
	public float CannonDamageRange {
		get {
			return cannonDamageRange;
		}
		set {
			cannonDamageRange = value;
		}
	}
	
	public float MissileLockDistance {
		get {
			return missileLockDistance;
		}
		set {
			missileLockDistance = value;
		}
	}
	
	public float MissileTraceDegree {
		get {
			return missileTraceDegree;
		}
		set {
			missileTraceDegree = value;
		}
	}
	
	public float X2Attack {
		get {
			return x2Attack;
		}
		set {
			x2Attack = value;
		}
	}
}
