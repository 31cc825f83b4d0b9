using System.Collections;
using UnityEngine;

/// <summary>
/// Boot step: opens the expansion file's asset bundles (the planes' normal maps and the loading
/// backgrounds), then loads the login scene through LoadGames, which sets LevelData.level so that
/// LoadGames.OnLevelWasLoaded starts the login.
/// </summary>
public class DownloadObbExample : MonoSingleton<DownloadObbExample>
{
	public AssetBundle asset;
	public AssetBundle loadingBKGAsset;

	IEnumerator Start()
	{
		asset = AssetBundle.CreateFromFile(Application.dataPath + "/asset.unity3d");
		loadingBKGAsset = AssetBundle.CreateFromFile(Application.dataPath + "/loadingbkg.unity3d");
		yield return null;
		MonoSingleton<LoadGames>.inst.LoadLevel("Level1" + AppController.inst.deviceGen);
	}
}
