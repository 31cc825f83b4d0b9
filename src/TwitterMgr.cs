using UnityEngine;

/// <summary>
/// Sharing a match result on Twitter. The service is not rebuilt here: the share button only logs.
/// </summary>
public class TwitterMgr
{
    private static TwitterMgr inst;

    public static TwitterMgr Inst
    {
        get
        {
            if (inst == null)
            {
                inst = new TwitterMgr();
            }
            return inst;
        }
    }

    public void OnButtonDown()
    {
        Debug.Log("TwitterMgr: share (no Twitter service)");
    }
}
