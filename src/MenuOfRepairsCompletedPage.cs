/*
 * Confirmation page after a repair. The "InitRepaireCompletedPage" message sets a fixed title and
 * the plane's alias. OK closes the current panels of both the first and second panel controls.
 */
using UnityEngine;

public class MenuOfRepairsCompletedPage : MonoBehaviour
{
    public SpriteText titleText;
    public SpriteText planeNameText;
    public UIButton okButton;

    private void Awake()
    {
        Messenger<string>.AddListener("InitRepaireCompletedPage", InitRepaireCompletedPage);
        // The delegate is added in Awake and removed in OnDestroy, matching the listener.
        okButton.AddInputDelegate(ButtonDelegate);
    }

    private void InitRepaireCompletedPage(string planeName)
    {
        titleText.Text = "Repair Completed!";
        planeNameText.Text = DataManager.Planes[planeName].planeAlias;
    }

    private void OnDestroy()
    {
        Messenger<string>.RemoveListener("InitRepaireCompletedPage", InitRepaireCompletedPage);
        okButton.RemoveInputDelegate(ButtonDelegate);
    }

    private void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {

			// A tap does nothing when MenuUtil.CheckEventExec refuses this button name.
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}

            MenuOfFirshPanelControl._instance.DismissCurrentPanel();
            MenuOfSecondPanelControl._instance.DismissCurrentPanel();
        }
    }
}
