/*
 * Shows multiplayer status popups: a disconnected or refusing partner, a play-again request, or a
 * waiting state. The Popups value chooses the message and which buttons are visible. Start records
 * the buttons' layout positions, and each SetUp restores them first, so a lone button can be
 * centred for one popup without shifting the next. The userName argument is always replaced by a
 * generic role chosen from the game mode.
 */
using UnityEngine;

public class MenuOfPopupNetworkInfoPage : MonoBehaviour {
	public UIButton OKButton;
    public UIButton cancelButton;
	public SpriteText contentText;
    public SpriteText nameText;
    public SpriteText cancelText;

    /// <summary>
    /// Captured in Start, so SetUp relies on Start having run first.
    /// </summary>
    private Vector3 OKPos;
    private Vector3 CancelPos;

	void Start(){
        OKPos = OKButton.gameObject.transform.localPosition;
        CancelPos = cancelButton.gameObject.transform.localPosition;
	}

    public void SetUp(Popups popup, string userName)
    {
        // Copies OK's current position with x set to 0 and is used to centre a lone button. It is
        // read before the reset below, so it keeps OK's current y and z.
        Vector3 tmp = OKButton.gameObject.transform.localPosition;
        tmp.x = 0;
        OKButton.transform.localPosition = OKPos;
        cancelButton.transform.localPosition = CancelPos;
        nameText.Text = UserProfile.inst.UserAlias;

        if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP)
        {
            userName = "Co-op partner";
        }
        else
        {
            userName = "Opponent";
        }

        cancelText.Text = "Cancel";
        if (popup == Popups.Disconnected)
        {
            contentText.Text = userName + " disconnected.";
            OKButton.Hide(false);
            cancelButton.Hide(false);
            // Only the disconnected case relabels the cancel button "NewGame"; every other case
            // keeps "Cancel".
            cancelText.Text = "NewGame";
        }
        else if (popup == Popups.PlayAgain)
        {
            contentText.Text = userName + " wants to play again.";
            OKButton.Hide(false);
            cancelButton.Hide(false);
        }
        else if (popup == Popups.Waiting)
        {
            contentText.Text = "Wait for " + userName;
            cancelButton.transform.localPosition = tmp;
            cancelButton.Hide(false);
            OKButton.Hide(true);
        }
        else if (popup == Popups.CancelWaiting)
        {
            contentText.Text = userName + " canceled the play again request";
            cancelButton.Hide(true);
            OKButton.Hide(false);
            OKButton.transform.localPosition = tmp;
        }
        else if (popup == Popups.WaitingNoCancel)
        {
            contentText.Text = "Waiting...";
            cancelButton.Hide(true);
            OKButton.Hide(true);
        }
        else if (popup == Popups.CancelPlayAgain)
        {
            contentText.Text = userName + " refused the play again request";
            cancelButton.Hide(true);
            OKButton.Hide(false);
            OKButton.transform.localPosition = tmp;
        }
        contentText.Hide(false);
    }

    /// <summary>
    /// nameText and cancelText are not toggled here.
    /// </summary>
    public void Hide(bool hide)
    {
        OKButton.Hide(hide);
        cancelButton.Hide(hide);
        contentText.Hide(hide);
    }
}
