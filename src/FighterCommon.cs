/*
 * Holds a fighter's user info, grade and intelligence, and derives the GameObject tag and the
 * enemy and friend tags from the user's camp; every Init overload ends by calling SetTag.
 */
using UnityEngine;

public class FighterCommon : MonoBehaviour {
    public PlayerType playerType;
    
    public int grade;
    public int intelligence;
    public UserInfo userInfo;
    public string enemyTag;
    public string friendTag;
    public bool isBossWave;
    
    
    public void Init(UserInfo userInfo, int grade, int intelligence, bool isBossWave)
    {
        this.isBossWave = isBossWave;
        Init(userInfo, grade, intelligence);
    }
    
    public void Init(UserInfo userInfo, int grade = 0, int intelligence = 0)
    {
        this.userInfo = userInfo;
        this.grade = grade;
        this.intelligence = intelligence;
        SetTag();
    }
    
    /// <summary>
    /// Expects comma-separated user info, grade and intelligence; the last two go through
    /// int.Parse, which throws on text that is not a number.
    /// </summary>
    public void Init(string str)
    {
        string[] strs = str.Split(',');
        userInfo = new UserInfo(strs[0]);
        this.grade = int.Parse(strs[1]);
        this.intelligence = int.Parse(strs[2]);
        SetTag();
    }
    
    public override string ToString()
    {
        return userInfo.ToString()+"|"+grade+","+intelligence;
    }
    
    void SetTag()
    {
        // The tag is the camp's name; a camp other than Blue or Red leaves enemyTag and friendTag
        // unchanged.
        gameObject.tag = this.userInfo.camp.ToString();
        if(this.userInfo.camp == Camps.Blue)
        {
            enemyTag = "Red";
            friendTag = "Blue";
        }
        else if(userInfo.camp == Camps.Red)
        {
            enemyTag = "Blue";
            friendTag = "Red";
        }
    }
}
