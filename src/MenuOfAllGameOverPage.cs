/*
 * Fills in the end-of-match results screen for every game mode and credits survival rewards to the
 * user profile. Start hides the record sprite, sun effect and block button and subscribes to two
 * Messenger events. NewMaxWave and NotifyAddVsPoint only store state that SetUp reads later, so
 * those messages must arrive before SetUp for the record panel and the VS point to show. SetUp
 * labels the page by mode, finds the player's GameResult, writes every text field, sets up the two
 * weapon offer buttons, uploads the profile and opens the popup list one second later. Taps open
 * social sharing or a weapon info popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOfAllGameOverPage : MonoBehaviour {

    public SpriteText gameTimeText;
    public SpriteText gameTimeTitleText;
    public SpriteText stateText;
    public SpriteText waveNumText;
    public SpriteText waveText;
    public SpriteText killsText;
    public SpriteText killAndVsText;
    public SpriteText XPText;
    public SpriteText sliverText;
    public SpriteText myPlaneText;
    public PackedSprite recordSpr;
    public SunRotate mySun;
    public UIButton twitterButton;
    public UIButton fbButton;
    public UIButton blockButton;
    public WeaponBuyButton missileSpr;
    public WeaponBuyButton cannonSpr;
    public UIButton missileButton;
    public UIButton cannonButton;
    public UIPanel highPanel;

    public MenuOfWeaponInfoPop myWeaponInfoPop;

    /// <summary>
    /// Default weapon keys for the offer buttons. SprSetUp replaces them with discounted cannon and
    /// missile keys when any exist, and ButtonDelegate reads whichever values are current.
    /// </summary>
    private string weaponName1 = "G255";
    private string weaponName2 = "R73";
    /// <summary>
    /// Last VS point change received through NotifyAddVsPoint. It stays 0 if no message arrived,
    /// which SetUp shows as "+ 0".
    /// </summary>
    private int myAddVsPoint;
    /// <summary>
    /// Set only by NewMaxWave. SetUp checks it to decide whether the high panel slides in.
    /// </summary>
    private bool hasHighWave;

    void Start() {
        twitterButton.AddInputDelegate(ButtonDelegate);
        fbButton.AddInputDelegate(ButtonDelegate);
        missileButton.AddInputDelegate(ButtonDelegate);
        cannonButton.AddInputDelegate(ButtonDelegate);
        Messenger.AddListener("NewMaxWave", NewMaxWave);
        Messenger<int>.AddListener("NotifyAddVsPoint", NotifyAddVsPoint);
        recordSpr.Hide(true);
        mySun.gameObject.SetActiveRecursively(false);
        blockButton.gameObject.SetActiveRecursively(false);
        hasHighWave = false;
    }

    private void NotifyAddVsPoint(int points) {
        myAddVsPoint = points;
    }

    private void NewMaxWave() {
        recordSpr.Hide(false);
        mySun.gameObject.SetActiveRecursively(true);
        hasHighWave = true;
    }

    /// <summary>
    /// Undoes each subscription made in Start, so the buttons and Messenger keep no delegates
    /// pointing at this destroyed component.
    /// </summary>
    void OnDestroy() {
        twitterButton.RemoveInputDelegate(ButtonDelegate);
        fbButton.RemoveInputDelegate(ButtonDelegate);
        missileButton.RemoveInputDelegate(ButtonDelegate);
        cannonButton.RemoveInputDelegate(ButtonDelegate);
        Messenger.RemoveListener("NewMaxWave", NewMaxWave);
        Messenger<int>.RemoveListener("NotifyAddVsPoint", NotifyAddVsPoint);
    }

    /// <summary>
    /// Credits this user's red-camp result to the profile: credit, NPC kills overall and per plane,
    /// experience and fly time. Training mode or a missing red entry adds nothing. When the xp
    /// owner prop is above zero the experience is doubled, so an EXP of 150 adds 300.
    /// </summary>
    private void AddReward(int maxWave, string planeName, bool isSingle) {
        if (UserProfile.inst.gameInfo.gameMode != GameModes.Training && GameManager.inst.RedCampGameResults.ContainsKey(UserProfile.inst.UserId)) {
            UserProfile.inst.AddCredit(GameManager.inst.RedCampGameResults[UserProfile.inst.UserId].Credit);
            UserProfile.inst.KillsNpc += GameManager.inst.RedCampGameResults[UserProfile.inst.UserId].KillsNpc;
            UserProfile.inst.AddFighterKillsNpc(planeName, GameManager.inst.RedCampGameResults[UserProfile.inst.UserId].KillsNpc);
            if (UserProfile.inst.OwnerProps["xp"] > 0) {
                UserProfile.inst.Experience += GameManager.inst.RedCampGameResults[UserProfile.inst.UserId].EXP * 2;
            } else {
                UserProfile.inst.Experience += GameManager.inst.RedCampGameResults[UserProfile.inst.UserId].EXP;
            }
            UserProfile.inst.TotleFlyTime += GameManager.inst.RedCampGameResults[UserProfile.inst.UserId].GameTime;
        }
    }

    /// <summary>
    /// Walks the discount table and keeps the last key, in enumeration order, that is also a cannon
    /// key (weaponName1) or a missile key (weaponName2); with no match the defaults stay. The first
    /// SetUp argument is 1 for the missile slot and 0 for the cannon slot, the same indices the
    /// info popup uses.
    /// </summary>
    private void SprSetUp() {
        Dictionary<string, DiscountItem> temp = DataManager.discount;
        foreach (KeyValuePair<string, DiscountItem> pair in temp) {
            if (DataManager.Cannons.ContainsKey(pair.Key)) {
                weaponName1 = pair.Key;
            }
            if (DataManager.Missiles.ContainsKey(pair.Key)) {
                weaponName2 = pair.Key;
            }
        }
        missileSpr.SetUp(1, weaponName2);
        cannonSpr.SetUp(0, weaponName1);
    }

    public void SetUp() {
        string planeName = UserProfile.inst.CurrentFighter;
        // The displayed wave is CurrentWave minus one, so CurrentWave 8 shows 7.
        int maxWave = GameManager.inst.CurrentWave - 1;
        // Stays true for the versus modes and for any mode not listed. True switches the kills row
        // to VS points and hides the game time.
        bool isGame = true;
        switch (UserProfile.inst.gameInfo.gameMode) {
            case GameModes.SUR_COOP:
                waveNumText.Text = maxWave.ToString();
                waveNumText.Hide(false);
                waveText.Text = "WAVE:";
                AddReward(maxWave, planeName, false);
                isGame = false;
                break;
            // Training gets no wave text and no reward.
            case GameModes.Training:
                isGame = false;
                break;
            case GameModes.SUR_SINGLE:
                waveNumText.Text = maxWave.ToString();
                waveNumText.Hide(false);
                waveText.Text = "WAVE:";
                AddReward(maxWave, planeName, true);
                isGame = false;
                break;
            // Versus modes hide the wave number and reuse waveText for the outcome. An outcome
            // outside these four cases leaves waveText unchanged.
            case GameModes.VER_1v1:
            case GameModes.VER_2v2:
                waveNumText.Hide(true);
                switch (GameManager.inst.battleSituation) {
                    case BattleSituation.Victory:
                        waveText.Text = "YOU WIN!";
                        break;
                    case BattleSituation.Failure:
                        waveText.Text = "YOU LOSE!";
                        break;
                    case BattleSituation.Tie:
                        waveText.Text = "DRAW";
                        break;
                    case BattleSituation.Disconnect:
                        waveText.Text = "GAME OVER";
                        break;
                }
                break;
        }
        // Win counters rise only on a Victory in a versus mode; survival and training victories
        // change nothing here.
        if (GameManager.inst.battleSituation == BattleSituation.Victory) {
            if (UserProfile.inst.gameInfo.gameMode == GameModes.VER_1v1) {
                UserProfile.inst.Win1V1Games = UserProfile.inst.Win1V1Games + 1;
            } else if (UserProfile.inst.gameInfo.gameMode == GameModes.VER_2v2) {
                UserProfile.inst.Win2V2Games = UserProfile.inst.Win2V2Games + 1;
            }
        }
        // Starts from a new GameResult so the fields below still have an object to read when
        // neither camp lists this user.
        GameResult myGameResult = new GameResult();
        // Red-camp players read the red table. Anyone else, or a red player missing from it, falls
        // back to the blue table.
        if (UserProfile.inst.myCamp == Camps.Red && GameManager.inst.RedCampGameResults.ContainsKey(UserProfile.inst.UserId)) {
            myGameResult = GameManager.inst.RedCampGameResults[UserProfile.inst.UserId];
        } else {
            if (GameManager.inst.BlueCampGameResults.ContainsKey(UserProfile.inst.UserId)) {
                myGameResult = GameManager.inst.BlueCampGameResults[UserProfile.inst.UserId];
            }
        }
        gameTimeText.Text = Utils.TimeStringUseWord((int)myGameResult.GameTime);
        if (!isGame) {
            gameTimeText.Hide(false);
            gameTimeTitleText.Hide(false);
            killAndVsText.Text = "Kill";
            killsText.Text = myGameResult.KillsNpc.ToString();
        } else {
            gameTimeText.Hide(true);
            gameTimeTitleText.Hide(true);
            // Any player kill in this versus match reports the first-kill achievement with value
            // 1.
            if (myGameResult.KillsPlayerInBattle > 0) {
                Messenger<int>.Broadcast("ReportFirstKillAchievement", 1);
            }
            killAndVsText.Text = "VS.POINT";
            // Zero counts as a gain. A negative change is shown by its magnitude, so -12 becomes
            // "- 12".
            if (myAddVsPoint >= 0) {
                killsText.Text = "+ " + myAddVsPoint;
            } else {
                killsText.Text = "- " + Mathf.Abs(myAddVsPoint);
            }
        }
        // The X 2 tag appears beside the undoubled EXP; the doubling itself happens in AddReward,
        // which only the survival modes call.
        if (UserProfile.inst.OwnerProps["xp"] > 0) {
            XPText.Text = "+ " + myGameResult.EXP + "  [#00FF00]X 2";
        } else {
            XPText.Text = "+ " + myGameResult.EXP;
        }
        sliverText.Text = "+ " + myGameResult.Credit.ToString();
        myPlaneText.Text = DataManager.Planes[planeName].planeAlias;
        PlaneObject currentPlane = DataManager.Planes[planeName];
        // Durability is shown in tenths rounded to whole numbers, and turns red when below the
        // plane's full value: 734 of 1000 shows 73/100 in red.
        if (UserProfile.inst.Durability(planeName) < currentPlane.durability) {
            stateText.Text = "[#FF0000]" + Mathf.RoundToInt(UserProfile.inst.Durability(planeName) / 10f) + "/" + Mathf.RoundToInt(currentPlane.durability / 10f);
        } else {
            stateText.Text = "[#FFFFFF]" + Mathf.RoundToInt(UserProfile.inst.Durability(planeName) / 10f) + "/" + Mathf.RoundToInt(currentPlane.durability / 10f);
        }
        SprSetUp();
        // Only a NewMaxWave message received earlier in this page's life brings in the record
        // panel.
        if (hasHighWave) {
            highPanel.BringIn();
        }
        // The block button stays active for one second, until BringInList turns it off and opens
        // the popup list.
        blockButton.gameObject.SetActiveRecursively(true);
        Invoke("BringInList", 1f);
        // The xp prop is read above, before ReduceOwnerProp runs. The upload comes last so it
        // carries the rewards and win counters set earlier.
        UserProfile.inst.ReduceOwnerProp();
        UserProfile.inst.UploadUserProfile();
    }

    private void BringInList() {
        blockButton.gameObject.SetActiveRecursively(false);
        MenuOfPopupPage.inst.BringInPopupList(this.gameObject);
    }

    /// <summary>
    /// Acts on taps only, and only when MenuUtil.CheckEventExec allows the button name. The weapon
    /// cases dim the background, load the popup with the current weapon key and its slot index,
    /// then bring it in. The missile case matches the object name MissleButton.
    /// </summary>
    private void ButtonDelegate(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name)) {
                return;
            }
            switch (ptr.targetObj.name) {
                case "TwitterButton":
                    TwitterMgr.Inst.OnButtonDown();
                    break;
                case "FBButton":
                    FBMgr.Inst.OnButtonDown();
                    break;
                case "CannonButton":
                    MenuOfTransparentBKGPage.inst.BringIn(myWeaponInfoPop.gameObject);
                    myWeaponInfoPop.SetUp(0, weaponName1);
                    myWeaponInfoPop.BringIn();
                    break;
                case "MissleButton":
                    MenuOfTransparentBKGPage.inst.BringIn(myWeaponInfoPop.gameObject);
                    myWeaponInfoPop.SetUp(1, weaponName2);
                    myWeaponInfoPop.BringIn();
                    break;
            }
        }
    }
}
