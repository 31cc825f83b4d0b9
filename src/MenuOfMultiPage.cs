/*
 * Multiplayer menu page. It sets three localized button labels and handles taps on the online and
 * back buttons through one shared delegate. A tap on online starts the Photon connection through
 * the room manager.
 */
using UnityEngine;

public class MenuOfMultiPage : MonoBehaviour
{
    public UIButton locaButton;
    public UIButton gameCenterButton;
    public UIButton photonButon;
    public UIButton backButton;

    // Use this for initialization
    void Start()
    {
        locaButton.Text = LanguageManager.inst.GetValue("Local");
        gameCenterButton.Text = LanguageManager.inst.GetValue("Game Center");
        photonButon.Text = LanguageManager.inst.GetValue("Online");

        photonButon.AddInputDelegate(InputDelegate);
        backButton.AddInputDelegate(InputDelegate);
    }

    void OnDestroy()
    {
        photonButon.RemoveInputDelegate(InputDelegate);
        backButton.RemoveInputDelegate(InputDelegate);
    }

    /// <summary>
    /// The local and Game Center buttons get labels but no delegate here, so their taps never reach
    /// this method.
    /// </summary>
    void InputDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (ptr.targetObj.name == "OnlineButton")
            {
                PhotonNetworkRoomManager.inst.ConnectToPhoton();
            }
            else if(ptr.targetObj.name == "BackButton")
            {
            }
        }
    }
}
