/*
 * Shows the localized step1 tutorial text and turns taps on the skip and continue buttons into
 * OnSkipButton and OnContinueButton Messenger broadcasts that carry the pointer info, leaving the
 * response to their listeners.
 */
using UnityEngine;

public class MenuOfTrainingStartPage : MonoBehaviour {

    public UIButton skipBtn;
    public UIButton continueBtn;
    public SpriteText completeText;

    void Start() {
        skipBtn.AddInputDelegate(ButtonDelegate);
        continueBtn.AddInputDelegate(ButtonDelegate);
        completeText.Text = LanguageManager.inst.GetValue("step1");
    }

    void OnDestroy() {
        skipBtn.RemoveInputDelegate(ButtonDelegate);
        continueBtn.RemoveInputDelegate(ButtonDelegate);
    }

    /// <summary>
    /// Unlike the other pages, there is no MenuUtil.CheckEventExec gate here. Taps on other object
    /// names are ignored.
    /// </summary>
    private void ButtonDelegate(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            switch (ptr.targetObj.name) {
                case "SkipButton":
                    Messenger<POINTER_INFO>.Broadcast("OnSkipButton", ptr);
                    break;
                case "ContinueButton":
                    Messenger<POINTER_INFO>.Broadcast("OnContinueButton", ptr);
                    break;
            }
        }
    }
}
