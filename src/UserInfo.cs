/*
 * Describes one participant in a match (a real player, a virtual player or an AI) with its
 * identity, loadout, level, rating and camp. Each source-specific constructor fills the same ten
 * fields and sets personType according to its source. ToString and the string constructor carry
 * those fields as one '|'-separated line in a fixed order.
 */
using System;

[Serializable]
public class UserInfo
{
    public string userId;
    public string userAlias;
    public string userAvatar;
    public string currentFighter;
    public string currentMissile;
    public string currentCannon;
    public int level;
    public int vsRating;
    public Camps camp;
    public PersonType personType;

    public UserInfo(string userId, string userAlias, string userAvatar, string currentFighter, string currentMissile, string currentCannon, int level, int vsRating, Camps camp, PersonType personType)
    {
        this.userId = userId;
        this.userAlias = userAlias;
        this.userAvatar = userAvatar;
        this.currentFighter = currentFighter;
        this.currentMissile = currentMissile;
        this.currentCannon = currentCannon;
        this.level = level;
        this.vsRating = vsRating;
        this.camp = camp;
        this.personType = personType;
    }

    /// <summary>
    /// Built from the local profile, so the entry is always marked as a real person.
    /// </summary>
    public UserInfo(UserProfile userProfile)
    {
        this.userId = userProfile.UserId;
        this.userAlias = userProfile.UserAlias;
        this.userAvatar = userProfile.CurrentAvatar;
        this.currentFighter = userProfile.CurrentFighter;
        this.currentMissile = userProfile.CurrentMissile;
        this.currentCannon = userProfile.CurrentCannon;
        this.level = userProfile.Level;
        this.vsRating = userProfile.VSRating;
        this.camp = userProfile.myCamp;
        this.personType = PersonType.realyPerson;
    }

    /// <summary>
    /// Reads the ten parts in the order ToString writes them, matching enum names regardless of
    /// case. A null text field comes back as an empty string, since concatenating null writes
    /// nothing.
    /// </summary>
    public UserInfo(string str)
    {
        string[] strArray = str.Split(new char[] { '|' });
        this.userId = strArray[0];
        this.userAlias = strArray[1];
        this.userAvatar = strArray[2];
        this.currentFighter = strArray[3];
        this.currentMissile = strArray[4];
        this.currentCannon = strArray[5];
        this.level = int.Parse(strArray[6]);
        this.vsRating = int.Parse(strArray[7]);
        this.camp = (Camps)((int)Enum.Parse(typeof(Camps), strArray[8], true));
        this.personType = (PersonType)((int)Enum.Parse(typeof(PersonType), strArray[9], true));
    }

    /// <summary>
    /// The rating slot takes the virtual player's AIIntelligentLevel, and the id is its game object
    /// name.
    /// </summary>
    public UserInfo(VirtualPlayer virtualPlayer)
    {
        this.userId = virtualPlayer.gameObjectName;
        this.userAlias = virtualPlayer.AIAlias;
        this.userAvatar = virtualPlayer.AIAvatar;
        this.currentFighter = virtualPlayer.currentFighter;
        this.currentMissile = virtualPlayer.currentMissile;
        this.currentCannon = virtualPlayer.currentCannon;
        this.level = virtualPlayer.level;
        this.vsRating = virtualPlayer.AIIntelligentLevel;
        this.camp = virtualPlayer.camp;
        this.personType = PersonType.virtualPerson;
    }

    /// <summary>
    /// AI entries get a fixed avatar and, like virtual players, store intelligence in the rating
    /// field.
    /// </summary>
    public UserInfo(string gameObjectName, string alias, string planeName, AIFighterData aifighterData)
    {
        this.userId = gameObjectName;
        this.userAlias = alias;
        this.userAvatar = "Man";
        this.currentFighter = planeName;

        this.currentCannon = aifighterData.cannonName;
        this.currentMissile = aifighterData.missileName;
        this.level = aifighterData.grade;
        this.vsRating = aifighterData.intelligence;
        this.camp= aifighterData.camp;
        this.personType = PersonType.AI;
    }

    /// <summary>
    /// Text fields pass through Clean, so an alias such as "a|b" is sent as "a b" and the line
    /// still splits into exactly ten parts.
    /// </summary>
    public override string ToString()
    {
        return Clean(userId) + "|" + Clean(userAlias) + "|" + Clean(userAvatar) + "|" + Clean(currentFighter) + "|" + Clean(currentMissile) + "|" + Clean(currentCannon) + "|" + level + "|" + vsRating + "|" + camp + "|" + personType;
    }

    /// <summary>
    /// Keeps a text field from containing the field separator.
    /// </summary>
    private static string Clean(string s)
    {
        // Null is passed through unchanged rather than replaced.
        return s == null ? s : s.Replace('|', ' ');
    }
}
