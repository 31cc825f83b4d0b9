/*
 * Provides an on-screen developer panel plus log capture. When log is set, Start registers
 * HandleLog with Unity's log callback, which sorts exceptions, errors and warnings into three
 * StringBuilders. OnDestroy unregisters it and, if saveLog is set, appends the captured text to a
 * file through SaveLog. OnGUI draws a master toggle and, when it is open, groups of buttons and
 * labels that directly change UserProfile, network settings and scenes. ExecuteInEditMode makes
 * the panel draw in the editor as well.
 */
using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// 记录错误和警告信息，并显示Exception，Error
/// </summary>
[ExecuteInEditMode]
public class DebugX : MonoBehaviour
{
	
	public bool log;
	public bool uploadLog;
	public bool saveLog;
	
	/// <summary>
	/// Panel toggle states live only in memory and reset whenever the component is recreated.
	/// </summary>
	private bool showError;
	private bool showException;
	private bool showGameInfo;
	private bool showNetworkInfo;
	private bool showGkNetworkInfo;
	private bool ChangeServer;
	private bool showButton;

	private bool showAllButton;
	
	/// <summary>
	/// Each captured entry is appended as the message, " : ", the stack trace and a newline.
	/// </summary>
	public StringBuilder logException = new StringBuilder();
	public StringBuilder logError = new StringBuilder();
	public StringBuilder logWarning = new StringBuilder();
	
	public Vector2 scrollPos2 = new Vector2(0, 0);
	public Vector2 scrollPos3 = new Vector2(0, 200);

	/// <summary>
	/// Mirrors PhotonTransformSync.m_InterpolationBackTime while the network section is open.
	/// </summary>
	double m_InterpolationBackTime = 1.0; 
	/// <summary>
	/// Raw text of the wave field, parsed only when AddWaveMoney is pressed.
	/// </summary>
	string wave = string.Empty;

	/// <summary>
	/// Registration depends on log's value at start, so changing log later neither registers nor
	/// unregisters the callback.
	/// </summary>
	void Start ()
	{
		if (log)
		{
			Application.RegisterLogCallback(HandleLog);
		}
	}
	
	void OnDestroy()
	{
		if (log)
		{
			Application.RegisterLogCallback(null);
			if (saveLog)
			{
				SaveLog();
			}
		}
	}
	
	
	/// <summary>
	/// Appends to Log.txt under persistentDataPath. BinaryWriter.Write(string) puts an encoded
	/// length before each string, so the file is not plain text and reads back through a
	/// BinaryReader. Any exception is swallowed after the streams are closed.
	/// </summary>
	public void SaveLog()
	{
		string path = Application.persistentDataPath + "/Log.txt";
		FileStream fs = null;
		BinaryWriter bw = null;
		
		try
		{
			fs = new FileStream(path, FileMode.Append);
			bw = new BinaryWriter(fs);
			bw.Write("\n--------------------------------------------");
			bw.Write(System.DateTime.Now.ToString());
			bw.Write("\n-----------------ERROR----------------------");
			bw.Write(logError.ToString());
			bw.Write("\n-----------------WARNING--------------------");
			bw.Write(logWarning.ToString());
			bw.Write("\n-----------------EXCEPTION------------------");
			bw.Write(logException.ToString());
		}
		catch (System.Exception)
		{
			// Handles are nulled after closing so the finally block does not close them again.
			if (fs != null)
			{
				fs.Close();
				fs = null;
			}
			if (bw != null)
			{
				bw.Close();
				bw = null;
			}
		}
		finally
		{
			if (fs != null)
			{
				fs.Close();
				fs = null;
			}
			if (bw != null)
			{
				bw.Close();
				bw = null;
			}
		}
		
	} 
	
	
	
	//回调函数 接收到日志消息时执行
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		// Log and Assert messages fall through and are not recorded.
		if (type == LogType.Exception)
		{
			logException.Append(logString + " : " + stackTrace);
			logException.Append("\n");
		}
		else if (type == LogType.Error)
		{
			logError.Append(logString + " : " + stackTrace);
			logError.Append("\n");
		}
		else if (type == LogType.Warning)
		{
			logWarning.Append(logString + " : " + stackTrace);
			logWarning.Append("\n");
		}
	}
	
	void OnGUI()
	{
		GUI.color = Color.cyan;

		GUILayout.Label(Screen.width.ToString());
		// With the master toggle off, nothing below is drawn.
		showAllButton = GUILayout.Toggle (showAllButton, "showAllButton");

		if(!showAllButton)
			return;

		showButton = GUILayout.Toggle (showButton, "ShowButton");
		if(showButton)
		{
			if (GUILayout.Button("ChangeAccount"))
			{
				MonoSingleton<LoadGames>.inst.ShowAccountSelector();
			}

			if (GUILayout.Button("PopAD"))
			{
				MonoSingleton<ADManager>.inst.PopAD();
			}





			// Order matters here. The save is cleared and rebuilt before the profile is marked
			// checked and uploaded, and LevelData.level is set before the scene load.
			if (GUILayout.Button("Reset"))
			{
				GameCenterBinding.resetAchievements();
				MonoSingleton<UserProfile>.inst.ClearSave();
				MonoSingleton<UserProfile>.inst.ResetUserProfile();
				MonoSingleton<UserProfile>.inst.isUserProfileChecked = true;
				MonoSingleton<UserProfile>.inst.UploadUserProfile();
				LevelData.level = "Level1" + AppController.inst.deviceGen;
				Application.LoadLevel("Level1" + AppController.inst.deviceGen);
			}
			
			// Both the temporary and the stored VS rating rise by 60.
			if (GUILayout.Button("AddVSRating"))
			{
				MonoSingleton<UserProfile>.inst.TempVSRating += 60;
				MonoSingleton<UserProfile>.inst.VSRating += 60;
			}
			
			if(GUILayout.Button("AddMoney"))
			{
				AddMoney(100);
			}
			
			
			
			
			if (GUILayout.Button("Crack"))
			{
				MonoSingleton<UserProfile>.inst.ResetUserProfile();
				LevelData.level = "Level1" + AppController.inst.deviceGen;
				Application.LoadLevel("Level1" + AppController.inst.deviceGen);
				
			}

			if (GUILayout.Button("AddExpernce"))
			{
				MonoSingleton<UserProfile>.inst.Experience += 75000;
				MonoSingleton<UserProfile>.inst.UploadUserProfile();
				LevelData.level = "Level2" + AppController.inst.deviceGen;
				Application.LoadLevel("Level2" + AppController.inst.deviceGen);
			}
			
			if (GUILayout.Button("UnLockTouch"))
			{
				UIManager.instance.blockInput = false;
			}
			
			// Only errors and exceptions are cleared; captured warnings are kept.
			if (GUILayout.Button("ClearLogInfo"))
			{
				logError = new StringBuilder();
				logException =  new StringBuilder();
			}
			
			// The GKSessionController session is tried first, and Photon is disconnected only when
			// that session is not connected.
			if (GUILayout.Button("Disconnect"))
			{
				if(GKSessionController.inst.isConnected)
				{
					GKSessionController.inst.Disconnect();
				}
				else if(PhotonNetwork.connected) 
				{
					PhotonNetwork.Disconnect();
				}
			}
		}
		showGameInfo = GUILayout.Toggle(showGameInfo, "ShowGameInfo");
		
		if (showGameInfo)
		{
			GUILayout.Label("isJailBroken : " + EtceteraTwoBinding.isJailBroken());
			GUILayout.Label("isCracked : " + EtceteraTwoBinding.isCracked());
			GUILayout.Label("MyCamp :" + MonoSingleton<UserProfile>.inst.myCamp);
			GUILayout.Label("Game Info : " + MonoSingleton<UserProfile>.inst.gameInfo);
			GUILayout.Label("ping :" + PhotonNetwork.GetPing());

			GUILayout.Label("Date :" + MonoSingleton<UserProfile>.inst.today);
			GUILayout.Label("RealyTime : " + Time.realtimeSinceStartup);
		}
		
		showGkNetworkInfo = GUILayout.Toggle(showGkNetworkInfo, "ShowGkNetworkInfo");
		
		if (showGkNetworkInfo)
		{
			GUILayout.Label("heartbeatPassed :" + GKSessionController.inst.heartbeatCount);
			GUILayout.Label("heartbeatPassed :" + GKSessionController.inst.heartbeatPassed);
			GUILayout.Label("timeDifference : " + GKSessionController.timeDifference);
			GUILayout.Label("levelLoaded_Remote : " + GKSessionController.inst.levelLoaded_Remote);
			GUILayout.Label("acceptedInvite : " + GKSessionController.inst.acceptedInvite);
			GUILayout.Label("levelLoaded_Remote : " + GKSessionController.inst.levelLoaded_Remote);
		}
		
		showNetworkInfo = GUILayout.Toggle(showNetworkInfo, "ShowNetworkInfo");
		
		if (showNetworkInfo && GameManager.Exists())
		{
			GUILayout.Label("isMasterClient :" + GameManager.inst.IsMasterServer());
			GUILayout.Label("NetworkTime :" + GameManager.inst.NetworkTime());
			GUILayout.Label("isConnected :" + GameManager.inst.IsConnected());
			
			// The text is parsed back every frame, so the entry must stay numeric; an unparsable
			// value throws from OnGUI, and the same holds for the send rate field below.
			m_InterpolationBackTime = double.Parse(GUILayout.TextField( m_InterpolationBackTime.ToString()));
			PhotonTransformSync.m_InterpolationBackTime = m_InterpolationBackTime;
			
			PhotonNetwork.sendRateOnSerialize = int.Parse(GUILayout.TextField( PhotonNetwork.sendRateOnSerialize.ToString()));
			
		}
		
		ChangeServer = GUILayout.Toggle(ChangeServer, "ChangeServer");
		
		if (ChangeServer)
		{
			if (GUILayout.Button("Asia"))
			{
				PhotonNetwork.PhotonServerSettings.ServerAddress = ServerSettings.AsiaCloudServerUrl;
			}
			
			if (GUILayout.Button("EU"))
			{
				PhotonNetwork.PhotonServerSettings.ServerAddress = ServerSettings.EUCloudServerUrl;
			}
			
			if (GUILayout.Button("US"))
			{
				PhotonNetwork.PhotonServerSettings.ServerAddress = ServerSettings.USCloudServerUrl;
			}
			
			if (GUILayout.Button("JP"))
			{
				PhotonNetwork.PhotonServerSettings.ServerAddress = ServerSettings.JPCloudServerUrl;
			}
			
			if (GUILayout.Button("DEVHOST"))
			{
				PhotonNetwork.PhotonServerSettings.ServerAddress = "192.168.0.110";
			}
		}
		
		showError = GUILayout.Toggle(showError, "ShowError");
		
		// Opening the error view clears the exception flag in the same frame, and the block below
		// does the reverse, so at most one view shows.
		if (log && showError)
		{
			showException = false;
			scrollPos2 = GUILayout.BeginScrollView(scrollPos2, GUILayout.Width(500), GUILayout.Height(200));
			GUILayout.Label(logError.ToString());
			GUILayout.EndScrollView();
		}
		
		showException = GUILayout.Toggle(showException, "ShowException");
		
		if (log && showException)
		{
			showError = false;
			scrollPos3 = GUILayout.BeginScrollView(scrollPos3, GUILayout.Width(500), GUILayout.Height(200));
			GUILayout.Label(logException.ToString());
			GUILayout.EndScrollView();
		}


		wave = GUILayout.TextField (wave);
		// wave is a 1-based index into the 40-entry tables, so 3 adds 65 experience and 60
		// credits. Empty or out-of-range text throws.
		if(GUILayout.Button("AddWaveMoney")) {AddWaveMoney(int.Parse(wave));}

		if(GUILayout.Button("Clear Wave")) { GameManager.inst.DestroyOtherGamePlayer();}

		if(GUILayout.Button("Add Hp"))
		{
			// Only the first Fighter found in the scene is affected.
			Fighter fig = FindObjectOfType(typeof(Fighter)) as Fighter;
			if(fig)
			{
				fig.HP = 99999;
				fig.HPTemp = 99999;
			}
		}

		// These buttons add 18000 to TotleFlyTime and 50 to the one-on-one win count.
		if(GUILayout.Button("Add FlyTime")) { MonoSingleton<UserProfile>.inst.TotleFlyTime += 60 * 300;}
		if(GUILayout.Button("Add PVP Wins")) { MonoSingleton<UserProfile>.inst.Win1V1Games += 50;}


	}
	
	/// <summary>
	/// Parallel 40-entry tables indexed by wave number minus one.
	/// </summary>
	int[] waveExp = new int[]{15, 35, 65, 120, 195, 265, 355, 445, 535, 675, 785, 895, 1005, 1140, 1310, 1445, 1585, 1725, 1865, 2040, 2180, 2320, 2465, 2610, 2795, 2940, 3085, 3230, 3375, 3565, 3755, 3905, 4055, 4205, 4405, 4655, 4905, 5155, 5405, 5715};
	int[] waveSilver = new int[]{10, 30, 60, 100, 150, 210,280, 360,450, 550, 650, 750, 850, 950, 1050, 1150, 1250, 1350, 1450, 1550, 1650, 1750, 1850, 1950, 2050, 2150, 2250, 2350, 2450, 2550, 2650, 2750, 2850, 2950, 3050, 3150, 3250, 3350, 3450, 3550};
	/// <summary>
	/// Grants num gold and ten times num credits, so the AddMoney button gives 100 gold and 1000
	/// credits.
	/// </summary>
	void AddMoney(int num)
	{
		MonoSingleton<UserProfile>.inst.AddGold(num);
		MonoSingleton<UserProfile>.inst.AddCredit(num * 10);
	}

	void AddWaveMoney(int wave)
	{

		MonoSingleton<UserProfile>.inst.Experience += waveExp[wave - 1];
		MonoSingleton<UserProfile>.inst.AddCredit(waveSilver[wave - 1]);
	}
}
