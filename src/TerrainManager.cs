using UnityEngine;

public class TerrainManager : MonoBehaviour
{

    /// <summary>
    /// Set in Start as 8000 * 8000 = 64,000,000, so it reads 0 until then.
    /// </summary>
    public float DistanceLOD1Sqr; //GET DISTANCE^2 !!
    public float UpdateInterval = 0.1f;
    private float DistanceLOD1 = 8000f; //use distanceSqr 
    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        DistanceLOD1Sqr = DistanceLOD1 * DistanceLOD1;

    }

    void OnDestroy()
    {
    }
}
