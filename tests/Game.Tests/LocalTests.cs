using Xunit;

// Local (GameKit) and Game Center play, Game Center achievements and the on-screen debug panel.
public class LocalTests
{
    [Fact]
    public void LocalAndGameCenterMatchesFindNoPeerAndAGuestIsAskedToSignIn()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play(
                "tap multiButton", "tap LocalButton", "tap LocalVersusButton",
                "gui showAllButton", "gui ShowGameInfo", "screen",
                "tap LocalCoopSurvivalButton", "screen",
                "tap multiButton", "tap GameCenterButton", "tap VersusAutoMatchButton", "wait 5", "screen",
                "wait 5", "screen",
                "tap BackButton", "tap VersusInviteFriendsButton", "tap CoopSurvivalButton", "screen",
                "tap settingButton", "tap AccountButton", "tap GuestButton", "wait 10",
                "tap multiButton", "tap GameCenterButton", "tap VersusAutoMatchButton", "screen");
            Assert.DoesNotContain("host: no control", output);
            Assert.DoesNotContain("Exception:", output);
            string[] screens = output.Split("> screen");
            // The peer picker finds nobody and hands the input back: the second tap is taken.
            Assert.Contains("gui label: Game Info : VER_1v1|BLUETOOTH|", screens[1]);
            Assert.Contains("gui label: Game Info : SUR_COOP|BLUETOOTH|", screens[2]);
            Assert.Contains("panel UI/localPanel", screens[2]);
            // The auto-match search runs its 10 seconds and gives up.
            Assert.Equal("SEARCHING FOR GAME...", HostRun.Shown(output, "autoMatchPanel/ConnectingText", 3));
            Assert.Equal("60%", HostRun.Shown(output, "CircleProgressBar/text", 3));
            Assert.Contains("gui label: Game Info : VER_1v1|GAMECENTER|", screens[3]);
            Assert.Equal("SEARCHING FAILED. PLEASE TRY AGAIN LATER.", HostRun.Shown(output, "autoMatchPanel/ConnectingText", 4));
            // The invitations end in the matchmaker's failure; back on the Game Center page.
            Assert.Equal(2, output.Split("MatchmakerFailedEvent").Length - 1);
            Assert.Contains("panel UI/gameCenterPanel", screens[5]);
            Assert.Contains("gui label: Game Info : SUR_COOP|GAMECENTER|", screens[5]);
            // A guest who has not signed in to Game Center gets the sign-in alert instead of a search.
            Assert.Contains("alert: ALERT: Failed to Sign In to Game Center", screens[6]);
            Assert.DoesNotContain("panel UI/autoMatchPanel", screens[6]);
        }
    }

    [Fact]
    public void AnAchievementPaysItsRewardAndPopsUpOnce()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play("screen", "gui showAllButton", "gui Add PVP Wins", "screen",
                "gui Add PVP Wins", "screen");
            int gold = int.Parse(HostRun.Shown(output, "goldText", 1));
            int silver = int.Parse(HostRun.Shown(output, "silverText", 1));
            // 50 wins: "Veteran" (9, 10 gold) and the 10-win one (8, 1000 silver).
            Assert.Contains("Veteran", HostRun.Shown(output, "achievementUnlockPage/contentText", 2));
            Assert.Equal(gold + 10, int.Parse(HostRun.Shown(output, "goldText", 2)));
            Assert.Equal(silver + 1000, int.Parse(HostRun.Shown(output, "silverText", 2)));
            Assert.Equal(gold + 10, int.Parse(HostRun.Shown(output, "goldText", 3)));
            Assert.Equal(silver + 1000, int.Parse(HostRun.Shown(output, "silverText", 3)));
        }
    }

    [Fact]
    public void TheDebugPanelAddsMoneyAndExperienceAndResetsTheProfile()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play("screen", "gui showAllButton", "gui ShowButton", "gui AddMoney", "screen",
                "type #1 3", "gui AddWaveMoney", "screen", "gui AddExpernce", "wait 5", "screen",
                "gui showAllButton", "gui ShowButton", "gui Reset", "wait 10", "screen");
            string[] screens = output.Split("> screen");
            int gold = int.Parse(HostRun.Shown(output, "goldText", 1));
            int silver = int.Parse(HostRun.Shown(output, "silverText", 1));
            Assert.DoesNotContain("gui toggle", screens[1].Replace("gui toggle off: showAllButton", ""));
            Assert.Contains("gui button: Reset", screens[2]);
            Assert.Equal(gold + 100, int.Parse(HostRun.Shown(output, "goldText", 2)));
            Assert.Equal(silver + 1000, int.Parse(HostRun.Shown(output, "silverText", 2)));
            // Wave 3 typed into the field: that wave's 60 silver.
            Assert.Equal(silver + 1060, int.Parse(HostRun.Shown(output, "silverText", 3)));
            // 75000 experience: level 31 (3 gold a level) after the menu reloads.
            Assert.Equal("31", HostRun.Shown(output, "levelNumText", 4));
            Assert.Equal(gold + 100 + 90, int.Parse(HostRun.Shown(output, "goldText", 4)));
            // Reset: a new profile, through the login scene.
            Assert.Equal("1", HostRun.Shown(output, "levelNumText", 5));
            Assert.Equal(gold, int.Parse(HostRun.Shown(output, "goldText", 5)));
        }
    }
}
