// Stand-in for Prime31's GameCenterMultiplayerBinding and GameCenterMultiplayerManager: there are no other players, so a programmatic search finds nobody until the game cancels it, and the matchmaker ends through the game's own failure callback (Unity message MatchmakerFailedEvent).
using System;

public static class GameCenterMultiplayerBinding
{
    public static void findMatchProgrammaticallyWithFilters(int minPlayers, int maxPlayers, uint playerGroup, uint playerAttributes)
    {
        Console.WriteLine("[GameCenter] searching for " + minPlayers + ".." + maxPlayers + " players, group " + playerGroup + ": nobody found yet");
    }

    public static void showMatchmakerWithFilters(int minPlayers, int maxPlayers, uint playerGroup, uint playerAttributes)
    {
        Console.WriteLine("[GameCenter] matchmaker, group " + playerGroup + ": no players to invite");
        ServiceCallbacks.NextFrame(delegate { ServiceCallbacks.SendToAll("MatchmakerFailedEvent", "No players are available to invite."); });
    }

    public static void cancelProgrammaticMatchRequest()
    {
    }

    public static void showFriendRequestController(string message, string[] playerIds)
    {
        ServiceCallbacks.NextFrame(delegate { ServiceCallbacks.SendToAll("FriendRequestControllerFinished"); });
    }

    public static void findAllActivity()
    {
        ServiceCallbacks.NextFrame(delegate { ServiceCallbacks.SendToAll("FindActivityFinished", 0); });
    }

    public static void findAllActivityForPlayerGroup(int playerGroup)
    {
        ServiceCallbacks.NextFrame(delegate { ServiceCallbacks.SendToAll("FindActivityForGroupFinished", 0); });
    }
}

public static class GameCenterMultiplayerManager
{
    public static event Action<string> playerDisconnected;
}
