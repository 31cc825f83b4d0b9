/*
 * Handles the pause page of a training session. Continue, give up and calibration share one
 * delegate that switches on the pressed object's name, and each path dismisses the page and
 * unpauses the game. A "DismissSuspendedPanel" message naming this object resumes the game the
 * same way.
 */
using UnityEngine;

public class MenuOfTrainPausePage : MonoBehaviour {
	public UIButton continueButton;	
	public UIButton giveUpButton;	
	public UIButton calibrationButton;
	
	private MenuOfGame menuOfGame;	
	private TrainingManager trainingManager;
	
	#region Start
	private void Start(){
		continueButton.AddInputDelegate(ButtonDelegate);
		giveUpButton.AddInputDelegate(ButtonDelegate);
		calibrationButton.AddInputDelegate(ButtonDelegate);
		
		// The game menu is looked up on the root object, so this page must sit under it.
		menuOfGame = transform.root.GetComponent<MenuOfGame>();
		Messenger<string>.AddListener("DismissSuspendedPanel",Continue);
		trainingManager = FindObjectOfType(typeof(TrainingManager)) as TrainingManager;
		
	}
	#endregion

	#region OnDestroy
	private void OnDestroy(){
		continueButton.RemoveInputDelegate(ButtonDelegate);
		giveUpButton.RemoveInputDelegate(ButtonDelegate);
		calibrationButton.RemoveInputDelegate(ButtonDelegate);
		Messenger<string>.RemoveListener("DismissSuspendedPanel",Continue);
	}
	#endregion
	
	#region ButtonDelegate
	private void ButtonDelegate(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
			// Repeated releases of the same button within the debounce window are ignored.
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name)){
				return;
			}
			switch(ptr.targetObj.name){
			case "ContinueButton":
				menuOfGame.Dismiss();
				menuOfGame.PauseGame(false);
				break;
			case "TrianMenuButton":
				menuOfGame.Dismiss();
				menuOfGame.PauseGame(false);
				GameManager.inst.GiveUp();
				// Cancels pending Invoke calls on the training manager after giving up.
				trainingManager.CancelInvoke();
				break;
			case "CalibrationButton":
				FlightAcceleration.setNeutralVector();
				menuOfGame.Dismiss();
				menuOfGame.PauseGame(false);
				break;
			}
		}
	}
	#endregion
	
	#region Continue
	private void Continue(string name){
		if(name==gameObject.name){
			menuOfGame.Dismiss();
			menuOfGame.PauseGame(false);
		}
	}
	#endregion
	
	
	
}
