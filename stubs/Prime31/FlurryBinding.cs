// Stand-in for Prime31's FlurryBinding (analytics): each event is written to the log.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryBinding
{
    public static void logEvent(string eventName, bool isTimed)
    {
        Debug.Log("Flurry event: " + eventName);
    }

    public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        string text = "Flurry event: " + eventName;
        if (parameters != null)
            foreach (KeyValuePair<string, string> p in parameters)
                text += " " + p.Key + "=" + p.Value;
        Debug.Log(text);
    }
}
