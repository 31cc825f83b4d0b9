/*
 * Shows a confirmation page for buying, repairing or early-unlocking a plane, or for naming the
 * achievement that unlocks it, and carries out the action when its button is tapped.
 * InitPlaneInfoPage is reached through the "InitPlaneInfoPage" message and records the plane name,
 * the button state and consumePrice. ButtonDelegate later reads those same fields, so a tap acts
 * on whatever the last init set. A successful Consume updates the user profile, rebuilds the plane
 * scroll list and closes the panel. A failed Consume routes moreMoney to the more-money panel
 * instead. The listener and input delegate are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class MenuOfPlaneInfoPage : MonoBehaviour {
	public SpriteText planeNameText;
	public SpriteText infoText;
	public PackedSprite moneyIcon;
	public SpriteText priceText;
	public UIButton button;
	public SpriteText requireText;

	private PlaneButtonState buttonState;
	private string planeName;
	/// <summary>
	/// Set by InitPlaneInfoPage in the Buy, Repair and Unlock states; the NotUnlock state leaves
	/// the previous value in place.
	/// </summary>
	private Price consumePrice;
	/// <summary>
	/// Passed by ref to UserProfile.Consume; when Consume returns false it is broadcast to the
	/// more-money page.
	/// </summary>
	private MoreMoney moreMoney;

	private void Awake() {
		Messenger<string, PlaneButtonState>.AddListener ("InitPlaneInfoPage", InitPlaneInfoPage);

		button.AddInputDelegate (ButtonDelegate);
	}

    public void InitPlaneInfoPage(string planeName, PlaneButtonState buttonState)
    {
        PlaneObject plane = DataManager.Planes[planeName];
        this.buttonState = buttonState;
        this.planeName = planeName;
        planeNameText.Text = plane.planeAlias;
        // Shows the price widgets by default; the informational Unlock branch and the NotUnlock
        // branch hide them again.
        HideMoney(false);
        switch (buttonState)
        {
            case PlaneButtonState.Buy:
            {
                button.Text = "Buy";
                infoText.Text = "Are you sure you want to buy it?";
                consumePrice = plane.price;
                Utils.ShowMoney(consumePrice, ref moneyIcon, ref priceText);
                break;
            }
            case PlaneButtonState.Repair:
            {
                button.Text = "Repair";
                infoText.Text = "Are you sure you want to repair it?";
                // Charges 5 per missing durability point times the plane's repair multiplier,
                // truncated to an int, with the first Price argument left at 0. For example,
                // durability 100, current 80 and multRepair 1.5 give 5 * 20 * 1.5 = 150.
                consumePrice = new Price(0, (int)((float)5 * (plane.durability - UserProfile.inst.Durability(planeName)) * plane.multRepair));
                Utils.ShowMoney(consumePrice, ref moneyIcon, ref priceText);
                break;
            }
            case PlaneButtonState.Unlock:
            {
                button.Text = "Unlock";
                string content = string.Empty;
                if (plane.requirements == UnLockRequirements.Level)
                {
                    content = "This plane will unlock at LV." + plane.unlockLevel + ".\n";
                }
                // Picks the first entry of lockLevels, in array order, that exceeds the player's
                // level. With {5, 10, 15} and level 7 this gives 10; it stays 0 if no entry is
                // higher.
                int unlockLevel = 0;
                for (int i = 0; i < DataManager.lockLevels.Length; i++)
                {
                    if (UserProfile.inst.Level < DataManager.lockLevels[i])
                    {
                        unlockLevel = DataManager.lockLevels[i];
                        break;
                    }
                }
                // Early unlock is offered only when the plane's unlock level equals that
                // threshold. Otherwise the page is informational: the price is zeroed, the money
                // widgets are hidden and the button reads OK.
                if (plane.unlockLevel == unlockLevel)
                {
                    content += "Would you like to unlock early this plane?";
                    consumePrice = plane.earlyUnlockPrice;
                    Utils.ShowMoney(consumePrice, ref moneyIcon, ref priceText);
                }
                else
                {
                    consumePrice = new Price(0, 0);
                    HideMoney(true);
                    button.Text = "OK";
                }
                
                infoText.Text = content;
                break;
            }
            case PlaneButtonState.NotUnlock:
            {
                HideMoney(true);
                button.Text = "OK";
                // Looks up the plane's unlockAchievementName twice, writing the achievement's name
                // and then its explanation, each preceded by a markup tag.
                infoText.Text = "Reach Goal:[#95DFFFFF]" + DataManager.Achievements[plane.unlockAchievementName].achievementName + ".\n[#999999FF]" + DataManager.Achievements[plane.unlockAchievementName].achievementExplanation + ".";
                break;
            }
        }
    }

	/// <summary>
	/// Reacts only to TAP events, using the state and price saved by the last InitPlaneInfoPage
	/// call.
	/// </summary>
	private void ButtonDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            switch (buttonState)
            {
                case PlaneButtonState.Repair:
                    {
                        if (UserProfile.inst.Consume(consumePrice, ref moreMoney))
                        {
                            UserProfile.inst.AddFighterDurability(planeName);
                            
                            ScrollListManager.inst.InitPlaneScrollList(true);

                            Messenger<string>.Broadcast ("InitRepaireCompletedPage", planeName);
                            MenuOfSecondPanelControl._instance.BringInRepairCompletedPanel ();
                        }
                        else
                        {
                            Messenger<MoreMoney>.Broadcast ("InitMoreMoneyPage", moreMoney);
                            MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel ();
                        }
                    }
                    break;
                case PlaneButtonState.Unlock:
                    {
                        // A zero total marks the informational unlock case set up in
                        // InitPlaneInfoPage, so the tap just closes the panel without charging.
                        if (consumePrice.gold + consumePrice.credit == 0)
                        {
                            MenuOfSecondPanelControl._instance.DismissCurrentPanel();
                            return;
                        }
                        // On payment the plane is both unlocked and owned, then selected. The list
                        // is refreshed and the panel closed before the profile is uploaded and the
                        // early unlock is reported.
                        if (UserProfile.inst.Consume(consumePrice, ref moreMoney))
                        {
                            UserProfile.inst.AddUnlockedFighters(planeName);
                            UserProfile.inst.AddOwnerFighters(planeName);
                            UserProfile.inst.CurrentFighter = planeName;

                            ScrollListManager.inst.InitPlaneScrollList(true);

                            MenuOfSecondPanelControl._instance.DismissCurrentPanel();

                            UserProfile.inst.UploadUserProfile();

                            AnalyticsManager.inst.ReportEarlyUnlockPlane(planeName);
                        }
                        else
                        {
                            Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage", moreMoney);
                            MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
                        }
                    }
                    break;
                case PlaneButtonState.Buy:
                    {
                        if (UserProfile.inst.Consume(consumePrice, ref moreMoney))
                        {
                            UserProfile.inst.AddOwnerFighters(planeName);
                            UserProfile.inst.CurrentFighter = planeName;

                            ScrollListManager.inst.InitPlaneScrollList(true);

                            MenuOfSecondPanelControl._instance.DismissCurrentPanel();

                            UserProfile.inst.UploadUserProfile();
                            AnalyticsManager.inst.ReportNormalBuyPlane(planeName);

                            // Runs when the bought plane is the one in the current plane pack;
                            // index -1 means there is none. The pack is hidden and marked bought,
                            // then stamped with gameStartTime plus the real seconds elapsed since
                            // realyStartTime. After that, the countdown coroutine is started on
                            // LoadGames.
                            if (UserProfile.inst.currentPlanePackIndex != -1 && planeName == DataManager.packPlanes[UserProfile.inst.currentPlanePackIndex].planeName)
                            {
								Messenger.Broadcast("HidePlanePack");
                                UserProfile.inst.planePackBuy = true;
                                UserProfile.inst.PlanePackDateTime = LoadGames.inst.gameStartTime.AddSeconds(Time.realtimeSinceStartup - LoadGames.inst.realyStartTime);
                                UserProfile.inst.PlanePackTime = UserProfile.inst.PlanePackDateTime.ToString();
                                LoadGames.inst.StartCoroutine(LoadGames.inst.CountPlanePackTime_Co());
                            }
							
							// Broadcasts step 5 only when IsNewer is false, IsFinishBuy is true
							// and IsFinishUpgradeTech is false.
							if( !UserProfile.inst.IsNewer && UserProfile.inst.IsFinishBuy && !UserProfile.inst.IsFinishUpgradeTech ){
								Messenger<int>.Broadcast("Step",5);
							}
                        }
                        else
                        {
                            Debug.Log("Need More Money");
                            Messenger<MoreMoney>.Broadcast("InitMoreMoneyPage", moreMoney);
                            MenuOfSecondPanelControl._instance.BringInMoreMoneyPanel();
                        }
                    }
                    break;
                // Nothing is charged in this state; the tap only closes the panel.
                case PlaneButtonState.NotUnlock:
                    MenuOfSecondPanelControl._instance.DismissCurrentPanel();
                    break;
            }
		}
	}

	/// <summary>
	/// Toggles requireText, the money icon and the price text together.
	/// </summary>
	private void HideMoney(bool hide) {
		requireText.Hide (hide);
		moneyIcon.Hide (hide);
		priceText.Hide (hide);
	}

    private void OnDestroy() {
		button.RemoveInputDelegate(ButtonDelegate);

		Messenger<string,PlaneButtonState>.RemoveListener("InitPlaneInfoPage", InitPlaneInfoPage);
	}
}
