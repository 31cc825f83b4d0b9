// Stand-in for Photon PUN 1.x's RoomInfo and Room: a room kept in the process, with its settings and custom properties.
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Room state lives only in these fields: Room's open setter and SetCustomProperties change them in
/// place and send nothing to a server.
/// </summary>
public class RoomInfo
{
    protected string roomName;
    protected bool isOpen;
    protected bool isVisible;
    protected int maxPlayerCount;
    protected readonly Hashtable properties = new Hashtable();
    int players;
    internal int nextActorId = 1;

    public string name
    {
        get { return roomName; }
    }

    public bool open
    {
        get { return isOpen; }
    }

    public bool visible
    {
        get { return isVisible; }
    }

    public int maxPlayers
    {
        get { return maxPlayerCount; }
    }

    public int playerCount
    {
        get { return players; }
        internal set { players = value; }
    }

    public Hashtable customProperties
    {
        get { return properties; }
    }

    internal static void Merge(Hashtable target, Hashtable changes)
    {
        if (changes == null) return;
        List<DictionaryEntry> entries = new List<DictionaryEntry>();
        foreach (DictionaryEntry e in changes) entries.Add(e);
        foreach (DictionaryEntry e in entries)
        {
            if (e.Value == null) target.Remove(e.Key);
            else target[e.Key] = e.Value;
        }
    }
}

public class Room : RoomInfo
{
    internal Room(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties)
    {
        this.roomName = roomName;
        this.isVisible = isVisible;
        this.isOpen = isOpen;
        this.maxPlayerCount = maxPlayers;
        Merge(properties, customRoomProperties);
    }

    public new bool open
    {
        get { return isOpen; }
        set { isOpen = value; }
    }

    /// <summary>Merges the given properties into the room's (a null value removes the key).</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        Merge(properties, propertiesToSet);
    }
}
