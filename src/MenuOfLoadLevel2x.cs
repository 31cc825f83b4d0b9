/*
 * Runs the same door-style loading screen and level-load coroutine as the fixed-position version,
 * but derives the door positions from sprite heights. Awake measures the top, bottom and middle
 * sprites. PlayAnim1_0 closes each door to half its own height, and PlayAnim1_1 opens it to half
 * the middle height plus half its own. Networked loads of "Level4" plus the device generation wait
 * for the peer or a camp assignment before the doors open fully. CompletePlayAnim then unloads the
 * texture and destroys the root object.
 */
using UnityEngine;
using System.Collections;

public class MenuOfLoadLevel2x : MonoBehaviour
{
	public SpriteText loadText;
	public Material LoadLevelMaterial;
	
	public GameObject topPage;
	
	public GameObject bottomPage;

	public PackedSprite middleSprite;

	public SpriteText loadingText;

	public Vector3[] topPath;
	
	public Vector3[] bottomPath;
	
	public SimpleSprite mask;
	
	public AudioSource doorAudio;
	
	PackedSprite topPageSprite;
	PackedSprite bottomPageSprite;
	
	float topCloseHeight;
	float bottomCloseHeight;
	
	float topOpenHeight;
	float bottomOpenHeight;
	
	private void Awake()
	{
		topPageSprite = topPage.GetComponent<PackedSprite>();
		bottomPageSprite = bottomPage.GetComponent<PackedSprite>();
		
		// The closed position puts each door half its own height from the centre. For example, a
		// 200-high top page gives topCloseHeight 100, and PlayAnim1_0 moves it to Y 99.
		topCloseHeight = topPageSprite.height * 0.5f;
		bottomCloseHeight = bottomPageSprite.height * 0.5f;

		// The open position clears half the middle sprite. For example, a middle of 80 and pages
		// of 200 give 40 + 100 = 140, so PlayAnim1_1 moves the top to 139 and the bottom to -139.
		topOpenHeight = middleSprite.height * 0.5f + topPageSprite.height * 0.5f;
		bottomOpenHeight = middleSprite.height * 0.5f + bottomPageSprite.height * 0.5f;
		
		if (LoadLevelMaterial.mainTexture == null)
		{
			// This texture is unloaded and cleared in CompletePlayAnim, so each new loading screen
			// reloads it here.
			LoadLevelMaterial.mainTexture = Resources.Load("Textures/" + AppController.inst.deviceGen + "/" + LoadLevelMaterial.name) as Texture;
		}
		
		Messenger<float>.AddListener("ChangeSoundVolume", ChangeSoundVolume);
		Messenger<bool>.AddListener("TurnOnSound", TurnOnSound);
	}
	
	void OnDestroy()
	{
		Messenger<float>.RemoveListener("ChangeSoundVolume", ChangeSoundVolume);
		Messenger<bool>.RemoveListener("TurnOnSound", TurnOnSound);
	}

	// Use this for initialization
	IEnumerator Start () 
	{	
		PlayAnim1_0();
		
		Invoke("HideMask", 0.1f);

		yield return new WaitForSeconds(0.5f);
		
		PlayAnim1_1();
		
		
		Application.backgroundLoadingPriority = ThreadPriority.High;
		
		NetModes netMode = UserProfile.inst.gameInfo.netMode;
		
		// Yielding an int waits one frame before the additive load begins.
		yield return 5;
		
		yield return Application.LoadLevelAdditiveAsync(LevelData.level);
		
		Application.backgroundLoadingPriority = ThreadPriority.Normal;

		if (LevelData.level == "Level4" + AppController.inst.deviceGen)
		if (netMode == NetModes.GAMECENTER || netMode == NetModes.BLUETOOTH || netMode == NetModes.LOCAL)
		{
			GKSessionController.inst.SendLoadLevelNotification();
			// Ends when the session drops, the remote level is loaded, or the game is over.
			while(GKSessionController.inst.isConnected && !GKSessionController.inst.levelLoaded_Remote && GameManager.inst.gameState != GameState.GameOver)
			{
				yield return 0;
			}
		}
		
		if (LevelData.level == "Level4" + AppController.inst.deviceGen)
		if (netMode == NetModes.PHOTON)
		{
			// Ends when Photon is offline or disconnected, a camp is assigned, or the game is
			// over.
			while(PhotonConnected() && UserProfile.inst.myCamp == Camps.NULL && GameManager.inst.gameState != GameState.GameOver)
			{
				yield return 0;
			}
		}
		
		HideMiddle();			
	}
	
	void PlayAnim1_0()
	{
		PlayDoorAudio();
		iTween.MoveTo(topPage, iTween.Hash("Y", topCloseHeight - 1, "time", 0.1f, "islocal", true));
		iTween.MoveTo(bottomPage, iTween.Hash("Y", -bottomCloseHeight, "time", 0.1f, "islocal", true));
	}
	void PlayAnim1_1()
	{
		iTween.MoveTo(topPage, iTween.Hash("Y", topOpenHeight - 1, "time", 0.1f, "islocal", true));
		iTween.MoveTo(bottomPage, iTween.Hash("Y", -bottomOpenHeight + 1, "time", 0.1f, "islocal", true));
	}
	
	void PlayAnim2()
	{
		PlayDoorAudio();
		iTween.MoveTo(topPage, iTween.Hash("Y", 600, "time", 1f, "islocal", true, "oncomplete", "CompletePlayAnim", "oncompletetarget", gameObject));
		iTween.MoveTo(bottomPage, iTween.Hash("Y", -600, "time", 1f, "islocal", true));
	}
	
	void CompletePlayAnim()
	{
		Resources.UnloadAsset(LoadLevelMaterial.mainTexture);
		LoadLevelMaterial.mainTexture = null;
		
		// Removing the root object also triggers OnDestroy, which unregisters the sound listeners.
		Destroy(transform.root.gameObject);
	}
	
	
	void HideMask()
	{
		mask.Hide(true);
	}
	
	void HideMiddle()
	{
		middleSprite.Hide(true);
		loadingText.Hide(true);
		
		PlayAnim2();
	}
	
	bool PhotonConnected()
	{
		if (!PhotonNetwork.offlineMode)
		{
			if (PhotonNetwork.connected)
			{
				return true;
			}
		}

		return false;
	}
	
	void ChangeSoundVolume(float vol)
	{
			doorAudio.audio.volume = vol;
	}
	
	void TurnOnSound(bool on)
	{
		doorAudio.audio.mute = !on;
	}
	
	void PlayDoorAudio()
	{
		doorAudio.audio.volume = UserProfile.inst.SoundVolume;
		if (UserProfile.inst.SoundOn)
		doorAudio.Play();
	}
}
