/*
 * Runs the menu tutorial. Each step number, from a "Step" message or from Start, limits touch
 * input to one layer and brings in the wizard page with that step's text. It then shows the arrow
 * named "Arrow" plus the number and pauses the previous step's arrow.
 */
using UnityEngine;
using System.Collections;

public class WizardManager : MonoSingleton<WizardManager>
{
    public Transform UI;
    public WizardArrow[] wizardArrows;
    public LayerMask buyLayer;
    public LayerMask techLayer;
    public LayerMask singleLayer;
    public LayerMask normalLayer;
    public GameObject mask;
    public int currentStep;

    void Awake()
    {
        Messenger<int>.AddListener("Step", Step);
    }

    public override void Release()
    {
        Messenger<int>.RemoveListener("Step", Step);
    }

    /// <summary>
    /// Returning players who have neither bought nor upgraded start at step 1. Those who did both
    /// but have not finished single mode start at step 9. Each start comes after a 0.2 s wait, and
    /// the two conditions exclude each other, so at most one step runs.
    /// </summary>
    IEnumerator Start()
    {
        // Arrows are found by GameObject name, so each must sit under UI and be named Arrow1,
        // Arrow2 and so on.
        wizardArrows = UI.GetComponentsInChildren<WizardArrow>();

        //初始按钮到达
        if (!MonoSingleton<UserProfile>.inst.IsNewer && !MonoSingleton<UserProfile>.inst.IsFinishBuy && !MonoSingleton<UserProfile>.inst.IsFinishUpgradeTech)
        {
            yield return new WaitForSeconds(0.2f);
            Step(1);
        }

        if (!MonoSingleton<UserProfile>.inst.IsNewer && MonoSingleton<UserProfile>.inst.IsFinishBuy && MonoSingleton<UserProfile>.inst.IsFinishUpgradeTech && !MonoSingleton<UserProfile>.inst.IsFinishSingle)
        {
            yield return new WaitForSeconds(0.2f);
            Step(9);
        }
    }

    void Step(int i)
    {
        currentStep = i;
        switch (i)
        {
            case 1:
                // Restricts the first pointer's layer mask to buyLayer, so input hits only that
                // layer during this step.
                UIManager.instance.pointers[0, 0].layerMask = buyLayer;
                MenuOfFourthPanelControl._instance.BringInWizardPage();
                MenuOfWizardPanel.inst.SetContent("Welcome back! Now, please enter the hangar to purchase your first fighter!");
                break;
            case 2:
            case 3:
                UIManager.instance.pointers[0, 0].layerMask = buyLayer;
                MenuOfFourthPanelControl._instance.BringInWizardPage();
                MenuOfWizardPanel.inst.SetContent("Please select the first fighter on the bottom  and click the purchase button.");
                break;
            case 5:
                UIManager.instance.pointers[0, 0].layerMask = techLayer;
                mask.layer = LayerMask.NameToLayer("TutorialTechGUI");
                MenuOfFourthPanelControl._instance.BringInWizardPage();
                MenuOfWizardPanel.inst.SetContent("Purchase success! Congratulations, you get your first fighter! Now, please enter the Tech Upgrade Center to strengthen your fighter.");
                break;
            case 6:
                MenuOfFourthPanelControl._instance.BringInWizardPage();
                mask.layer = LayerMask.NameToLayer("GUI");
                MenuOfWizardPanel.inst.SetContent("Here we are! Please select the first tech and research.");
                break;
            case 8:
                UIManager.instance.pointers[0, 0].layerMask = singleLayer;
                mask.layer = LayerMask.NameToLayer("TutorialSingleGUI");
                MenuOfFourthPanelControl._instance.BringInBackWizardPage();
                MenuOfWizardPanel.inst.SetContent("Research success! Now, your fighter get strengthened. Fight now!");
                break;
            case 9:
                UIManager.instance.pointers[0, 0].layerMask = singleLayer;
                MenuOfFourthPanelControl._instance.BringInWizardPage();
                MenuOfWizardPanel.inst.SetContent("Please select single mode.");
                break;
            case 10:
                UIManager.instance.pointers[0, 0].layerMask = singleLayer;
                MenuOfFourthPanelControl._instance.BringInWizardPage();
                MenuOfWizardPanel.inst.SetContent("In single survival mode, you need to defeat waves upon waves enemies before challenging the Big Boss!");
                break;
            // Any other step, including 4 and 7, dismisses the current panel and clears the text.
            default:
                MenuOfFourthPanelControl._instance.DismissCurrentPanel();
                MenuOfWizardPanel.inst.SetContent(string.Empty);
                break;
        }
        WizardArrow arrow = GetWizardArrow(i);
        arrow.arrow.Hide(false);
        arrow.StartTween();
        // Hides the previous step's arrow: Step(5) shows Arrow5 and pauses Arrow4. PauseStep then
        // sets currentStep to 0, so currentStep keeps its value only for step 1, where
        // PauseStep(0) returns early.
        PauseStep(i - 1);
    }

    public void PauseStep(int i)
    {
        // 0 means no previous step, and there is no Arrow0.
        if (i == 0)
        {
            return;
        }
        WizardArrow arrow = GetWizardArrow(i);
        arrow.arrow.Hide(true);
        arrow.CompleteTween();
        currentStep = 0;
    }

    WizardArrow GetWizardArrow(int i)
    {
        foreach (WizardArrow arrow in wizardArrows)
        {
            // The first name match wins; null is returned when none matches.
            if (arrow.gameObject.name == "Arrow" + i)
            {
                return arrow;
            }
        }
        return null;
    }
}
