/*
 * Keeps a yyyy-MM-dd date string that moves forward one day each time a real-time countdown, set
 * through LeftSeconds, runs out, and copies each new date into UserProfile.inst.today.
 */
using System;
using UnityEngine;

public class SyncDate : MonoBehaviour {
    
    private bool startCount;
    private string today;   
    float leftSeconds;
    float startCountTime;

    public string Today
    {
        get
        {
            return today;
        }
        set
        {
            today = value;
            UserProfile.inst.today = today;
        }

    }

    public float LeftSeconds
    {
        get
        {
            return leftSeconds;
        }
        set
        {
            // Setting the value restarts the countdown from now; realtimeSinceStartup ignores
            // timeScale, so pauses do not delay it.
            startCountTime = Time.realtimeSinceStartup;
            leftSeconds = value;
            startCount = true;
        }
    }

    private void Update()
    {
        if(startCount &&(Time.realtimeSinceStartup - startCountTime) >= LeftSeconds)
        {
            Today = DateTime.Parse(Today).AddDays(1f).ToString("yyyy-MM-dd");
            LeftSeconds = 3600 * 24f;
        }
    }

	
}
