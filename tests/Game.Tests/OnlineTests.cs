using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// The online jobs through Photon: connect, rooms, robots from the server, a 1v1 match with a robot.
public class OnlineTests
{
    // New player: skip the training, keep the name, open the multi page and connect.
    internal static readonly string[] Connect = { "tap SkipButton", "tap doneButton", "tap multiButton", "tap OnlineButton", "wait 1" };

    // The server keeps uploaded profiles besides the player's: the robots the room asks for (Baron, then the others).
    internal static HostRun WithRobot(params string[] others)
    {
        HostRun run = new HostRun();
        Directory.CreateDirectory(run.ServerDir);
        var profiles = new Dictionary<string, Dictionary<string, string>>();
        string[] aliases = new[] { "Baron" }.Concat(others).ToArray();
        for (int i = 0; i < aliases.Length; i++)
            profiles["robot-" + (i + 1)] = new Dictionary<string, string>
            {
                ["userId"] = "robot-" + (i + 1), ["userAlias"] = aliases[i], ["currentAvatar"] = "Germany", ["currentFighter"] = "P47",
                ["currentMissile"] = "V10", ["currentCannon"] = "G230", ["level"] = "1", ["vsRating"] = "1000",
            };
        File.WriteAllText(Path.Combine(run.ServerDir, "profiles.json"), JsonSerializer.Serialize(profiles));
        return run;
    }

    [Fact]
    public void ACreatedRoomGetsARobotThatCanBeKickedAndLeavingAndJoiningByNameGoBackToTheList()
    {
        using (HostRun run = WithRobot())
        {
            string output = run.Play(Connect.Concat(new[]
            {
                "screen",
                "tap CreateButton", "tap BattleModeRadioButton", "tap OKButton", "tap doneButton", "wait 14", "screen",
                "tap BluePlayer1/button", "tap ReopenButton", "screen",
                "tap photonRoomPanel/BackButton", "wait 1", "screen",
                "tap JoinButton", "type nameInput Nowhere", "tap doneButton", "wait 1", "screen",
                "tap photonRoomListPanel/BackButton", "wait 1", "screen", "tap multiPanel/BackButton", "screen",
            }).ToArray());
            // Connected: the room list with its quick-play rows.
            Assert.Contains("panel UI/photonRoomListPanel", output.Split("> screen")[1]);
            Assert.Equal("Quick Play 02", HostRun.Shown(output, "QuickPlay2/roomNameText", 1));
            // The 1v1 room: the player on red, the robot the server sent on blue.
            string room = output.Split("> screen")[2];
            Assert.Contains("panel UI/photonRoomPanel", room);
            Assert.Equal("--PVP", HostRun.Shown(output, "photonRoomPanel/gameModeText", 2));
            Assert.Equal("NewPlayer", HostRun.Shown(output, "RedPlayer1/playerNameText", 2));
            Assert.Equal("Baron", HostRun.Shown(output, "BluePlayer1/playerNameText", 2));
            Assert.Equal("2/2", HostRun.Shown(output, "photonRoomPanel/playerNumText", 2));
            // Kicked: the slot is empty again.
            Assert.Null(HostRun.Shown(output, "BluePlayer1/playerNameText", 3));
            Assert.Equal("1/2", HostRun.Shown(output, "photonRoomPanel/playerNumText", 3));
            // Left: back in the list, where the emptied room is gone.
            Assert.Contains("panel UI/photonRoomListPanel", output.Split("> screen")[4]);
            Assert.DoesNotContain("/roomNameText: Room", output.Split("> screen")[4]);
            // No room of that name: the join fails.
            Assert.Equal("Can not find the room,please enter another room name", HostRun.Shown(output, "nameInputPanel/infoText", 5));
            // Back from the list disconnects, to the multi page.
            Assert.Contains("panel UI/multiPanel", output.Split("> screen")[6]);
            // Back from the multi page: the main menu, the multi page gone.
            Assert.Contains("panel UI/MainPage", output.Split("> screen")[7]);
            Assert.DoesNotContain("panel UI/multiPanel", output.Split("> screen")[7]);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void A1v1MatchWithARobotPlaysToItsEndAndThePlayersRatingChanges()
    {
        using (HostRun run = WithRobot())
        {
            string output = run.Play(Connect.Concat(new[]
            {
                "tap QuickPlay2/button", "wait 14", "tap StartButton", "wait 190", "screen",
                "tap ContinueButton", "wait 3", "screen", "tap MenuButton", "wait 6", "screen",
            }).ToArray());
            Assert.Contains("Flurry event: ONLINE_BATTLE_1V1", output);
            Assert.Equal("0m 0s", HostRun.Shown(output, "GameManager/roundTimeText", 1));
            Assert.Equal("Baron", HostRun.Shown(output, "scrollListOfEnemyTeam/VersusScore(Clone)/nameText", 1));
            // The rating change by the result page's rule: outcome from the score, 2 a kill, -1 a death (same level).
            string[] score = HostRun.Shown(output, "VersusGameOverPage/scoreText", 1).Split('-');
            int mine = int.Parse(score[0].Trim()), theirs = int.Parse(score[1].Trim());
            int kills = int.Parse(HostRun.Shown(output, "scrollListOfMyTeam/VersusScore(Clone)/killsText", 1));
            int deaths = int.Parse(HostRun.Shown(output, "scrollListOfMyTeam/VersusScore(Clone)/deathsText", 1));
            int delta = (mine > theirs ? 10 : mine == theirs ? 5 : -5) + kills * 2 - deaths;
            // The results page shows the change; back in the menu, the profile the game uploaded holds the new rating.
            Assert.Equal((delta < 0 ? "- " : "+ ") + System.Math.Abs(delta), HostRun.Shown(output, "GameOverPage/killsText", 2));
            Assert.Contains("panel UI/MainPage", output.Split("> screen")[3]);
            Assert.Equal((150 + delta).ToString(), (string)run.Uploaded()["vsRating"]);
        }
    }
}
