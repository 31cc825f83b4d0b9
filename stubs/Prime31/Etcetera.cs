// Stand-in for Prime31's Etcetera plugin (EtceteraAndroidManager, EtceteraTwoBinding) and the game's cross-platform face of it (EtceteraPlatformBinding): alerts are printed and stay open until the host answers one with a button's title.
using System;
using System.Collections.Generic;

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    internal static void RaiseAlertButtonClicked(string buttonTitle)
    {
        if (alertButtonClickedEvent != null) alertButtonClickedEvent(buttonTitle);
    }
}

public static class EtceteraTwoBinding
{
    public static bool isJailBroken()
    {
        return false;
    }

    public static bool isCracked()
    {
        return false;
    }
}

public static class EtceteraPlatformBinding
{
    class Alert
    {
        public string title;
        public string message;
        public string[] buttons;
    }

    static readonly List<Alert> openAlerts = new List<Alert>();
    static bool activityViewShown;

    public static void ShowAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
    {
        Show(title, message, new string[] { buttonTitle });
    }

    public static void ShowAlertWithTitleMessageAndButtons(string title, string message, string buttonTitle1, string buttonTitle2)
    {
        Show(title, message, new string[] { buttonTitle1, buttonTitle2 });
    }

    public static void ShowActivityView()
    {
        activityViewShown = true;
    }

    public static void HideActivityView()
    {
        activityViewShown = false;
    }

    // ---- host-facing (the device's stand-in) ----

    /// <summary>Whether the activity (busy) view is showing.</summary>
    public static bool ActivityViewShown
    {
        get { return activityViewShown; }
    }

    /// <summary>The newest open alert as printed ("ALERT: title | message | [b1] [b2]"), or null when none is open.</summary>
    public static string OpenAlert
    {
        get { return openAlerts.Count == 0 ? null : Describe(openAlerts[openAlerts.Count - 1]); }
    }

    /// <summary>
    /// Taps the button with this title on the newest open alert that has it: the alert closes and
    /// EtceteraAndroidManager.alertButtonClickedEvent is raised with the title. False when no open alert has that button.
    /// </summary>
    public static bool AnswerAlert(string buttonTitle)
    {
        for (int i = openAlerts.Count - 1; i >= 0; i--)
        {
            if (Array.IndexOf(openAlerts[i].buttons, buttonTitle) < 0) continue;
            openAlerts.RemoveAt(i);
            EtceteraAndroidManager.RaiseAlertButtonClicked(buttonTitle);
            return true;
        }
        return false;
    }

    static void Show(string title, string message, string[] buttons)
    {
        Alert a = new Alert();
        a.title = title;
        a.message = message;
        a.buttons = buttons;
        openAlerts.Add(a);
        Console.WriteLine(Describe(a));
    }

    static string Describe(Alert a)
    {
        string line = "ALERT: " + a.title + " | " + a.message + " |";
        foreach (string b in a.buttons) line += " [" + b + "]";
        return line;
    }
}
