/*
 * Base stat set for a plane or weapon: flight, power, missile and cannon values with defaults.
 * PlaneObject.GetAdditionProperty scales hp, speed, rotateSpeed, cannonDamage and missileDamage
 * from it and copies power and x2Attack unchanged.
 */
using UnityEngine;

public class Properties : ScriptableObject {
    public float hp = 100f;
    public float power = 100f;
    public float speed = 180f;
    public float rotateSpeed = 40f;
    public float rollDistance = 80f;
    public float x2Attack = 0.02f;
    public float powerResume = 4f;
    public float consumePowerOfRoll = 25f;
    public float consumePowerOfUpward = 20f;
    public float consumePowerOfSpeedUp = 2f;

    public float missileDamage = 25f;
    public float missileAttackDistance = 2600f;
    public float missileRange = 30f;
    /// <summary>
    /// MissileObject's hidden missileDegree starts at 25, not this 20.
    /// </summary>
    public float missileDegree = 20f;
    public float missileReloadTime = 4f;
    public float missileSpeed = 700f;
    public float missileMaxDegree = 70f;
    public float missileLiveTime = 7f;

    public float cannonDamage = 2f;
    public float cannonContinueTime = 4f;		//fire time
    public float cannonRange = 40f;
    public float cannonFireRate = 0.1f;		//=0.1
    public float cannonAttackDistance = 1500f;
    public float cannonSpeed = 2000f;
    public float cannonCoolTime = 3f;		//=3

    public float DFMRange = 192f;
}
