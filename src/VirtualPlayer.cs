using System;

/// <summary>
/// A robot filling a seat in a Photon room, built by the master client from a server profile and
/// sent to the other clients as one pipe-separated line via ToString and the string constructor.
/// </summary>
[Serializable]
public class VirtualPlayer
{
    /// <summary>
    /// Next seat id. Robot ids start at 1000 so they never meet a PhotonPlayer.ID in the camp
    /// lists; PhotonNetworkRoomManager resets it on leaving the room.
    /// </summary>
    public static int count = 1000;

    public int ID;
    public string gameObjectName;
    public string AIAlias;
    public string AIAvatar;
    public string currentFighter;
    public string currentMissile;
    public string currentCannon;
    public int AIGradeLevel;
    public int AIIntelligentLevel;
    public int vsRating;
    public int level;
    /// <summary>
    /// NULL until the master client allocates a camp.
    /// </summary>
    public Camps camp = Camps.NULL;

    public VirtualPlayer(string gameObjectName, string AIAlias, string AIAvatar, string currentFighter, string currentMissile, string currentCannon, int AIGradeLevel, int AIIntelligentLevel, int vsRating, int level)
    {
        this.ID = count++;
        this.gameObjectName = gameObjectName;
        this.AIAlias = AIAlias;
        this.AIAvatar = AIAvatar;
        this.currentFighter = currentFighter;
        this.currentMissile = currentMissile;
        this.currentCannon = currentCannon;
        this.AIGradeLevel = AIGradeLevel;
        this.AIIntelligentLevel = AIIntelligentLevel;
        this.vsRating = vsRating;
        this.level = level;
    }

    /// <summary>
    /// Parses the line made by ToString: twelve fields in fixed order. It keeps the sender's ID
    /// and does not advance count.
    /// </summary>
    public VirtualPlayer(string str)
    {
        string[] strArray = str.Split(new char[] { '|' });
        this.gameObjectName = strArray[0];
        this.AIAlias = strArray[1];
        this.AIAvatar = strArray[2];
        this.currentFighter = strArray[3];
        this.currentMissile = strArray[4];
        this.currentCannon = strArray[5];
        this.AIGradeLevel = int.Parse(strArray[6]);
        this.AIIntelligentLevel = int.Parse(strArray[7]);
        this.vsRating = int.Parse(strArray[8]);
        this.level = int.Parse(strArray[9]);
        this.ID = int.Parse(strArray[10]);
        this.camp = (Camps)((int)Enum.Parse(typeof(Camps), strArray[11], true));
    }

    /// <summary>
    /// Field order must match the string constructor.
    /// </summary>
    public override string ToString()
    {
        return gameObjectName + "|" + (AIAlias == null ? AIAlias : AIAlias.Replace('|', ' ')) + "|" + AIAvatar + "|" + currentFighter + "|" + currentMissile + "|" + currentCannon + "|" + AIGradeLevel + "|" + AIIntelligentLevel + "|" + vsRating + "|" + level + "|" + ID + "|" + camp;
    }
}
