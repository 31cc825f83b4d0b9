/*
 * Shows one task row with title, content, award and a check mark, faded when the task is
 * incomplete. SetUpVSPoint can also enable the component. Update then rewrites vsText every frame
 * with UserProfile.TempVSRating and the time LoadGames.GetLeftVSTime reports until reset.
 */
using UnityEngine;

public class TaskSelectorItem : MonoBehaviour {

    public SpriteText titleText;
    public SpriteText contentText;
    public PackedSprite hookSprite;
    public SpriteText awardText;

    public SpriteText vsText;

    public bool completed;

    public Color completedColor =  new Color(1, 1, 1, 1f);
    public Color unCompletedColor =  new Color(1, 1, 1, 0.3f);

    public void SetUp(string title, string content, string award, bool completed)
    {
        this.completed = completed;
        titleText.Text = title;
        contentText.Text = content;
        awardText.Text = award;
        if (completed)
        {
            // Each setup with completed set to true adds one to UserProfile.completedNumbers.
            MonoSingleton<UserProfile>.inst.completedNumbers++;
            hookSprite.PlayAnim("show");
            titleText.SetColor(completedColor);
            contentText.SetColor(completedColor);
            awardText.SetColor(completedColor);
        }
        else
        {
            hookSprite.PlayAnim("hide");
            titleText.SetColor(unCompletedColor);
            contentText.SetColor(unCompletedColor);
            awardText.SetColor(unCompletedColor);
        }

        // Plain tasks never show the VS line, so the per-frame refresh is turned off and its text
        // cleared.
        enabled = false;
        vsText.Text = string.Empty;
    }

    public void SetUpVSPoint(string title, string content, string award, bool completed, bool showTime = false)
    {
        this.completed = completed;
        titleText.Text = title;
        contentText.Text = content;
        awardText.Text = award;
        if (completed)
        {
            MonoSingleton<UserProfile>.inst.completedNumbers++;
            hookSprite.PlayAnim("show");
            titleText.SetColor(completedColor);
            contentText.SetColor(completedColor);
            awardText.SetColor(completedColor);
            vsText.SetColor(completedColor);
        }
        else
        {
            hookSprite.PlayAnim("hide");
            titleText.SetColor(unCompletedColor);
            contentText.SetColor(unCompletedColor);
            awardText.SetColor(unCompletedColor);
            vsText.SetColor(unCompletedColor);
        }

        // Without showTime the row ends up like SetUp's: refresh off and VS text empty.
        if(showTime)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
            vsText.Text = string.Empty;
        }
    }

    void Update()
    {
        // The remaining time is truncated to an int before Utils.TimeStringUseWord formats it.
        vsText.Text = "(VS Point Today:" + MonoSingleton<UserProfile>.inst.TempVSRating + " Until Reset :" + Utils.TimeStringUseWord((int)MonoSingleton<LoadGames>.inst.GetLeftVSTime()) + ")";
    }
}
