/*
 * Runs the in-game menus: the pause page, the HUD and a game-over page for each mode, with one
 * currentPage shown at a time over a transparent background. Pages are found under /UI/ or loaded
 * from a device-specific prefab on first use. The game-over path is timed: BringInGameOverPage
 * waits 2 s, LoadTextures waits 0.5 s more, and SetGameOverPage then picks the page by game mode.
 * Coop and versus go through BringBack, which shows a back line for 2 s before their page comes
 * in.
 */
using UnityEngine;
using System;
public class MenuOfGame : MonoBehaviour {
	public UIPanel HUDPage;
	public UIPanel pausePage;
	public UIPanel GameOverPage;
	public UIPanel GameOverPageBack;
	public UIPanel coopGameOverPage;
	public UIPanel versusGameOverPage;
	public UIPanel currentPage;
	public UIPanel trainCompletePage;
	public UIPanel overTextPanel;
	public UIPanel HUDKeep;
	public PackedSprite backLine;
	private Transform myTransform;
	public MenuOfTransparentBKGPage menuOfTransparentBKGPage;
	public LookOnCameraController lookOnCameraController;
	public bool isPause = false;
	TrainingManager trainingManager ;

	public Material gameOverMat;
	public Material window5Mat;
	
	bool HUDPageShow = true;

	public GameObject backPage_iph4;
	public GameObject backPage_iph5;

	public PackedSprite youWin;

	void Awake () {
		myTransform = transform;
		trainingManager = FindObjectOfType(typeof(TrainingManager)) as TrainingManager;
		// Only iph4 and iph5 get a device-specific back panel; other devices keep the one assigned
		// in the scene.
		if(AppController.inst.realDeviceGen == RealDeviceGen.iph4){
			GameObject go = (GameObject)Instantiate(backPage_iph4);
			go.transform.parent = transform;
			GameOverPageBack = go.GetComponent<UIPanel>();
		}else if(AppController.inst.realDeviceGen == RealDeviceGen.iph5){
			GameObject go = (GameObject)Instantiate(backPage_iph5);
			go.transform.parent = transform;
			GameOverPageBack = go.GetComponent<UIPanel>();
		}
	}

	void OnDestroy(){
		// On iPad, drops the texture that was loaded into gameOverMat at game over.
		if(AppController.inst != null && AppController.inst.deviceGen == DeviceGen.ipad){
			if(gameOverMat){
				gameOverMat.mainTexture = null;
			}
		}
	}

	public void PauseGame(bool pause){
		// Only survival-single and training stop time, and only when the training manager has not
		// paused on its own; isPause is recorded for every mode.
		if(UserProfile.inst.gameInfo.gameMode == GameModes.SUR_SINGLE 
		   || UserProfile.inst.gameInfo.gameMode == GameModes.Training){
			if(pause){
				if(!trainingManager.isPause){
					Time.timeScale = 0f;
				}
				SoundManager.inst.PauseFlySound();
				GC.Collect();
			}else{
				if(!trainingManager.isPause){
					Time.timeScale = 1f;
				}
				SoundManager.inst.ResumeFlySound();
			}
		}
		isPause = pause;
	}
	
	public void BringIn(string eventName){
		if(!MenuUtil.CheckEventExec(eventName)){
			return;
		}
		DismissCurrentPage();
		// eventName must name a parameterless method of this class, such as PausePageBringIn;
		// Invoke runs it later rather than inside this call.
		Invoke(eventName,0f);
	}
	
	public void Dismiss(){
		DismissCurrentPage();
	}
	
	void TrainningOver(){
		UserProfile.inst.IsNewer = false;
		
		LevelData.level = "Level2"+AppController.inst.deviceGen;
		// The scene name is Level3 followed by the name of the device generation enum value.
		Application.LoadLevel("Level3"+AppController.inst.deviceGen);
	}

	float tempTime = 0f;
	public void BringInGameOverPage(float time){
		// Time scale is reset first because Invoke runs on scaled time, so the delayed steps below
		// would never fire while time is paused at 0.
		Time.timeScale = 1f;
		// A time of zero or less becomes 2; a time over 4 later delays BringBack by an extra
		// second.
		if(time > 0){
			tempTime = time;
		}else{
			tempTime = 2f;
		}
		if(AppController.inst.deviceGen == DeviceGen.ipad){
			gameOverMat.mainTexture = Resources.Load("Textures/" + AppController.inst.deviceGen + "/" + gameOverMat.name) as Texture;
		}

		if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_SINGLE) {
			youWin.PlayAnim("OVER");
			overTextPanel.BringIn();
		}

		Invoke("LoadTextures",2f);		
	}

	void LoadTextures(){
		Invoke("SetGameOverPage",0.5f);
	}
	
	void SetGameOverPage(){
		
		float t = tempTime;
		
		DismissHUDPage();
		DismissCurrentPage();
		
		switch(UserProfile.inst.gameInfo.gameMode){
		case GameModes.SUR_COOP:
			if (coopGameOverPage == null) {
				coopGameOverPage = FindGameObject ("CoopGameOverPage").GetComponent<UIPanel>();
			}
			coopGameOverPage.transform.GetComponent<MenuOfCoopGameOverPage>().SetUp();
			HUDKeep.Dismiss();
			TextManager.inst.Hide();

			if (t > 4f) {
				Invoke("BringBack", 1f);
			} else {
				BringBack();
			}
			break;
		case GameModes.Training:
				TrainingManager tm = FindObjectOfType(typeof(TrainingManager)) as TrainingManager;
				// Step 19 ends training on the complete page; any other step clears the training
				// visuals and reloads a level a second later through TrainningOver.
				if(tm.step==19){
					menuOfTransparentBKGPage.gameObject.GetComponentInChildren<SimpleSprite>().Hide(true);
					BringInCurrentPage(trainCompletePage);
				}else{
					tm.ClearBack();
					tm.ClearTextures();
					tm.ClearText();
					tm.StopAllCoroutines();
					TextManager.inst.Hide();
					Invoke("TrainningOver",1f);
				}
			break;
		case GameModes.SUR_SINGLE:
			HUDKeep.Dismiss();
			GameOverPageBringIn();
			TextManager.inst.Hide();
			break;
		case GameModes.VER_1v1:
		case GameModes.VER_2v2:
			if(versusGameOverPage == null){
				versusGameOverPage = FindGameObject("VersusGameOverPage").GetComponent<UIPanel>();
			}
			versusGameOverPage.transform.GetComponent<MenuOfVersusGameOverPage>().SetUp();
			HUDKeep.Dismiss();
			TextManager.inst.Hide();

			if (t > 4f) {
				Invoke("BringBack", 1f);
			} else {
				BringBack();
			}
			break;
		}
	}
	
	void BringBack() {
		overTextPanel.BringIn();
		backLine.gameObject.GetComponent<UIPanel>().BringIn();
		Invoke("HideBackLine", 2f);

		if(UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP){
			Invoke("CoopGameOverPageBringIn",2f);
		}else{
			Invoke("VersusGameOverPageBringIn",2f);
		}
	}

	void HideBackLine(){
		backLine.gameObject.GetComponent<UIPanel>().Dismiss();
	}
	
	public void DismissHUDPage(){
		// HUDPageShow makes this dismiss the HUD only once; training keeps its HUD.
		if(HUDPageShow && UserProfile.inst.gameInfo.gameMode !=GameModes.Training){
			HUDPage.Dismiss();
			HUDPageShow = false;
		}
	}

	void PausePageBringIn(){
		if(pausePage == null){
			if(UserProfile.inst.gameInfo.gameMode == GameModes.Training){
					
					pausePage = FindGameObject("TrainPausePage").GetComponent<UIPanel>();
			}else{
					pausePage = FindGameObject("PausePage").GetComponent<UIPanel>();
			}
		}
		BringInCurrentPage(pausePage);
	}
	
	public void GameOverPageBringIn(){
		MusicManager.inst.FadeOutMusic();
		lookOnCameraController.blockInput = true;
		overTextPanel.Dismiss();
		if(GameOverPage == null){
			
				GameOverPage = FindGameObject("GameOverPage").GetComponent<UIPanel>();
		}
		BringInCurrentPage(GameOverPage);
		GameOverPageBack.BringIn();
		GameOverPage.transform.GetComponent<MenuOfAllGameOverPage>().SetUp();
	}

	void CoopGameOverPageBringIn(){
		lookOnCameraController.blockInput = true;
		BringInCurrentPage(coopGameOverPage);
	}

	void VersusGameOverPageBringIn(){
		lookOnCameraController.blockInput = true;
		BringInCurrentPage(versusGameOverPage);
	}
	
	void BringInCurrentPage(UIPanel panel){
		DismissCurrentPage();
		currentPage = panel;
		currentPage.BringIn();
		currentPage.AddTempTransitionDelegate(TransitionCompleteDelegate);
		menuOfTransparentBKGPage.BringIn(currentPage.gameObject);
	}
	
	void DismissCurrentPage(){
		if((bool)currentPage){
			// Checked before currentPage is cleared, so the game-over backdrop brought in with
			// GameOverPage leaves together with it.
			bool wasGameOverPage = currentPage == GameOverPage;
			currentPage.Dismiss();
			currentPage = null;

			menuOfTransparentBKGPage.Dismiss();
			if(wasGameOverPage){
				GameOverPageBack.Dismiss();
			}
		}
	}
	
	public GameObject FindGameObject(string name){
			// When nothing is found, the prefab for the current device, for example
			// Prefabs/MenuPrefabs/ipad/PausePage, is instantiated under this object. It is renamed
			// to drop Unity's (Clone) suffix so that name checks such as PausePage keep matching.
			GameObject go = GameObject.Find("/UI/"+name);
			if(go == null){
				go = Instantiate(Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/"+name, typeof(GameObject))) as GameObject;
				go.name = name;
				go.transform.parent = myTransform;
			}
		return go;
	}
	
	void TransitionCompleteDelegate (UIPanelBase panel, EZTransition transition)
	{
		// Forces a garbage collection once the pause page finishes coming in.
		if(transition.name == "Bring In Forward" || transition.name == "Bring In Back"){
			if(panel.name == "PausePage"){
				GC.Collect();
			}
		}
	}
}
