/*
 * Panel asking for a review. Its Button opens the configured upgrade URL with the device type
 * appended and records REVIEWED in PlayerPrefs, while Cancel only closes. Both dismiss the panel
 * and the transparent background.
 */
using UnityEngine;

public class ReviewPanel : MonoBehaviour
{
	public UIButton button;
	public UIButton cancelButton;
	UIPanel myPanel;
	// Use this for initialization
	void Start () 
	{
		button.AddInputDelegate(ButtonDelegate);
		cancelButton.AddInputDelegate(ButtonDelegate);
		myPanel = gameObject.GetComponent<UIPanel>();
	}
	
	void ButtonDelegate( ref POINTER_INFO ptr )
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}
			switch( ptr.targetObj.name )
			{
			case "Button":
				Application.OpenURL(AppController.inst.config.url_upgrade_ios+MonoSingleton<UserProfile>.inst.DeviceType);
				// The flag is stored as the string true under the REVIEWED key; Cancel writes
				// nothing, so the choice is not recorded.
				PlayerPrefs.SetString(PlayerPrefsManager.REVIEWED,"true");
				myPanel.Dismiss();
				MenuOfTransparentBKGPage.inst.Dismiss();
				break;
			case "Cancel":
				myPanel.Dismiss();
				MenuOfTransparentBKGPage.inst.Dismiss();
				break;
			}
		}
	}
	
	void OnDestroy()
	{
		button.RemoveInputDelegate(ButtonDelegate);
		cancelButton.RemoveInputDelegate(ButtonDelegate);
	}
}
