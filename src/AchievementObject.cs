using UnityEngine;

/// <summary>
/// 成就
/// </summary>
public class AchievementObject : ScriptableObject
{
    /// <summary>
    /// 成就标识
    /// </summary>
    public string achievementId;
    /// <summary>
    /// 成就名字
    /// </summary>
    public string achievementName;
    /// <summary>
    /// 成就说明
    /// </summary>
    public string achievementExplanation;
    /// <summary>
    /// 成就奖励
    /// </summary>
    public Price reward;
}
