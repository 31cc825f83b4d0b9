/*
 * Drives the hangar menu. Three radio buttons pick whether the selector panel lists planes,
 * missiles or cannons, and a tech button swaps that panel for a tech tree panel and back. Awake
 * registers two message listeners and, when no selector panel was assigned, loads a
 * device-specific prefab and looks up its parts. Start wires the radio buttons and selects the
 * plane tab, and ValueChangeDelegate rebuilds the list and broadcasts "ChangeTarget".
 * HangarPanelTransitionComplete shows or hides a "new" indicator on the tech button based on a
 * stored timestamp.
 */
using UnityEngine;
using System;

public class MenuOfHangarPage : MonoSingleton<MenuOfHangarPage>
{

	public UIRadioBtn planeButton;
	public UIRadioBtn missileButton;
	public UIRadioBtn cannonButton;
	
	public UIButton techButton;
	public PackedSprite techButtonIcon;
	public UIButton techBackButton;
	
	public UIPanel selectorPanel;
	public UIPanel techTreePanel;
	
	public ScrollListManager selectorManager;
	
	public TechTreeManager techTreeManager;
	
	public GameObject planeMessage;
	public GameObject weaponMessage;
	
	/// <summary>
	/// Its generated tweeners are played whenever techNewIcon and techNewText are shown, and paused
	/// whenever they are hidden.
	/// </summary>
	public HOTweenComponent hotween;
	/// <summary>
	/// Filled only in HangarPanelTransitionComplete from the ZOOMTECH preference, and used to
	/// measure elapsed minutes.
	/// </summary>
	DateTime zoomTechTime;
	public SimpleSprite techNewIcon;
	public SpriteText techNewText;
	
	private void Awake()
	{
		Messenger.AddListener("HangarPanelTransitionComplete", HangarPanelTransitionComplete);
		Messenger.AddListener("InitPlanePage", InitPlanePage);
		
		if (selectorPanel == null)
		{
			// The prefab name gets the device generation as a suffix and is placed at y = 1000
			// under this transform. The child paths below must exist in it, or Find returns null
			// and the GetComponent or gameObject access throws.
			GameObject selectorPanelGo = MenuUtil.LoadMenuPrefab("SelectorPanel_" + AppController.inst.realDeviceGen, transform, new Vector3(0, 1000, 0));
			selectorPanel = selectorPanelGo.GetComponent<UIPanel>();
			selectorManager = selectorPanelGo.transform.Find("ScrollList").GetComponent<ScrollListManager>();
			planeMessage = selectorPanelGo.transform.Find("MessageBox/PlaneMessage").gameObject;
			weaponMessage = selectorPanelGo.transform.Find("MessageBox/WeaponMessage").gameObject;
		}
	}
	
	private void Start()
	{	
		// The indicator starts visible until HangarPanelTransitionComplete decides otherwise.
		techNewIcon.Hide(false);
		techNewText.Hide(false);

		
		planeButton.AddValueChangedDelegate(ValueChangeDelegate);
		missileButton.AddValueChangedDelegate(ValueChangeDelegate);
		cannonButton.AddValueChangedDelegate(ValueChangeDelegate);
		
		planeButton.Text = LanguageManager.inst.GetValue("Plane");
		missileButton.Text = LanguageManager.inst.GetValue("Rocket");
		cannonButton.Text = LanguageManager.inst.GetValue("Cannon");
		
		// Selecting the plane tab here is what runs ValueChangeDelegate for the first plane list.
		planeButton.Value = true;
	}

	/// <summary>
	/// Forces a fresh plane selection. If the plane tab is already selected, clearing it first
	/// makes the true assignment a real change, so the plane list is rebuilt even when the tab did
	/// not change.
	/// </summary>
	void InitPlanePage()
	{
		if (planeButton.Value)
		{
			planeButton.Value = false;
		}
		planeButton.Value = true;
	}
	
	public override void Release()
	{
		planeButton.RemoveValueChangedDelegate(ValueChangeDelegate);
		missileButton.RemoveValueChangedDelegate(ValueChangeDelegate);
		cannonButton.RemoveValueChangedDelegate(ValueChangeDelegate);
		Messenger.RemoveListener("InitPlanePage", InitPlanePage);
		Messenger.RemoveListener("HangarPanelTransitionComplete", HangarPanelTransitionComplete);
	}
	
	private void ValueChangeDelegate(IUIObject obj)
	{
		// A radio button reports both selection and deselection. Only the newly selected one
		// (Value true) does any work.
		UIRadioBtn btn = (UIRadioBtn)obj;
		if (btn.Value)
		{
			techBackButton.Hide(true);
			techButtonIcon.Hide(false);
			techButton.Hide(false);
			planeButton.Hide(false);
			missileButton.Hide(false);
			cannonButton.Hide(false);
			
			// Dispatches on the GameObject name, so the buttons must be named exactly
			// MissileButton, PlaneButton or CannonButton. Any other name only restores the button
			// visibility above.
			switch(obj.name)
			{
			case "MissileButton":
				planeMessage.SetActiveRecursively(false);
				weaponMessage.SetActiveRecursively(true);
				
				ItemInformationManager.inst.gameObject.SetActiveRecursively(true);
				
				selectorPanel.BringIn();
				techTreePanel.Dismiss();
				selectorManager.InitMissileScrollList(false, true);
				Messenger<string>.Broadcast("ChangeTarget", "Missile");

				break;
			case "PlaneButton":
				planeMessage.SetActiveRecursively(true);
				weaponMessage.SetActiveRecursively(false);
				
				ItemInformationManager.inst.gameObject.SetActiveRecursively(true);
				
				selectorPanel.BringIn();
				techTreePanel.Dismiss();				
				selectorManager.InitPlaneScrollList(false);
				Messenger<string>.Broadcast("ChangeTarget", "Plane");

				break;
			case "CannonButton":
				planeMessage.SetActiveRecursively(false);
				weaponMessage.SetActiveRecursively(true);
				
				ItemInformationManager.inst.gameObject.SetActiveRecursively(true);
				selectorPanel.BringIn();
				techTreePanel.Dismiss();
				selectorManager.InitCannonScrollList(false, true);
				Messenger<string>.Broadcast("ChangeTarget", "Cannon");

				break;
			}
		}
	}
	
	/// <summary>
	/// Switches to the tech tree view. It hides the tabs and messages, swaps the panels, loads the
	/// current fighter into PlaneManager and TechUpgradeState, and broadcasts
	/// ChangeRomeNumbersValue with 1 and ChangeTarget "Plane".
	/// </summary>
	void TechButtonAction()
	{
		
		techButtonIcon.Hide(true);
		techButton.Hide(true);
		techBackButton.Hide(false);
		planeButton.Hide(true);
		missileButton.Hide(true);
		cannonButton.Hide(true);
		
		planeMessage.SetActiveRecursively(false);
		weaponMessage.SetActiveRecursively(false);
		
		ItemInformationManager.inst.gameObject.SetActiveRecursively(false);
		
		selectorPanel.Dismiss();
		techTreePanel.BringIn();

		PlaneManager.inst.InitPlane(UserProfile.inst.CurrentFighter);
		TechUpgradeState.inst.InitTechUpgradeState(UserProfile.inst.CurrentFighter);
		Messenger<int>.Broadcast("ChangeRomeNumbersValue", 1);
		Messenger<string>.Broadcast("ChangeTarget", "Plane");
		
		// Opening the tech tree pauses the indicator tweens and hides the indicator. Only
		// HangarPanelTransitionComplete shows it again.
		foreach (Holoville.HOTween.Tweener st in hotween.generatedTweeners)
		{
			st.Pause();	
		}

		techNewIcon.Hide(true);
		techNewText.Hide(true);
		
		
		// Three unbraced nested ifs: Step 6 is broadcast only when IsNewer is false, IsFinishBuy
		// is true and IsFinishUpgradeTech is false.
		if (!UserProfile.inst.IsNewer)
		if (UserProfile.inst.IsFinishBuy)
		if (!UserProfile.inst.IsFinishUpgradeTech)
		Messenger<int>.Broadcast("Step", 6);
		
	}	
	
	/// <summary>
	/// Leaves the tech tree by restoring the tab buttons and re-firing the selected tab, whose
	/// ValueChangeDelegate brings the selector panel back and dismisses the tech tree.
	/// </summary>
	void TechBackButtonAction()
	{

		techBackButton.Hide(true);
		techButtonIcon.Hide(false);
		techButton.Hide(false);
		planeButton.Hide(false);
		missileButton.Hide(false);
		cannonButton.Hide(false);
		
		// Setting the selected button false and then true produces a real change, so
		// ValueChangeDelegate runs again for that tab.
		if (planeButton.Value)
		{
			planeButton.Value = false;
			planeButton.Value = true;
		}
		if (missileButton.Value)
		{
			missileButton.Value = false;
			missileButton.Value = true;
		}
		if (cannonButton.Value)
		{
			cannonButton.Value = false;
			cannonButton.Value = true;
		}
		
		HangarPanelTransitionComplete();
		// Re-evaluates the indicator first, then selects the plane tab whichever tab was re-fired
		// above.
		InitPlanePage();
		

	}
		
	/// <summary>
	/// Shows and plays the indicator when no ZOOMTECH value is stored, or when the stored time is
	/// at least ten minutes old. Otherwise it pauses the tweens and hides the indicator.
	/// </summary>
	private void HangarPanelTransitionComplete()
	{		
		if (PlayerPrefs.HasKey(PlayerPrefsManager.ZOOMTECH))
		{
			// A stored string that does not parse falls back to now, which gives an elapsed time
			// near zero and so hides the indicator.
			if (!DateTime.TryParse(PlayerPrefs.GetString(PlayerPrefsManager.ZOOMTECH), out zoomTechTime))
			{
				zoomTechTime = DateTime.Now;
			}
			TimeSpan ts = DateTime.Now - zoomTechTime;
			// For example, a timestamp 9.5 minutes old gives 9.5 < 10 and the indicator stays
			// hidden, while one 12 minutes old shows it.
			if (ts.TotalMinutes >= 10)
			{
				foreach (Holoville.HOTween.Tweener st in hotween.generatedTweeners)
				{
					st.Play();
				}

				techNewIcon.Hide(false);
				techNewText.Hide(false);
			}
			else
			{
				foreach (Holoville.HOTween.Tweener st in hotween.generatedTweeners)
				{
					st.Pause();
				}
			
				techNewIcon.Hide(true);
				techNewText.Hide(true);
			}
		}
		else
		{
			foreach (Holoville.HOTween.Tweener st in hotween.generatedTweeners)
			{
				st.Play();
			}
			
			techNewIcon.Hide(false);
			techNewText.Hide(false);
		}
		
	}
}
