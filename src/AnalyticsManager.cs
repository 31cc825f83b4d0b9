using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Thin wrapper that sends named game events to Flurry.
/// </summary>
public class AnalyticsManager : MonoSingleton<AnalyticsManager>
{

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
	/// Training is completed.
	/// </summary>
    public void CompleteTraining()
    {
        LogEvent("TUTORIAL");
    }

	#region Game mode report
	/// <summary>
	/// Single mode, Play WAVE 
	/// </summary>
    public void ReportSingle()
    {
        LogEvent("SINGLE");
    }

	/// <summary>
	/// GameCenter mode, Versus 
	/// </summary>
    public void ReportGameCenterVersus()
    {
        LogEvent("GAMECENTER_BATTLE");
    }

	/// <summary>
	/// GameCenter mode, Cooperation
	/// </summary>
    public void ReportGameCenterCoop()
    {
        LogEvent("GAMECENTER_COOP");
    }

	/// <summary>
	/// Online mode, Cooperation
	/// </summary>
    public void ReportOnlineCoop()
    {
        LogEvent("ONLINE_COOP");
    }

	/// <summary>
	/// Online mode, Versus 1 vs 1
	/// </summary>
    public void ReportOnlineBattle1V1()
    {
        LogEvent("ONLINE_BATTLE_1V1");
    }

	/// <summary>
	/// Online mode, Versus 2 vs 2
	/// </summary>
    public void ReportOnlineBattle2V2()
    {
        LogEvent("ONLINE_BATTLE_2V2");
    }
	#endregion

	#region Online Mode Master Client Report
	/// <summary>
	/// Only master client call this function when an online game is start
	/// Online mode, Cooperation
	/// </summary>
	public void ReportOnlineCoopMaster()
    {
        LogEvent("ONLINE_COOP_MASTER");
    }

	/// <summary>
	/// Only master client call this function when an online game is start
	/// Online mode, Versus 1 vs 1
	/// </summary>
	public void ReportOnlineBattle1V1_Master()
    {
        LogEvent("ONLINE_BATTLE1V1_MASTER");
    }
	
	/// <summary>
	/// Only master client call this function when an online game is start
	/// Online mode, Versus 2 vs 2
	/// </summary>
	public void ReportOnlineBattle2V2_Master()
    {
        LogEvent("ONLINE_BATTLE2V2_MASTER");
    }
	#endregion

	#region IAP report
	/// <summary>
	/// IAP icon click event
	/// </summary>
	public void ReportClickIAP()
    {
        LogEvent("IAP_CLICK_EVENT");
    }

	/// <summary>
	/// IAP pack reported
	/// </summary>
    public void ReportIAP(string iapType)
    {
        Dictionary<string, string> articleParams = new Dictionary<string, string>();
        // The pack type is used as both key and value, so each type shows up as its own parameter.
        articleParams.Add(iapType , iapType);
        LogEventWithParameters("IAP_EVENT", articleParams);
    }
	#endregion

#region Mall Functions
	/// <summary>
	/// Purchase plane
	/// </summary>
    public void ReportPlaneBuy()
    {
        LogEvent("BUY_PLANE");
    }

	/// <summary>
	/// Purchase Missile
	/// </summary>
    public void ReportMissileBuy()
    {
        LogEvent("BUY_MISSILE");
    }

	/// <summary>
	/// Purchase Cannon
	/// </summary>
    public void ReportCannonBuy()
    {
        LogEvent("BUY_CANNON");
    }
	
	/// <summary>
	/// Upgrade player's tech
	/// </summary>
    public void ReportUpgradeTech()
    {
        LogEvent("UPGRADE_TECH");
    }
	#endregion

#region Game Mode Battle Result
	/// <summary>
	/// WAVE battle reslut report
	/// </summary>
    public void ReportSingWave(int wave)
    {
        Dictionary<string, string> articleParams = new Dictionary<string, string>();
        articleParams.Add("WAVE", wave.ToString());
        LogEventWithParameters("SINGLE_WAVE", articleParams);
    }

    /// <summary>
    /// Cooperation battle result report
    /// </summary>
    public void ReportCoopWave(int wave)
    {
        Dictionary<string, string> articleParams = new Dictionary<string, string>();
        articleParams.Add("WAVE", wave.ToString());
        LogEventWithParameters("COOP_WAVE", articleParams);
    }
	#endregion

	/// <summary>
	/// Plane report
	/// </summary>
    public void ReportOwnerPlane(string planeName)
    {
        LogEvent(planeName + "_OWNER");
    }

    public void ReportEarlyUnlockPlane(string planeName)
    {
        LogEvent(planeName + "_UNLOCK");
    }

    public void ReportNormalBuyPlane(string planeName)
    {
        LogEvent(planeName + "_NORMAL");
    }

    public void LogEvent(string eventName)
    {
        // false means the events are logged as untimed.
        FlurryBinding.logEvent(eventName, false);
    }

    public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
    {
        FlurryBinding.logEventWithParameters(eventName, parameters, false);
    }
}
