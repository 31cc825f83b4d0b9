/*
 * Popup showing the player's current VS rating with a reward line. SetUp plays the money icon's
 * "0" animation and writes "10" as the amount, and Hide toggles every widget together.
 */
using UnityEngine;

public class MenuOfPopupAwardsVSRatingSuccessPage : MonoBehaviour {
	
	public SpriteText contentText;
	public SpriteText moneyText;
	public SpriteText titleText;
	public PackedSprite moneyIcon;
	public UIButton OKButton;

	void Start () {
	}

    public void Hide(bool hide)
    {
        contentText.Hide(hide);
        moneyText.Hide(hide);
        titleText.Hide(hide);
	moneyIcon.Hide (hide);
	OKButton.Hide (hide);
    }
	
	public void SetUp () {
		moneyIcon.PlayAnim ("0");
		contentText.Text = "Your VS.Rating achieves " + UserProfile.inst.VSRating + ".";
		moneyText.Text = "10";
	}
}
