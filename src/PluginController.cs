using UnityEngine;
/// <summary>
/// PluginController
/// consider about the plugins on different platform
/// when you use plugins,then you should use it like this: 
/// PluginController 
///     -IOS
///     -Android
///     -PC
/// </summary>

public class PluginController : MonoBehaviour {

	public GameObject IOS;
	public GameObject android;

	void Awake(){
		// This object persists across scene loads. On iOS the Android child is destroyed on Awake,
		// elsewhere the iOS child is, so only the matching plugin children stay alive.
		DontDestroyOnLoad(this.gameObject);

		if(Application.platform == RuntimePlatform.IPhonePlayer){
			if(android){
				Destroy(android);
			}
		}
		else if(IOS){
			Destroy(IOS);
		}
	}

}
