/*
 * Connection popup. For Popups.ConnectFailed SetUp writes "Connect Failed" and reveals OK; the
 * content text is revealed for any popup value.
 */
using UnityEngine;

public class MenuOfPopupConnectInfoPage : MonoBehaviour {
	public UIButton OKButton;
	public SpriteText contentText;
	public void SetUp(Popups popup)
	{
		if(popup == Popups.ConnectFailed)
		{
			contentText.Text = "Connect Failed";
			OKButton.Hide(false);
		}
		contentText.Hide(false);
	}
	public void Hide(bool hide)
	{
		OKButton.Hide(hide);
		contentText.Hide(hide);
	}
}
