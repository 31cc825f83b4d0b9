using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// The online jobs through Photon, second part: a co-op survival match with a robot teammate, a 2v2 match
// with three robots, and the return to the menu by Play Again.
public class OnlineTests2
{
    [Fact]
    public void ACoopRoomsRobotFightsTheWavesBesideThePlayerAndGivingUpCreditsTheProfile()
    {
        using (HostRun run = OnlineTests.WithRobot())
        {
            string output = run.Play(OnlineTests.Connect.Concat(new[]
            {
                "tap QuickPlay1/button", "wait 10", "screen",
                "tap StartButton", "wait 300", "tap PauseButton", "tap GiveUpButton", "wait 8", "screen",
                "tap ContinueButton", "wait 2", "screen",
                "tap PlayAgainButton", "wait 6", "screen",
            }).ToArray());
            // The co-op room: the robot the server sent takes the second red slot, the player's side.
            Assert.Equal("--SURVIVAL", HostRun.Shown(output, "photonRoomPanel/gameModeText", 1));
            Assert.Equal("NewPlayer", HostRun.Shown(output, "RedPlayer1/playerNameText", 1));
            Assert.Equal("Baron", HostRun.Shown(output, "RedPlayer2/playerNameText", 1));
            Assert.Contains("Flurry event: ONLINE_COOP", output);
            // Given up: the co-op result shows the waves cleared, the player and the robot teammate, who shot enemies.
            Assert.Contains("panel UI/CoopGameOverPage", output.Split("> screen")[2]);
            int wave = int.Parse(HostRun.Shown(output, "CoopGameOverPage/waveNumText", 2));
            Assert.True(wave >= 1);
            Assert.Equal("NewPlayer", HostRun.Shown(output, "CoopGameOverPage/Me/nameText", 2));
            Assert.Equal("Baron", HostRun.Shown(output, "CoopGameOverPage/Teammate/nameText", 2));
            Assert.True(int.Parse(HostRun.Shown(output, "CoopGameOverPage/Teammate/killsText", 2)) >= 1);
            // The rewards page, and the profile the game uploaded holds them: the best co-op wave, credit, experience.
            Assert.Equal(wave.ToString(), HostRun.Shown(output, "GameOverPage/waveNumText", 3));
            int credit = int.Parse(HostRun.Shown(output, "GameOverPage/sliverText", 3).Substring(2));
            int exp = int.Parse(HostRun.Shown(output, "GameOverPage/XPText", 3).Substring(2));
            System.Text.Json.Nodes.JsonObject player = run.Uploaded();
            Assert.Equal(wave.ToString(), (string)player["maxCompleteWaveOfCoop"]);
            Assert.Equal((1200 + credit).ToString(), (string)player["credit"]);
            Assert.Equal(exp.ToString(), (string)player["experience"]);
            // Play Again: giving up left the room, so the menu opens on the room list.
            Assert.Contains("panel UI/photonRoomListPanel", output.Split("> screen")[4]);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void A2v2RoomFillsWithThreeRobotsPlaysToItsEndAndPlayAgainReopensTheRoom()
    {
        using (HostRun run = OnlineTests.WithRobot("Red", "Ace"))
        {
            string output = run.Play(OnlineTests.Connect.Concat(new[]
            {
                "tap CreateButton", "tap BattleModeRadioButton", "tap 2V2RadioButton",
                "tap TimeSliderButton 0.9", "screen", "tap TimeSliderButton 0.6", "screen", "tap OKButton", "tap doneButton",
                "wait 20", "screen", "wait 40", "screen",
                "tap StartButton", "wait 130", "screen", "wait 120", "screen",
                "tap ContinueButton", "tap PlayAgainButton", "wait 6", "screen",
            }).ToArray());
            // The time slider touched near its end, then past its middle: 6, then 4 minutes.
            Assert.Equal("Time [#FCF202](6)", HostRun.Shown(output, "photonCreateRoomPanel/timeText", 1));
            Assert.Equal("Time [#FCF202](4)", HostRun.Shown(output, "photonCreateRoomPanel/timeText", 2));
            // The robots come one at a time: one after the first wait, all three (two blue, one red) later.
            Assert.Equal("4m 0s", HostRun.Shown(output, "photonRoomPanel/gameTimeText", 3));
            Assert.Equal("2/4", HostRun.Shown(output, "photonRoomPanel/playerNumText", 3));
            Assert.Equal("4/4", HostRun.Shown(output, "photonRoomPanel/playerNumText", 4));
            string[] slots = { "RedPlayer1", "RedPlayer2", "BluePlayer1", "BluePlayer2" };
            string[] names = slots.Select(s => HostRun.Shown(output, s + "/playerNameText", 4)).ToArray();
            Assert.Equal("NewPlayer", names[0]);
            Assert.Equal(new[] { "Ace", "Baron", "Red" }, names.Skip(1).OrderBy(n => n));
            // The match runs the 4 minutes to the round timer's end: two rows a side on the versus result page.
            Assert.Contains("Flurry event: ONLINE_BATTLE_2V2", output);
            Assert.StartsWith("1m ", HostRun.Shown(output, "GameManager/roundTimeText", 5));
            Assert.Equal("0m 0s", HostRun.Shown(output, "GameManager/roundTimeText", 6));
            string result = output.Split("> screen")[6];
            Assert.Equal(2, result.Split('\n').Count(l => l.Contains("scrollListOfMyTeam/VersusScore(Clone)/nameText")));
            Assert.Equal(2, result.Split('\n').Count(l => l.Contains("scrollListOfEnemyTeam/VersusScore(Clone)/nameText")));
            // Play Again keeps the player in the room: the menu opens on the room page with the same robots.
            Assert.Contains("panel UI/photonRoomPanel", output.Split("> screen")[7]);
            Assert.Equal("4/4", HostRun.Shown(output, "photonRoomPanel/playerNumText", 7));
            Assert.Equal(names, slots.Select(s => HostRun.Shown(output, s + "/playerNameText", 7)).ToArray());
            Assert.DoesNotContain("Exception", output);
        }
    }
}
