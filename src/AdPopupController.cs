/*
 * Decides which promotional popup the main menu shows at launch and when the app resumes. On start
 * it shows the daily reward, waits two seconds and tries an ad, and only if no ad was requested
 * waits two more seconds and tries the purchase panel, falling back to a plane gift. The ad,
 * purchase and gift popups are gated by CanPop, and each keeps its own last-shown time, and for
 * two of them a count, in PlayerPrefs, so cooldowns survive restarts.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdPopupController : MonoBehaviour
{
    /// <summary>
    /// CanPop is checked once here and again inside each later popup, so the menu state is read
    /// afresh after each two-second wait.
    /// </summary>
    private IEnumerator Start()
    {
        if (CanPop())
        {
            PopDailyReward();
            yield return new WaitForSeconds(2f);
            if (!PopAD())
            {
                yield return new WaitForSeconds(2f);
                if(!PopIAP())
                {
                    PopPlaneGift();
                }
            }
        }
    }

    /// <summary>
    /// On resume (pause is false) only the ad is tried, after two seconds; the reward, purchase and
    /// gift popups appear only through Start.
    /// </summary>
    private IEnumerator OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            yield return new WaitForSeconds(2f);
            PopAD();
        }
    }

    /// <summary>
    /// Returns whether an ad was requested. With no stored ADTIME the ad shows at once; otherwise
    /// at least 30 minutes must have passed. An unparsable stored value is treated as now, giving a
    /// zero gap and no ad. This class reads ADTIME but never writes it.
    /// </summary>
    private bool PopAD()
    {
        if (!CanPop())
            return false;
        if (PlayerPrefs.HasKey(PlayerPrefsManager.ADTIME))
        {
            DateTime time;
            if (!DateTime.TryParse(PlayerPrefs.GetString(PlayerPrefsManager.ADTIME), out time))
                time = DateTime.Now;
            if ((DateTime.Now - time).TotalMinutes >= 30)
            {
                ADManager.inst.PopAD();
                return true;
            }
            else
                return false;
        }
        else
        {
            ADManager.inst.PopAD();
            return true;
        }
    }

    /// <summary>
    /// GIFTNUM counts gifts on the date of the last gift, and a five-hour gap is always required.
    /// Example: a gift at 08:00 leaves the count at 1; at 14:00 the gap is 6 hours, so a gift is
    /// given and the count becomes 2; at 20:00 the count of 2 blocks it; at 09:00 the next day the
    /// date differs, so a gift is given and the count resets to 1.
    /// </summary>
    private void PopPlaneGift()
    {
        if (!CanPop())
            return;
        if (PlayerPrefs.HasKey(PlayerPrefsManager.GIFTTIME))
        {
            // Parse reads back the text written by DateTime.Now.ToString() below; both use the
            // current culture.
            DateTime lastPopTime = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsManager.GIFTTIME));
            if ((DateTime.Now - lastPopTime).TotalHours >= 5)
            {
                if (lastPopTime.Date == DateTime.Now.Date && PlayerPrefs.HasKey(PlayerPrefsManager.GIFTNUM))
                {
                    int num = PlayerPrefs.GetInt(PlayerPrefsManager.GIFTNUM);
                    if (num < 2)
                    {
                        IAPFighterPusher.inst.PushRandomPlane();
                        PlayerPrefs.SetString(PlayerPrefsManager.GIFTTIME, DateTime.Now.ToString());
                        PlayerPrefs.SetInt(PlayerPrefsManager.GIFTNUM, 2);
                    }
                }
                else
                {
                    IAPFighterPusher.inst.PushRandomPlane();
                    PlayerPrefs.SetString(PlayerPrefsManager.GIFTTIME, DateTime.Now.ToString());
                    PlayerPrefs.SetInt(PlayerPrefsManager.GIFTNUM, 1);
                }
            }
        }
        else
        {
            IAPFighterPusher.inst.PushRandomPlane();
            PlayerPrefs.SetString(PlayerPrefsManager.GIFTTIME, DateTime.Now.ToString());
        }
    }

    private bool PopIAP()
    {
        if (!CanPop())
            return false;
        // today is parsed only to get the weekday; the same string is also searched for two
        // month-day fragments, so the panel is offered on weekends and on those dates.
        DateTime currentTime = DateTime.Parse(UserProfile.inst.today);
        DayOfWeek week = currentTime.DayOfWeek;
        if (week == DayOfWeek.Saturday || week == DayOfWeek.Sunday || UserProfile.inst.today.Contains("-4-1") || UserProfile.inst.today.Contains("-12-25"))
        {
            if (PlayerPrefs.HasKey(PlayerPrefsManager.IAPTIME))
            {
                DateTime lastPopTime = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsManager.IAPTIME));
                // Same counting as the plane gift but with a two-hour gap; the return value tells
                // Start whether to fall back to the gift.
                if ((DateTime.Now - lastPopTime).TotalHours >= 2)
                {
                    if (lastPopTime.Date == DateTime.Now.Date && PlayerPrefs.HasKey(PlayerPrefsManager.IAPNUM))
                    {
                        int num = PlayerPrefs.GetInt(PlayerPrefsManager.IAPNUM);
                        if (num < 2)
                        {
                            MenuOfFirshPanelControl._instance.BringInIAPPanel();
                            PlayerPrefs.SetString(PlayerPrefsManager.IAPTIME, DateTime.Now.ToString());
                            PlayerPrefs.SetInt(PlayerPrefsManager.IAPNUM, 2);
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        MenuOfFirshPanelControl._instance.BringInIAPPanel();
                        PlayerPrefs.SetString(PlayerPrefsManager.IAPTIME, DateTime.Now.ToString());
                        PlayerPrefs.SetInt(PlayerPrefsManager.IAPNUM, 1);
                        return true;
                    }
                }
                else
                    return false;
            }
            else
            {
                MenuOfFirshPanelControl._instance.BringInIAPPanel();
                PlayerPrefs.SetString(PlayerPrefsManager.IAPTIME, DateTime.Now.ToString());
                return true;
            }
        }
        else
            return false;
    }

    /// <summary>
    /// Shows the reward whenever the stored string differs from today, then stores today, so it
    /// appears once per value of today; a missing key counts as a new day.
    /// </summary>
    private void PopDailyReward()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsManager.DAILYREWARD))
        {
            if (PlayerPrefs.GetString(PlayerPrefsManager.DAILYREWARD) != UserProfile.inst.today)
            {
                MenuOfFirshPanelControl._instance.BringInDailyRewardPanel();
                PlayerPrefs.SetString(PlayerPrefsManager.DAILYREWARD, UserProfile.inst.today);
            }
        }
        else
        {
            MenuOfFirshPanelControl._instance.BringInDailyRewardPanel();
            PlayerPrefs.SetString(PlayerPrefsManager.DAILYREWARD, UserProfile.inst.today);
        }
    }

    /// <summary>
    /// Blocks popups for new players, when IsFinishBuy is false, while a rename is pending (stored
    /// as the text "true"), when the root menu shows any panel but MainPage, and whenever a first,
    /// second or third level panel is open.
    /// </summary>
    private bool CanPop()
    {
        if (UserProfile.inst.IsNewer)
            return false;
        if (!UserProfile.inst.IsFinishBuy)
            return false;
        if (PlayerPrefs.HasKey(PlayerPrefsManager.NEEDCHANGENAME) && PlayerPrefs.GetString(PlayerPrefsManager.NEEDCHANGENAME) == "true")
            return false;
        if (MenuOfRootPanelControl._instance.currentPanel != null && MenuOfRootPanelControl._instance.currentPanel.name != "MainPage")
            return false;
        if (MenuOfFirshPanelControl._instance.currentPanel != null)
            return false;
        if (MenuOfSecondPanelControl._instance.currentPanel != null)
            return false;
        if (MenuOfThirdPanelControl._instance.currentPanel != null)
            return false;
        return true;
    }
}
