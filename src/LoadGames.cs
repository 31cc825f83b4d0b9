/*
 * Runs the startup handshake from the Level1 loading scene into the game. Each Level1 load calls
 * InitializeGame, which checks reachability and posts to the version endpoint. A listed version
 * leads to PlayerAuthenticated or straight to ConnectToServer, whose decrypted "state" reply
 * decides between loading Level2 and showing an alert. Alerts are built from localized keys, and
 * the pressed button comes back through AlertButtonClicked or AlertButtonClickedAndroid, which
 * retry by reloading Level1 or calling InitializeGame. The server's gamestartTime plus the real
 * time elapsed since it arrived serves as the current time for the VS, weapon pack and plane pack
 * countdowns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using JsonParse;



public class LoadGames : MonoSingleton<LoadGames>
{
	/// <summary>
	/// Set once by PlayerAuthenticated and checked there, so repeat calls do nothing.
	/// CheckUpgradeAvailable reads it to skip straight to ConnectToServer, and the account alerts
	/// and Game Center failure handlers clear it.
	/// </summary>
	public bool isPlayerAuthenticated = false;
	
	/// <summary>
	/// Found by hierarchy path each time Level1 loads. In other scenes it may be unset, so every
	/// write to it is guarded.
	/// </summary>
	public SpriteText loadingText;
	
	/// <summary>
	/// Realtime stamp of the last valid discount reply; GetLoseDiscountTime measures from it.
	/// </summary>
	public float realyDiscountTime = 0.0f;
		
	/// <summary>
	/// Server time from the last ConnectToServer reply, paired with realyStartTime, the
	/// realtimeSinceStartup read at the same moment.
	/// gameStartTime.AddSeconds(Time.realtimeSinceStartup - realyStartTime) is used throughout as
	/// the current time.
	/// </summary>
	public DateTime gameStartTime;
	public float realyStartTime;
	
	/// <summary>
	/// Seconds left in the 24-hour VS window as of realyStartTime, not as of now; GetLeftVSTime
	/// subtracts the time elapsed since then.
	/// </summary>
	public float leftVSTime = 0.0f;
	/// <summary>
	/// Whole days left on the weapon pack, from 3 down to 0, set by CountPackLeftTime.
	/// </summary>
	public int weaponPackLeftDay = 3;

	/// <summary>
	/// CheckLastTimeLogin has out parameters with these same three names, which hide these fields
	/// inside it. The fields change only when a caller passes them as the out arguments.
	/// </summary>
	public bool chooseAccount = false;
	public bool loginWithGameCenter = false;
	public bool loginWithGuest = false;

    /// <summary>
    /// Receives the "today" and "leftSeconds" values from the version reply.
    /// </summary>
    public SyncDate syncDate;
	
	/// <summary>
	/// Cleared by InitializeGame. The sign-in failure and logout handlers set it on entry, so they
	/// act at most once per initialization.
	/// </summary>
	public bool playerLoggedOut = false;

	/// <summary>
	/// Depth of the current GetNextPlanePackIndex search; it is put back to 0 on both ways out of
	/// that method.
	/// </summary>
	private int recursive;
	
 	private void Awake()
    {
		// Seeds the pref with "false" only when the key is absent, so an existing stored value is
		// left alone here.
		if(!PlayerPrefs.HasKey("TapjoyEnable"))
	 	{
            PlayerPrefs.SetString("TapjoyEnable","false");
	 	}
		// Turns off Unity's GUILayout pass for this behaviour.
		useGUILayout = false;
		
		// Alert
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedAndroid;
	}
		
	/// <summary>
	/// Unsubscribes the handler added in Awake, so the static event no longer points at a destroyed
	/// instance.
	/// </summary>
	void OnDestroy()
	{
		// Alert
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClickedAndroid;
	}

	// Use this for initialization
	void Start()
	{
	}
	
	/// <summary>
	/// Entry point for every Level1 load and for Retry while on Level1. Both flags are reset first,
	/// so the failure handlers can fire again and the profile counts as unchecked until the server
	/// confirms it. With no network it shows an alert whose Retry button leads back here, and no
	/// request is sent.
	/// </summary>
	void InitializeGame()
	{
		playerLoggedOut=false;
		MonoSingleton<UserProfile>.inst.isUserProfileChecked=false;
		if(Application.internetReachability==NetworkReachability.NotReachable)
		{
			ShowMessage("NetworkNotAvailable","NetworkNotAvailableContent","Retry");
			return;
		}
		StartCoroutine(CheckUpgradeAvailable());
	}

	/// <summary>
	/// Posts the encrypted app id and the device type to the version endpoint and polls the request
	/// once per frame.
	/// </summary>
	IEnumerator CheckUpgradeAvailable()
	{
		Debug.Log("CheckUpgradeAvailable");
		WWWForm form=new WWWForm();
		form.AddField("AppId",Utils.PassportEncrypt(AppController.inst.config.appId,AppController.inst.config.serverKey));
		form.AddField("deviceType",MonoSingleton<UserProfile>.inst.DeviceType);
		WWW www=new WWW(AppController.inst.config.url_version,form);
		
		
		// timeCount grows after each yielded frame, and passing 50 seconds disposes the request.
		// The later timeCount<=50 test separates a timeout from a finished request: a request done
		// at 49.8 s is read, while one still pending past 50 s shows the error alert.
		float timeCount=0f;
		
		while(!www.isDone)
		{
			if(timeCount>50f)
			{
				www.Dispose();
				break;
			}
			yield return null;
			timeCount+=Time.deltaTime;
		}
		
		if(timeCount<=50f)
		{
			if(www.error!=null)
			{
				Debug.Log(www.error);
				ShowError();
			}
			else
			{
                Debug.Log(www.text);
                // This reply is parsed as plain JSON, while the server and discount replies are
                // decrypted first. Anything that is not a JSON object gives null and the error
                // alert.
                Dictionary<string, object> dit = Json.Deserialize(www.text) as Dictionary<string, object>;
				if(dit==null)
				{
					ShowError();
					yield break;
				}
				
				if(dit.ContainsKey("TapjoyEnable"))
				{
                    PlayerPrefs.SetString("TapjoyEnable",dit["TapjoyEnable"].ToString());
				}
                PlayerPrefs.SetString("TapjoyEnable","false");

				// Both keys are needed for either to be used. A malformed date shows the alert but
				// leftSeconds is still stored. An unparsable leftSeconds shows the alert and
				// stores 0, since TryParse sets its out value to 0 on failure.
				if(dit.ContainsKey("today") && dit.ContainsKey("leftSeconds"))
				{
					if(!Utils.IsDate(dit["today"].ToString()))
					{
						ShowError();
					}
					else
					{
                        syncDate.Today = dit["today"].ToString();
					}
					
					float leftSeconds=0;
					if(!float.TryParse(dit["leftSeconds"].ToString(),out leftSeconds))
					{
						ShowError();
					}
                    syncDate.LeftSeconds = leftSeconds;
				}

				
				// Stays true unless an entry equals config.version exactly. For example, entries
				// "1.2" and "1.3" with version "1.3" clear it, while version "1.3.0" does not.
				// Without a currentAvailableVersions key, nothing further happens in this
				// coroutine.
				bool needUpgrade=true;
                if (dit.ContainsKey("currentAvailableVersions"))
				 {
                    List<object> verList = (List<object>)dit["currentAvailableVersions"];
					if(verList!=null)
					{
	                    foreach (object v in verList)
	                    {
	                        if((string)v==AppController.inst.config.version)
	                        {
	                            needUpgrade=false;
	                            break;
	                        }
	                    }

	                    if (!needUpgrade)
						{
	                        // A player already authenticated earlier, such as after a Retry, goes
	                        // straight to the profile request.
	                        if(!isPlayerAuthenticated)
							{							
	                            PlayerAuthenticated();
							}
							else
							{
	                            StartCoroutine(ConnectToServer());
	 						}	                       
						}
	                    else
	                    {
							// Both alert callbacks handle the GetItNow button by opening the
							// upgrade URL.
							ShowMessage("Upgrade","UpgradeContent","GetItNow");
	                    }
					}
					else
					{
						ShowError();
					}
				}
			}
		}
		else
		{
			ShowError();
		}

	}
	
	/// <summary>
	/// Guest sign-in path, also called from the Guest Account alert. The flag makes it run once
	/// until something clears isPlayerAuthenticated.
	/// </summary>
	public void PlayerAuthenticated()
	{
		Debug.Log("PlayerAuthenticated");
		
		if(isPlayerAuthenticated)
			return;
		isPlayerAuthenticated=true;
		
        // Identity is the device's unique identifier plus a fixed alias. Both are set before the
        // stored profile is loaded and before ConnectToServer sends UserId.
        MonoSingleton<UserProfile>.inst.UserId = SystemInfo.deviceUniqueIdentifier;
		
        MonoSingleton<UserProfile>.inst.UserAlias = "NewPlayer";

        MonoSingleton<UserProfile>.inst.LoadUserProfile();
		
		StartCoroutine(ConnectToServer());
	}

	/// <summary>
	/// Runs its body at most once per InitializeGame and only undoes a Game Center login. Deleting
	/// GameCenterLogged makes CheckLastTimeLogin report chooseAccount next time, and the Retry
	/// button reloads or reinitializes.
	/// </summary>
	void PlayerFailedToAuthenticate(string playerId)
	{
		Debug.Log("PlayerFailedToAuthenticate : "+playerLoggedOut);
		
		if(playerLoggedOut)
			return;
		playerLoggedOut=true;
		Debug.Log(loginWithGameCenter+" "+isPlayerAuthenticated);
		if(loginWithGameCenter)
		{
			isPlayerAuthenticated=false;
            MonoSingleton<UserProfile>.inst.isUserProfileChecked = false;
			PlayerPrefs.DeleteKey("GameCenterLogged");
			
			ShowMessage("Failed to Sign In to Game Center","Please sign in from the Game Center app.","Retry");
		}
	}
	
	/// <summary>
	/// Same steps and once-only guard as PlayerFailedToAuthenticate, sharing the playerLoggedOut
	/// flag, so whichever runs first suppresses the other.
	/// </summary>
	void PlayerLoggedOut()
	{
		Debug.Log("playerLoggedOut : "+playerLoggedOut);
		
		if(playerLoggedOut)
			return;
		playerLoggedOut=true;
		Debug.Log(loginWithGameCenter+" "+isPlayerAuthenticated);
		if(loginWithGameCenter)
		{
			isPlayerAuthenticated=false;
            MonoSingleton<UserProfile>.inst.isUserProfileChecked = false;
			PlayerPrefs.DeleteKey("GameCenterLogged");
			
			ShowMessage("Failed to Sign In to Game Center","Please sign in from the Game Center app.","Retry");
		}		
	}
	
	/// <summary>
	/// Keeps the push device token on the profile.
	/// </summary>
	void RemoteRegistrationSucceeded(string deviceToken)
	{
		Debug.Log("remoteRegistrationSucceeded with deviceToken: " + deviceToken);
        MonoSingleton<UserProfile>.inst.DeviceToken=deviceToken;
	}
	
	void UrbanAirshipRegistrationSucceeded()
	{
		Debug.Log("urbanAirshipRegistrationSucceeded");
	}
	
	void UrbanAirshipRegistrationFailed(string error)
	{
		Debug.Log("urbanAirshipRegistrationFailed : " + error);
	}
	
	void RemoteRegistrationFailed(string error)
	{
		Debug.Log("remoteRegistrationFailed : " + error);
	}
		
	// A notification has been received.  Append the notification to our list.
	void RemoteNotificationReceived(Hashtable notification)
	{
		Debug.Log("remoteNotificationReceived");
		
		// The table is scanned in any order. A messageType of "Infomation" or "Discount" sets
		// showNotify, Discount also starts a discount refresh at once, and "alert" supplies the
		// text. Nothing is stored unless both a recognized type and non-empty text were found.
		string notContent=string.Empty;
		bool showNotify=false;
        foreach (DictionaryEntry d in notification)
		{
			if(d.Key.ToString()=="messageType")
			{
				if(d.Value != null)
				{
					if(d.Value.ToString()=="Infomation")
					{
						showNotify=true;
					}
					
					else if(d.Value.ToString()=="Discount")
					{
						showNotify=true;
						
						StartCoroutine(GetDiscountInfo());
					}
				}
			}
			
			else if(d.Key.ToString()=="alert")
			{
				if(d.Value != null)
				{
					notContent=d.Value.ToString();
				}
				else
				{
					notContent=String.Empty;
				}
			}
		}
		
		if(showNotify && notContent.Length!=0)
		{
			
			// The history lives in the "Information" pref as a JSON array. Stored entries are
			// rebuilt from their string form, the new one is appended, and the whole list is
			// written back before the new entry is broadcast.
			List<Information> infoList=new List<Information>();
			Information newInfo=new Information(notContent,string.Empty);
			
			if(!PlayerPrefs.HasKey("Information"))
			{
				infoList.Add(newInfo);
				PlayerPrefs.SetString("Information",Json.Serialize(infoList));
			}
			else
			{
				List<object> infoObjList=Json.Deserialize(PlayerPrefs.GetString("Information")) as List<object>;
				foreach(object o in infoObjList)
				{
            		infoList.Add(new Information(o.ToString())); 
				}	
				infoList.Add(newInfo);
				PlayerPrefs.SetString("Information",Json.Serialize(infoList));
			}
			
			Messenger<Information>.Broadcast("UpdateInfomation",newInfo);
		}
	}
	

	/// <summary>
	/// Receives the pressed button's text and compares it with the same localized values
	/// ShowMessage displays, so a label matches only if LanguageManager returns the same string
	/// both times. Retry, GetItNow and the account choices either reload Level1, whose load calls
	/// InitializeGame, or act directly when Level1 is already current.
	/// </summary>
	void AlertButtonClicked(string message)
	{
		if(message==MonoSingleton<LanguageManager>.inst.GetValue("Retry"))
		{
            MonoSingleton<UserProfile>.inst.isUserProfileChecked = false;
			if(LevelData.level!="Level1"+AppController.inst.deviceGen)
				LoadLevel("Level1"+AppController.inst.deviceGen);
			else if(LevelData.level=="Level1"+AppController.inst.deviceGen)
				InitializeGame();
		}
		else if(message==MonoSingleton<LanguageManager>.inst.GetValue("GetItNow"))
		{
			Application.OpenURL(AppController.inst.config.url_upgrade_ios+MonoSingleton<UserProfile>.inst.DeviceType);
			
			if(LevelData.level!="Level1"+AppController.inst.deviceGen)
				LoadLevel("Level1"+AppController.inst.deviceGen);
			else
				InitializeGame();

		}
		else if(message==MonoSingleton<LanguageManager>.inst.GetValue("Game Center Account"))
		{
            MonoSingleton<UserProfile>.inst.isUserProfileChecked = false;
			isPlayerAuthenticated=false;
			// CheckLastTimeLogin reads this stored choice on later launches; Guest Account below
			// stores "false".
			PlayerPrefs.SetString("GameCenterLogged","true");
			if(LevelData.level!="Level1"+AppController.inst.deviceGen)
				LoadLevel("Level1"+AppController.inst.deviceGen);
			else
				GameCenterBinding.authenticateLocalPlayer();
		}
		else if(message==MonoSingleton<LanguageManager>.inst.GetValue("Guest Account"))
		{
            MonoSingleton<UserProfile>.inst.isUserProfileChecked = false;
			isPlayerAuthenticated=false;
			PlayerPrefs.SetString("GameCenterLogged","false");
			if(LevelData.level!="Level1"+AppController.inst.deviceGen)
				LoadLevel("Level1"+AppController.inst.deviceGen);
			else
				PlayerAuthenticated();
		}
		else if(message==MonoSingleton<LanguageManager>.inst.GetValue("OKay"))
		{
			// Re-enables input before asking Game Center to sign in again.
			UIManager.instance.blockInput=false;
			GameCenterBinding.authenticateLocalPlayer();
		}
		
	}
	
	/// <summary>
	/// Fetches the discount list with a 10-second limit. Unlike the other requests, a network error
	/// here is only logged, with no alert.
	/// </summary>
	IEnumerator GetDiscountInfo()
	{
		WWWForm form=new WWWForm();
		form.AddField("AppId",Utils.PassportEncrypt(AppController.inst.config.appId,AppController.inst.config.serverKey));
		
		WWW www=new WWW(AppController.inst.config.url_discount_ios,form);
		
		float timeCount=0f;
		
		while(!www.isDone)
		{
			if(timeCount>10f)
			{
				www.Dispose();
				break;
			}
			yield return null;
			timeCount+=Time.deltaTime;
		}
		
		if(timeCount<=10f)
		{
			if(www.error!=null)
			{
				Debug.Log(www.error);
			}
			else
			{
				// The reply is decrypted with the server key, and NUL characters are removed
				// before JSON parsing.
				string data=Utils.PassportDecrypt(www.text,AppController.inst.config.serverKey);
				if(data.Contains(Convert.ToChar(0).ToString()))
				{
					data=data.Replace(Convert.ToChar(0).ToString(),string.Empty);
				}
				
				Dictionary<string,object> dict=Json.Deserialize(data) as Dictionary<string,object>;
				// A reply missing either key leaves the old discount data in place.
				if(dict!=null && dict.ContainsKey("currentTime") && dict.ContainsKey("data"))
				{
					realyDiscountTime=Time.realtimeSinceStartup;
					
					List<object> disList=(List<object>)dict["data"];
					// The table is cleared and refilled, so items absent from this reply lose
					// their discount. An item found in Cannons sets discountWeapon1 and one in
					// Missiles sets discountWeapon2, with a later match overwriting an earlier
					// one.
					DataManager.discount.Clear();
					if(disList!=null)
					{
						foreach (object item in disList)
						{
							Dictionary<string,object> discountItem=(Dictionary<string,object>)item;
							
							if(discountItem.ContainsKey("item"))
							{
								DataManager.discount.Add(discountItem["item"].ToString(),new DiscountItem(discountItem));
								
								if(DataManager.Cannons.ContainsKey(discountItem["item"].ToString()))
								{
									DataManager.discountWeapon1=discountItem["item"].ToString();
								}
								
								if(DataManager.Missiles.ContainsKey(discountItem["item"].ToString()))
								{
									DataManager.discountWeapon2=discountItem["item"].ToString();
								}
							}
						}
					}
				}
				// Sent after every reply without a network error, whether or not it parsed.
				Messenger<bool>.Broadcast("GetMoreGold",true);
			}
		}
	}

	/// <summary>
	/// Sends the player's identity to the game server and routes on the "state" field of the reply.
	/// </summary>
	IEnumerator ConnectToServer()
    {		
		if(loadingText)
		{
			loadingText.Text=MonoSingleton<LanguageManager>.inst.GetValue("Connecting...");
		}

		// sb collects the same values as the form, in the same order, followed by the server key:
		// appId + userId + deviceId + isCreateProfile + serverKey. Its MD5 goes in the Md5 field,
		// so adding, removing or reordering a field changes the digest.
		StringBuilder sb=new StringBuilder();
		
		WWWForm form=new WWWForm();
			
		string appId=Utils.PassportEncrypt(AppController.inst.config.appId,AppController.inst.config.serverKey);
		form.AddField("AppId",appId);
		sb.Append(appId);
		
		form.AddField("userId",MonoSingleton<UserProfile>.inst.UserId);
		sb.Append(MonoSingleton<UserProfile>.inst.UserId);
		
        form.AddField("deviceId", MonoSingleton<UserProfile>.inst.DeviceId);
        sb.Append(MonoSingleton<UserProfile>.inst.DeviceId);
		
        form.AddField("isCreateProfile", MonoSingleton<UserProfile>.inst.isCreateProfile.ToString());
        sb.Append(MonoSingleton<UserProfile>.inst.isCreateProfile.ToString());
		
		sb.Append(AppController.inst.config.serverKey);
		form.AddField("Md5",Utils.Md5Sum(sb.ToString()));
		
        WWW www = new WWW(AppController.inst.config.url_server_ios,form);
		
		// Same polling timeout scheme as CheckUpgradeAvailable, here 55 seconds.
		float timeCount=0f;
		
		while(!www.isDone)
		{
			if(timeCount>55f)
			{
				www.Dispose();
				break;
			}
			yield return null;
			timeCount+=Time.deltaTime;
		}
		
		if(timeCount<=55f)
		{
			if(www.error!=null)
			{
				Debug.Log(www.error);
				ShowError();
			}
			else
			{
				
				string data=Utils.PassportDecrypt(www.text,AppController.inst.config.serverKey);
				if(data.Contains(Convert.ToChar(0).ToString()))
				{
					data=data.Replace(Convert.ToChar(0).ToString(),string.Empty);
				}
				Dictionary<string,object> dict=Json.Deserialize(data) as Dictionary<string,object>;
				if(dict!=null)
				{
					// Both times are recorded together. Without gamestartTime the previous
					// gameStartTime stays, which on a first run is DateTime's default.
					if(dict.ContainsKey("gamestartTime"))
					{
						gameStartTime=DateTime.Parse(dict["gamestartTime"].ToString());
						realyStartTime=Time.realtimeSinceStartup;
					}
					// "state" is required: the dictionary indexer throws if it is missing.
					string state=dict["state"].ToString();
					switch(state)
					{
						// UpdateProfile applies the server's profile, CheckSuccess keeps the local
						// one, and ProfileException resets it. All three then mark the profile
						// checked, start the discount fetch alongside, and recompute the timers
						// from the new gameStartTime. They then save so the updated times persist,
						// record the user id, and load Level2 after half a second.
						case "UpdateProfile":
							if(loadingText)
							{
								loadingText.Text=MonoSingleton<LanguageManager>.inst.GetValue("Updating Profile...");
							}
							MonoSingleton<UserProfile>.inst.UpdateUserProfile(dict);
                            MonoSingleton<UserProfile>.inst.isUserProfileChecked = true;
                            MonoSingleton<UserProfile>.inst.isCreateProfile = false;
							StartCoroutine(GetDiscountInfo());
							CountVSLeftTime();
							CountPackLeftTime();
							CountPlanePackTime();
                            MonoSingleton<UserProfile>.inst.SaveUserProfile();
							PlayerPrefsManager.AddUserId(MonoSingleton<UserProfile>.inst.UserId);
							yield return new WaitForSeconds(0.5f);
							LoadLevel("Level2"+AppController.inst.deviceGen);
                            break;
						case "CheckSuccess":							
                            MonoSingleton<UserProfile>.inst.isUserProfileChecked = true;
                            MonoSingleton<UserProfile>.inst.isCreateProfile = false;
							StartCoroutine(GetDiscountInfo());
							CountVSLeftTime();
							CountPackLeftTime();
							CountPlanePackTime();
                            MonoSingleton<UserProfile>.inst.SaveUserProfile();
							PlayerPrefsManager.AddUserId(MonoSingleton<UserProfile>.inst.UserId);
							yield return new WaitForSeconds(0.5f);
							LoadLevel("Level2"+AppController.inst.deviceGen);
                            break;
						case "ProfileException":							
                            MonoSingleton<UserProfile>.inst.ResetUserProfile();
                            MonoSingleton<UserProfile>.inst.isUserProfileChecked = true;
                            MonoSingleton<UserProfile>.inst.isCreateProfile = false;
							StartCoroutine(GetDiscountInfo());
							CountVSLeftTime();
							CountPackLeftTime();
							CountPlanePackTime();
                            MonoSingleton<UserProfile>.inst.SaveUserProfile();
							PlayerPrefsManager.AddUserId(MonoSingleton<UserProfile>.inst.UserId);
							yield return new WaitForSeconds(0.5f);
							LoadLevel("Level2"+AppController.inst.deviceGen);
                            break;
						// A locked account ends here with an alert and no scene change.
						case "Disabled":
							ShowMessage("Warning","This account lockout,Please email us to unlock it","Quit");
                            break;
						default:
							ShowError();
							break;
					}
				}
				else
				{
					ShowError();
				}
			}
		}
		else
		{
			ShowError();
		}
        
    }
	
	/// <summary>
	/// Keeps a 24-hour VS window anchored at VSStartTime; an empty VSStartTime means no window yet.
	/// A start 30 hours before gameStartTime gives 108000 s, which is over 86400, so the window
	/// restarts at gameStartTime with ratings zeroed. A start 10 hours before leaves 86400 - 36000
	/// = 50400 s.
	/// </summary>
	void CountVSLeftTime()
	{
        if (MonoSingleton<UserProfile>.inst.VSStartTime.Length != 0)
		{
            TimeSpan t = gameStartTime - MonoSingleton<UserProfile>.inst.VSStartDateTime;
			if(t.TotalSeconds>24*60*60)
			{
                MonoSingleton<UserProfile>.inst.VSStartTime = gameStartTime.ToString();
                MonoSingleton<UserProfile>.inst.TempVSRating = 0;
                MonoSingleton<UserProfile>.inst.VsRatingAwardCount = 0;
				leftVSTime=24*60*60;
			}
			else
			{
				leftVSTime=(float)(24*60*60-t.TotalSeconds);
			}
		}
		else
		{
            MonoSingleton<UserProfile>.inst.VSStartTime = gameStartTime.ToString();
            MonoSingleton<UserProfile>.inst.TempVSRating = 0;
            MonoSingleton<UserProfile>.inst.VsRatingAwardCount = 0;
			leftVSTime=24*60*60;
		}	
	}
	/// <summary>
	/// Rotates the weapon pack every 3 days. Past the limit, the window restarts at the estimated
	/// current time, the pack is marked unbought, and the index advances, wrapping to 1 rather than
	/// 0: with 5 packs, index 4 goes to 1. Inside the limit the truncated day count is used, so 1.5
	/// days gives 3 - 1 = 2.
	/// </summary>
	void CountPackLeftTime()
	{
        if (MonoSingleton<UserProfile>.inst.WeaponPackTime.Length != 0)
		{
            TimeSpan t = gameStartTime - MonoSingleton<UserProfile>.inst.WeaponPackDateTime;
			if(t.TotalSeconds>3*24*60*60)
			{
				weaponPackLeftDay=3;
                MonoSingleton<UserProfile>.inst.WeaponPackDateTime = gameStartTime.AddSeconds(Time.realtimeSinceStartup - realyStartTime);
                MonoSingleton<UserProfile>.inst.WeaponPackTime = MonoSingleton<UserProfile>.inst.WeaponPackDateTime.ToString();
                MonoSingleton<UserProfile>.inst.currentWeaponPackIndex = MonoSingleton<UserProfile>.inst.currentWeaponPackIndex + 1 > DataManager.packWeapons.Count - 1 ? 1 : MonoSingleton<UserProfile>.inst.currentWeaponPackIndex + 1;
                MonoSingleton<UserProfile>.inst.weaponPackBuy = false;
			}
			else
			{
				weaponPackLeftDay= 3-(int)t.TotalDays;
			}
		}
		else
		{
            MonoSingleton<UserProfile>.inst.WeaponPackDateTime = gameStartTime.AddSeconds(Time.realtimeSinceStartup - realyStartTime);
            MonoSingleton<UserProfile>.inst.WeaponPackTime = MonoSingleton<UserProfile>.inst.WeaponPackDateTime.ToString();
			// A first-time setup uses pack 0 only for new players; the rotation above never
			// returns to it.
			if(MonoSingleton<UserProfile>.inst.IsNewer)
			{
            	MonoSingleton<UserProfile>.inst.currentWeaponPackIndex = 0;
			}
			else
			{
				MonoSingleton<UserProfile>.inst.currentWeaponPackIndex = 1;
			}
		}
	}
	
	/// <summary>
	/// The plane pack lasts 5 minutes once bought and 3 days otherwise. When that time has passed
	/// since PlanePackDateTime, the window restarts at the estimated current time, the next unowned
	/// plane is chosen, and listeners are told to refresh. An empty PlanePackTime starts at index
	/// 0.
	/// </summary>
	public void CountPlanePackTime()
	{
		float leftTime=0.0f;	
        if (MonoSingleton<UserProfile>.inst.planePackBuy)
		{
			leftTime=300.0f;//5 min
		}
		else
		{
			leftTime=3*24*60*60;
		}
		
        if (MonoSingleton<UserProfile>.inst.PlanePackTime.Length != 0)
		{
            TimeSpan t = gameStartTime - MonoSingleton<UserProfile>.inst.PlanePackDateTime;
			if(t.TotalSeconds>leftTime)
			{
                MonoSingleton<UserProfile>.inst.PlanePackDateTime = gameStartTime.AddSeconds((Time.realtimeSinceStartup - realyStartTime));
                MonoSingleton<UserProfile>.inst.PlanePackTime = MonoSingleton<UserProfile>.inst.PlanePackDateTime.ToString();
                MonoSingleton<UserProfile>.inst.currentPlanePackIndex = GetNextPlanePackIndex(MonoSingleton<UserProfile>.inst.currentPlanePackIndex);
                MonoSingleton<UserProfile>.inst.planePackBuy = false;
				Messenger.Broadcast("RefreshPlanePack");
			}
		}
		else
		{
            MonoSingleton<UserProfile>.inst.PlanePackDateTime = gameStartTime.AddSeconds((Time.realtimeSinceStartup - realyStartTime));
            MonoSingleton<UserProfile>.inst.PlanePackTime = MonoSingleton<UserProfile>.inst.PlanePackDateTime.ToString();
            MonoSingleton<UserProfile>.inst.currentPlanePackIndex = 0;		
		}
		
	}
	
	/// <summary>
	/// Walks forward from currentIndex, wrapping past the last plane to 0, and skips planes already
	/// in OwnerFighters. Each call checks one candidate, and a ninth call returns -1, so at most 8
	/// are tried. For example, with 3 packs, current index 2 and all planes owned, 0,1,2,0,1,2,0,1
	/// are rejected and -1 comes back.
	/// </summary>
	public int GetNextPlanePackIndex(int currentIndex)
	{
		recursive++;
		if(recursive>8)
		{
			recursive=0;
			return -1;
		}
		
		if(currentIndex+1 > DataManager.packPlanes.Count-1)
		{
			currentIndex=0;
		}
		else
		{
			currentIndex++;
		}
		if(MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(DataManager.packPlanes[currentIndex].planeName))
		{
			return GetNextPlanePackIndex(currentIndex);
		}
		else
		{
			recursive=0;
			return currentIndex;
		}
	}
	/// <summary>
	/// Unity calls this after each scene load. It branches on LevelData.level, set by LoadLevel,
	/// rather than on the index, and portrait rotation is always turned off.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		Screen.orientation=ScreenOrientation.AutoRotation;
		Screen.autorotateToPortrait=false;
        Screen.autorotateToPortraitUpsideDown=false;
		
		if(LevelData.level=="Level1"+AppController.inst.deviceGen)
		{
			// The loading label must be found before InitializeGame runs, so its status messages
			// have a target.
			loadingText=GameObject.Find("/Loading/TextBKG/LoadingText").GetComponent<SpriteText>();
			if(loadingText)
			{
				loadingText.Text=MonoSingleton<LanguageManager>.inst.GetValue("Please wait...");
			}
			InitializeGame();
		}

		
		// Level4 keeps the screen awake and turns off landscape autorotation, leaving the screen
		// in its current orientation. Every other scene restores the system sleep setting and both
		// landscape sides.
		if(LevelData.level=="Level4"+AppController.inst.deviceGen)
		{
			Screen.sleepTimeout=SleepTimeout.NeverSleep;
			Screen.autorotateToLandscapeRight=false;
            Screen.autorotateToLandscapeLeft=false;
		}
		else
		{
            Screen.sleepTimeout=SleepTimeout.SystemSetting;
			Screen.autorotateToLandscapeRight=true;
            Screen.autorotateToLandscapeLeft=true;
		}
		
        // Cleared on every scene load.
        MiscUtil.eventExecTimes.Clear();
	}
	
	/// <summary>
	/// Records the name before starting the asynchronous load, so OnLevelWasLoaded sees the new
	/// scene's name.
	/// </summary>
	public void LoadLevel(string levelName)
	{
		LevelData.level=levelName;
		if(loadingText)
		{
			loadingText.Text=MonoSingleton<LanguageManager>.inst.GetValue("Loading...");
		}
		Application.LoadLevelAsync(levelName);
	}
	
	/// <summary>
	/// Seconds since the last valid discount reply.
	/// </summary>
	public float GetLoseDiscountTime()
	{
		return Time.realtimeSinceStartup-realyDiscountTime;
	}
	
	/// <summary>
	/// Counts leftVSTime down from realyStartTime: 50400 s left with 50000 s elapsed returns 400.
	/// At zero or below it zeroes the VS rating and award count, restarts the window at the
	/// estimated current time, and returns a full 86400.
	/// </summary>
	public float GetLeftVSTime()
	{
		float leftTime=leftVSTime-(Time.realtimeSinceStartup-realyStartTime);
		if(leftTime<=0)
		{
            MonoSingleton<UserProfile>.inst.TempVSRating = 0;
            MonoSingleton<UserProfile>.inst.VsRatingAwardCount = 0;
            MonoSingleton<UserProfile>.inst.VSStartTime = gameStartTime.AddSeconds((Time.realtimeSinceStartup - realyStartTime)).ToString();
			leftVSTime=24*60*60;
			leftTime=leftVSTime;
		}
        return leftTime;
	}
	
	/// <summary>
	/// Its Retry button leads both alert callbacks back into InitializeGame.
	/// </summary>
	private void ShowError()
	{
		ShowMessage("Connection Error","Service is unreachable.Do you want to try again?","Retry");
	}
	
	/// <summary>
	/// Every argument is a LanguageManager key, translated before a one-button alert is shown; the
	/// overload below shows two buttons.
	/// </summary>
	private void ShowMessage(string param1,string param2,string param3)
	{
		EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButton(MonoSingleton<LanguageManager>.inst.GetValue(param1),MonoSingleton<LanguageManager>.inst.GetValue(param2),MonoSingleton<LanguageManager>.inst.GetValue(param3));
	}
	
	private void ShowMessage(string param1,string param2,string param3,string param4)
	{
		EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButtons(MonoSingleton<LanguageManager>.inst.GetValue(param1),MonoSingleton<LanguageManager>.inst.GetValue(param2),MonoSingleton<LanguageManager>.inst.GetValue(param3),MonoSingleton<LanguageManager>.inst.GetValue(param4));
	}
	
	/// <summary>
	/// No GameCenterLogged pref means the player must choose an account. "true" means Game Center,
	/// and any other stored value means guest. Each branch assigns all three outputs.
	/// </summary>
	public void CheckLastTimeLogin(out bool chooseAccount,out bool loginWithGameCenter, out bool loginWithGuest)
	{
		if(PlayerPrefs.HasKey("GameCenterLogged"))
		{
			Debug.Log(PlayerPrefs.GetString("GameCenterLogged"));
			chooseAccount=false;
			if(PlayerPrefs.GetString("GameCenterLogged")=="true")
			{
				loginWithGameCenter=true;
				loginWithGuest=false;
			}
			else
			{
				loginWithGuest=true;
				loginWithGameCenter=false;
			}
		}
		else
		{
			chooseAccount=true;
			loginWithGameCenter=false;
			loginWithGuest=false;
		}
	}
	
	public void ShowAccountSelector()
	{
		Messenger<bool>.Broadcast("ShowAccountSelectorPage",true);
	}
	
	/// <summary>
	/// Only with a Game Center login and a server-checked profile, reports every stored
	/// achievement, prefixed, as 100% complete.
	/// </summary>
	public void CheckAchievement()
	{
		if(loginWithGameCenter && MonoSingleton<UserProfile>.inst.isUserProfileChecked)
		{
            foreach(string s in MonoSingleton<UserProfile>.inst.Achievements)
			{
                string ach = MonoSingleton<UserProfile>.inst.achievementPrefix + s;
                GKSessionHelper.inst.ReportAchievement(ach,100f);

			}
		}
			
	}
	
	/// <summary>
	/// Repeats the bought-pack rollover of CountPlanePackTime during play. If the pack is bought
	/// when this starts, it waits 300 scaled seconds and then moves to the next unowned plane;
	/// otherwise it ends at once.
	/// </summary>
	public IEnumerator  CountPlanePackTime_Co() {
		Debug.Log("CountPlanePackTime_Co");
        if (MonoSingleton<UserProfile>.inst.planePackBuy)
        {
            yield return new WaitForSeconds(300);
            MonoSingleton<UserProfile>.inst.PlanePackDateTime = gameStartTime.AddSeconds((Time.realtimeSinceStartup - realyStartTime));
            MonoSingleton<UserProfile>.inst.PlanePackTime = MonoSingleton<UserProfile>.inst.PlanePackDateTime.ToString();
            MonoSingleton<UserProfile>.inst.currentPlanePackIndex = GetNextPlanePackIndex(MonoSingleton<UserProfile>.inst.currentPlanePackIndex);
            MonoSingleton<UserProfile>.inst.planePackBuy = false;
            Messenger.Broadcast("RefreshPlanePack");
            Debug.Log("CountPlanePackTime_Co");
        }
	
	
	}

	
	/// <summary>
	/// Matches raw button labels, not localized ones. "Exit" and "Keep Playing" come from
	/// AlertCancelled, and Retry and GetItNow act as in AlertButtonClicked.
	/// </summary>
	private void AlertButtonClickedAndroid(string message)
	{
		switch(message)
		{
			case "Exit":
				Application.Quit();
				break;
			case "Keep Playing":
				break;
			case "Retry":

                MonoSingleton<UserProfile>.inst.isUserProfileChecked = false;
				if(LevelData.level!="Level1"+AppController.inst.deviceGen)
					LoadLevel("Level1"+AppController.inst.deviceGen);
				else if(LevelData.level=="Level1"+AppController.inst.deviceGen)
					InitializeGame();

				break;
			case "GetItNow":
				Application.OpenURL(AppController.inst.config.url_upgrade_ios+MonoSingleton<UserProfile>.inst.DeviceType);
				
				if(LevelData.level!="Level1"+AppController.inst.deviceGen)
					LoadLevel("Level1"+AppController.inst.deviceGen);
				else
					InitializeGame();

				break;
		}	

	}
	
	/// <summary>
	/// The Escape key, which is the Android back button, opens the quit confirmation on every
	/// press.
	/// </summary>
	void Update()
    {
		if((Input.GetKeyDown(KeyCode.Escape)))
		{
			AlertCancelled();
			return;
		}
    }

	
	/// <summary>
	/// Title, text and button labels are passed as they are, without LanguageManager, so "Exit" and
	/// "Keep Playing" reach AlertButtonClickedAndroid unchanged.
	/// </summary>
	public void AlertCancelled()
    {        
		EtceteraPlatformBinding.ShowAlertWithTitleMessageAndButtons("Exit","Are you sure you want to quit the game?","Exit","Keep Playing");
        
    }
}
