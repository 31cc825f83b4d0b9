/*
 * Draws one VS rating reward tier: SetUp shows the tier's point threshold and award, marks it
 * claimed, and for an unclaimed tier starts a highlight flash once the player's rating has reached
 * the threshold.
 */
using UnityEngine;

public class rewardItemVS : MonoBehaviour
{
    public SpriteText VSText;
    public SpriteText AwardText;
    public PackedSprite cashSpr;
    public PackedSprite hookSpr;
    public PackedSprite highLightSpr;

    /// <summary>
    /// Award labels by tier; awardIndex must be 0 to 4 here, and the same index reads
    /// DataManager.VSPointsForReward and picks the cash sprite frame.
    /// </summary>
    private string[] awardStr = new string[] {
        "50 CASH",
        "75 CASH",
        "100 CASH",
        "1 GOLD",
        "2 GOLD",
    };

    void Start()
    {
    }

    public void SetUp(int awardIndex)
    {
        this.VSText.Text = "VS.Point:" + DataManager.VSPointsForReward[awardIndex];
        this.AwardText.Text = awardStr[awardIndex];
        cashSpr.PlayAnim(awardIndex);
        // A tier is claimed once the claimed-award count passes its index: with a count of 2,
        // tiers 0 and 1 show the hook.
        if (MonoSingleton<UserProfile>.inst.VsRatingAwardCount >= awardIndex + 1)
        {
            highLightSpr.SetColor(new Color(1, 1, 1, 1));
            hookSpr.PlayAnim("show");
        }
        else
        {
            hookSpr.PlayAnim("hide");
            highLightSpr.SetColor(new Color(1, 1, 1, 0));

            if (MonoSingleton<UserProfile>.inst.TempVSRating >= DataManager.VSPointsForReward[awardIndex])
            {
                this.StartFlash();
            }
        }
    }

    public void StartFlash()
    {
        // Fades the highlight in over 1.5 seconds after a 0.5 second delay, then shows the hook,
        // regardless of time scale.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "delay", 0.5f, "time", 1.5f, "onupdate", "UpdateColorValue", "oncomplete", "CompleteColor", "onupdatetarget", gameObject, "oncompletetarget", gameObject, "ignoretimescale", true));
    }

    void UpdateColorValue(float value)
    {
        highLightSpr.SetColor(new Color(1, 1, 1, value));
    }

    void CompleteColor()
    {
        this.hookSpr.PlayAnim("show");
    }
}
