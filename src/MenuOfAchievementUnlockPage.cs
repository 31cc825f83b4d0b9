/*
 * Collects achievements that arrive through the "PopAchievement" message and shows them one at a
 * time on the unlock page, filling in player name, avatar, title and achievement text before
 * asking the third panel control to bring the page in.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuOfAchievementUnlockPage : MonoSingleton<MenuOfAchievementUnlockPage>
{

    public SpriteText playerNameText;
    public PackedSprite avatar;
    public SpriteText titleText;
    public SpriteText contentText;

    /// <summary>
    /// Pending ids; as a stack, the most recently received achievement is shown first.
    /// </summary>
    public Stack<string> achievementIds = new Stack<string>();


    void Awake()
    {
        Messenger<string>.AddListener("PopAchievement", InitAchievementUnlockPage);
    }


    public override void Release()
    {
        Messenger<string>.RemoveListener("PopAchievement", InitAchievementUnlockPage);
    }

    private void InitAchievementUnlockPage(string achievementId)
    {
        achievementIds.Push(achievementId);
        PopAchievement();
    }

    public void PopAchievement()
    {
        // Shows nothing while the third panel control already has a panel open; the id stays on
        // the stack until PopAchievement is called again with that slot free.
        if (MenuOfThirdPanelControl._instance.currentPanel == null && achievementIds.Count > 0)
        {
            string id = achievementIds.Pop();
            Debug.Log(id);
            InitAchievementUnlockPage_Invoke(id);
        }
    }

    private void InitAchievementUnlockPage_Invoke(string id)
    {
        if (id == null) return;
        playerNameText.Text = MonoSingleton<UserProfile>.inst.UserAlias;
        if (avatar != null)
        {
            avatar.PlayAnim(MonoSingleton<UserProfile>.inst.CurrentAvatar);
        }
        titleText.Text = MonoSingleton<LanguageManager>.inst.GetValue("REACH GOAL!");
        // Name and explanation go on separate lines, each prefixed by its own color tag.
        contentText.Text = "[#95DFFFFF]" + DataManager.Achievements[id].achievementName + "\n" + "[#999999FF]" + DataManager.Achievements[id].achievementExplanation;
        MenuOfThirdPanelControl._instance.BringInAchievementUnlockPage();
    }

}
