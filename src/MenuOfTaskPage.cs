/*
 * Runs the task page. Tapping the training or single-survival button starts a local game on a
 * random map by setting UserProfile.gameInfo and loading a level chosen by device generation.
 * Start registers the three button delegates and sets localized labels, and OnDestroy removes the
 * same delegates. BackSinglePage closes the page and, the first time it runs, also ends the wizard
 * step tied to the single mode.
 */
using UnityEngine;

public class MenuOfTaskPage : MonoBehaviour
{
    public UIButton trainingButton;
    public UIButton singleButton;
    public UIButton backButton;

    void Start()
    {
        trainingButton.AddInputDelegate(ButtonDelegate);
        singleButton.AddInputDelegate(ButtonDelegate);
        backButton.AddInputDelegate(ButtonDelegate);

        singleButton.Text = MonoSingleton<LanguageManager>.inst.GetValue("Single\nSurvival");
        trainingButton.Text = MonoSingleton<LanguageManager>.inst.GetValue("Training");
    }

    void OnDestroy()
    {
        trainingButton.RemoveInputDelegate(ButtonDelegate);
        singleButton.RemoveInputDelegate(ButtonDelegate);
        backButton.RemoveInputDelegate(ButtonDelegate);
    }

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {

            case POINTER_INFO.INPUT_EVENT.TAP:
                // The integer Range excludes its upper bound, so the map is "1" to "5"; the same
                // string fills both map arguments of GameInfo.
                string mapName = UnityEngine.Random.Range(1, 6).ToString();

                // Both modes put the player in the red camp.
                MonoSingleton<UserProfile>.inst.myCamp = Camps.Red;
                if (ptr.targetObj.name == "SingleButton")
                {
                    MonoSingleton<UserProfile>.inst.gameInfo = new GameInfo(GameModes.SUR_SINGLE, NetModes.LOCAL, mapName, mapName, 0, false);
                    // The level name is "Level4" followed by the device generation, the same for
                    // both modes.
                    Utils.LoadLevel("Level4" + AppController.inst.deviceGen);

                }
                else if (ptr.targetObj.name == "TrainingButton")
                {
                    MonoSingleton<UserProfile>.inst.gameInfo = new GameInfo(GameModes.Training, NetModes.LOCAL, mapName, mapName, 0, false);
                    Utils.LoadLevel("Level4" + AppController.inst.deviceGen);
                }
                break;
            // Release, press and drag need no handling; a tap on the back button falls through the
            // name checks above and does nothing here.
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                break;
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                break;
        }
    }

    public void BackSinglePage()
    {
        // On the first back, the single mode is marked finished, wizard step 10 is paused, the
        // fourth-layer panel is closed and pointer 0 is reset to the wizard's normal layer; the
        // first-layer panel is closed on every call.
        if (!MonoSingleton<UserProfile>.inst.IsFinishSingle)
        {
            MonoSingleton<UserProfile>.inst.IsFinishSingle = true;
            MonoSingleton<WizardManager>.inst.PauseStep(10);
            MenuOfFourthPanelControl._instance.DismissCurrentPanel();
            UIManager.instance.pointers[0, 0].layerMask = (int)MonoSingleton<WizardManager>.inst.normalLayer;
        }
        MenuOfFirshPanelControl._instance.DismissCurrentPanel();
    }
}
