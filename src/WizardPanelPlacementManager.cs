/*
 * Subscribes to "WizardPanelTransition" from Awake to OnDestroy. The handler's body is empty, so
 * the message has no effect here.
 */
using UnityEngine;

public class WizardPanelPlacementManager : MonoBehaviour
{
    public ScreenPlacement placement;

    void Awake()
    {
        Messenger<string>.AddListener("WizardPanelTransition", WizardPanelTransition);
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("WizardPanelTransition", WizardPanelTransition);
    }

    void WizardPanelTransition(string transitionName)
    {
    }
}
