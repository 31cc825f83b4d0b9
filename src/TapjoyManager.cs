/*
 * Wraps the Tapjoy plugin: connects on Start, converts earned tap points into gold, and shows the
 * offer wall, banner and full-screen ads. The plugin reports results by calling the public methods
 * below on this object by name; most only log, while FullScreenAdLoaded and DisplayAdLoaded set
 * the flags that ShowFullAd and ShowDisplayAd require, so ads show only after those callbacks
 * arrive. Each shown ad stores the current time under PlayerPrefsManager.ADTIME.
 */
using UnityEngine;

public class TapjoyManager : MonoSingleton<TapjoyManager> {

	//isAutoRefresh
	private bool autoRefresh;
	
	//Display full screen Ad loaded
	private bool fullAdLoaded;
	
	//Display banner Ad loaded
	private bool displayAdLoaded;
	
	void Start () {
		
		// On Android the current thread is attached to the JVM before any plugin call goes through
		// JNI.
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJNI.AttachCurrentThread();
		}
		
		// Setup Tapjoy callback listener
		// The name used should match the name of this gameobject and the gameobject should be in the first scene
		// loaded by the game.
		TapjoyPlugin.EnableLogging(false);
		// Registers this object's name so plugin results arrive at the callback methods below;
		// renaming the object breaks them.
		TapjoyPlugin.SetCallbackHandler(gameObject.name);
		
		if (Application.platform == RuntimePlatform.Android) {
			// Only Android and iPhone request a connection; other platforms skip it and the plugin
			// is not connected.
			TapjoyPlugin.RequestTapjoyConnect("ANDROID_TAPJOY_APP_ID",
				"ANDROID_TAPJOY_SECRET_KEY");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			TapjoyPlugin.RequestTapjoyConnect("IOS_TAPJOY_APP_ID",
				"IOS_TAPJOY_SECRET_KEY");
		}
	}
	
	//Exchange Points to the game gold
	public void ExchangeTapPointsToGold()
	{
		// One tap point becomes one gold: the balance is added to the profile, then spent from
		// Tapjoy, then the profile is uploaded; a zero balance does nothing.
		if(TapjoyPlugin.QueryTapPoints() > 0)
		{		
			Debug.Log("ExchangeTapPointsToGold");
			MonoSingleton<UserProfile>.inst.AddGold(TapjoyPlugin.QueryTapPoints());
			
			TapjoyPlugin.SpendTapPoints(TapjoyPlugin.QueryTapPoints());
			MonoSingleton<UserProfile>.inst.UploadUserProfile();
		}
	}
	
	//Show the OfferWall
	public void ShowOfferWall()
	{
		TapjoyPlugin.ShowOffers();
	}
	
	//Show Banner Ad
	public void ShowDisplayAd()
	{
		// Set only by the DisplayAdLoaded callback and not cleared after showing.
		if(displayAdLoaded)
		{	
			TapjoyPlugin.ShowDisplayAd();
			// Records when an ad was shown, as DateTime.Now text.
			PlayerPrefs.SetString(PlayerPrefsManager.ADTIME,System.DateTime.Now.ToString());
		}
	}
	
	
	//Show full screen advertisement
	public bool ShowFullAd()
	{
		// Only the exact string "false" disables ads; a missing key returns an empty string and
		// ads stay enabled.
		if(PlayerPrefs.GetString("TapjoyEnable")=="false"){
			return false;
		}
		
		if(fullAdLoaded){
			TapjoyPlugin.ShowFullScreenAd();
			PlayerPrefs.SetString(PlayerPrefsManager.ADTIME,System.DateTime.Now.ToString());
			// True tells the caller a full-screen ad was shown; false means disabled or not yet
			// loaded.
			return true;
		}
		return false;
	}
	
	
	//callback---------
	public void TapjoyConnectSuccess(string message)
	{
		Debug.Log(message);
	}
	
	public void TapjoyConnectFail(string message)
	{
		Debug.Log(message);
	}
	
	public void TapPointsLoaded(string message)
	{
		Debug.Log("TapPointsLoaded: "+message);
	}
	
	public void TapPointsLoadedError(string message)
	{
		Debug.Log("TapPointsLoadedError: "+message);
	}
	
	public void TapPointsSpent(string message)
	{
		Debug.Log("TapPointsSpent: "+message);
	}
	
	public void TapPointsSpendError(string message)
	{
		Debug.Log("TapPointsSpendError: "+message);
	}
	
	public void TapPointsAwarded(string message)
	{
		Debug.Log("TapPointsAwarded: "+message);
	}
	
	public void TapPointsAwardError(string message)
	{
		Debug.Log("TapPointsAwardError: "+message);
	}
	
	public void CurrencyEarned(string message)
	{
		Debug.Log("CurrencyEarned: "+message);
	}
	
	public void FullScreenAdLoaded(string message)
	{
		Debug.Log("FullScreenAdLoaded: "+message);
		// Enables ShowFullAd; the error callback leaves the flag unchanged.
		fullAdLoaded = true;
	}
	
	public void FullScreenAdError(string message)
	{
		Debug.Log("FullScreenAdError: "+message);
	}
	
	public void DailyRewardAdLoaded(string message)
	{
		Debug.Log("DailyRewardAd: "+message);
	}
	
	public void DailyRewardAdError(string message)
	{
		Debug.Log("DailyRewardAd: "+message);
	}
	
	public void DisplayAdLoaded(string message)
	{
		Debug.Log("DisplayAdLoaded: "+message);
		// Enables ShowDisplayAd.
		displayAdLoaded = true;
	}
	
	public void DisplayAdError(string message)
	{
		Debug.Log("DisplayAdError: "+message);
	}
	
	public void VideoAdStart (string message) {
		Debug.Log("VideoAdStart: "+message);
	}
	
	public void VideoAdError (string message) {
		Debug.Log("VideoAdError: "+message);
	}
	
	public void VideoAdComplete (string message) {
		Debug.Log("VideoAdComplete: "+message);
	}
	
	
}
