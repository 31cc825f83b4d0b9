/*
 * Builds the task list: one daily reward row, one row per VS-point threshold, then one row per
 * achievement. The first call creates 43 rows and adds them to the scroll list, and later
 * "InitTaskSelector" broadcasts fill the same rows again without adding new ones. Each pass resets
 * UserProfile.completedNumbers, shows it as a percentage of 43, and broadcasts UpdatePush.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuOfTaskSelectorPage : MonoBehaviour
{
    public UIScrollList scrollList;
    public Object taskContainerItemPrefab;
    public SpriteText completedText;

    /// <summary>
    /// Row order: index 0 is the daily reward, 1 to the VS threshold count are the challenges, and
    /// achievements follow.
    /// </summary>
    private List<TaskSelectorItem> taskSelectorItems = new List<TaskSelectorItem>();

    void Awake()
    {
    }

    private void Start()
    {
        InitTaskSelector(false);
        // The listener is added after the first build, so broadcasts refresh rows that already
        // exist.
        Messenger<bool>.AddListener("InitTaskSelector", InitTaskSelector);
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("InitTaskSelector", InitTaskSelector);
    }
    
    private void InitTaskSelector(bool refresh)
    {
        MonoSingleton<UserProfile>.inst.completedNumbers = 0;

        // A refresh re-runs the row setups below, so the counter is rebuilt before the percentage
        // is shown.
        if (scrollList.Count == 0)
        {
            if (taskContainerItemPrefab == null)
            {
                // Without an assigned prefab, one is loaded from a folder named after the device
                // generation.
                taskContainerItemPrefab = Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/TaskSelectorItem", typeof(GameObject));
            }

            // The row count is fixed at 43 and must cover 1 + VS thresholds + achievements; the
            // percentage below also divides by 43.
            for (int i = 0; i < 43; i++)
            {
                taskSelectorItems.Add((GameObject.Instantiate(taskContainerItemPrefab) as GameObject).GetComponent<TaskSelectorItem>());
            }

            // The daily reward cycles through five entries: day 1 and day 6 use index 0, and day 7
            // uses index 1.
            Price tolPrice = new Price(MenuOfDailyRewardsPage.rewardGolds[(MonoSingleton<UserProfile>.inst.DailyAwardCount - 1) % 5],
                                      MenuOfDailyRewardsPage.rewardSilvers[(MonoSingleton<UserProfile>.inst.DailyAwardCount - 1) % 5]);

            taskSelectorItems[0].SetUp("DailyReward(" + MonoSingleton<UserProfile>.inst.DailyAwardCount + "Day)", "Land on Egg Fighters evey day,and obtain surprised awards!",
                                        Utils.ShowPrice(tolPrice), true);

            scrollList.AddItem(taskSelectorItems[0].gameObject);

            // The flag marks only the first threshold the rating has not reached. With thresholds
            // [100, 200, 300] and a rating of 150, row 1 shows as reached, row 2 gets the extra
            // true argument, and row 3 is set up normally.
            bool flag = false;
            for (int i = 0; i < DataManager.VSPointsForReward.Length; i++)
            {
                if (flag == false && MonoSingleton<UserProfile>.inst.TempVSRating < DataManager.VSPointsForReward[i])
                {
                    flag = true;
                    taskSelectorItems[i + 1].SetUpVSPoint("DailyChallenge " + (i + 1), "VS Point reach " + DataManager.VSPointsForReward[i],
                                                          Utils.ShowPrice(new Price(MenuOfVSPointRewardPage.golds[i], MenuOfVSPointRewardPage.silvers[i])),
                                                          MonoSingleton<UserProfile>.inst.TempVSRating >= DataManager.VSPointsForReward[i] ? true : false, true);
                }
                else
                {
                    taskSelectorItems[i + 1].SetUpVSPoint("DailyChallenge " + (i + 1), "VS Point reach " + DataManager.VSPointsForReward[i],
                                                            Utils.ShowPrice(new Price(MenuOfVSPointRewardPage.golds[i], MenuOfVSPointRewardPage.silvers[i])),
                                                            MonoSingleton<UserProfile>.inst.TempVSRating >= DataManager.VSPointsForReward[i] ? true : false);
                }

                scrollList.AddItem(taskSelectorItems[i + 1].gameObject);
            }

            for (int i = 0; i < DataManager.Achievements.Count; i++)
            {
                string achievementNumber = (i + 1).ToString();
                // Achievements are looked up by keys "1" to the count, so the keys must be
                // consecutive from 1.
                taskSelectorItems[DataManager.VSPointsForReward.Length + 1 + i].SetUp(DataManager.Achievements[achievementNumber].achievementName,
                            DataManager.Achievements[achievementNumber].achievementExplanation, Utils.ShowPrice(DataManager.Achievements[achievementNumber].reward),
                            MonoSingleton<UserProfile>.inst.Achievements.Contains(achievementNumber) ? true : false);
                scrollList.AddItem(taskSelectorItems[DataManager.VSPointsForReward.Length + 1 + i].gameObject);
            }
        }
        else
        {
            // The refresh branch repeats the setup on the existing rows but does not add them to
            // the scroll list again.
            Price tolPrice = new Price(MenuOfDailyRewardsPage.rewardGolds[(MonoSingleton<UserProfile>.inst.DailyAwardCount - 1) % 5],
                                      MenuOfDailyRewardsPage.rewardSilvers[(MonoSingleton<UserProfile>.inst.DailyAwardCount - 1) % 5]);

            taskSelectorItems[0].SetUp("DailyReward(" + MonoSingleton<UserProfile>.inst.DailyAwardCount + "Day)", "Land on Egg Fighters evey day,and obtain surprised awards!",
                                        Utils.ShowPrice(tolPrice), true);

            bool flag = false;
            for (int i = 0; i < DataManager.VSPointsForReward.Length; i++)
            {
                if (flag == false && MonoSingleton<UserProfile>.inst.TempVSRating < DataManager.VSPointsForReward[i])
                {
                    flag = true;
                    taskSelectorItems[i + 1].SetUpVSPoint("DailyChallenge " + (i + 1), "VS Point reach " + DataManager.VSPointsForReward[i], Utils.ShowPrice(new Price(MenuOfVSPointRewardPage.golds[i], MenuOfVSPointRewardPage.silvers[i])),
                                                           MonoSingleton<UserProfile>.inst.TempVSRating >= DataManager.VSPointsForReward[i] ? true : false, true);
                }
                else
                {
                    taskSelectorItems[i + 1].SetUpVSPoint("DailyChallenge " + (i + 1), "VS Point reach " + DataManager.VSPointsForReward[i], Utils.ShowPrice(new Price(MenuOfVSPointRewardPage.golds[i], MenuOfVSPointRewardPage.silvers[i])),
                                                           MonoSingleton<UserProfile>.inst.TempVSRating >= DataManager.VSPointsForReward[i] ? true : false);
                }
            }

            for (int i = 0; i < DataManager.Achievements.Count; i++)
            {
                string achievementNumber = (i + 1).ToString();
                taskSelectorItems[DataManager.VSPointsForReward.Length + 1 + i].SetUp(DataManager.Achievements[achievementNumber].achievementName,
                            DataManager.Achievements[achievementNumber].achievementExplanation, Utils.ShowPrice(DataManager.Achievements[achievementNumber].reward),
                            MonoSingleton<UserProfile>.inst.Achievements.Contains(achievementNumber) ? true : false);
            }
        }

        // With 10 completed, 10 / 43 × 100 ≈ 23.26, shown as "Complete : 23%".
        completedText.Text = "Complete : " + (((float)MonoSingleton<UserProfile>.inst.completedNumbers / 43f) * 100f).ToString("F0") + "%";
        // UpdatePush is broadcast after every build and every refresh.
        Messenger.Broadcast("UpdatePush");
    }
}
