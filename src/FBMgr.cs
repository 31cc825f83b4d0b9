using UnityEngine;

/// <summary>
/// Sharing a match result on Facebook. The service is not rebuilt here: the share button only logs.
/// </summary>
public class FBMgr
{
    private static FBMgr inst;

    public static FBMgr Inst
    {
        get
        {
            if (inst == null)
            {
                inst = new FBMgr();
            }
            return inst;
        }
    }

    public void OnButtonDown()
    {
        Debug.Log("FBMgr: share (no Facebook service)");
    }
}
