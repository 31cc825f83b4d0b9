/*
 * Draws one day of a daily reward strip: SetUp picks the day's cash frame and label and shows it
 * as claimed, as the day to collect now, or as not yet reached. The current day is revealed by a
 * tween that fades the highlight in and shows the check hook when it ends.
 */
using UnityEngine;

public class rewardItem : MonoBehaviour
{
    PackedSprite mySpr;

    public PackedSprite highlight;
    public PackedSprite hookSprite;

    public SpriteText dayText;
    public PackedSprite cashSprite;

    void Awake()
    {
        Messenger.AddListener("DailyRewardPanelTransitionComplete", DailyRewardPanelTransitionComplete);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("DailyRewardPanelTransitionComplete", DailyRewardPanelTransitionComplete);
    }

    void DailyRewardPanelTransitionComplete()
    {
    }

    void Start()
    {
        mySpr = this.gameObject.GetComponent<PackedSprite>();
    }

    public void SetUp(int index, int count)
    {
        cashSprite.PlayAnim(index);
        this.dayText.Text = "DAY" + (index + 1);
        // count is the number of days already claimed: with count 3, DAY1 to DAY3 show as claimed,
        // DAY4 (index 3) flashes, and later days are dimmed with the hook hidden.
        if (count >= index + 1)
        {
            this.highlight.SetColor(new Color(1, 1, 1, 1));
            this.hookSprite.PlayAnim("show");
        }
        else if (index == count)
        {
            this.StartFlash();
        }
        else
        {
            this.highlight.SetColor(new Color(1, 1, 1, 0));
            this.hookSprite.PlayAnim("hide");
        }
    }

    public void StartFlash()
    {
        // The tween feeds UpdateColorValue values from 0 to 1 over 1.5 seconds and ignores time
        // scale, so it still runs when Time.timeScale is 0.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "dalay", 3f, "time", 1.5f, "onupdate", "UpdateColorValue", "oncomplete", "CompleteColor", "onupdatetarget", gameObject, "oncompletetarget", gameObject, "ignoretimescale", true));
    }

    void UpdateColorValue(float value)
    {
        highlight.SetColor(new Color(1, 1, 1, value));
    }

    void CompleteColor()
    {
        this.hookSprite.PlayAnim("show");
    }
}
