using UnityEngine;

/// <summary>
/// Third-layer panel controller holding the achievement unlock popup; exposes the latest instance
/// through a static reference.
/// </summary>
public class MenuOfThirdPanelControl : MenuOfPanelControl {
	//1 page
	public UIPanel achievementUnlockPage;
	
	//2 static
	public static MenuOfThirdPanelControl _instance = null;

	/*******************************************************************************
	* NAME: Awake
	* DESCRIPTION :Method gets called first... set the static reference
	*******************************************************************************/ 
	void Awake(){
		_instance = this;
	}
	#region achievement
	public void BringInAchievementUnlockPage(){
		DismissCurrentPanel();
		LevelUpSoundManager.inst.PlayMusic();
		BringInCurrentPanel(achievementUnlockPage);
	}
	#endregion
	/// <summary>
	/// This hides the base method rather than overriding it, so callers holding a
	/// MenuOfPanelControl reference skip the achievement pop.
	/// </summary>
	public void DismissCurrentPanel(){
		base .DismissCurrentPanel ();
		MenuOfAchievementUnlockPage.inst .PopAchievement ();
	}
	
	/*******************************************************************************
	* NAME: OnDestroy
	* DESCRIPTION :Clean up static reference when this object is destroyed
	*******************************************************************************/ 
	void OnDestroy(){
		_instance = null;
	}	
}
