// Stand-in for Prime31's GameCenterMultiplayerBinding and GameCenterMultiplayerManager: there are no other players, so matchmaking ends through the game's own failure callbacks (Unity messages such as FindMatchFailed, MatchmakerFailedEvent).
using System;

public static class GameCenterMultiplayerBinding
{
    static int search;

    public static void findMatchProgrammaticallyWithFilters(int minPlayers, int maxPlayers, uint playerGroup, uint playerAttributes)
    {
        int s = ++search;
        ServiceCallbacks.NextFrame(delegate
        {
            if (s == search) ServiceCallbacks.SendToAll("FindMatchFailed", "No players were found for a match.");
        });
    }

    public static void showMatchmakerWithFilters(int minPlayers, int maxPlayers, uint playerGroup, uint playerAttributes)
    {
        ServiceCallbacks.NextFrame(delegate { ServiceCallbacks.SendToAll("MatchmakerFailedEvent", "No players are available to invite."); });
    }

    public static void cancelProgrammaticMatchRequest()
    {
        ++search;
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
