/*
 * Shows a welcome page to new users and lets them start a training game or skip ahead to choosing
 * a name.
 */
using UnityEngine;

public class MenuOfWelcomePage : MonoBehaviour {

	private MenuOfTransparentBKGPage menuOfTransparentBKGPage;
	private UIPanel welcomePage;
	public UIButton startButton;
	public UIButton skipButton;
	
	public SpriteText welcomeText;
	#region Start
	private void Start(){
		// Delegates are added before the IsNewer check so the removal in OnDestroy matches for
		// every user.
		startButton.AddInputDelegate( ButtonDelegate );
		skipButton.AddInputDelegate(ButtonDelegate);
		if(!UserProfile.inst.IsNewer){
			return;
		}
		welcomePage = transform.GetComponent<UIPanel>();
		
		MenuOfFirshPanelControl._instance.BringInCurrentPanel(welcomePage);
		
		welcomeText.Text = LanguageManager.inst.GetValue("welcome");
	}
	#endregion
	
	#region OnDestroy
	private void OnDestroy(){
		startButton.RemoveInputDelegate( ButtonDelegate );
		skipButton.RemoveInputDelegate(ButtonDelegate);
	}
	#endregion

	#region ButtonDelegate
	private void ButtonDelegate(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name)){
				return;
			}
			switch(ptr.targetObj.name){
			case "StartButton":
				UserProfile.inst.myCamp = Camps.Red;
				// The int overload of Random.Range excludes its max, so no is 1 to 5, and the same
				// value is passed twice to GameInfo.
				string no = Random.Range(1,6).ToString();
				UserProfile.inst.gameInfo = new GameInfo(GameModes.Training,NetModes.LOCAL,no,no,0,false);
					LoadGame();
				break;
			case "SkipButton":
				// Clearing IsNewer makes Start return early on later starts while it stays false.
				UserProfile.inst.IsNewer = false;
				MenuOfFirshPanelControl._instance.DismissCurrentPanel();
				Messenger.Broadcast("InitNameInput_ChangeAlias");
				MenuOfSecondPanelControl._instance.BringInNameInputPanel();
				break;
			}
		}
	}
	#endregion
	
	private void LoadGame(){
		PhotonNetwork.offlineMode = true;
		// LevelData.level is set before the load starts; both scene names end with the device
		// generation.
		LevelData.level = "Level4"+AppController.inst.deviceGen;
		Application.LoadLevel("Level3"+AppController.inst.deviceGen);
	}
}
