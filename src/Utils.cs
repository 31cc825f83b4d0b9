using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared helpers: the profile and server cipher, checks on strings, money and time display,
/// fighter property formulas, weighted random picks and level loading through the door loader.
/// </summary>
public static class Utils
{
    #region Cipher

    /// <summary>
    /// AES (ECB, zero padding) keyed by the MD5 of the key, written as Base64. The zero padding
    /// stays on decrypting, so callers strip trailing '\0'.
    /// </summary>
    public static string PassportEncrypt(string data, string key)
    {
        using (Aes aes = CreateCipher(key))
        using (ICryptoTransform encryptor = aes.CreateEncryptor())
        {
            byte[] plain = Encoding.UTF8.GetBytes(data);
            byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
            return Convert.ToBase64String(cipher);
        }
    }

    public static string PassportDecrypt(string data, string key)
    {
        using (Aes aes = CreateCipher(key))
        using (ICryptoTransform decryptor = aes.CreateDecryptor())
        {
            byte[] cipher = Convert.FromBase64String(data);
            byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
            return Encoding.UTF8.GetString(plain);
        }
    }

    private static Aes CreateCipher(string key)
    {
        Aes aes = Aes.Create();
        aes.Key = MD5.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
        aes.Mode = CipherMode.ECB;
        aes.Padding = PaddingMode.Zeros;
        return aes;
    }

    /// <summary>
    /// Lowercase hex MD5 of the UTF-8 bytes.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    #endregion

    #region Strings

    public static bool IsDate(string strDate)
    {
        DateTime date;
        return DateTime.TryParse(strDate, out date);
    }

    public static bool Contains(string[] array, string value)
    {
        int index;
        return Contains(array, value, out index);
    }

    /// <summary>
    /// index is the position of value in array, or -1 when it is absent.
    /// </summary>
    public static bool Contains(string[] array, string value, out int index)
    {
        index = array == null ? -1 : Array.IndexOf(array, value);
        return index >= 0;
    }

    /// <summary>
    /// Shortens a player name for the HUD messages and colours it by side: friends blue, enemies
    /// red; the text after it is white again.
    /// </summary>
    public static string ProcLength(string alias, bool isFriend)
    {
        const int maxLength = 10;
        if (alias == null)
        {
            alias = string.Empty;
        }
        if (alias.Length > maxLength)
        {
            alias = alias.Substring(0, maxLength - 2) + "..";
        }
        return (isFriend ? "[#00A0FFFF]" : "[#FF3030FF]") + alias + "[#FFFFFFFF]";
    }

    #endregion

    #region Money

    /// <summary>
    /// A price is paid in one currency: gold when it has gold, otherwise credit (the "silver"
    /// icon).
    /// </summary>
    public static void ShowMoney(Price price, ref PackedSprite moneyIcon, ref SpriteText priceText)
    {
        if (price.gold != 0)
        {
            moneyIcon.PlayAnim("gold");
        }
        else
        {
            moneyIcon.PlayAnim("silver");
        }
        ShowMoney(price, ref priceText);
    }

    public static void ShowMoney(Price price, ref SpriteText priceText)
    {
        priceText.Text = (price.gold != 0 ? price.gold : price.credit).ToString();
    }

    public static void HideMoney(ref PackedSprite moneyIcon, ref SpriteText priceText, bool hide)
    {
        moneyIcon.Hide(hide);
        priceText.Hide(hide);
    }

    /// <summary>
    /// A reward as words, e.g. "50 Gold + 200 Cash"; an empty price reads "0".
    /// </summary>
    public static string ShowPrice(Price price)
    {
        string result = string.Empty;
        if (price.gold != 0)
        {
            result = price.gold + " Gold";
        }
        if (price.credit != 0)
        {
            result += (result.Length > 0 ? " + " : string.Empty) + price.credit + " Cash";
        }
        return result.Length > 0 ? result : "0";
    }

    #endregion

    #region Time

    /// <summary>
    /// "2m 5s"; the hours are added from one hour on: "1h 2m 5s".
    /// </summary>
    public static string TimeStringUseWord(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int hours = seconds / 3600;
        int minutes = seconds % 3600 / 60;
        int secs = seconds % 60;
        if (hours > 0)
        {
            return hours + "h " + minutes + "m " + secs + "s";
        }
        return minutes + "m " + secs + "s";
    }

    /// <summary>
    /// Always with hours: "0h 2m 5s".
    /// </summary>
    public static string TimeStringUseWordWhitHour(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return seconds / 3600 + "h " + seconds % 3600 / 60 + "m " + seconds % 60 + "s";
    }

    #endregion

    #region Properties

    /// <summary>
    /// Current durability as a fraction of the maximum, between 0 and 1.
    /// </summary>
    public static float GetDuraPercent(float durability, float maxDurability)
    {
        if (maxDurability <= 0)
        {
            return 1f;
        }
        float percent = durability / maxDurability;
        return percent < 0 ? 0f : (percent > 1 ? 1f : percent);
    }

    /// <summary>
    /// Base value raised by its own bonus and its tech's bonus, both fractions: 100 with 0.1 and
    /// 0.2 gives 130.
    /// </summary>
    public static float GetAddProperty(float baseValue, float addValue, float techValue)
    {
        return baseValue * (1 + addValue + techValue);
    }

    /// <summary>
    /// Base value raised by the sum of the bonus fractions, the bonus scaled by durability: 100
    /// with bonuses 0.1 and 0.2 at half durability gives 115.
    /// </summary>
    public static float GetProperty(float baseValue, float duraPercent, params float[] addValues)
    {
        float add = 0f;
        if (addValues != null)
        {
            foreach (float value in addValues)
            {
                add += value;
            }
        }
        return baseValue * (1 + add * duraPercent);
    }

    #endregion

    #region Random

    /// <summary>
    /// Index of the weight picked at random, each in proportion to its weight.
    /// </summary>
    public static int Choose(params float[] probs)
    {
        float total = 0f;
        foreach (float p in probs)
        {
            total += p;
        }

        float randomPoint = UnityEngine.Random.value * total;
        for (int i = 0; i < probs.Length; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            randomPoint -= probs[i];
        }
        return probs.Length - 1;
    }

    #endregion

    #region Levels

    /// <summary>
    /// Every load goes through the door loader scene Level3, which loads LevelData.level
    /// additively. levelName already carries the device suffix.
    /// </summary>
    public static void LoadLevel(string levelName)
    {
        if (Application.isLoadingLevel)
        {
            return;
        }
        LevelData.level = levelName;
        Application.LoadLevel("Level3" + AppController.inst.deviceGen);
    }

    /// <summary>
    /// Same, with the Photon message queue paused until the game scene resumes it.
    /// </summary>
    public static void LoadLevel_Photon(string levelName)
    {
        if (Application.isLoadingLevel)
        {
            return;
        }
        PhotonNetwork.isMessageQueueRunning = false;
        LevelData.level = levelName;
        Application.LoadLevel("Level3" + AppController.inst.deviceGen);
    }

    #endregion
}
