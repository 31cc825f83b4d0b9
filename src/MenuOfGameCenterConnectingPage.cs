/*
 * Listens from Awake to OnDestroy for InitConnectingPage, which sets the status text and hides the
 * back button when its flag is true.
 */
using UnityEngine;

public class MenuOfGameCenterConnectingPage : MonoBehaviour {
	public SpriteText connectText;
	public UIButton backButton;

	void Awake(){
		Messenger<string, bool>.AddListener("InitConnectingPage", InitConnectingPage);
	}

	void InitConnectingPage(string str, bool hideButton){
		connectText.Text = str;
		backButton.Hide(hideButton);
	}

	void OnDestroy(){
		Messenger<string, bool>.RemoveListener("InitConnectingPage", InitConnectingPage);
	}
}
