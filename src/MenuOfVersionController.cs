/*
 * Shows the configured app version, prefixed with "V", on start.
 */
using UnityEngine;

public class MenuOfVersionController : MonoBehaviour {
	public SpriteText versionText;
	
	private void Start(){
		versionText.Text = "V" + AppController.inst.config.version;
	}	
	
}
