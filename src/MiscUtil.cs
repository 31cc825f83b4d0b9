/*
 * Static helpers: an exact-match string array search and a cooldown gate keyed by event name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiscUtil {
    public static Dictionary<string, float> eventExecTimes = new Dictionary<string, float>();

    public static bool FindStringInArray(string sought, string[] strings) {
        foreach (string s in strings) {
            if (s == sought) {
                return true;
            }
        }

        return false;
    }

    public static bool CanEventExec(string eventKey, float time) {
        // A time of zero or less always passes and records nothing.
        if (time > 0.0f) {
            if (eventExecTimes.ContainsKey(eventKey)) {
                // With time 2 last passed at 5.0, a call at 6.5 fails without restamping; one at
                // 7.0 passes and restamps.
                if (Time.time - eventExecTimes[eventKey] >= time) {                    
                    eventExecTimes[eventKey] = Time.time;
                    return true;
                }
                else {
                    return false;
                }
            }
            else {
                // An unseen key passes at once and starts its cooldown.
                eventExecTimes.Add(eventKey, Time.time);
                return true;
            }
        }

        return true;
    }
}
