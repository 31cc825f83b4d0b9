/*
 * Holds one match's settings and converts them to and from a '|'-separated line. ToString writes
 * six parts, with enums written by name. The text constructor reads the parts back in that order
 * and matches enum names regardless of case.
 */
using System;

[Serializable]
public class GameInfo
{
    public GameModes gameMode;
    public NetModes netMode;
    public string terrainId;
    public string skyboxId;
    public Boolean cannonOnly;
    public int roundTime;

    public GameInfo(GameModes gameMode, NetModes netMode, string terrainId, string skyboxId, int roundTime, Boolean cannonOnly=false)
    {
        this.gameMode = gameMode;
        this.netMode = netMode;
        this.terrainId = terrainId;
        this.skyboxId = skyboxId;
        this.roundTime = roundTime;
        this.cannonOnly = cannonOnly;
    }

    public GameInfo(string str)
    {
        string[] strArray = str.Split(new char[] { '|' });
        this.gameMode = (GameModes)((int)Enum.Parse(typeof(GameModes), strArray[0], true));
        this.netMode = (NetModes)((int)Enum.Parse(typeof(NetModes), strArray[1], true));
        // Ids are written without escaping, so a '|' inside one would shift every later part.
        this.terrainId = strArray[2];
        this.skyboxId = strArray[3];
        this.roundTime = int.Parse(strArray[4]);
        this.cannonOnly = Boolean.Parse(strArray[5]);
    }

    public override string ToString()
    {
        return gameMode + "|" + netMode + "|" + terrainId + "|" + skyboxId + "|" + roundTime + "|" + cannonOnly;
    }
}
