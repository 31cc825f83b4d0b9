using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// The menu jobs left after MenuTests3: VS-point rewards and the tasks, the goal and level-up pop-ups with
// the review panel, the ads; each from the start.
public class MenuTests4
{
    const string Top = "TopPage_iph5(Clone)/";

    [Fact]
    public void VsPointGoalsPayOnceTheTasksShowThemDoneGoalToastsComeInTurnAndAdsShowNothing()
    {
        using (HostRun run = new HostRun())
        {
            // The debug panel's AddVSRating: 60 VS points a press (the game's own code, as a versus match's result).
            string first = run.Play("tap SkipButton", "tap doneButton", "gui showAllButton", "gui ShowButton",
                "gui PopAD", "tap FreeButton", "screen",
                "gui AddVSRating", "gui AddVSRating", "tap VSPointRewardButton", "tap VSRewardButton", "screen",
                "gui AddVSRating", "gui AddVSRating", "gui AddVSRating", "screen",
                "tap vsRewardPanel/ContinueButton", "tap VSPointRewardButton", "screen",
                "gui Add PVP Wins", "screen", "tap achievementUnlockPage/OKButton", "screen",
                "tap achievementUnlockPage/OKButton", "screen");
            string[] screens = first.Split("> screen");
            // Ads: nothing shown, the Free button is hidden (Tapjoy off), the menu goes on.
            Assert.Contains("ADManager: PopAD (no ad service)", first);
            Assert.Contains("host: no control 'FreeButton' on screen", first);
            Assert.Contains("panel UI/MainPage", screens[1]);
            int gold = int.Parse(HostRun.Shown(first, Top + "goldText", 1));
            int silver = int.Parse(HostRun.Shown(first, Top + "silverText", 1));
            // 120 points: the 100-point goal pays 50 silver.
            Assert.Equal("120", HostRun.Shown(first, "vsRewardPanel/pointText", 2));
            Assert.Equal("50", HostRun.Shown(first, "vsRewardPanel/silverText", 2));
            Assert.Equal((silver + 50).ToString(), HostRun.Shown(first, Top + "silverText", 2));
            // 300 points: the 200- and 300-point goals pay 100 silver and 1 gold; the page shows all reached.
            Assert.Equal("150", HostRun.Shown(first, "vsRewardPanel/silverText", 3));
            Assert.Equal("1", HostRun.Shown(first, "vsRewardPanel/goldText", 3));
            Assert.Equal((silver + 150).ToString(), HostRun.Shown(first, Top + "silverText", 3));
            Assert.Equal((gold + 1).ToString(), HostRun.Shown(first, Top + "goldText", 3));
            // The tasks: the daily row and the three VS rows done, 4 of the page's 43.
            Assert.Equal("Complete : 9%", HostRun.Shown(first, "taskPanel/completedText", 4));
            // Two goals at once: the toast shows one, OK the other, OK again closes it.
            Assert.Contains("Veteran", HostRun.Shown(first, "achievementUnlockPage/contentText", 5));
            Assert.Contains("Victor", HostRun.Shown(first, "achievementUnlockPage/contentText", 6));
            Assert.DoesNotContain("panel UI/achievementUnlockPage", screens[7]);

            // A second start: the goals already paid are not paid again.
            JsonObject kept = run.Uploaded();
            Assert.Equal("3", (string)kept["vsRatingAwardCount"]);
            int keptGold = int.Parse((string)kept["gold"]);
            string second = run.Play("gui showAllButton", "gui ShowButton", "gui AddVSRating", "tap VSPointRewardButton",
                "tap VSRewardButton", "screen");
            Assert.Equal("360", HostRun.Shown(second, "vsRewardPanel/pointText"));
            Assert.Equal(keptGold.ToString(), HostRun.Shown(second, Top + "goldText"));
            Assert.DoesNotContain("Exception:", first + second);
        }
    }

    [Fact]
    public void AGoalReachedInABattleIsShownOnTheResultsAndOnAFifthLevelTheReviewIsAsked()
    {
        using (HostRun run = new HostRun())
        {
            run.Play("tap SkipButton", "tap doneButton");
            // The server keeps a level-10 pilot with 10 seconds short of an hour's flying; a device without a save
            // gets it back at the start.
            run.Restore(p =>
            {
                p["experience"] = "4400";
                p["level"] = "10";
                p["totleFlyTimes"] = "3590";
            });
            string output = run.Play("tap UI/MainPage/SingleButton", "tap UI/singlePanel/SingleButton", "tilt -0.63 0 -0.92",
                "wait 12", "tap PauseButton", "tap GiveUpButton", "wait 6", "screen",
                "tap OKButtonLarge", "screen", "tap ReviewPanel/Button", "screen");
            string[] screens = output.Split("> screen");
            // The battle's flying time makes the hour: the goal waits in the pop-up queue of the results page.
            Assert.Contains("panel UI/Popup", screens[1]);
            Assert.Contains("Fly for 1 hour", HostRun.Shown(output, "menuOfPopupAchievementUnlockPage/contentText", 1));
            // After the last pop-up, level 10 asks for a review; its button opens the store and it is not asked again.
            Assert.Contains("panel UI/ReviewPanel", screens[2]);
            Assert.Contains("[Application.OpenURL] http://127.0.0.1:", output);
            Assert.DoesNotContain("panel UI/ReviewPanel", screens[3]);
            Assert.Contains("\"Reviewed\"", File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
            Assert.Contains("11", (string)run.Uploaded()["achievements"]);
        }
    }
}
