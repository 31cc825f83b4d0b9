using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The spawn message for a plane (player, robot or AI) sent to the other clients: who flies it,
/// where it appears, its view id, health, AI grade and the wave it belongs to. Sent as one
/// pipe-separated line via ToString and the string constructor.
/// </summary>
public class DataTransmission
{
    public UserInfo userInfo;
    public Vector3 birthPoint;
    /// <summary>
    /// The full view id (owner id * MAX_VIEW_IDS + sub id) and the owning PhotonPlayer.ID.
    /// </summary>
    public int idOfViewID;
    public int idOfPlayer;
    public float HP;
    public float HPTemp;
    public int grade;
    public int intelligence;
    public bool isBossWave;
    public int currentWave;

    public DataTransmission(UserInfo userInfo, Vector3 birthPoint, int idOfViewID, int idOfPlayer, float HP, float HPTemp, int grade, int intelligence, bool isBossWave, int currentWave)
    {
        this.userInfo = userInfo;
        this.birthPoint = birthPoint;
        this.idOfViewID = idOfViewID;
        this.idOfPlayer = idOfPlayer;
        this.HP = HP;
        this.HPTemp = HPTemp;
        this.grade = grade;
        this.intelligence = intelligence;
        this.isBossWave = isBossWave;
        this.currentWave = currentWave;
    }

    /// <summary>
    /// Parses the line made by ToString: the ten UserInfo fields, then birth point x, y, z and the
    /// nine values in constructor order.
    /// </summary>
    public DataTransmission(string str)
    {
        string[] strArray = str.Split(new char[] { '|' });
        // UserInfo reads only the first ten fields.
        this.userInfo = new UserInfo(str);
        this.birthPoint = new Vector3(ParseFloat(strArray[10]), ParseFloat(strArray[11]), ParseFloat(strArray[12]));
        this.idOfViewID = int.Parse(strArray[13]);
        this.idOfPlayer = int.Parse(strArray[14]);
        this.HP = ParseFloat(strArray[15]);
        this.HPTemp = ParseFloat(strArray[16]);
        this.grade = int.Parse(strArray[17]);
        this.intelligence = int.Parse(strArray[18]);
        this.isBossWave = Boolean.Parse(strArray[19]);
        this.currentWave = int.Parse(strArray[20]);
    }

    /// <summary>
    /// Field order must match the string constructor.
    /// </summary>
    public override string ToString()
    {
        return userInfo + "|" + FloatText(birthPoint.x) + "|" + FloatText(birthPoint.y) + "|" + FloatText(birthPoint.z) + "|" + idOfViewID + "|" + idOfPlayer + "|" + FloatText(HP) + "|" + FloatText(HPTemp) + "|" + grade + "|" + intelligence + "|" + isBossWave + "|" + currentWave;
    }

    static string FloatText(float value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    static float ParseFloat(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
