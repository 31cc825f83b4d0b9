/*
 * Fills the achievement-unlocked popup with a localized title, the achievement's name and
 * explanation from DataManager.Achievements, and the player's alias, and reveals the OK button.
 */
using UnityEngine;
using System.Collections.Generic;
public class MenuOfPopupAchievementUnlockPage : MonoBehaviour {
	public UIButton OKButton;
	public SpriteText contentText;
	public SpriteText titleText;
	public SpriteText nameText;
    /// <summary>
    /// Toggles the content, title and OK button, but leaves nameText as it is.
    /// </summary>
    public void Hide(bool hide)
    {
        contentText.Hide(hide);
        titleText.Hide(hide);
        OKButton.Hide(hide);
    }

	private static Dictionary<string,int> dk;

    public void SetUp(string achievementId)
    {
		titleText.Text = LanguageManager.inst.GetValue("MISSION COMPLETE!");
        contentText.Text = "[#95DFFFFF]" + DataManager.Achievements[achievementId].achievementName + "\n[#999999FF]" + DataManager.Achievements[achievementId].achievementExplanation;
        OKButton.Hide(false);
        nameText.Text = UserProfile.inst.UserAlias;

		switch( achievementId ) {
		case "com.fenverix.ef2.gc.1":
		case "com.fenverix.ef2.gc.2":
		case "com.fenverix.ef2.gc.3":
		case "com.fenverix.ef2.gc.4":
		case "com.fenverix.ef2.gc.5":
			break;
		case "com.fenverix.ef2.gc.11":
		case "com.fenverix.ef2.gc.12":
		case "com.fenverix.ef2.gc.13":
		case "com.fenverix.ef2.gc.14":
			break;
		}
    }
}
