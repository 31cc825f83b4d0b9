/*
 * Ends the tutorial. It shows the localized step20 text and, on a tap allowed by
 * MenuUtil.CheckEventExec, clears the new-player flag and goes to Level2.
 */
using UnityEngine;

public class MenuOfTrainCompletePage : MonoBehaviour {

    public UIButton mainMenuBtn;
    public SpriteText completeText;

    void Start() {
        mainMenuBtn.AddInputDelegate(ButtonDelegate);
        completeText.Text = LanguageManager.inst.GetValue("step20");
    }

    void OnDestroy() {
        mainMenuBtn.RemoveInputDelegate(ButtonDelegate);
    }

    private void ButtonDelegate(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name)) {
                return;
            }
            UserProfile.inst.IsNewer = false;
            LoadLevel("Level2" + AppController.inst.deviceGen);
        }
    }

    /// <summary>
    /// Unlike the game over page, this LoadLevel leaves it to the caller to append deviceGen. The
    /// scene loaded is Level3 plus the suffix, and nothing loads while another load is running.
    /// </summary>
    public void LoadLevel(string levelData) {
        if (Application.isLoadingLevel) {
            return;
        }
        LevelData.level = levelData;
        Application.LoadLevel("Level3" + AppController.inst.deviceGen);
    }
}
