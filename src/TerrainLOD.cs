/*
 * Swaps a terrain chunk's mesh between detailed and simplified versions by horizontal distance to
 * the active camera, taking the distance threshold and check interval from the TerrainManager on
 * the root object. It also tags its object as Terrain and stops checking while its renderer is
 * hidden or disabled.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class TerrainLOD : MonoBehaviour
{
	public enum LOD_LEVEL 
{
     	LOD0,
     	LOD1,
	 }
    
    
	TerrainManager manager;
    public Mesh LOD0;
    public Mesh LOD1;
    
    float currentTimeToInterval = 0f;
    
    public LOD_LEVEL LOD;
    Transform myTransform;
    MeshFilter meshFilter;
    MeshCollider meshCollider;


    Vector3 position;
    void Awake()
    {
        myTransform = transform;
        meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
        meshCollider = (MeshCollider)GetComponent(typeof(MeshCollider));
        // Starting at LOD1 means the first check swaps the mesh only if the camera is within
        // range; far chunks keep whatever mesh the filter already had.
        LOD = LOD_LEVEL.LOD1;
    }
    void Start()
    {
        manager = transform.root.GetComponent<TerrainManager>();
        gameObject.tag = "Terrain";
        currentTimeToInterval = manager.UpdateInterval;
    }

    float distanceFromObjectSqr;
    void Update()
    {
        if (!gameObject.renderer.enabled) return;
        if (currentTimeToInterval <= 0)
        {
            if (CameraManager.inst.CurrentCamera != null)
            {
                position = CameraManager.inst.CurrentCamera.transform.position;
                distanceFromObjectSqr = new Vector2(position.x - myTransform.position.x, position.z - myTransform.position.z).sqrMagnitude;

                // TerrainManager stores the threshold already squared (DistanceLOD1 times itself),
                // so it compares directly with sqrMagnitude.
                if (distanceFromObjectSqr < manager.DistanceLOD1Sqr && LOD != LOD_LEVEL.LOD0)
                {
                    LOD = LOD_LEVEL.LOD0;
                    meshFilter.mesh = LOD0;
                }
                else if (distanceFromObjectSqr >= manager.DistanceLOD1Sqr && LOD != LOD_LEVEL.LOD1)
                {
                    LOD = LOD_LEVEL.LOD1;
                    meshFilter.mesh = LOD1;
                }
            }

            currentTimeToInterval = manager.UpdateInterval;
        }
        else
        {
            currentTimeToInterval -= Time.deltaTime;
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }
    void OnBecameInvisible()
    {
        enabled = false;
    }
    
}
