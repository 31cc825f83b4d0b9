/*
 * Renders one leaderboard row with place number, player alias, platform tag and the sorted value,
 * colored for the top three places and for the local player. The dictionary overload extracts
 * fields from a score entry and forwards them to the string overload, which does all the drawing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
[System.Serializable]
public class LeaderboardItem:MonoBehaviour
{
    public SpriteText championIndex;
    public SpriteText indexText;
    public SpriteText IOSText;
    public PackedSprite androidSprite;
    public SpriteText playerNameText;
    public SpriteText contentText;
    public SpriteText dashText;

    public Color champion = Color.yellow;
    public Color secondPlace = Color.green;
    public Color thirdPlace = Color.blue;
    public Color myColor = Color.yellow;

    public void SetUp(int index, Dictionary<string,object> itemContent, bool isFriend, LeaderboardManager.SortField sortField)
    {
        string value = string.Empty;
        // The fly-time field is parsed as a float with the invariant culture, truncated to int,
        // then formatted. For example, "125.9" becomes 125. Other fields are shown as their raw
        // string.
        if (sortField == LeaderboardManager.SortField.totleFlyTimes)
        {
            value = Utils.TimeStringUseWordWhitHour((int)System.Convert.ToSingle(itemContent[sortField.ToString()], CultureInfo.InvariantCulture));
        }
        else
        {
            value = itemContent[sortField.ToString()].ToString();
        }
        // The entry must contain userAlias, while deviceName is optional and defaults to empty.
        // Rows built from a dictionary are never marked as the player's own.
        SetUp(index, itemContent["userAlias"].ToString(), isFriend, itemContent.ContainsKey("deviceName") ? itemContent["deviceName"].ToString() : string.Empty, value, false);
    }

    public void SetUp(int index, string name, bool isFriend, string platform, string value, bool isMine)
    {
        // index is zero-based, so 0 shows "1.". Both number texts are filled, and the place checks
        // below blank whichever one the row does not use.
        indexText.Text = (index + 1) + ".";
        championIndex.Text = (index + 1) + ".";
        playerNameText.Text = name;

        if(isFriend)
        {
            IOSText.Text = string.Empty;
            androidSprite.PlayAnim("hide");

            dashText.Text = string.Empty;
        }
        else
        {
            if (platform == PlatformType.IOS.ToString())
            {
                IOSText.Text = "iOS";
                androidSprite.PlayAnim("hide");
            }
            else if (platform == PlatformType.ANDROID.ToString())
            {
                IOSText.Text = string.Empty;
                androidSprite.PlayAnim("ANDROID");
                androidSprite.Hide(false);
            }
            

            dashText.Text = "-";
        }
        
        contentText.Text = value;

        // First place keeps its number in championIndex and clears indexText; every other row does
        // the reverse.
        if (index == 0)
        {
            indexText.Text = string.Empty;
            playerNameText.SetColor(champion);
            IOSText.SetColor(champion);
            contentText.SetColor(champion);
            dashText.SetColor(champion);
        }
        else if (index == 1)
        {
            championIndex.Text = string.Empty;
            playerNameText.SetColor(secondPlace);
            IOSText.SetColor(secondPlace);
            contentText.SetColor(secondPlace);
            dashText.SetColor(secondPlace);
        }
        else if(index == 2)
        {
            championIndex.Text = string.Empty;
            playerNameText.SetColor(thirdPlace);
            IOSText.SetColor(thirdPlace);
            contentText.SetColor(thirdPlace);
            dashText.SetColor(thirdPlace);
        }
        else
        {
            championIndex.Text = string.Empty;
            playerNameText.SetColor(Color.white);
            IOSText.SetColor(Color.white);
            dashText.SetColor(Color.white);
            contentText.SetColor(Color.yellow);
        }

        // This runs last, so the player's own color overrides any place color, podium included.
        if(isMine)
        {
            contentText.SetColor(myColor);
            IOSText.SetColor(myColor);
            playerNameText.SetColor(myColor);
            dashText.SetColor(myColor);
        }
    }
}
