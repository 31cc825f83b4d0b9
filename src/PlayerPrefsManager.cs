using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The PlayerPrefs keys of the player's own state (pop-up dates and counts, review and name
/// flags) and the list of user ids that have played on this device.
/// </summary>
public static class PlayerPrefsManager
{
    public const string NEEDCHANGENAME = "NeedChangeName";
    public const string REVIEWED = "Reviewed";
    public const string ADTIME = "ADTime";
    public const string GIFTTIME = "GiftTime";
    public const string GIFTNUM = "GiftNum";
    public const string IAPTIME = "IAPTime";
    public const string IAPNUM = "IAPNum";
    public const string DAILYREWARD = "DailyReward";
    public const string REPAIRPOPDATE = "RepairPopDate";
    public const string WEAPONGIFTDATE = "WeaponGiftDate";
    public const string ZOOMTECH = "ZoomTech";
    public const string USERIDS = "UserIds";

    private static readonly string[] profileKeys = new string[]
    {
        NEEDCHANGENAME, REVIEWED, ADTIME, GIFTTIME, GIFTNUM, IAPTIME, IAPNUM,
        DAILYREWARD, REPAIRPOPDATE, WEAPONGIFTDATE, ZOOMTECH
    };

    /// <summary>
    /// Clears the keys above for a new profile. Device-wide entries stay: the user ids, the login
    /// choice ("GameCenterLogged"), the news cache ("Information"), "TapjoyEnable" and "Invert_Y".
    /// </summary>
    public static void DeleteAllKey()
    {
        foreach (string key in profileKeys)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    /// <summary>
    /// Adds the id once to the JSON list stored under USERIDS.
    /// </summary>
    public static void AddUserId(string userId)
    {
        List<object> userIds = null;
        if (PlayerPrefs.HasKey(USERIDS))
        {
            userIds = JsonParse.Json.Deserialize(PlayerPrefs.GetString(USERIDS)) as List<object>;
        }
        if (userIds == null)
        {
            userIds = new List<object>();
        }

        foreach (object id in userIds)
        {
            if (id != null && id.ToString() == userId)
            {
                return;
            }
        }
        userIds.Add(userId);
        PlayerPrefs.SetString(USERIDS, JsonParse.Json.Serialize(userIds));
    }
}
