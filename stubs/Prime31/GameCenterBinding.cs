// Stand-in for Prime31's GameCenterBinding (Game Center sign-in and achievements): one local player signs in on the next frame and reaches the game by the Unity message PlayerAuthenticated; achievements reported are kept in the process.
using System.Collections.Generic;

public static class GameCenterBinding
{
    const string LocalPlayerId = "G:100000001";

    static bool authenticated;

    /// <summary>Host/test view of the achievements reported so far: identifier → highest percent.</summary>
    public static readonly Dictionary<string, float> ReportedAchievements = new Dictionary<string, float>();

    public static void authenticateLocalPlayer()
    {
        ServiceCallbacks.NextFrame(delegate
        {
            authenticated = true;
            ServiceCallbacks.SendToAll("PlayerAuthenticated");
        });
    }

    public static bool isPlayerAuthenticated()
    {
        return authenticated;
    }

    public static string playerIdentifier()
    {
        return authenticated ? LocalPlayerId : string.Empty;
    }

    public static void reportAchievement(string identifier, float percentComplete)
    {
        if (!authenticated)
        {
            ServiceCallbacks.NextFrame(delegate { GameCenterManager.RaiseReportAchievementFailed("The local player is not authenticated."); });
            return;
        }
        float old;
        if (!ReportedAchievements.TryGetValue(identifier, out old) || percentComplete > old)
            ReportedAchievements[identifier] = percentComplete;
        ServiceCallbacks.NextFrame(delegate { GameCenterManager.RaiseReportAchievementFinished(identifier); });
    }

    public static void resetAchievements()
    {
        ReportedAchievements.Clear();
        ServiceCallbacks.NextFrame(GameCenterManager.RaiseResetAchievementsFinished);
    }

    /// <summary>The native achievements screen: nothing to show here.</summary>
    public static void showAchievements()
    {
    }
}
