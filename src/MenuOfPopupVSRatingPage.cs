/*
 * Popup explaining VS rating. Its text is fetched through LanguageManager in Awake, so
 * LanguageManager.inst must already exist when this object awakens.
 */
using UnityEngine;

public class MenuOfPopupVSRatingPage : MonoBehaviour {
	
	public SpriteText contentText;
	public UIButton OKButton;

	void Awake () {
		contentText.Text = LanguageManager.inst.GetValue ("VS.Rating represents your skill level in versus matches.\nFor every 500 points of VS.Rating you earn,\nyou will be awarded 50 golds");
	}
	
	public void Hide(bool hide){
		contentText.Hide (hide);
		OKButton.Hide (hide);
	}
}
