/*
 * Level-up popup. SetUp parses the level string with int.Parse, which throws on non-numeric input,
 * then writes the level and the player's alias. It also plays a rank animation chosen from the
 * current VS rating.
 */
using UnityEngine;

public class MenuOfPopupLevelUpPage : MonoBehaviour {
	public UIButton OKButton;
	public SpriteText contentText;
	public SpriteText titleText;
	public SpriteText nameText;
	public PackedSprite rank;
	public GameObject plusText;

	void Start () {
	}

	void Update () {
	}

	public void Hide (bool hide) {
		contentText.Hide (hide);
		titleText.Hide (hide);
		OKButton.Hide (hide);
		// plusText is a GameObject, so it is shown or hidden by activating it and its children
		// rather than through Hide.
		plusText.SetActiveRecursively (!hide);
		rank.Hide (hide);
	}

	public void SetUp(string levelStr){
		int l = int.Parse (levelStr);
		titleText.Text = "Congratulations! Level Up!";
		contentText.Text = "Lv " + l;
		OKButton.Hide (false);
		nameText.Text = UserProfile.inst.UserAlias;
		rank.PlayAnim (DataManager.rankNames [(UserProfile.VsRatingToRank (UserProfile.inst.VSRating))]);
	}
}
