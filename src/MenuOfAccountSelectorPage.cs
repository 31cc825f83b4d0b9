using UnityEngine;

public class MenuOfAccountSelectorPage : MonoBehaviour {

    public UIButton gameCenterButton;
    public UIButton guestButton;

    public SpriteText contentText;

	// Use this for initialization
	void Start () {
        this.gameCenterButton.Text = "GameCenter\nAccount";
        this.guestButton.Text = "Guest Account";
        this.contentText.Text = "You can Sign In with a existing Game Center\naccount,or continue as a guest.";
	}

    public void GameCenterButtonAction()
    {
        if (LevelData.level == "Level2" + AppController.inst.deviceGen && LoadGames.inst.loginWithGameCenter)
        {
            MenuOfSecondPanelControl._instance.DismissCurrentPanel();
        }
        else
        {
            LoadGames.inst.playerLoggedOut = false;
            LoadGames.inst.isPlayerAuthenticated = false;
            PlayerPrefs.SetString("GameCenterLogged", "true");
            LoadGames.inst.CheckLastTimeLogin(out LoadGames.inst.chooseAccount, out LoadGames.inst.loginWithGameCenter, out LoadGames.inst.loginWithGuest);
            if (LevelData.level != "Level1" + AppController.inst.deviceGen)
            {
                LoadGames.inst.LoadLevel("Level1" + AppController.inst.deviceGen);
            }
            else
            {

#if UNITY_IPHONE
                Debug.Log(GameCenterBinding.isPlayerAuthenticated());
                if (!GameCenterBinding.isPlayerAuthenticated())
                {
                    GameCenterBinding.authenticateLocalPlayer();
                }
                else
                {
                    LoadGames.inst.PlayerAuthenticated();
                }
#endif
                Messenger<bool>.Broadcast("ShowAccountSelectorPage", false);
            }
        }
    }

    public void GuestButtonAction()
    {
        if (LevelData.level == "Level2" + AppController.inst.deviceGen && LoadGames.inst.loginWithGuest)
        {
            MenuOfSecondPanelControl._instance.DismissCurrentPanel();
        }
        else
        {
            LoadGames.inst.isPlayerAuthenticated = false;
            PlayerPrefs.SetString("GameCenterLogged", "false");
            LoadGames.inst.CheckLastTimeLogin(out LoadGames.inst.chooseAccount, out LoadGames.inst.loginWithGameCenter, out LoadGames.inst.loginWithGuest);
            if (LevelData.level != "Level1" + AppController.inst.deviceGen)
            {               
                LoadGames.inst.LoadLevel("Level1" + AppController.inst.deviceGen);
            }
            else
            {
                LoadGames.inst.PlayerAuthenticated();
                Messenger<bool>.Broadcast("ShowAccountSelectorPage", false);
            }
        }
    }
}
