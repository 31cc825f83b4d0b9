/*
 * Popup whose SetUp writes the player's current VS rating into the content text; Hide toggles the
 * content, title and OK button together.
 */
using UnityEngine;

public class MenuOfPopupAwardsVSRatingFailedPage : MonoBehaviour {
	public SpriteText contentText;
	public SpriteText titleText;
	public UIButton OKButton;

	void Start () {
	}
	public void Hide (bool hide) {
		contentText.Hide (hide);
		titleText.Hide (hide);
		OKButton.Hide (hide);
	}

	public void SetUp () {
		contentText.Text = "Your VS.Rating achieves " + UserProfile.inst.VSRating + ".";
	}
}
