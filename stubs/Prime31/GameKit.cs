// Stand-in for Prime31's GameKit plugin (GameKitBinding, GameKitManager, GameKitSessionMode, GKSessionBinding): no nearby peers, so the peer picker ends cancelled (Unity message PeerPickerCancelled) and messages reach nobody.
using System;

/// <summary>
/// GameKit session mode and auto-connect are only stored; connecting, accepting, sending and
/// disconnecting do nothing, isConnected is always false and getPeerId gives an empty string.
/// </summary>
public enum GameKitSessionMode
{
    Server,
    Client,
    Peer
}

public static class GameKitBinding
{
    static GameKitSessionMode sessionMode = GameKitSessionMode.Peer;
    static bool autoConnectPeers;

    public static void setAutoConnectPeers(bool autoConnect)
    {
        autoConnectPeers = autoConnect;
    }

    public static void showPeerPicker(bool onlineOnly)
    {
        Console.WriteLine("[GameKit] peer picker: no peers nearby");
        ServiceCallbacks.NextFrame(delegate { ServiceCallbacks.SendToAll("PeerPickerCancelled"); });
    }

    public static void initializeSessionForOnlineOnly()
    {
    }

    public static void connectToPeer(string peerId)
    {
    }

    public static string displayNameForPeer(string peerId)
    {
        return peerId;
    }

    public static void acceptConnectionFromPeer(string peerId)
    {
    }

    public static void setSessionMode(GameKitSessionMode mode)
    {
        sessionMode = mode;
    }

    public static GameKitSessionMode currentSessionMode()
    {
        return sessionMode;
    }

    public static string getPeerId()
    {
        return string.Empty;
    }
}

public static class GameKitManager
{
    public static event Action<string> peerDisconnected;

    public static bool isConnected()
    {
        return false;
    }
}

public static class GKSessionBinding
{
    public static void SendMessageToAllPeersReliably(string gameObjectName, string methodName, string param)
    {
    }

    public static void sendMessageToPeersReliably(string[] peerIds, string gameObjectName, string methodName, string param)
    {
    }

    public static void SendRawMessageToAllPeersReliably(string gameObjectName, string methodName, string param)
    {
    }

    public static void SendRawMessageToAllPeers(string gameObjectName, string methodName, string param, bool reliable)
    {
    }

    public static void Disconnect()
    {
    }
}
