/*
 * Swaps an enemy's mesh between a detailed and a simplified version by horizontal distance to the
 * active camera. Checks run every quarter second rather than every frame, and the component
 * disables itself while off screen, so no checks run then.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class EnemyLOD : MonoBehaviour
{
    public enum LOD_LEVEL
    {
        LOD0,
        LOD1,
    }


    public Mesh LOD0;
    public Mesh LOD1;

    private float currentTimeToInterval = 0f;

    public LOD_LEVEL LOD;
    private Transform myTransform;
    private MeshFilter meshFilter;
    private MeshCollider meshCollider;

    private float distanceLOD1Sqr;
    private float updateInterval;
    void Awake()
    {
        myTransform = transform;
        meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
        meshCollider = (MeshCollider)GetComponent(typeof(MeshCollider));
    }
    void Start()
    {
        updateInterval = 0.25f;
        currentTimeToInterval = updateInterval;
        // Compared against a squared distance, so 250000 means the switch happens at 500 units.
        distanceLOD1Sqr = 250000f;
    }
    private float distanceFromObjectSqr;
    private Vector3 currentCameraPosition;
    // Update is called once per frame
    void Update()
    {
        if (currentTimeToInterval <= 0)
        {
            if (CameraManager.inst.CurrentCamera != null)
            {
                currentCameraPosition = CameraManager.inst.CurrentCamera.transform.position;
                // Only x and z count, so height doesn't affect the choice, and the squared length
                // avoids a square root.
                distanceFromObjectSqr = new Vector2(currentCameraPosition.x - myTransform.position.x, currentCameraPosition.z - myTransform.position.z).sqrMagnitude;

                // The mesh is assigned only when the level actually changes, not on every
                // interval.
                if (distanceFromObjectSqr < distanceLOD1Sqr && LOD != LOD_LEVEL.LOD0)
                {
                    LOD = LOD_LEVEL.LOD0;
                    meshFilter.mesh = LOD0;
                }
                else if (distanceFromObjectSqr >= distanceLOD1Sqr && LOD != LOD_LEVEL.LOD1)
                {
                    LOD = LOD_LEVEL.LOD1;
                    meshFilter.mesh = LOD1;
                }
            }

            currentTimeToInterval = updateInterval;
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
