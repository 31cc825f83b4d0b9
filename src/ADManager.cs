using UnityEngine;

/// <summary>
/// Full-screen and banner ads. The ad service is not rebuilt here: each call only logs that an ad
/// would have been shown.
/// </summary>
public class ADManager : MonoSingleton<ADManager>
{
    public void PopAD()
    {
        Debug.Log("ADManager: PopAD (no ad service)");
    }

    public void PopAD2()
    {
        Debug.Log("ADManager: PopAD2 (no ad service)");
    }

    public void PopADBanner()
    {
        Debug.Log("ADManager: PopADBanner (no ad service)");
    }
}
