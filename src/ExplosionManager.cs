/*
 * Scene-wide singleton that spawns pooled explosion effects at world positions. Awake registers
 * the instance, inst falls back to a scene search when none is registered, and OnDestroy clears
 * it. Each public method picks a pool by name, spawns an object at identity rotation and calls
 * Play on its ExplosionRotationControl.
 */
using UnityEngine;
using System.Collections;public class ExplosionManager : MonoBehaviour {

    private float cannonExplosionTime;
    private float nextExplosionTime;

    private float cannonExplosionRate = 0.2f;

    #region MonoSingleton   
    private static ExplosionManager s_Instance = null;

    /// <summary>
    /// If several instances exist, the last one to wake becomes the instance.
    /// </summary>
    void Awake()
    {
        s_Instance = this;
    }

    public static ExplosionManager inst
    {
        get
        {
            // Searches the scene when accessed before Awake or after destruction; if none is found
            // it logs and returns null.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(ExplosionManager)) as ExplosionManager;
                if (s_Instance == null)
                    Debug.Log("Could not locate a ExplosionManager object. You have to have exactly one ExplosionManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnDestroy()
    {
        // Clearing lets a later access search the scene again.
        s_Instance = null;
    }
    #endregion

    public void BigExplosion(Vector3 position)
    {
        // The pool key must exist in PoolManager, and the spawned object needs an
        // ExplosionRotationControl, or the Play call throws NullReferenceException.
        GameObject obj = PoolManager.inst.Pools["BigExplosionPool"].Spawn(position, Quaternion.identity);
        obj.GetComponent<ExplosionRotationControl>().Play();
    }

    public void SmallExplosion(Vector3 position)
    {
        GameObject obj = PoolManager.inst.Pools["SmallExplosionPool"].Spawn(position, Quaternion.identity);
        obj.GetComponent<ExplosionRotationControl>().Play();
    }

    public void MissileExplosion(Vector3 position)
    {
        GameObject obj = PoolManager.inst.Pools["MissileExplosionPool"].Spawn(position, Quaternion.identity);
        obj.GetComponent<ExplosionRotationControl>().Play();
    }

    public void CannonExplosion(Vector3 position)
    {
        GameObject obj = PoolManager.inst.Pools["CannonExplosionPool"].Spawn(position, Quaternion.identity);
        obj.GetComponent<ExplosionRotationControl>().Play();
    }

    /// <summary>
    /// Uses the same pool as MissileExplosion, so missile hits on terrain look the same as air
    /// hits.
    /// </summary>
    public void MissileToTerrainExplosion(Vector3 position)
    {
        GameObject obj = PoolManager.inst.Pools["MissileExplosionPool"].Spawn(position, Quaternion.identity);
        obj.GetComponent<ExplosionRotationControl>().Play();
    }

    /// <summary>
    /// Cannon hits on terrain use their own pool, separate from CannonExplosion.
    /// </summary>
    public void CannonToTerrainExplosion(Vector3 position)
    {
        GameObject obj = PoolManager.inst.Pools["CannonToTerrainExplosionPool"].Spawn(position, Quaternion.identity);
        obj.GetComponent<ExplosionRotationControl>().Play();
    }
}
