/*
 * Singleton panel whose text is set through SetContent.
 */
using UnityEngine;

public class MenuOfWizardPanel : MonoSingleton<MenuOfWizardPanel> {
	public SpriteText contentText;
	public void SetContent(string text){
		contentText.Text = text;
	}
}
