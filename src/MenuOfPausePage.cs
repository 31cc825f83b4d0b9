/*
 * In-game pause page. Each of its three buttons closes the game menu and unpauses. Calibration
 * also calls FlightAcceleration.setNeutralVector first, and give-up also calls GameManager.GiveUp
 * after unpausing. The MenuOfGame is found on the root object in Start, and a
 * DismissSuspendedPanel message closes the page in the same way.
 */
using UnityEngine;

public class MenuOfPausePage : MonoBehaviour
{
	public UIButton calibrationButton;
	public UIButton continueButton;
	public UIButton giveUpButton;
	
	[HideInInspector]
	public MenuOfGame menuOfGame;

	// Use this for initialization
	void Start () {
		calibrationButton.AddInputDelegate(ButtonDelegate);
		continueButton.AddInputDelegate(ButtonDelegate);
		giveUpButton.AddInputDelegate(ButtonDelegate);
		
		menuOfGame = transform.root.GetComponent<MenuOfGame>();
		
		Messenger<string>.AddListener("DismissSuspendedPanel", Continue);
	}
	
	void OnDestroy()
	{
		calibrationButton.RemoveInputDelegate(ButtonDelegate);
		continueButton.RemoveInputDelegate(ButtonDelegate);
		giveUpButton.RemoveInputDelegate(ButtonDelegate);
		
		Messenger<string>.RemoveListener("DismissSuspendedPanel", Continue);
	}
	
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // MenuUtil.CheckEventExec can veto the tap by button name; if it returns false, the
            // tap is ignored.
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name)) return;

            switch (ptr.targetObj.name)
            {
                case "CalibrationButton":
                    FlightAcceleration.setNeutralVector();
                    menuOfGame.Dismiss();
                    menuOfGame.PauseGame(false);
                    break;
                case "ContinueButton":
                    menuOfGame.Dismiss();
                    menuOfGame.PauseGame(false);
                    break;
                case "GiveUpButton":
                    menuOfGame.Dismiss();
                    menuOfGame.PauseGame(false);
                    GameManager.inst.GiveUp();
                    break;
            }
        }
    }
	
	void Continue(string name)
	{
		// Only a message carrying this GameObject's name acts; any other name is ignored.
		if(name == gameObject.name)
		{
			menuOfGame.Dismiss();
			menuOfGame.PauseGame(false);
		}
	}
}
