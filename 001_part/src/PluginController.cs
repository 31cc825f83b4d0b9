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
		// This object persists across scene loads. The iOS child is destroyed on Awake, so only
		// the other plugin children stay alive.
		DontDestroyOnLoad(this.gameObject);

		if(IOS){
			Destroy(IOS);
		}
	}

}
