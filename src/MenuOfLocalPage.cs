/*
 * Menu page for local versus or co-op survival play. Both buttons share one input delegate, which
 * is added in Start and removed in OnDestroy. A tap calls the matching session controller method,
 * chosen by the name of the tapped object.
 */
using UnityEngine;

public class MenuOfLocalPage : MonoBehaviour
{
    public UIButton versusButton;
    public UIButton coopButton;

	// Use this for initialization
	void Start () {
		versusButton.AddInputDelegate(ButtonDelegate);
		coopButton.AddInputDelegate(ButtonDelegate);

		versusButton.Text = LanguageManager.inst.GetValue("PvP");
		coopButton.Text = LanguageManager.inst.GetValue("Co-op Survival");
	}
	
	void OnDestroy()
	{
		versusButton.RemoveInputDelegate(ButtonDelegate);
		coopButton.RemoveInputDelegate(ButtonDelegate);
	}
	
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
				// The choice rests on the GameObject name. A button renamed in the scene still
				// taps, but nothing happens.
				if(ptr.targetObj.name == "LocalVersusButton")
					GKSessionController.inst.Battle_GameKit();
				else if(ptr.targetObj.name == "LocalCoopSurvivalButton")
					GKSessionController.inst.Coop_GameKit();
				break;
				
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				break;
				
			case POINTER_INFO.INPUT_EVENT.PRESS:
			case POINTER_INFO.INPUT_EVENT.DRAG:
				break;
		}
	}
}
