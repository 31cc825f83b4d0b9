using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's object pools (missiles, cannon rounds, explosions, target markers, damage smoke),
/// reached by name: Pools["CannonPool"].Spawn(position, rotation) and .Unspawn(obj).
/// </summary>
public class PoolManager : MonoSingleton<PoolManager>
{
    /// <summary>
    /// One pool: copies of prefab, made as needed and kept for reuse. A copy is free while it is
    /// inactive, so Unspawn, or the object deactivating itself, hands it back.
    /// </summary>
    [Serializable]
    public class Pool
    {
        public string name;
        public GameObject prefab;
        private List<GameObject> instances = new List<GameObject>();

        public GameObject Spawn(Vector3 position, Quaternion rotation)
        {
            instances.RemoveAll(obj => obj == null);
            foreach (GameObject obj in instances)
            {
                if (!obj.active)
                {
                    obj.transform.position = position;
                    obj.transform.rotation = rotation;
                    obj.SetActiveRecursively(true);
                    return obj;
                }
            }
            GameObject newObj = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
            instances.Add(newObj);
            return newObj;
        }

        public void Unspawn(GameObject obj)
        {
            obj.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Set in the scene: each pool's name and prefab.
    /// </summary>
    public Pool[] pools = new Pool[0];

    private Dictionary<string, Pool> poolTable;

    public Dictionary<string, Pool> Pools
    {
        get
        {
            if (poolTable == null || poolTable.Count != pools.Length)
            {
                poolTable = new Dictionary<string, Pool>();
                foreach (Pool pool in pools)
                {
                    poolTable[pool.name] = pool;
                }
            }
            return poolTable;
        }
    }
}
