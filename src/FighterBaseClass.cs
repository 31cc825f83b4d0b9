/*
 * Shared fighter logic for local and remote aircraft. InitCommon caches child transforms,
 * components and scene objects, and it must run before any firing or targeting method, because
 * those methods read the cached references. Missiles and cannon rounds are taken from PoolManager
 * pools, given this fighter's damage, range, camp and alias, then launched with MoveForward.
 * UpdateForLockTarget calls SearchForTargets each time it runs; SearchForTargets keeps or replaces
 * target and targetFighter and tells the target with BeLockedMessage or NotBeLockedMessage, and
 * the lock time this builds up gates DFMAction. RecoveryPower refills power over time and
 * broadcasts power as a fraction of powerTemp.
 */
using UnityEngine;
using System.Collections.Generic;

public class FighterBaseClass : MonoBehaviour {
    public float HP = 100;   
    public float power = 100;
    public float fighterSpeed = 180;
    public float maxSpeed = 280;
    public float minSpeed = 80;
    public float rotateSpeed = 40;
    public float rollDistance = 80;
    /// <summary>
    /// Copied into every missile and bullet spawned here; FighterRemote sets it to false in Awake.
    /// </summary>
    public bool isLocal;
    public float reloadTime = 4;
    /// <summary>
    /// Power added per second by RecoveryPower, and only while power is below powerTemp.
    /// </summary>
    public float recoveryOfPowerPerSecond = 4;

    public FighterCommon fighterCommon;
    public PlayerEventSync playerEventSync;    
    public Transform myTransform;
    public Transform fighterTransform;

    public float missileDamage = 20;

    public float DFMRange;
    public float DFMRangeDistance;    
    
    /// <summary>
    /// Seconds a lock must be held, as counted by targetLockTime, before DFMAction does anything.
    /// </summary>
    public float DFMTime = 1.0f;
    private float DFMFlashPower = 3;
    
    public float x2Attack = 0;
    
    /// <summary>
    /// Compared against a squared distance in CalculateTargetDistance, so with the default 3000 a
    /// target counts only within about 54.8 units, the square root of 3000.
    /// </summary>
    public float lockDistance = 3000;
    
    
    public float cannonDamage = 5;
    public float cannonAttackRange = 30;
    public float cannonFireDFMTime = 0.3f;
    public float cannonAttackDistance = 1500;
    public float missileAttackRange;
    public float cannonContinueTime = 8;
    public float cannonCoolingTime = 3;
    public float cannonFireRateTime = 0.1f;
    public float missileTraceDegree;
    
    /// <summary>
    /// The trace degree each missile actually receives as limitRotateAngle2; FighterRemote fills it
    /// from the network message.
    /// </summary>
    public float tempMissileTraceDegree;

    /// <summary>
    /// Full-power reference: RecoveryPower stops refilling at this value and broadcasts power
    /// divided by it.
    /// </summary>
    public float powerTemp;
    /// <summary>
    /// Full-health reference, used by FighterRemote as the divisor for the health bar and for the
    /// wounded-smoke threshold.
    /// </summary>
    public float HPTemp;
    
    
    public Transform leftMissile;
    public Transform rightMissile;
    /// <summary>
    /// Local positions of the ML and MR children, recorded by InitCommon only when both exist.
    /// </summary>
    public Vector3 missilePositionL;
    public Vector3 missilePositionR;
    public bool hasMissile = true;    

    public Camera HUDCamera_camera;
    /// <summary>
    /// lookon camera for target
    /// 作为目标的摄像机
    /// </summary>
    public Camera lookOnCamera;
    
    public Transform targetRectLockVal;
    public ItweenMove targetRectLockValPackedSprite;

    public Bridge bridge;
    
    public PackedSprite packedSpriteRing;
    
    #region cannonPositions
    public Transform glowPositionL;
    public Transform rotationFromL;
    public Transform rotationToL;
    public Transform glowPositionR;
    public Transform rotationFromR;
    public Transform rotationToR;

    /// <summary>
    /// Optional second gun pair; when InitCommon finds it, every CannonFire_Base call also fires
    /// CannonFire_Base2.
    /// </summary>
    public Transform cannonPool2;
    public Transform glowPositionL2;
    public Transform rotationFromL2;
    public Transform rotationToL2;
    public Transform glowPositionR2;
    public Transform rotationFromR2;
    public Transform rotationToR2;
    #endregion

  
    public ZoomCameraCombine zoomCamera;
    public SpeedControl speedControl;
    public PlayerControl5 playerControl;
    public Camera MainCamera;
    public Transform aceKillCameraPosition;
    public Transform target;
    public Transform targetFighter;
    public GameObject missileObj;
    /// <summary>
    /// The numbers are initial capacities, not limits on list size.
    /// </summary>
    public List<Transform> enemys = new List<Transform>(3);
    public List<Transform> friends = new List<Transform>(2);

    public bool isCannonFire;
    /// <summary>
    /// Flips between 0 and 1 so that successive shots leave from the left and right muzzles in
    /// turn.
    /// </summary>
    private int cannonIndex = 0;
    private int cannonIndex2 = 0;
    private GameObject cannonObj = null;
    private GameObject cannonObj2 = null;
    private BulletMove bulletMove;
    private BulletMove bulletMove2;

    private bool autoDFM = false;
    /// <summary>
    /// Seconds the current target has stayed locked; UpdateForLockTarget adds to it and sets it
    /// back to zero when there is no target.
    /// </summary>
    public float targetLockTime;

    private bool isSpecailMove = false;

    /// <summary>
    /// Last power value that was broadcast; RecoveryPower sends an update only when power differs
    /// from it.
    /// </summary>
    private float prePower;

    #region InCannonPerspective
    public bool beginInCannonView;
    public bool isInCannonView;
    public bool endInCannonView;
    public iTween.EaseType easetype;
    #endregion
    
    #region Refactoring Unity Components

    /// <summary>
    /// The child "Fighter", a Bridge in the scene and an object named "TargetRectLock" must exist,
    /// because each lookup result is dereferenced at once.
    /// </summary>
    public void InitCommon() {            
        myTransform = transform;
        
        fighterTransform = myTransform.Find("Fighter");
        playerEventSync = GetComponent<PlayerEventSync>();
        speedControl = GetComponent<SpeedControl>();
        playerControl = GetComponent<PlayerControl5>();
        fighterCommon = GetComponent<FighterCommon>();

        bridge = (Bridge)FindObjectOfType(typeof(Bridge));
        HUDCamera_camera = bridge.HUDCamera_camera;
        lookOnCamera = bridge.lookOnCamera.camera;
        
        leftMissile = fighterTransform.Find("ML");
        rightMissile = fighterTransform.Find("MR");

        targetRectLockVal = GameObject.Find("TargetRectLock").transform;
        targetRectLockValPackedSprite = targetRectLockVal.GetComponent<ItweenMove>();

        // Missile positions are captured only when both hardpoints are found; otherwise the two
        // vectors keep their current values.
        if(leftMissile && rightMissile)
        {
            missilePositionL  = leftMissile.localPosition;
            missilePositionR = rightMissile.localPosition;
        }
        #region CannonOriget
        glowPositionL = fighterTransform.Find("CannonPool/InstantBullet_L/glowPositionL");
        rotationFromL = fighterTransform.Find("CannonPool/InstantBullet_L/glowPositionFrom");
        rotationToL = fighterTransform.Find("CannonPool/InstantBullet_L/glowPositionTo");
        glowPositionR = fighterTransform.Find("CannonPool/InstantBullet_R/glowPositionR");
        rotationFromR = fighterTransform.Find("CannonPool/InstantBullet_R/glowPositionFrom");
        rotationToR = fighterTransform.Find("CannonPool/InstantBullet_R/glowPositionTo");
        
        cannonPool2 = fighterTransform.Find("CannonPool2");
        // Without CannonPool2 the second set of transforms stays null, and CannonFire_Base then
        // skips the second pair.
        if(cannonPool2)
        {
            glowPositionL2 = cannonPool2.Find("InstantBullet_L/glowPositionL");
            rotationFromL2 = cannonPool2.Find("InstantBullet_L/glowPositionFrom");
            rotationToL2 = cannonPool2.Find("InstantBullet_L/glowPositionTo");
            glowPositionR2 = cannonPool2.Find("InstantBullet_R/glowPositionR");
            rotationFromR2 = cannonPool2.Find("InstantBullet_R/glowPositionFrom");
            rotationToR2 = cannonPool2.Find("InstantBullet_R/glowPositionTo");
        }
        #endregion
    }
    
    /// <summary>
    /// Spawns at trans's position and rotation and aims at whatever target the lock holds at that
    /// moment, which may be null.
    /// </summary>
    public void MissileFire_Base(Transform trans, string name,PhotonViewID viewID,string missileType)
    {
        missileObj = MonoSingleton<PoolManager>.inst.Pools["MissilePool"].Spawn(trans.position, trans.rotation);
        missileObj.name = name;
        missileObj.GetComponent<PhotonView>().viewID = viewID;
        Missile missile = missileObj.GetComponent<Missile>();
        missile.missileType = missileType;
        missile.target = target;
        missile.damage = missileDamage;
        missile.damageName = myTransform.name;
        missile.damageTransform = fighterTransform;        
        missile.limitRotateAngle2 = tempMissileTraceDegree;
        missile.x2DamageProbability = x2Attack;
        missile.isLocal = isLocal;
        missile.isAI = false;
        missile.alias = fighterCommon.userInfo.userAlias;
        missile.camp = fighterCommon.userInfo.camp;
        // Only in training mode is maxRotateAngle overridden, to 720.
        if(MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.Training)
        {
            missile.maxRotateAngle = 720;
        }
        // Launched last, after every field is set, so the missile starts out with its full
        // configuration.
        missile.MoveForward();
    }
    
    /// <summary>
    /// Fires one round per call from alternating muzzles; the rotation is a random blend between
    /// the from and to transforms, so Random.value 0.5 gives the halfway rotation and shots spread
    /// across that range.
    /// </summary>
    public void CannonFire_Base()
    {        
        if(cannonIndex == 0)
        {
            cannonObj = MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionL.position, Quaternion.Lerp(rotationFromL.rotation, rotationToL.rotation, Random.value));
            cannonIndex = 1;
        }
        else if(cannonIndex == 1)
        {
            cannonObj = MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionR.position, Quaternion.Lerp(rotationFromR.rotation, rotationToR.rotation, Random.value));
            cannonIndex = 0;
        }
        // The bullet takes damage, reach, collider size, enemy tag and camp from this fighter
        // before MoveForward sends it off.
        bulletMove = cannonObj.GetComponent<BulletMove>();
        bulletMove.isLocal = isLocal;
        bulletMove.damageTransform = fighterTransform;
        bulletMove.damage = cannonDamage;
        bulletMove.distance = cannonAttackDistance;
        bulletMove.colliderSize = cannonAttackRange;
        bulletMove.damageName = myTransform.name;
        bulletMove.enemyTag = fighterCommon.enemyTag;
        bulletMove.alias = fighterCommon.userInfo.userAlias;
        bulletMove.camp = fighterCommon.userInfo.camp;
        bulletMove.MoveForward();

        // A second gun pair, when present, fires on the same call as the first.
        if(cannonPool2)
        {
            CannonFire_Base2();
        }
    }
    
    /// <summary>
    /// Same pattern as CannonFire_Base for the second pair, with its own left and right alternator.
    /// </summary>
    public void CannonFire_Base2()
    {
        if(cannonIndex2 == 0)
        {
            cannonObj2 = MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionL2.position, Quaternion.Lerp(rotationFromL2.rotation, rotationToL2.rotation, Random.value));
            cannonIndex2 = 1;
        }
        else if(cannonIndex2 == 1)
        {
            cannonObj2 = MonoSingleton<PoolManager>.inst.Pools["CannonPool"].Spawn(glowPositionR2.position, Quaternion.Lerp(rotationFromR2.rotation, rotationToR2.rotation, Random.value));
            cannonIndex2 = 0;
        }
        bulletMove2 = cannonObj2.GetComponent<BulletMove>();
        bulletMove2.isLocal = isLocal;
        bulletMove2.damageTransform = fighterTransform;
        bulletMove2.damage = cannonDamage;
        bulletMove2.distance = cannonAttackDistance;
        bulletMove2.colliderSize = cannonAttackRange;
        bulletMove2.damageName = myTransform.name;
        bulletMove2.enemyTag = fighterCommon.enemyTag;
        bulletMove2.alias = fighterCommon.userInfo.userAlias;
        bulletMove2.camp = fighterCommon.userInfo.camp;
        bulletMove2.MoveForward();
    }
    
    /// <summary>
    /// Activate The effect which Damage For Distance
    /// </summary>
    public void DFMAction()
    {
        // With the default DFMTime of 1.0 the lock must be held for more than a second; the
        // controller is given half of DFMRange.
        if(targetLockTime > DFMTime)
        {
            MonoSingleton<DFMController>.inst.DFMAction(targetFighter, DFMRange * 0.5f);
        }
    }
   
    /// <summary>
    /// A current target is kept while it stays valid; a scan for the nearest valid enemy runs only
    /// when no target is held.
    /// </summary>
    private void SearchForTargets()
    {
        // With no enemies at all, any held target is released and both target references are
        // cleared.
        if(GameManager.inst.Enemys.Count == 0)
        {
            if(target)
            {
                target.SendMessage("NotBeLockedMessage", SendMessageOptions.DontRequireReceiver);
            }
            target = null;
            targetFighter = null;
            return;
        }
        
        float tempDistance = 0;
        float distance = 0;
        Transform nearestTarget = null;
        
        // A valid current target is kept even if a nearer enemy appears; an invalid one is
        // released, and the new scan waits for the next call.
        if(target)
        {
            if(!CalculateTargetDistance(target, ref tempDistance))
            {
                if(target)
                {
                    target.SendMessage("NotBeLockedMessage", SendMessageOptions.DontRequireReceiver);
                }
                target = null;
                targetFighter = null;
                return;
            }
            return;            
        }
                
        foreach(GameObject enemy in GameManager.inst.Enemys)
        {
            if(enemy && CalculateTargetDistance(enemy.transform, ref tempDistance))
            {
                // Zero marks that nothing has been found yet, and the <= test lets later enemies
                // win ties: squared distances 900, 400, 400 select the third enemy.
                if(distance == 0)
                {
                    distance = tempDistance;
                    nearestTarget = enemy.transform;
                }                
                else if(tempDistance <= distance){
                    distance = tempDistance;
                    nearestTarget = enemy.transform;
                }
            }
        }
        // The chosen target is told it is locked, and targetFighter becomes its "Fighter" child.
        if(nearestTarget)
        {
            target = nearestTarget;
            target.SendMessage("BeLockedMessage", SendMessageOptions.DontRequireReceiver);
            targetFighter = target.Find("Fighter");
        }
        else{
            if(target)
            {
                target.SendMessage("NotBeLockedMessage", SendMessageOptions.DontRequireReceiver);
            }
            target = null;
            targetFighter = null;            
        }
        
    }

    /// <summary>
    /// True only when a main camera exists, the target lies deeper in view than this fighter, its
    /// squared distance is under lockDistance, it sits strictly inside the 0–1 viewport on both
    /// axes, and no collider on layer 21 lies between them. The distance is written before the
    /// final test, so it can be set even when false is returned.
    /// </summary>
    bool CalculateTargetDistance(Transform trans, ref float distance)
    {
        if(MainCamera)
        {
            // Training mode adds a cone check: the target must be within 20 degrees of the
            // camera's forward direction.
            if(MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.Training)
            {
                if(Vector3.Angle(MainCamera.transform.forward, trans.position - MainCamera.transform.position) > 20)
                {
                    return false;
                }
            }
            
            Vector3 selfInScreenPosition = MainCamera.WorldToViewportPoint(myTransform.position);
            Vector3 targetInScreenPosition = MainCamera.WorldToViewportPoint(trans.position);
            distance = (myTransform.position - trans.position).sqrMagnitude;
            if(targetInScreenPosition.z > selfInScreenPosition.z &&  distance < lockDistance
               && targetInScreenPosition.x > 0 && targetInScreenPosition.x < 1 
               && targetInScreenPosition.y > 0 && targetInScreenPosition.y < 1
               && !Physics.Linecast(myTransform.position, trans.position, 1<<21))
            {
                return true;
            }
        }
        return false;        
    }

    /// <summary>
    /// Meant to be called once per frame, since it accumulates Time.deltaTime into targetLockTime.
    /// </summary>
    public void UpdateForLockTarget()
    {
        SearchForTargets();
        if(target)
        {
            targetLockTime += Time.deltaTime;
        }
        else{
            // Losing the target also ends DFM.
            targetLockTime = 0;
            MonoSingleton<DFMController>.inst.ExitDFM();
        }
    }
    #endregion

    public void SetIsSpecailMove(bool isSpecial)
    {
        isSpecailMove = isSpecial;
    }

    /// <summary>
    /// Refills only outside special moves, speed-up and DFM, with a positive rate and power below
    /// powerTemp; at rate 4 and a deltaTime of 0.02 each call adds 0.08, and the final step can
    /// carry power slightly past powerTemp.
    /// </summary>
    public void RecoveryPower()
    {
        if(!isSpecailMove && !speedControl.isSpeedUp && !MonoSingleton<DFMController>.inst.inDFM
           && recoveryOfPowerPerSecond > 0 &&  power < powerTemp)
        {
            power += recoveryOfPowerPerSecond * Time.deltaTime;            
        }
        
        if(power != prePower)
        {
            // Sends a fraction, for example 50 / 100 gives 0.5.
            Messenger<float>.Broadcast("UpdatePowerValue",  power / powerTemp);
            prePower = power;
        }
    }
    
    public void SwitchToFreedomPerspective()
    {
        // Ignored during any phase of the cannon view; otherwise it switches the camera and
        // releases the lock.
        if(isInCannonView || beginInCannonView || endInCannonView) return;
        MonoSingleton<CameraManager>.inst.SwitchToFreedomPerspective(fighterTransform);
        if(target){target.SendMessage("NotBeLockedMessage", SendMessageOptions.DontRequireReceiver);}
        target = null;
    }
    
    public void SwitchToMainPerspective()
    {        
        MonoSingleton<CameraManager>.inst.SwitchToMainPerspective();
    }        
    
    void ResetHUDCamera()
    {
        HUDCamera_camera.enabled = false;
        HUDCamera_camera.enabled = true;
    }
    

    public enum DFMButtonChanger 
    {
        UpdateForDistanceEnable,
        UpdateForDistanceDisable,
        DFMModelTrue,
        DFMModelFalse,
        once,
        
    }
    
    /// <summary>
    /// A value of 1 for a changer makes SetDFMButtonState ignore calls with that changer; this
    /// class never writes entries.
    /// </summary>
    public Dictionary<DFMButtonChanger, int> DFMButtonState = new Dictionary<DFMButtonChanger, int>();
    /// <summary>
    /// Broadcasts the opposite of isDisable unless the changer is blocked in DFMButtonState.
    /// </summary>
    public void SetDFMButtonState(bool isDisable , DFMButtonChanger changer)
    {
        if(DFMButtonState.ContainsKey(changer) && DFMButtonState[changer] == 1)
            return;
        
        if(isDisable)
        {
            Messenger<bool>.Broadcast("SetDFMButtonState", false);
        }
        else {
            Messenger<bool>.Broadcast("SetDFMButtonState", true);
        }
    }
}
