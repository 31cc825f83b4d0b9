using System.Collections.Generic;
using System.Linq;
using Xunit;

// The single-player survival battle: from the main menu through the door loader into the fight, kills
// with the game's own autopilot and weapons, and back through the game-over page with the rewards in the profile.
public class BattleTests
{
    const string Top = "TopPage_iph5(Clone)/";

    // Into wave 1, then the autopilot (the HUD's camera button) chases the nearest enemy while the pilot fires.
    static string[] Fight(string weapon, int shots, string end = "MenuButton")
    {
        List<string> c = new List<string> { "screen", "tap UI/MainPage/SingleButton", "tap UI/singlePanel/SingleButton",
            "tilt -0.63 0 -0.92", "wait 10", "screen", "tap CameraButton", "wait 6" };
        c.AddRange(Enumerable.Repeat("tap " + weapon, shots));
        c.AddRange(new[] { "screen", "tap PauseButton", "tap GiveUpButton", "wait 6", "screen", "tap " + end, "wait 4",
            "screen", "tap " + Top + "avatarButton", "screen" });
        return c.ToArray();
    }

    static int Number(string shown)
    {
        return int.Parse(shown.TrimStart('+', ' '));
    }

    [Fact]
    public void MissileKillsAdvanceTheWavesAndTheResultsRewardsAreKeptInTheProfile()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play(Fight("MissileButton", 90));
            int silver = Number(HostRun.Shown(output, Top + "silverText", 1));
            Assert.Equal("1-40", HostRun.Shown(output, "UI/HUDPage/wave", 2));
            Assert.NotNull(HostRun.Shown(output, "TargetRectPool(Clone)/AIAlias", 2));
            // The results: kills, the waves completed, 5 XP a kill of these grade-1 planes and 10 a wave, 10 silver
            // times each wave's number.
            Assert.Contains("panel UI/GameOverPage", output.Split("> screen")[4]);
            int kills = Number(HostRun.Shown(output, "GameOverPage/killsText", 4));
            int waves = Number(HostRun.Shown(output, "GameOverPage/waveNumText", 4));
            int xp = Number(HostRun.Shown(output, "GameOverPage/XPText", 4));
            int credit = Number(HostRun.Shown(output, "GameOverPage/sliverText", 4));
            Assert.True(kills >= 2 && waves >= 1, output.Split("> screen")[4]);
            // The HUD shows the next wave some seconds after the last one is cleared.
            int hudWave = Number(HostRun.Shown(output, "UI/HUDPage/wave", 3).Split('-')[0]);
            Assert.InRange(hudWave, System.Math.Max(2, waves), waves + 1);
            Assert.Equal(5 * kills + 10 * waves, xp);
            Assert.Equal(10 * waves * (waves + 1) / 2, credit);
            // Back on the main menu and its profile page, and again after a second start.
            Assert.Contains("panel UI/MainPage", output.Split("> screen")[5]);
            string second = run.Play("screen", "tap " + Top + "avatarButton", "screen");
            foreach (string o in new[] { output, second })
            {
                int at = o == output ? 5 : 1;
                Assert.Equal((silver + credit).ToString(), HostRun.Shown(o, Top + "silverText", at));
                Assert.Equal(kills.ToString(), HostRun.Shown(o, "profilePanel/survivalKillsNumText", at + 1));
                Assert.Equal(xp.ToString(), HostRun.Shown(o, "profilePanel/XPNumText", at + 1));
                Assert.Equal(waves.ToString(), HostRun.Shown(o, "profilePanel/highestSingleWaveNumText", at + 1));
            }
        }
    }

    [Fact]
    public void CannonRoundsReachAndKillAnEnemyPlane()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play(Fight("CannonButton", 40, "PlayAgainButton"));
            Assert.True(Number(HostRun.Shown(output, "GameOverPage/killsText", 4)) >= 1);
            // Play Again after survival: a new survival battle, from its first wave.
            Assert.Equal("Survival start!", HostRun.Shown(output, "UI/Texts/waveText", 5));
            Assert.DoesNotContain("panel UI/Popup", output.Split("> screen")[5]);
        }
    }

    // The player's death: wave after wave falls to the autopilot's missiles until the later waves' AI fire brings the
    // plane down; the results page credits the game and "Menu" returns to the main menu with it in the profile.
    [Fact]
    public void TheAIFireKillsThePlayerAndTheResultsAreKeptInTheProfile()
    {
        using (HostRun run = new HostRun())
        {
            List<string> c = new List<string> { "screen", "tap UI/MainPage/SingleButton", "tap UI/singlePanel/SingleButton",
                "tilt -0.63 0 -0.92", "wait 10", "tap CameraButton" };
            c.AddRange(Enumerable.Repeat("tap MissileButton", 1500));
            c.AddRange(new[] { "wait 6", "screen" });
            for (int i = 0; i < 4; i++)
                c.AddRange(new[] { "tap OKButtonLarge", "tap OKButton", "screen" });
            c.AddRange(new[] { "tap MenuButton", "wait 4", "screen", "tap " + Top + "avatarButton", "screen" });
            string output = run.Play(c.ToArray());
            string results = output.Split("> screen")[2];
            int menu = output.Split("> screen").Length - 2, profile = menu + 1;
            // The levels gained wait in the results' pop-up queue with the goals reached.
            Assert.Contains("menuOfPopupLevelUpPage/contentText: Lv ", output);
            Assert.Contains("panel UI/GameOverPage", results);
            Assert.Contains("You are killed by", HostRun.Shown(output, "Managers/netPlayerInfo", 2));
            Assert.StartsWith("[#FF0000]", HostRun.Shown(output, "GameOverPage/stateText", 2)); // the death cost durability
            int silver = Number(HostRun.Shown(output, Top + "silverText", 1));
            int credit = Number(HostRun.Shown(output, "GameOverPage/sliverText", 2));
            int xp = Number(HostRun.Shown(output, "GameOverPage/XPText", 2));
            Assert.Contains("panel UI/MainPage", output.Split("> screen")[menu]);
            // The silver shown behind the results (the credit and the prizes of the achievements unlocked) is kept.
            int kept = Number(HostRun.Shown(output, "GameOverBack(Clone)/silverText", 2));
            Assert.True(kept >= silver + credit, results);
            Assert.Equal(kept.ToString(), HostRun.Shown(output, Top + "silverText", menu));
            Assert.Equal(HostRun.Shown(output, "GameOverPage/killsText", 2), HostRun.Shown(output, "profilePanel/survivalKillsNumText", profile));
            Assert.Equal(HostRun.Shown(output, "GameOverPage/gameTimeText", 2), HostRun.Shown(output, "profilePanel/totleTimeNumText", profile));
            // The profile shows the XP within the level reached (levels at 110, 290, 550).
            Assert.Contains(xp - Number(HostRun.Shown(output, "profilePanel/XPNumText", profile)), new[] { 0, 110, 290, 550 });
        }
    }
}
