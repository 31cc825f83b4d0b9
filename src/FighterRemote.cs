/*
 * Drives a fighter controlled from the network. Awake registers for WeaponApplyDamage broadcasts
 * and takes a HUD target rectangle and a damage-smoke object from pools. Start fills in the
 * rectangle's alias, rank and health and colours it once the player type is known. The *_Remote
 * methods parse '|'-separated strings into cannon, missile, damage and death actions on the shared
 * base logic. LateUpdate keeps the rectangle over the fighter on screen, and OnDestroy returns
 * pooled objects and removes the listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
public class FighterRemote : FighterBaseClass {
    public GameObject targetRect;
    public Transform targetRectTransform;
    public GameObject damageSmoke;
    public PackedSprite targetRectValPackedSprite;
    
    public SpriteText playerAlias;
    public SpriteText aiAlias;
    public UIProgressBar blood;
    public PackedSprite rankIcon;
    /// <summary>
    /// 0 or 1, choosing the left or right missile for the next remote launch.
    /// </summary>
    private int LeftOfRight = 0;
    private string missileName;
    private PhotonViewID viewID;
    private Vector3 screenPosition;
    private bool gameQuit = false;
    /// <summary>
    /// Each distinct damager id is listed once and handed to GameManager.Statistics when this
    /// fighter is destroyed.
    /// </summary>
    private List<string> assistPlayers = new List<string>();
    
    #region Unity Func
    void Awake()
    {
        // Removed again in OnDestroy.
        Messenger<float, float, string, Transform,int, string, Camps>.AddListener("WeaponApplyDamage", WeaponApplyDamage);
        isLocal = false;        
        InitCommon();
               
        // Both pooled objects go back to their pools in OnDestroy.
        targetRect = MonoSingleton<PoolManager>.inst.Pools["TargetRectPool"].Spawn(Vector3.zero, Quaternion.identity);
        targetRectTransform = targetRect.transform;
        targetRectValPackedSprite = targetRectTransform.GetComponentInChildren<PackedSprite>();
        playerAlias = targetRectTransform.Find("PlayerAlias").GetComponent<SpriteText>();
        aiAlias = targetRectTransform.Find("AIAlias").GetComponent<SpriteText>();
        blood = targetRectTransform.Find("Blood").GetComponent<UIProgressBar>();
        rankIcon = targetRectTransform.Find("RankIcon").GetComponent<PackedSprite>();
        damageSmoke = MonoSingleton<PoolManager>.inst.Pools["DamageSmokePool"].Spawn(Vector3.zero, Quaternion.identity);
    }
    #endregion
    
    IEnumerator Start()
    {        
        aiAlias.Hide(true);
        playerAlias.Hide(false);
        playerAlias.Text = fighterCommon.userInfo.userAlias;
        rankIcon.PlayAnim(DataManager.rankNames[UserProfile.VsRatingToRank(fighterCommon.userInfo.vsRating)]);
        blood.Value = (HP / HPTemp);
        // The player type is set elsewhere; this loop yields once per frame until it is no longer
        // NULL, because the colours depend on it.
        while(fighterCommon.playerType == PlayerType.NULL)
        {
            yield return null;
        }
        if(fighterCommon.playerType == PlayerType.Enemy)
        {
            damageSmoke.GetComponent<DamageSmokeMove>().Init(base.transform);            
        }
        
        if(fighterCommon.playerType == PlayerType.Enemy)
        {
            blood.SetColor(Color.red);
            targetRectValPackedSprite.SetColor(Color.yellow);
        }
        
        if (fighterCommon.playerType == PlayerType.Friend)
        {
            blood.SetColor(Color.green);
            targetRectValPackedSprite.SetColor(Color.green);
        }
    }
    
    
    #region Remote Methods
    /// <summary>
    /// StopAllCoroutines stops every coroutine on this component, which includes Start if it is
    /// still waiting for a player type.
    /// </summary>
    public void CannonFire_Remote(string param)
    {
        bool isCannonFire = bool.Parse(param);
        if(isCannonFire)
        {
            StopAllCoroutines();
            StartCoroutine(CannonFire());
        }
        else {
            StopAllCoroutines();
        }
    }
    
    /// <summary>
    /// Fires every 0.2 seconds until the game is over or the coroutine is stopped.
    /// </summary>
    IEnumerator CannonFire()
    {        
        while(true)
        {
            if(GameManager.inst.gameState == GameState.GameOver){yield break;}
            CannonFire_Base();
            yield return new WaitForSeconds(0.2f);
        }
    }    
    
    /// <summary>
    /// Fields are: target name or "null", trace degree, double-damage chance, damage, missile name,
    /// view id, owner id and missile type; fewer than eight fields makes the indexing throw.
    /// </summary>
    public void MissileFire_Remote(string param)
    {       
        string[] strs = param.Split('|');        
               
        if(strs[0] == "null") {
            target = null;
        }
        else 
        {
            GameObject targetObject = GameObject.Find(strs[0]);
            if(targetObject)
            {
                target = targetObject.transform;
            }
            else{
                target = null;
            }
        }
        
        string missileType                   = strs[7];
        tempMissileTraceDegree  = float.Parse(  strs[1], CultureInfo.InvariantCulture);
        x2Attack                = float.Parse(  strs[2], CultureInfo.InvariantCulture);
        missileDamage           = float.Parse(  strs[3], CultureInfo.InvariantCulture);
        missileName             =               strs[4];
        // The owner's share is subtracted from the raw id: if MAX_VIEW_IDS were 1000, raw id 3005
        // with owner 3 would give 5.
        viewID                  = new PhotonViewID(int.Parse(strs[5])-(int.Parse(strs[6]) * PhotonNetwork.MAX_VIEW_IDS),PhotonPlayer.Find(int.Parse(strs[6])));
        
        if(LeftOfRight == 0)
        {
            MissileFire_Base(leftMissile, missileName,viewID,missileType);
            LeftOfRight++;
        }
        else if(LeftOfRight == 1)
        {
            MissileFire_Base(rightMissile, missileName,viewID, missileType);
            LeftOfRight = 0;
        }
    }
    #endregion
    
    /// <summary>
    /// Acts only when the broadcast names this fighter's root or its Fighter child; flag 0 marks
    /// locally detected damage.
    /// </summary>
    public void WeaponApplyDamage(float damage, float damageModulus, string whoCauseDamage, Transform trans, int weaponFlag,string alias, Camps camp)
    {
        if(trans == myTransform || trans == fighterTransform)
        {
            ApplyDamage(damage, damageModulus, whoCauseDamage, 0, weaponFlag, alias, camp);
        }
    }
    
    /// <summary>
    /// Cuts names longer than five characters: "Fighter12" becomes "Fight..".
    /// </summary>
    string ProcLength(string srcStr)
    {
        if(srcStr.Length > 5)
        {
            srcStr = srcStr.Substring(0,5);
            srcStr += "..";
        }
        return srcStr;
    }
    
    /// <summary>
    /// Expects damage, modulus, damager id, weapon flag, alias and camp; flag 1 marks damage that
    /// came over the network.
    /// </summary>
    public void ApplyDamage_Remote(string param) {
        string[] strs = param.Split('|');
        
        ApplyDamage(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), strs[2], 1, int.Parse(strs[3]), strs[4], (Camps)System.Enum.Parse(typeof(Camps), strs[5], true));        
    }
    
    
    public void ApplyDamage(float damage, float damageModulus,string whoCauseDamage,int flag,int weaponFlag, string alias, Camps camp) {
        if(!assistPlayers.Contains(whoCauseDamage)) {
            assistPlayers.Add(whoCauseDamage);
        }
        // Only locally detected damage is passed to playerEventSync, so damage received over the
        // network is not sent out again.
        if(flag == 0 && playerEventSync != null)
        {
            playerEventSync.ApplyDamageEvent(damage, damageModulus, whoCauseDamage, weaponFlag, alias, camp);
        }

        // A damage modulus of exactly 2 caused by the local user counts as a critical hit.
        if((whoCauseDamage == MonoSingleton<UserProfile>.inst.UserId) && damageModulus == 2)
        {
            Messenger.Broadcast("ShowX2DamageMessage");
            GameManager.inst.AddCritCount(camp);
        }
        HP -= damage;
        blood.Value = (HP / HPTemp);

        // Weapon flag 0 means missile and 1 means cannon; any other value plays no effect.
        if(weaponFlag == 0){
            ExplosionManager.inst.MissileExplosion(fighterTransform.position);
            SoundManager.inst.PlayMissileExplosionSound("MissileExplosionSound");
        }
        else if(weaponFlag == 1) {
            ExplosionManager.inst.CannonExplosion(fighterTransform.position);
        }
        // With HPTemp 100, HP 45 shows wounded smoke and HP 25 shows pre-death smoke; HP of
        // exactly 30 triggers neither.
        if(HP < HPTemp *0.5f && HP > 30)
        {
            damageSmoke.SendMessage("WoundedEnable");
        }
        if(HP < 30)
        {
            damageSmoke.SendMessage("BeforeDeadEnable");
        }
    }
    
    /// <summary>
    /// name is the killer's id, or "Terrain" for a crash; the wording depends on whether the killer
    /// is the local user.
    /// </summary>
    void Statistics(string name, string alias, Camps camp) {
        bool isSameCamp = false;
        if(fighterCommon.userInfo.camp == MonoSingleton<UserProfile>.inst.myCamp)
            isSameCamp = true;

        if(name == MonoSingleton<UserProfile>.inst.UserId)
        {
            TextManager.inst.AddNetInfo("You killed " + Utils.ProcLength(fighterCommon.userInfo.userAlias, false) + "!");
        }
        else if(name == "Terrain")
        {
            TextManager.inst.AddNetInfo(Utils.ProcLength(fighterCommon.userInfo.userAlias, isSameCamp) + " crashed!");                        
        }
        else {
            TextManager.inst.AddNetInfo(Utils.ProcLength(alias, !isSameCamp) + " killed "+Utils.ProcLength(fighterCommon.userInfo.userAlias, isSameCamp)+"!");
        }
        GameManager.inst.Statistics(name, alias, camp, PersonType.realyPerson, 0, fighterCommon.userInfo.camp, base.gameObject.name, assistPlayers);
    }
    
    /// <summary>
    /// Expects killer id, alias and camp, separated by '|'.
    /// </summary>
    void DestroyGameObject_Remote(string param) {        
        string[] strs = param.Split('|');
        Statistics(strs[0], strs[1], (Camps)System.Enum.Parse(typeof(Camps), strs[2], true));
        ExplosionManager.inst.BigExplosion(fighterTransform.position);
        SoundManager.inst.PlayPlaneExplosionSound("PlaneExplosionSound");
        Destroy(gameObject);
    }
    
    
    void OnDestroy()
    {
        Messenger<float, float, string, Transform,int, string, Camps>.RemoveListener("WeaponApplyDamage", WeaponApplyDamage);
        // On quit or level load the broadcast and pool returns are skipped; the listener is always
        // removed first.
        if(gameQuit || Application.isLoadingLevel) return;
        Messenger<GameObject, PlayerType, PersonType>.Broadcast("OtherPlayerDestroys", gameObject, fighterCommon.playerType, fighterCommon.userInfo.personType);
        if(targetRect)
        {
            if(targetRectLockVal)
            {
                // The shared lock marker is moved out before the rectangle goes back to the pool,
                // so it is not carried along with it.
                if(targetRectLockVal.parent == targetRectTransform)
                {
                    targetRectLockVal.parent = null;
                    targetRectLockVal.position = -Vector3.forward;
                }
            }
            MonoSingleton<PoolManager>.inst.Pools["TargetRectPool"].Unspawn(targetRect);
            
        }
        if (damageSmoke) {
            MonoSingleton<PoolManager>.inst.Pools["DamageSmokePool"].Unspawn(damageSmoke);
        }
	}
    
    public void BeLockedMessage()
    {        
       targetRectLockVal.parent = targetRectTransform;
       targetRectLockVal.localPosition = Vector3.zero;
       targetRectLockValPackedSprite.Move();
    }
    
    public void NotBeLockedMessage()
    {
        targetRectLockValPackedSprite.HideAll();
    }
    
    void LateUpdate()
    {
        TargetRect();
    }
    
    /// <summary>
    /// Projects the fighter to the screen through the current camera and back into the HUD camera's
    /// world at depth 100.
    /// </summary>
    public void TargetRect()
    {
        if(fighterTransform && targetRectTransform)
        {
            if(MonoSingleton<CameraManager>.inst.CurrentCamera)
            {
                screenPosition = 
                    MonoSingleton<CameraManager>.inst.CurrentCamera.WorldToScreenPoint(fighterTransform.position);
                
                // Only points in front of the camera get depth 100; points behind keep their
                // negative depth.
                if(screenPosition.z > 0)
                {
                    screenPosition.z = 100;
                }
                
                targetRectTransform.position = 
                    MonoSingleton<CameraManager>.inst.HUDCamera.ScreenToWorldPoint(screenPosition);                
            }
            else if(targetRectTransform.position != -Vector3.forward){
                targetRectTransform.position = -Vector3.forward;
            }
        }
    }        
    
    void OnApplicationQuit()
    {
        gameQuit = true;
    }

}
