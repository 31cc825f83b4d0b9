/*
 * Brings the wizard panel in forward or back. Each time it attaches a temporary transition
 * delegate that broadcasts the transition's name as WizardPanelTransition. _instance is valid from
 * Awake to OnDestroy.
 */
using UnityEngine;

public class MenuOfFourthPanelControl : MenuOfPanelControl {
	public UIPanel wizardPanel;
	
	public static MenuOfFourthPanelControl _instance = null;
	
	void Awake(){
		_instance = this;
	}
	
	public void BringInWizardPage(){
		DismissCurrentPanel();
		wizardPanel.AddTempTransitionDelegate(TransitionDelegate);
		BringInCurrentPanel(wizardPanel);
	}

	public void BringInBackWizardPage(){
		DismissCurrentPanel();
		wizardPanel.AddTempTransitionDelegate(TransitionDelegate);
		BringInBackCurrentPanel(wizardPanel);
	}

	void TransitionDelegate(UIPanelBase panel, EZTransition transition){
		Messenger<string>.Broadcast("WizardPanelTransition", transition.name);
	}

	void OnDestroy(){
		_instance = null;
	}
}
