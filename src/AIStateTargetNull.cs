/*
 * Per-mode strategies that find targets for AI entities, plus a muzzle-flash flicker effect and a
 * fire state. TargetNullState.Instance picks one singleton subclass from the game mode. Its
 * AIExcute fills the entity's targets list and sets targetTransform and targetName, and the bool
 * it returns says whether this call was spent finding a list or target. Each subclass is a static
 * singleton, so any cached player fields are shared by every entity that uses it. In the variants
 * that cache players in AIEnter, AIEnter must run before AIExcute. AIFireState fires at most once
 * and then hands the entity on to RunAwayPlayerFollowState.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using P31RestKit;

public class MuzzleFlashAnimate : MonoBehaviour
{
	/// <summary>
	/// Reused buffer for the rotation write, so only z is changed and x and y come from the current
	/// transform.
	/// </summary>
	Vector3 localEulerAngles = Vector3.zero;
	
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only resized while visible, to a random 0.1 to 0.8 of full size each frame so the flash
        // flickers.
        if (this.renderer.enabled)
        {
            transform.localScale = Vector3.one * UnityEngine.Random.Range(0.1f, 0.8f);
        }
    }

    void FixedUpdate()
    {
        // The spin is random between 0 and 90 degrees each physics step, separate from the
        // per-frame scale.
        if (this.renderer.enabled)
        {
            // The current angles are read first so that x and y stay as they are; only z is
            // replaced.
            localEulerAngles = transform.localEulerAngles;
            localEulerAngles.z = UnityEngine.Random.Range(0.0f, 90.0f);
            transform.localEulerAngles = localEulerAngles;
        }
    }
}

//实现目标对象为空的状态
//注意：
//1.这个状态只是找到目标对象，并把找到的目标对象附值到预警机的属性上，不会主动进行状态的切换
public abstract class TargetNullState : State
{
    /// <summary>
    /// Picks an implementation for the game mode on the first call. VER_2v2 and any other unlisted
    /// mode fall to TargetNullStateVER_2V2.
    /// </summary>
    private static TargetNullState single = null;

    public abstract void AIEnter(AIEntity aiObj);

    /// <summary>
    /// Takes the entity by ref and may change its targets list, targetTransform and targetName;
    /// each subclass decides what the returned bool means.
    /// </summary>
    public abstract bool AIExcute(ref AIEntity aiObj);

    public abstract void AIExit(AIEntity aiObj);

    protected TargetNullState()
    {
    }

    //处理单一的单例
    public static TargetNullState Instance()
    {
        // The game mode is read only while the cache is null. Later calls return the cached
        // instance even if the mode has changed since.
        if (single == null)
        {
            // Only four subclasses can be reached from here; the coop_reback and network variants
            // are used only through their own Instance methods.
            if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.SUR_SINGLE)
            {
                single = TargetNullStateSingle.Instance();
            }
            else if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.SUR_COOP)
            {
                single = TargetNullStateCoop.Instance();
            }
            else if (MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.VER_1v1)
            {
                single = TargetNullStateVER_1V1.Instance();
            }
            else 
            {
                single = TargetNullStateVER_2V2.Instance();
            }
        }
        return single;
    }

    //清理对象
    public static void clearObj()
    {
        // This resets only the base cache. Each subclass keeps its own static single, so its
        // instance and any cached player fields survive until that subclass's clearObj is called.
        single = null;
    }
}
/// <summary>
/// Keeps no per-entity fields, so one instance serves all entities; all state lives on the entity.
/// </summary>
public class TargetNullStateCoop : TargetNullState
{
    private static TargetNullStateCoop single = null;

    private TargetNullStateCoop()
    {

    }

    public static TargetNullStateCoop Instance()
    {
        if (single == null)
        {
            single = new TargetNullStateCoop();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {

    }

    /// <summary>
    /// Returns true while it is still acquiring a target, and false once both a list and a target
    /// exist.
    /// </summary>
    public override bool AIExcute(ref AIEntity entity)
    {
        // The count is taken before any rebuild, so an empty list starts a rebuild and a new pick
        // even when a target is still held.
        int tempCount = entity.targets.Count;

        //如果列表中为空需要重新处理一下
        if ((tempCount == 0 || entity.targetTransform == null))
        {
            if (tempCount == 0)
            {
                // The list is rebuilt from tagged objects first, so the pick that follows has
                // something to choose from.
                initTargets(ref entity);
                // The pick runs right after the rebuild, so the freshly found objects are the
                // candidates.
                setTargetTF(ref entity);
            }
            if (entity.targetTransform == null)
            {
                // Reached a second time only when the first pick left the target null, for example
                // when no tagged objects exist; then it finds an empty list and returns without
                // setting anything.
                setTargetTF(ref entity);
            }
            // This returns true even if no tagged objects were found, so the check runs again next
            // call.
            return true;
        }
        // Both a list and a target were present at the start of the call. A destroyed target
        // compares equal to null under Unity's equality, so it is caught on the next call.
        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {

    }

    private void initTargets(ref AIEntity entity)
    {
        // Cleared first so that repeated rebuilds never duplicate entries.
        entity.targets.Clear();

        // Returns only active objects with the tag, in no stated order.
        GameObject[] tempPlayerArray = GameObject.FindGameObjectsWithTag(entity.enemyTag);
        int length = tempPlayerArray.Length;
        for (int i = 0; i < length; i++)
        {
            entity.targets.Add(tempPlayerArray[i].transform);
        }
    }



    private void setTargetTF(ref AIEntity entity)
    {
        EnemyAIUtil.removeNullTargets(ref entity);
        // The count is read after the removal call so the index range matches the current list.
        int count = entity.targets.Count;
        //说明没有目标
        if (count == 0)
        {
            return;
        }
        else
        {
            //只有一个的时候就默认是0，两个的时候就随机生成
            int index = UnityEngine.Random.Range(0, count);
            setEntityTarget(ref entity, entity.targets[index]);
        }

    }

    private void setEntityTarget(ref AIEntity entity, Transform targetTF)
    {
        // The name is copied when the target is picked and is not refreshed if the object is
        // renamed.
        entity.targetName = targetTF.name;
        entity.targetTransform = targetTF;
    }

    //清理对象
    public static void clearObj()
    {
        single = null;
    }

}

//适用于协作模式
public class TargetNullStateCoop_reback : TargetNullState
{
    /// <summary>
    /// Names and objects cached by AIEnter. They are shared by every entity using this singleton,
    /// so a later AIEnter overwrites them for all of them.
    /// </summary>
    private String playerName;
    private String otherPlayerName;

    private GameObject playerObj;
    private GameObject otherPlayerObj;

    private static TargetNullStateCoop_reback single = null;

    private TargetNullStateCoop_reback()
    {

    }

    public static TargetNullStateCoop_reback Instance()
    {
        if (single == null)
        {
            single = new TargetNullStateCoop_reback();
        }
        return single;
    }

    /// <summary>
    /// Caches at most two tagged objects. With zero or more than two, the cached fields keep their
    /// old values.
    /// </summary>
    public override void AIEnter(AIEntity entity)
    {
        // Only active tagged objects are returned; their order decides which one becomes
        // playerObj.
        GameObject[] tempPlayerArray = GameObject.FindGameObjectsWithTag(entity.enemyTag);
        if (tempPlayerArray.Length == 1)
        {
            playerObj = tempPlayerArray[0];
            playerName = playerObj.name;
        }
        else if (tempPlayerArray.Length == 2)
        {
            playerObj = tempPlayerArray[0];
            playerName = playerObj.name;

            otherPlayerObj = tempPlayerArray[1];
            otherPlayerName = otherPlayerObj.name;
        }
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        int tempCount = entity.targets.Count;
        //如果列表中为空需要重新处理一下
        if ((tempCount == 0 || entity.targetTransform == null))
        {
            if (tempCount == 0)
            {
                // Adds the live cached players and usually picks one, so the next check often
                // finds a target already set.
                initTarges(ref entity);
            }
            if (entity.targetTransform == null)
            {
                // When both cached objects are alive, none of its branches runs, so the target
                // stays null and the call returns false.
                initTargetTransform(ref entity);
                if (entity.targetTransform == null)
                {
                    // Unlike the plain coop variant, finding no target returns false here.
                    return false;
                }
                // The list is narrowed to the chosen target alone, so a missing second player no
                // longer appears in it.
                entity.targets.Clear();
                entity.targets.Add(entity.targetTransform);
            }
            return true;
        }

        // Runs only when list and target both exist. With two entries, one destroyed entry is
        // removed per call and the call returns true.
        if (tempCount == 2)
        {
            Transform playerTF = entity.targets[0];
            Transform otherPlayerTF = entity.targets[1];

            // Removing a null calls Remove(null), which takes out the first null entry.
            if (playerTF == null)
            {
                entity.targets.Remove(playerTF);
                return true;
            }
            else if (otherPlayerTF == null)
            {
                entity.targets.Remove(otherPlayerTF);
                return true;
            }
        }
        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {

    }

    private void initTargetTransform(ref AIEntity entity)
    {

        if (playerObj == null && otherPlayerObj == null)
        {
            return;
        }

        //如果其中一个为空
        if (playerObj == null && otherPlayerObj != null)
        {
            // Only reached when exactly one cached player remains, so the name matches a live
            // object.
            setEntityTarget(ref entity, otherPlayerName);
            return;
        }

        if (otherPlayerObj == null && playerObj != null)
        {
            setEntityTarget(ref entity, playerName);
            return;
        }
    }

    private void initTarges(ref AIEntity entity)
    {


        // Only live cached objects are added. The list is not cleared, but this runs only when the
        // list is empty.
        if (playerObj != null)
        {
            entity.targets.Add(playerObj.transform);
        }
        if (otherPlayerObj != null)
        {
            entity.targets.Add(otherPlayerObj.transform);
        }

        if (playerObj != null && otherPlayerObj != null)
        {
            // Random.value falls in 0 to 1, so values above 0.5 pick playerName and each player
            // has about a half chance.
            float value = UnityEngine.Random.value;
            if (value > 0.5f)
            {
                setEntityTarget(ref entity, playerName);
            }
            else
            {
                setEntityTarget(ref entity, otherPlayerName);
            }
            return;
        }
        else if (playerObj != null)
        {
            setEntityTarget(ref entity, playerName);
        }
        else if (otherPlayerObj != null)
        {
            setEntityTarget(ref entity, otherPlayerName);
        }



    }

    /// <summary>
    /// Any name that is not playerName maps to otherPlayerObj, so a stale or unknown name reads
    /// that field.
    /// </summary>
    private void setEntityTarget(ref AIEntity entity, String targetName)
    {
        entity.targetName = targetName;
        // Matching is by name. If both players share one name, this always resolves to playerObj.
        if (targetName == playerName)
        {
            entity.targetTransform = playerObj.transform;
        }
        else
        {
            entity.targetTransform = otherPlayerObj.transform;
        }
    }

    //清理对象
    public static void clearObj()
    {
        single = null;
    }
}

//针对使用服务器数据的AI
public class TargetNullStateNetworkAI : TargetNullState
{
    /// <summary>
    /// Same role as TargetNullStateCoop_reback, but initTarges rescans the tagged objects and a
    /// random pick is made when both players are alive.
    /// </summary>
    private String playerName;
    private String otherPlayerName;

    private GameObject playerObj;
    private GameObject otherPlayerObj;

    private static TargetNullStateNetworkAI single = null;

    private TargetNullStateNetworkAI()
    {

    }

    public static TargetNullStateNetworkAI Instance()
    {
        if (single == null)
        {
            single = new TargetNullStateNetworkAI();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
        // Caches one or two tagged objects; with zero or more than two, the old cached values
        // remain.
        GameObject[] tempPlayerArray = GameObject.FindGameObjectsWithTag(entity.enemyTag);
        if (tempPlayerArray.Length == 1)
        {
            playerObj = tempPlayerArray[0];
            playerName = playerObj.name;
        }
        else if (tempPlayerArray.Length == 2)
        {
            playerObj = tempPlayerArray[0];
            playerName = playerObj.name;

            otherPlayerObj = tempPlayerArray[1];
            otherPlayerName = otherPlayerObj.name;
        }
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        int tempCount = entity.targets.Count;
        //如果列表中为空需要重新处理一下
        if ((tempCount == 0 || entity.targetTransform == null))
        {
            if (tempCount == 0)
            {
                // In this class initTarges only fills the list and picks nothing, so the target is
                // chosen by the branch below whenever it is still null.
                initTarges(ref entity);
            }
            if (entity.targetTransform == null)
            {
                initTargetTransform(ref entity);
                if (entity.targetTransform == null)
                {
                    return false;
                }
                // The list is narrowed to the chosen target alone, so later calls track only that
                // player.
                entity.targets.Clear();
                entity.targets.Add(entity.targetTransform);
            }
            return true;
        }

        // With two entries, a destroyed one is removed per call and the call returns true.
        if (tempCount == 2)
        {
            Transform playerTF = entity.targets[0];
            Transform otherPlayerTF = entity.targets[1];

            if (playerTF == null)
            {
                entity.targets.Remove(playerTF);
                return true;
            }
            else if (otherPlayerTF == null)
            {
                entity.targets.Remove(otherPlayerTF);
                return true;
            }
        }
        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {

    }

    private void initTargetTransform(ref AIEntity entity)
    {

        if (playerObj == null && otherPlayerObj == null)
        {
            return;
        }

        //如果其中一个为空
        if (playerObj == null && otherPlayerObj != null)
        {
            setEntityTarget(ref entity, otherPlayerName);
            return;
        }

        if (otherPlayerObj == null && playerObj != null)
        {
            setEntityTarget(ref entity, playerName);
            return;
        }

        // Reached only when both cached objects are alive; each is picked with about a half
        // chance.
        setEntityTarget(ref entity, UnityEngine.Random.value > 0.5f ? playerName : otherPlayerName);
    }

    /// <summary>
    /// This one both refills the list and recaches the player fields from the current tagged
    /// objects, so later respawned players are picked up.
    /// </summary>
    private void initTarges(ref AIEntity entity)
    {
        entity.targets.Clear();

        GameObject[] tempPlayerArray = GameObject.FindGameObjectsWithTag(entity.enemyTag);
        int length = tempPlayerArray.Length;
        for (int i = 0; i < length; i++)
        {
            entity.targets.Add(tempPlayerArray[i].transform);
        }

        // With one object found, otherPlayerObj keeps whatever it held before; with zero or more
        // than two, neither field changes.
        if (tempPlayerArray.Length == 1)
        {
            playerObj = tempPlayerArray[0];
            playerName = playerObj.name;
        }
        else if (tempPlayerArray.Length == 2)
        {
            playerObj = tempPlayerArray[0];
            playerName = playerObj.name;

            otherPlayerObj = tempPlayerArray[1];
            otherPlayerName = otherPlayerObj.name;
        }
    }

    private void setEntityTarget(ref AIEntity entity, String targetName)
    {
        entity.targetName = targetName;
        if (targetName == playerName)
        {
            entity.targetTransform = playerObj.transform;
        }
        else
        {
            entity.targetTransform = otherPlayerObj.transform;
        }
    }

    //清理对象
    public static void clearObj()
    {
        single = null;
    }
}

//针对使用服务器数据的AI
public class TargetNullStateNetworkAI_reback : TargetNullState
{
    /// <summary>
    /// Tracks a single player, found through a GameObject named after the user id.
    /// </summary>
    private String playerName;
    private GameObject playerObj;

    private static TargetNullStateNetworkAI_reback single = null;

    /// <summary>
    /// Minimum gap in seconds between searches while the list exists but the target is missing.
    /// </summary>
    float findTargetIntervalTime = 1f;

    private TargetNullStateNetworkAI_reback()
    {

    }

    public static TargetNullStateNetworkAI_reback Instance()
    {
        if (single == null)
        {
            single = new TargetNullStateNetworkAI_reback();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
        // Only the name is refreshed; a cached playerObj that is still alive stays in use.
        playerName = MonoSingleton<UserProfile>.inst.UserId;
    }

    /// <summary>
    /// An empty list is retried on every call, but a missing target only once per
    /// findTargetIntervalTime, which is 1 s.
    /// </summary>
    public override bool AIExcute(ref AIEntity entity)
    {
        //如果没有就每次都是判断
        if (entity.targets.Count == 0)
        {
            initTarges(ref entity);
            // An empty list is retried on every call with no throttle.
            return true;
        }
        if (entity.targetTransform == null)
        {
            //找想没找到过的才会去找
            if (entity.lastFindTargetTime + findTargetIntervalTime < Time.time)
            {
                // The time is stored before the search, so even a failed search waits out the
                // interval. With lastFindTargetTime at 10.0, the next search happens only once
                // Time.time passes 11.0.
                entity.lastFindTargetTime = Time.time;
                initTarges(ref entity);
            }
            return true;
        }

        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {

    }

    private void initTargetTransform(ref AIEntity entity)
    {
        playerObj = GameObject.Find(playerName);

        if (playerObj != null)
        {
            setEntityTarget(entity, playerName);
        }
    }

    private void initTarges(ref AIEntity entity)
    {
        // Looks up the object by name only when not cached. The cached object is reused until
        // Unity reports it destroyed, when it compares equal to null.
        if (playerObj == null)
        {
            playerObj = GameObject.Find(playerName);
        }
        //对象不为空就设置上去
        if (playerObj != null)
        {
            // The list is cleared and refilled, so it holds exactly the player.
            entity.targets.Clear();
            entity.targets.Add(playerObj.transform);
            setEntityTarget(entity, playerName);
        }
    }

    private void setEntityTarget(AIEntity entity, String targetName)
    {
        entity.targetName = targetName;

        // Callers check playerObj before this call, so its transform is read from a live object.
        entity.targetTransform = playerObj.transform;

    }

    //清理对象
    public static void clearObj()
    {
        single = null;
    }

}

//针对单一模式中的玩家
public class TargetNullStateSingle : TargetNullState
{
    /// <summary>
    /// Set once in the constructor and again on every AIEnter.
    /// </summary>
    private String playerName;
    private GameObject playerObj;

    private static TargetNullStateSingle single = null;

    private TargetNullStateSingle()
    {
        // The player is found by a GameObject named after the user id, and this lookup happens
        // only once when the instance is built.
        playerName = MonoSingleton<UserProfile>.inst.UserId;
        playerObj = GameObject.Find(playerName);
    }

    public static TargetNullStateSingle Instance()
    {
        if (single == null)
        {
            single = new TargetNullStateSingle();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
        playerName = MonoSingleton<UserProfile>.inst.UserId;
        // Entering replaces the cached object with the first object carrying enemyTag, not the one
        // found by name.
        playerObj = GameObject.FindGameObjectWithTag(entity.enemyTag);
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        if (entity.targets.Count == 0)
        {
            // If playerObj is null nothing is added, so the list stays empty and every call
            // returns true.
            initTarges(entity);
            return true;
        }
        // A missing target keeps returning true, but nothing here searches for a new one.
        if (entity.targetTransform == null)
        {
            return true;
        }
        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {

    }

    private void initTargetTransform(ref AIEntity entity)
    {
        playerObj = GameObject.Find(playerName);

        if (playerObj != null)
        {
            setEntityTarget(entity, playerName);
        }
    }

    private void initTarges(AIEntity entity)
    {
        //对象不为空就设置上去
        if (playerObj != null)
        {
            // The list is not cleared first, but this only runs when the list is already empty.
            entity.targets.Add(playerObj.transform);
            setEntityTarget(entity, playerName);
        }
    }

    private void setEntityTarget(AIEntity entity, String targetName)
    {
        entity.targetName = targetName;

        entity.targetTransform = playerObj.transform;

    }

    //清理对象
    public static void clearObj()
    {
        single = null;
    }

}

//针对VER_1v1模式中的玩家
public class TargetNullStateVER_1V1 : TargetNullState
{
    /// <summary>
    /// Like TargetNullStateNetworkAI_reback, except that the user id is read only in the
    /// constructor.
    /// </summary>
    private String playerName;
    private GameObject playerObj;
    private static TargetNullStateVER_1V1 single = null;

    float findTargetIntervalTime = 1f;

    private TargetNullStateVER_1V1()
    {
        // Captured once when the instance is built; a different user id is picked up only after
        // clearObj and a new Instance call.
        playerName = MonoSingleton<UserProfile>.inst.UserId;
        playerObj = GameObject.Find(playerName);
    }

    public static TargetNullStateVER_1V1 Instance()
    {
        if (single == null)
        {
            single = new TargetNullStateVER_1V1();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
    }

    public override bool AIExcute(ref AIEntity entity)
    {
        //如果没有就每次都是判断
        if (entity.targets.Count == 0)
        {
            // No throttle while the list is empty; a search runs on every call.
            initTarges(ref entity);
            return true;
        }
        if (entity.targetTransform == null)
        {
            //找想没找到过的才会去找
            if (entity.lastFindTargetTime + findTargetIntervalTime < Time.time)
            {
                // Same throttle as the network variant: at most one search per second while the
                // target is missing.
                entity.lastFindTargetTime = Time.time;
                initTarges(ref entity);
            }
            return true;
        }

        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {

    }

    private void initTargetTransform(ref AIEntity entity)
    {
        playerObj = GameObject.Find(playerName);

        if (playerObj != null)
        {
            setEntityTarget(entity, playerName);
        }
    }

    private void initTarges(ref AIEntity entity)
    {
        // The name lookup runs only when nothing is cached or the cached object has been
        // destroyed.
        if (playerObj == null)
        {
            playerObj = GameObject.Find(playerName);
        }
        //对象不为空就设置上去
        if (playerObj != null)
        {
            // Cleared before adding, so the list never holds more than the player.
            entity.targets.Clear();
            entity.targets.Add(playerObj.transform);
            setEntityTarget(entity, playerName);
        }
    }

    private void setEntityTarget(AIEntity entity, String targetName)
    {
        entity.targetName = targetName;

        entity.targetTransform = playerObj.transform;

    }

    //清理对象
    public static void clearObj()
    {
        single = null;
    }
}

//针对VER_2v2模式中的玩家
public class TargetNullStateVER_2V2 : TargetNullState
{
    /// <summary>
    /// Keeps no per-entity state; everything is read from and written to the entity.
    /// </summary>
    private static TargetNullStateVER_2V2 single = null;

    private TargetNullStateVER_2V2()
    {

    }

    public static TargetNullStateVER_2V2 Instance()
    {
        if (single == null)
        {
            single = new TargetNullStateVER_2V2();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {

    }

    public override bool AIExcute(ref AIEntity entity)
    {
        int tempCount = entity.targets.Count;
        // Same acquisition flow as TargetNullStateCoop, with this class's own pick in setTargetTF.
        if ((tempCount == 0 || entity.targetTransform == null))
        {
            if (tempCount == 0)
            {
                initTargets(ref entity);
                // The pick follows the rebuild so that the newly found objects are the candidates.
                setTargetTF(ref entity);
            }
            if (entity.targetTransform == null)
            {
                setTargetTF(ref entity);
            }
            return true;
        }
        // Trims destroyed entries so only live targets remain, without picking a new target.
        if(tempCount==2)
        {
            Transform tempTF1=entity.targets[0];
            Transform tempTF2=entity.targets[1];
            if(tempTF1==null||tempTF2==null)
            {
                removeNullTargets(ref entity);
            }
        }
        // Cleaning the list does not count as acquisition, so the call still returns false.
        return false;
    }

    public override void AIExit(AIEntity AIObj)
    {

    }

    private void initTargets(ref AIEntity entity)
    {
        // Cleared first so that rebuilding never duplicates entries.
        entity.targets.Clear();

        GameObject[] tempPlayerArray = GameObject.FindGameObjectsWithTag(entity.enemyTag);
        int length = tempPlayerArray.Length;
        for (int i = 0; i < length; i++)
        {
            entity.targets.Add(tempPlayerArray[i].transform);
        }
    }

    private void setTargetTF(ref AIEntity entity)
    {
        // Destroyed entries are dropped before counting, so the count covers live targets only.
        removeNullTargets(ref entity);
        int count = entity.targets.Count;
        
       // With zero targets, or three or more, no target is set here and the caller keeps returning
       // true.
       if (count == 2)
        {
            // Each of the two targets has about a 50% chance of being chosen.
            float tempValue = UnityEngine.Random.value;
            int tempIndex = 0;
            // A value above 0.5 picks index 0 and any other value picks index 1.
            if (tempValue > 0.5f)
            {
                tempIndex = 0;
            }
            else
            {
                tempIndex = 1;
            }
            setEntityTarget(ref entity, entity.targets[tempIndex]);
        }
        else if (count == 1)
        {
            setEntityTarget(ref entity, entity.targets[0]);
        }
    }

    private void removeNullTargets(ref AIEntity entity)
    {
        // A new list is built instead of removing in place, which keeps the loop's indices valid.
        List<Transform> tempList = new List<Transform>();
        int count = entity.targets.Count;
        for (int i = 0; i < count; i++)
        {
            Transform tempTF = entity.targets[i];
            if (tempTF != null)
            {
                tempList.Add(tempTF);
            }
        }
        // Replaces the list object, so any other holder of the old list keeps the nulls.
        entity.targets = tempList;
    }

    private void setEntityTarget(ref AIEntity entity, Transform targetTF)
    {
        // The name is copied when the target is picked.
        entity.targetName = targetTF.name;
        entity.targetTransform = targetTF;
    }

    //清理对象
    public static void clearObj()
    {
        single = null;
    }

}

/// <summary>
/// Singleton fire step that shares one instance across all entities.
/// </summary>
public class AIFireState : FireState
{
    private static AIFireState single = null;
    private AIFireState()
    {

    }

    public static AIFireState Instance()
    {
        if (single == null)
        {
            single = new AIFireState();
        }
        return single;
    }

    public override void AIEnter(AIEntity entity)
    {
        // Logs through EnemyAIUtil on entry only; the state does no setup.
        EnemyAIUtil.debugInfo("enter FireState");
    }

    /// <summary>
    /// Broadcasts only when isFire allows, and always moves on to RunAwayPlayerFollowState
    /// afterward, so this state lasts one call.
    /// </summary>
    public override bool AIExcute(ref AIEntity entity)
    {
        if (EnemyAIUtil.isFire(ref entity))
        {
            // The fire time is stored before the broadcast, so any handler that reads the entity
            // sees the new time.
            entity.lastFireTime = Time.time;
            // Handlers registered under the key "AIFire" receive this entity.
            Messenger<AIEntity>.Broadcast("AIFire", entity);
        }
        // The switch happens whether or not the entity fired, so a refused shot still leaves this
        // state.
        entity.sm.ChangeState(RunAwayPlayerFollowState.Instance());
        return true;
    }

    public override void AIExit(AIEntity entity)
    {

    }
}
