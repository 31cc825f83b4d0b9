/*
 * Runs a loading screen with two door halves around a middle sprite. The Start coroutine snaps the
 * doors shut along their paths, hides the mask after 0.1 s, and moves them to fixed positions
 * after 0.5 s. It then loads LevelData.level additively at high background priority. For "Level4"
 * plus the device generation in networked modes, it waits for the peer or a camp assignment.
 * Afterwards it hides the middle and opens the doors over one second; when the top door finishes,
 * it unloads the texture and destroys the whole root object.
 */
using UnityEngine;
using System.Collections;

public class MenuOfLoadLevel : MonoBehaviour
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
	
	private void Awake()
	{
		// The texture is loaded from a device-specific folder named after the material.
		// CompletePlayAnim unloads it and sets mainTexture to null, so the next instance loads it
		// again.
		if (LoadLevelMaterial.mainTexture == null)
		{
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
		
		// Yielding an int in a Unity coroutine waits one frame before the load starts.
		yield return 5;
		
		yield return Application.LoadLevelAdditiveAsync(LevelData.level);
		
		Application.backgroundLoadingPriority = ThreadPriority.Normal;

		if (LevelData.level == "Level4" + AppController.inst.deviceGen)
		if (netMode == NetModes.GAMECENTER || netMode == NetModes.BLUETOOTH || netMode == NetModes.LOCAL)
		{
			GKSessionController.inst.SendLoadLevelNotification();
			// Waits frame by frame until the session disconnects, the remote side reports its
			// level loaded, or the game is over.
			while(GKSessionController.inst.isConnected && !GKSessionController.inst.levelLoaded_Remote && GameManager.inst.gameState != GameState.GameOver)
			{
				yield return 0;
			}
		}
		
		if (LevelData.level == "Level4" + AppController.inst.deviceGen)
		if (netMode == NetModes.PHOTON)
		{
			// Waits while Photon is online and connected, the player's camp is still NULL, and the
			// game is not over.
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
		iTween.MoveTo(topPage, iTween.Hash("path", topPath, "time", 0.1f, "islocal", true));
		iTween.MoveTo(bottomPage, iTween.Hash("path", bottomPath, "time", 0.1f, "islocal", true));
	}
	void PlayAnim1_1()
	{
		iTween.MoveTo(topPage, iTween.Hash("Y", 260, "time", 0.1f, "islocal", true));
		iTween.MoveTo(bottomPage, iTween.Hash("Y", -261, "time", 0.1f, "islocal", true));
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
		
		// Destroying the root also runs OnDestroy, which removes the sound listeners.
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
