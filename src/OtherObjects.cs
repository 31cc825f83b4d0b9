/*
 * Shared data types: a named property with six float values, a config asset with URL strings and a
 * version, and a gold-and-credit Price used by shop assets.
 */
using UnityEngine;

[System.Serializable]
public class BaseProperty : ScriptableObject {
    public string propertyName;

    public float[] propertyValue = new float[6];
}

//Config Objects
public class GameConfig : ScriptableObject {

    public string URL = string.Empty;
    public string LOCALURL = string.Empty;

    // Version
    public string VERSION = "1.0";
}

//Commonly Used Structure
[System.Serializable]
public class Price {
    public int gold;
    public int credit;

    public Price(int gold, int credit) {
        this.gold = gold;
        this.credit = credit;
    }

    /// <summary>
    /// True only when one currency is lower and the other equal: (10,5) vs (20,5) gives true, while
    /// (10,4) vs (20,5) gives false.
    /// </summary>
    public bool isCheaperThan(Price newPrice) {
        if (gold < newPrice.gold && credit == newPrice.credit) {
            return true;
        } else if (credit < newPrice.credit && gold == newPrice.gold) {
            return true;
        }

        return false;
    }
}
