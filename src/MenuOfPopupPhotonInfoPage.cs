/*
 * Generic Photon message popup; SetUp writes the given text and shows both the text and the OK
 * button.
 */
using UnityEngine;

public class MenuOfPopupPhotonInfoPage : MonoBehaviour {
	public UIButton OKButton;
	public SpriteText contentText;
	public void SetUp(string info){
		contentText.Text = info;
		Hide (false);
	}
	
	public void Hide(bool hide)
	{
		OKButton.Hide(hide);
		contentText.Hide(hide);
	}

}
