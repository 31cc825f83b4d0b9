// Level4, the battle scene, as the host builds it (see Scenes): the managers, cameras and HUD that the battle code
// finds by inst/FindObjectOfType, GameObject.Find paths and the names its handlers switch on.
using System;
using UnityEngine;

public static class Battle4
{
    public static void Build(SceneBuilder b)
    {
        b.Add("GameManager", typeof(PhotonView), typeof(GameManager));
        b.links["GameManager.menuOfGame"] = "/UI";
        b.Add("Managers", typeof(TextManager), typeof(CameraManager), typeof(ExplosionManager), typeof(DFMController),
            typeof(SceneManager));
        b.Add("TrainingManager", typeof(TrainingManager));
        // The notices TextManager brings in and out: each text or backdrop with its panel.
        foreach (string text in new[] { "XPText", "waveText", "infoText" })
        {
            b.Add("UI/Texts/" + text, typeof(SpriteText), typeof(UIPanel));
            b.links["TextManager." + text] = "/UI/Texts/" + text;
        }
        b.Add("UI/Texts/infoBack", typeof(PackedSprite), typeof(UIPanel));
        b.links["TextManager.infoBack"] = "/UI/Texts/infoBack";
        b.Get<SceneManager>("Managers").skyBoxMaterial = new Material((Shader)null);
        b.Add("Pools", typeof(PoolManager)).GetComponent<PoolManager>().pools = new[]
        {
            BattlePrefabs.Pool("MissilePool"), BattlePrefabs.Pool("CannonPool"), BattlePrefabs.Pool("TargetRectPool"),
            BattlePrefabs.Pool("DamageSmokePool"), BattlePrefabs.Pool("BigExplosionPool"),
            BattlePrefabs.Pool("SmallExplosionPool"), BattlePrefabs.Pool("MissileExplosionPool"),
            BattlePrefabs.Pool("CannonExplosionPool"), BattlePrefabs.Pool("CannonToTerrainExplosionPool")
        };

        // Cameras: the HUD's, the look-on and auto cameras the Bridge hands to the planes.
        // The HUD's camera, set by HUDCameraSetting to draw the HUD over the sky; drawn last.
        b.Add("HUDCamera", typeof(Camera), typeof(HUDCameraSetting)).GetComponent<Camera>().depth = 1f;
        b.links["HUDCameraSetting.renderCamera"] = "/HUDCamera";
        b.Add("LookOnCamera", typeof(Camera), typeof(EF2PostEffect), typeof(LookOnCameraController));
        b.Add("AutoCameraRig/AutoCamera", typeof(Camera), typeof(EF2PostEffect), typeof(ZoomCameraCombine), typeof(AutoCamera));
        b.Add("Bridge", typeof(Bridge));
        b.links["Bridge.HUDCamera"] = "/HUDCamera";
        b.links["Bridge.HUDCamera_camera"] = "/HUDCamera";
        b.links["Bridge.lookOnCamera"] = "/LookOnCamera";
        b.links["Bridge.autoCamera"] = "/AutoCameraRig/AutoCamera";
        b.links["Bridge.autoCameraScript"] = "/AutoCameraRig/AutoCamera";
        b.links["CameraManager.HUDCamera"] = "/HUDCamera";
        b.links["CameraManager.lookOnCamera"] = "/LookOnCamera";
        b.links["CameraManager.autoCamera"] = "/AutoCameraRig/AutoCamera";
        b.Add("TargetRectLock", typeof(ItweenMove));

        // The UI root: MenuOfGame and its pages; the pause and game-over pages come from their prefabs.
        b.Add("UI", typeof(MenuOfGame));
        b.Add("UI/Radar");
        foreach (string panel in new[] { "HUDKeep", "OverText", "BackLine" })
            b.Add("UI/" + panel, typeof(UIPanel));
        b.links["MenuOfGame.HUDPage"] = "/UI/HUDPage";
        b.links["MenuOfGame.HUDKeep"] = "/UI/HUDKeep";
        b.links["MenuOfGame.overTextPanel"] = "/UI/OverText";
        b.links["MenuOfGame.backLine"] = "/UI/BackLine";
        foreach (string loaded in new[] { "pausePage", "GameOverPage", "GameOverPageBack", "coopGameOverPage", "versusGameOverPage", "currentPage" })
            b.links["MenuOfGame." + loaded] = "/none";
        // The results page is in the scene from the start (dismissed), so that it hears the match's messages (a
        // new best wave, the VS points) before MenuOfGame finds it under /UI at the end.
        GameObject over = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MenuPrefabs/" + Scenes.Gen + "/GameOverPage", typeof(GameObject)));
        over.name = "GameOverPage";
        over.transform.parent = b.Add("UI").transform;
        over.GetComponent<UIPanel>().IsDismissed = true;
        b.Add("UI/TransparentBKG", typeof(UIPanel), typeof(MenuOfTransparentBKGPage));
        Scenes.Popup(b);
        foreach (string panel in new[] { "UI/TransparentBKG", "UI/Popup", "UI/OverText", "UI/BackLine", "UI/Texts/XPText",
            "UI/Texts/waveText", "UI/Texts/infoText", "UI/Texts/infoBack" })
            b.Get<UIPanel>(panel).IsDismissed = true;
        // Training: the start page (Skip/Continue) TrainingManager brings in, the completion page, and the sprite
        // of the backdrop that the completion hides.
        b.Add("UI/TrainingStartPage/SkipButton", typeof(UIButton));
        b.Add("UI/TrainingStartPage/ContinueButton", typeof(UIButton));
        b.Add("UI/TrainingStartPage", typeof(UIPanel), typeof(MenuOfTrainingStartPage));
        b.links["MenuOfTrainingStartPage.skipBtn"] = "/UI/TrainingStartPage/SkipButton";
        b.links["MenuOfTrainingStartPage.continueBtn"] = "/UI/TrainingStartPage/ContinueButton";
        b.links["TrainingManager.myStartPanel"] = "/UI/TrainingStartPage";
        b.Add("UI/TrainCompletePage/MainMenuButton", typeof(UIButton));
        b.Add("UI/TrainCompletePage", typeof(UIPanel), typeof(MenuOfTrainCompletePage));
        b.links["MenuOfTrainCompletePage.mainMenuBtn"] = "/UI/TrainCompletePage/MainMenuButton";
        b.links["MenuOfGame.trainCompletePage"] = "/UI/TrainCompletePage";
        b.Add("UI/TransparentBKG/Backdrop", typeof(SimpleSprite));
        foreach (string panel in new[] { "UI/TrainingStartPage", "UI/TrainCompletePage" })
            b.Get<UIPanel>(panel).IsDismissed = true;
        MenuOfGame game = b.Get<MenuOfGame>("UI");
        game.backPage_iph5 = (GameObject)Prefabs.Build("Prefabs/MenuPrefabs/" + Scenes.Gen + "/GameOverBack", typeof(GameObject));
        game.backPage_iph4 = game.backPage_iph5;

        // The HUD: buttons named as MenuOfHUDPage's handlers switch on them.
        b.Add("UI/HUDPage", typeof(UIPanel), typeof(MenuOfHUDPage));
        string[][] buttons =
        {
            new[] { "pauseButton", "PauseButton" }, new[] { "speedUpButton", "SpeedUpbutton" },
            new[] { "speedDownButton", "SpeedDownButton" }, new[] { "DFMButton", "DFMButton" },
            new[] { "cameraButton", "CameraButton" }, new[] { "cannonButton", "CannonButton" },
            new[] { "missileButton", "MissileButton" }, new[] { "cannonChangeButton", "CannonChangeButton" },
            new[] { "missileChangeButton", "MissileChangeButton" },
        };
        foreach (string[] button in buttons)
        {
            b.Add("UI/HUDPage/" + button[1], typeof(UIButton)).transform.position = new Vector3(440f, -200f, 0f);
            b.links["MenuOfHUDPage." + button[0]] = "/UI/HUDPage/" + button[1];
        }
        b.Add("UI/HUDPage/CannonCenter", typeof(MenuOfChangeWeapon)).GetComponent<MenuOfChangeWeapon>().weapon = Weapon.Cannon;
        b.Add("UI/HUDPage/CannonCenter/Cannon/G230", typeof(UIProgressBar));
        b.Add("UI/HUDPage/MissileCenter", typeof(MenuOfChangeWeapon)).GetComponent<MenuOfChangeWeapon>().weapon = Weapon.Missile;
        b.links["MenuOfHUDPage.cannonChange"] = "/UI/HUDPage/CannonCenter";
        b.links["MenuOfHUDPage.missileChange"] = "/UI/HUDPage/MissileCenter";
        // The control pad that ExecuteOrder finds for a pilot who chose it: the knob and its base, each drawn by a
        // renderer, the base's button giving the touch area.
        b.Add("UI/HUDPage/JoyStick", typeof(JoyStickControl));
        b.Add("UI/HUDPage/JoyStick/FrontStick", typeof(MeshRenderer));
        b.Add("UI/HUDPage/JoyStick/BackStick", typeof(MeshRenderer), typeof(UIButton)).GetComponent<UIButton>().SetSize(160, 160);
        b.links["JoyStickControl.frontStickTF"] = "FrontStick";
        b.links["JoyStickControl.backStickTF"] = "BackStick";
        b.links["JoyStickControl.HUDCamera"] = "/HUDCamera";
        // The pad in the lower left of the screen (placed with its knob and base), the buttons on the right.
        b.Add("UI/HUDPage/JoyStick").transform.position = new Vector3(-400f, -160f, 0f);
        b.Add("UI/HUDPage/Reticle");
        b.Add("UI/HUDPage/AutoTarget", typeof(MeshRenderer));
        OnlineScene.Battle(b);
    }
}
