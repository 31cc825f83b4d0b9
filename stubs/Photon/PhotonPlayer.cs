// Stand-in for Photon PUN 1.x's PhotonPlayer: the local player (alone in every room here) with its id, name and custom properties.
using System.Collections;

public class PhotonPlayer
{
    public string name = "";

    int actorId;
    readonly Hashtable properties = new Hashtable();

    internal PhotonPlayer(int id)
    {
        actorId = id;
    }

    public int ID
    {
        get { return actorId; }
        internal set { actorId = value; }
    }

    public Hashtable customProperties
    {
        get { return properties; }
    }

    public bool isMasterClient
    {
        get { return PhotonNetwork.masterClient == this; }
    }

    /// <summary>Merges the given properties into this player's (a null value removes the key).</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        RoomInfo.Merge(properties, propertiesToSet);
    }

    /// <summary>The player with that id in the current room, or null.</summary>
    public static PhotonPlayer Find(int ID)
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
            if (p.ID == ID) return p;
        return null;
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'", ID, name);
    }
}
