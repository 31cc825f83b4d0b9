/*
 * Keeps at most one of three item info panels (plane, cannon, missile) on screen. Each Init method
 * hides the other two, shows its own and then hands it the item name, while DismissInfoPanel hides
 * all three; callers reach the single scene instance through inst.
 */
using UnityEngine;

/// <summary>
/// used to show the information of item;
/// </summary>
public class ItemInformationManager : MonoBehaviour
{

    public PlaneInfoManager planeInfoManager;
    public CannonInfoManager cannonInfoManager;
    public MissileInfoManager missileInfoManager;

    void Start()
    {

    }

    /// <summary>
    /// Filled lazily by inst and cleared in OnDestroy, so after this object is destroyed the next
    /// inst call searches the scene again instead of returning the old reference.
    /// </summary>
    private static ItemInformationManager _instance = null;

    public static ItemInformationManager inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ItemInformationManager)) as ItemInformationManager;
                if (_instance == null)
                {
                    // With no instance in the scene inst logs this warning and returns null, and
                    // the search repeats on every later call until one is found.
                    Debug.LogWarning("ItemInformationManager not exit in this scene");
                }
            }
            return _instance;
        }
    }

    public void InitMissileInfo(string missileName)
    {
        planeInfoManager.Hide(true);
        cannonInfoManager.Hide(true);
        missileInfoManager.Hide(false);
        missileInfoManager.MissileName = missileName;
    }

    public void InitCannonInfo(string cannonName)
    {
        planeInfoManager.Hide(true);
        cannonInfoManager.Hide(false);
        missileInfoManager.Hide(true);
        cannonInfoManager.CannonName = cannonName;
    }

    public void InitPlaneInfo(string planeName)
    {
        planeInfoManager.Hide(false);
        cannonInfoManager.Hide(true);
        missileInfoManager.Hide(true);
        planeInfoManager.PlaneName = planeName;
    }

    public void DismissInfoPanel()
    {
        planeInfoManager.Hide(true);
        cannonInfoManager.Hide(true);
        missileInfoManager.Hide(true);
    }


    void OnDestroy()
    {
        _instance = null;
    }
}
