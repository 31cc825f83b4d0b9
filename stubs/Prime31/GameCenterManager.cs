// Stand-in for Prime31's GameCenterManager: the Game Center events the game subscribes to.
using System;
using System.Collections.Generic;

/// <summary>
/// Only three events have raisers here, so the player-data, load, metadata and failure events other
/// than reportAchievementFailed never fire in this stub.
/// </summary>
public static class GameCenterManager
{
    public static event Action<List<GameCenterPlayer>> playerDataLoaded;
    public static event Action<string> loadPlayerDataFailed;
    public static event Action<string> reportAchievementFailed;
    public static event Action<string> reportAchievementFinished;
    public static event Action<string> loadAchievementsFailed;
    public static event Action<List<GameCenterAchievement>> achievementsLoaded;
    public static event Action<string> resetAchievementsFailed;
    public static event Action resetAchievementsFinished;
    public static event Action<string> retrieveAchievementMetadataFailed;
    public static event Action<List<GameCenterAchievementMetadata>> achievementMetadataLoaded;

    internal static void RaiseReportAchievementFinished(string identifier)
    {
        if (reportAchievementFinished != null) reportAchievementFinished(identifier);
    }

    internal static void RaiseReportAchievementFailed(string error)
    {
        if (reportAchievementFailed != null) reportAchievementFailed(error);
    }

    internal static void RaiseResetAchievementsFinished()
    {
        if (resetAchievementsFinished != null) resetAchievementsFinished();
    }
}
