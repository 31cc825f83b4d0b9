/*
 * Shows the co-op survival summary: the wave reached, the play time, and a MenuOfCoopScore row for
 * the local player and for one red-camp teammate. Start fills in zero text and finds MenuOfGame on
 * the root /UI object, which the continue tap uses to open the next game over page.
 */
using UnityEngine;

public class MenuOfCoopGameOverPage : MonoBehaviour {

    public SpriteText waveNumText;
    public SpriteText gameTimeText;
    public PackedSprite gameover;
    public MenuOfCoopScore teammate;
    public MenuOfCoopScore me;
    public UIButton continueButton;

    private MenuOfGame menu;

    void Start() {
        waveNumText.Text = "0";
        gameTimeText.Text = "0";
        continueButton.AddInputDelegate(ButtonDelegate);
        menu = transform.Find("/UI").GetComponent<MenuOfGame>();
    }

    void OnDestroy() {
        continueButton.RemoveInputDelegate(ButtonDelegate);
    }

    private void ButtonDelegate(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name)) {
                return;
            }
            switch (ptr.targetObj.name) {
                case "ContinueButton":
                    menu.GameOverPageBringIn();
                    break;
            }
        }
    }

    /// <summary>
    /// Without a red result for this user, the page shows zero wave and zero time and leaves both
    /// score rows as their Start cleared them.
    /// </summary>
    public void SetUp() {
        gameover.PlayAnim("OVER");
        gameover.Hide(false);
        if (!GameManager.inst.RedCampGameResults.ContainsKey(UserProfile.inst.UserId)) {
            waveNumText.Text = "0";
            gameTimeText.Text = Utils.TimeStringUseWord(0);
            return;
        }
        int maxWave = GameManager.inst.CurrentWave - 1;
        waveNumText.Text = maxWave.ToString();
        gameTimeText.Text = Utils.TimeStringUseWord((int)GameManager.inst.RedCampGameResults[UserProfile.inst.UserId].GameTime);
        string planeName = UserProfile.inst.CurrentFighter;
        me.SetUp(GameManager.inst.localPlayer.userInfo, GameManager.inst.RedCampGameResults[UserProfile.inst.UserId]);
        // Each red-camp player in the list overwrites the teammate row, so with several the last
        // one listed is shown. Every such player needs an entry in the red results.
        foreach (GamePlayer other in GameManager.inst.otherGamePlayers) {
            if (other.userInfo.camp == Camps.Red) {
                teammate.SetUp(other.userInfo, GameManager.inst.RedCampGameResults[other.userInfo.userId]);
            }
        }
    }
}
