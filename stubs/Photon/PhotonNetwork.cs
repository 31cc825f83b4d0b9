// Stand-in for Photon PUN 1.x's PhotonNetwork: no network; connecting succeeds on this machine, the lobby and rooms live in the process, the local player is alone, callbacks reach game objects as Unity messages.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
    public const int MAX_VIEW_IDS = 1000;

    public static ServerSettings PhotonServerSettings = new ServerSettings();
    public static int sendRate = 20;
    public static int sendRateOnSerialize = 10;
    public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
    public static bool isMessageQueueRunning = true;

    /// <summary>Last scene view id handed out; scene ids count down from MAX_VIEW_IDS (the game resets it).</summary>
    public static int lastAssingedViewId_Scene = MAX_VIEW_IDS;
    static int lastAssignedViewId_Player;

    static readonly PhotonPlayer localPlayer = new PhotonPlayer(-1);
    static readonly List<Room> rooms = new List<Room>();
    static Room currentRoom;
    static bool isOfflineMode;
    static bool isInsideLobby;
    static ConnectionState state = ConnectionState.Disconnected;
    // Bumped by every connect/disconnect so callbacks of an abandoned connection are dropped.
    static int connection;

    public static bool offlineMode
    {
        get { return isOfflineMode; }
        set
        {
            if (value == isOfflineMode) return;
            if (value && connected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            isOfflineMode = value;
            currentRoom = null;
            lastAssignedViewId_Player = 0;
            if (value)
            {
                localPlayer.ID = 1;
                int c = ++connection;
                ServiceCallbacks.NextFrameForPhoton(delegate
                {
                    if (c == connection) ServiceCallbacks.SendToAll("OnConnectedToPhoton");
                });
            }
            else
            {
                localPlayer.ID = -1;
            }
        }
    }

    public static bool connected
    {
        get { return isOfflineMode || state == ConnectionState.Connected; }
    }

    public static ConnectionState connectionState
    {
        get { return isOfflineMode ? ConnectionState.Connected : state; }
    }

    public static bool insideLobby
    {
        get { return !isOfflineMode && isInsideLobby; }
    }

    public static Room room
    {
        get { return currentRoom; }
    }

    public static PhotonPlayer player
    {
        get { return localPlayer; }
    }

    public static string playerName
    {
        get { return localPlayer.name; }
        set { localPlayer.name = value; }
    }

    public static PhotonPlayer masterClient
    {
        get { return (currentRoom != null || isOfflineMode) ? localPlayer : null; }
    }

    public static bool isMasterClient
    {
        get { return masterClient == localPlayer; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return currentRoom != null ? new PhotonPlayer[] { localPlayer } : new PhotonPlayer[0]; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return new PhotonPlayer[0]; }
    }

    /// <summary>Seconds of the (local) server clock.</summary>
    public static double time
    {
        // PUN gives the server's time, which all clients share; here it is this process's real
        // time since startup, so it matches no other client.
        get { return Time.realtimeSinceStartup; }
    }

    public static int GetPing()
    {
        // Always 0 here; PUN returns the measured round trip to the server in milliseconds.
        return 0;
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (isOfflineMode)
        {
            Debug.LogWarning("ConnectUsingSettings() disabled: offline mode is on.");
            return false;
        }
        if (state != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed: already connected or connecting (" + state + ").");
            return false;
        }
        state = ConnectionState.Connecting;
        int c = ++connection;
        ServiceCallbacks.NextFrameForPhoton(delegate
        {
            if (c != connection) return;
            state = ConnectionState.Connected;
            ServiceCallbacks.SendToAll("OnConnectedToPhoton");
            JoinLobbyLater(c);
        });
        return true;
    }

    static void JoinLobbyLater(int c)
    {
        ServiceCallbacks.NextFrameForPhoton(delegate
        {
            if (c != connection || currentRoom != null) return;
            isInsideLobby = true;
            ServiceCallbacks.SendToAll("OnJoinedLobby");
            ServiceCallbacks.SendToAll("OnReceivedRoomList");
        });
    }

    public static void Disconnect()
    {
        if (isOfflineMode)
        {
            isOfflineMode = false;
            currentRoom = null;
            localPlayer.ID = -1;
            lastAssignedViewId_Player = 0;
            ++connection;
            ServiceCallbacks.NextFrameForPhoton(delegate { ServiceCallbacks.SendToAll("OnDisconnectedFromPhoton"); });
            return;
        }
        if (state == ConnectionState.Disconnected) return;
        ExitRoom();
        isInsideLobby = false;
        state = ConnectionState.Disconnected;
        ++connection;
        ServiceCallbacks.NextFrameForPhoton(delegate { ServiceCallbacks.SendToAll("OnDisconnectedFromPhoton"); });
    }

    public static RoomInfo[] GetRoomList()
    {
        List<RoomInfo> list = new List<RoomInfo>();
        if (insideLobby)
            foreach (Room r in rooms)
                if (r.visible) list.Add(r);
        return list.ToArray();
    }

    /// <summary>
    /// propsToListInLobby is ignored here; in PUN it limits which custom properties rooms show in
    /// the lobby list.
    /// </summary>
    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        if (!CanEnterRoom("CreateRoom")) return;
        // PUN leaves an empty name to the server, which makes one up; here a GUID string is made
        // on this machine instead.
        if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
        int c = connection;
        ServiceCallbacks.NextFrameForPhoton(delegate
        {
            if (c != connection) return;
            if (FindRoom(roomName) != null)
            {
                Debug.LogWarning("CreateRoom failed: a room named '" + roomName + "' exists.");
                ServiceCallbacks.SendToAll("OnPhotonCreateRoomFailed");
                return;
            }
            Room created = new Room(roomName, isVisible, isOpen, maxPlayers, customRoomProperties);
            if (!isOfflineMode) rooms.Add(created);
            EnterRoom(created);
            ServiceCallbacks.SendToAll("OnCreatedRoom");
            ServiceCallbacks.SendToAll("OnJoinedRoom");
        });
    }

    public static void JoinRoom(string roomName)
    {
        if (!CanEnterRoom("JoinRoom")) return;
        int c = connection;
        ServiceCallbacks.NextFrameForPhoton(delegate
        {
            if (c != connection) return;
            Room r = FindRoom(roomName);
            if (r == null || !r.open || (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers))
            {
                Debug.LogWarning("JoinRoom failed: room '" + roomName + "' is missing, closed or full.");
                ServiceCallbacks.SendToAll("OnPhotonJoinRoomFailed");
                return;
            }
            EnterRoom(r);
            ServiceCallbacks.SendToAll("OnJoinedRoom");
        });
    }

    public static void JoinRoom(RoomInfo listedRoom)
    {
        JoinRoom(listedRoom == null ? null : listedRoom.name);
    }

    public static void JoinRandomRoom()
    {
        if (!CanEnterRoom("JoinRandomRoom")) return;
        int c = connection;
        ServiceCallbacks.NextFrameForPhoton(delegate
        {
            if (c != connection) return;
            foreach (Room r in rooms)
            {
                if (r.open && r.visible && (r.maxPlayers <= 0 || r.playerCount < r.maxPlayers))
                {
                    EnterRoom(r);
                    ServiceCallbacks.SendToAll("OnJoinedRoom");
                    return;
                }
            }
            ServiceCallbacks.SendToAll("OnPhotonRandomJoinFailed");
        });
    }

    public static void LeaveRoom()
    {
        if (currentRoom == null)
        {
            Debug.LogWarning("LeaveRoom: not in a room.");
            return;
        }
        ExitRoom();
        int c = connection;
        ServiceCallbacks.NextFrameForPhoton(delegate
        {
            if (c != connection) return;
            ServiceCallbacks.SendToAll("OnLeftRoom");
            if (!isOfflineMode) JoinLobbyLater(c);
        });
    }

    /// <summary>Kicks a player out of the room (master client only); nobody else is ever in a room here.</summary>
    public static void CloseConnection(PhotonPlayer kickPlayer)
    {
        // Even for the master client nothing is kicked or sent here; PUN asks the server to
        // disconnect that player.
        if (!isMasterClient)
            Debug.LogError("CloseConnection: only the master client can kick players.");
    }

    public static PhotonViewID AllocateViewID()
    {
        lastAssignedViewId_Player++;
        return new PhotonViewID(lastAssignedViewId_Player, localPlayer);
    }

    public static PhotonViewID AllocateSceneViewID()
    {
        lastAssingedViewId_Scene--;
        return new PhotonViewID(lastAssingedViewId_Scene, null);
    }

    public static void Destroy(PhotonView view)
    {
        if (view == null)
        {
            Debug.LogError("PhotonNetwork.Destroy: the PhotonView is null.");
            return;
        }
        // Only the local GameObject is destroyed; PUN's Destroy also removes the networked object
        // on the other clients in the room.
        UnityEngine.Object.Destroy(view.gameObject);
    }

    static bool CanEnterRoom(string what)
    {
        if (currentRoom != null)
        {
            Debug.LogError(what + " failed: already in a room.");
            return false;
        }
        if (!connected)
        {
            Debug.LogError(what + " failed: not connected.");
            return false;
        }
        return true;
    }

    static Room FindRoom(string roomName)
    {
        foreach (Room r in rooms)
            if (r.name == roomName) return r;
        return null;
    }

    static void EnterRoom(Room r)
    {
        isInsideLobby = false;
        localPlayer.ID = r.nextActorId++;
        r.playerCount++;
        currentRoom = r;
        lastAssignedViewId_Player = 0;
    }

    static void ExitRoom()
    {
        if (currentRoom == null) return;
        currentRoom.playerCount--;
        if (currentRoom.playerCount <= 0) rooms.Remove(currentRoom); // the server closes a room its last player leaves
        currentRoom = null;
        localPlayer.ID = isOfflineMode ? 1 : -1;
        lastAssignedViewId_Player = 0;
    }
}
