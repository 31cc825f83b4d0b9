// Stand-in for the Tapjoy plugin's TapjoyPlugin: connects, but has no offers, no ads and no points; its answers reach the handler object by Unity message as the plugin's did.
using UnityEngine;

public static class TapjoyPlugin
{
    static string handlerName;
    static bool logging;

    public static void EnableLogging(bool enable)
    {
        logging = enable;
    }

    public static void SetCallbackHandler(string gameObjectName)
    {
        handlerName = gameObjectName;
    }

    public static void RequestTapjoyConnect(string appId, string secretKey)
    {
        Answer("TapjoyConnectSuccess", "connected: no offers or ads here");
    }

    public static int QueryTapPoints()
    {
        return 0;
    }

    public static void SpendTapPoints(int points)
    {
        Answer("TapPointsSpendError", "not enough points: 0");
    }

    /// <summary>The offer wall: there are no offers to show.</summary>
    public static void ShowOffers()
    {
    }

    /// <summary>No banner ad is ever loaded, so there is nothing to show.</summary>
    public static void ShowDisplayAd()
    {
    }

    /// <summary>No full-screen ad is ever loaded, so there is nothing to show.</summary>
    public static void ShowFullScreenAd()
    {
    }

    static void Answer(string methodName, string message)
    {
        string target = handlerName;
        ServiceCallbacks.NextFrame(delegate
        {
            if (string.IsNullOrEmpty(target)) return;
            GameObject go = GameObject.Find(target);
            if (go != null) go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        });
    }
}
