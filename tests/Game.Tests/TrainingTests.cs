using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The training mission: offered to a new pilot on the welcome page, flown in the battle scene through the
// door loader step by step, and kept as finished in the profile.
public class TrainingTests
{
    [Fact]
    public void ANewPilotFliesTheTrainingStepByStepAndTheProfileKeepsIt()
    {
        // Calibrated, the pilot holds a gentle turn: tilt, weapons, a roll, a half loop, then circles until the
        // training plane comes into view and stays locked (the game pauses), takes the dog-fight ring and, flying
        // straight again, fires.
        List<string> c = new List<string> { "tilt -0.63 0 -0.92", "screen", "tap UI/Welcome/StartButton", "wait 4", "screen",
            "tap PauseButton", "screen", "tap TrainPausePage/ContinueButton", "tap TrainingStartPage/ContinueButton",
            "tilt -0.63 0.25 -0.92", "screen", "wait 2", "screen", "wait 18", "tap MissileButton", "tap CannonButton", "wait 8", "swipe left", "wait 8",
            "swipe down", "wait 6" };
        c.AddRange(Enumerable.Repeat(new[] { "wait 2", "tap DFMButton" }, 450).SelectMany(x => x));
        c.Add("tilt -0.63 0 -0.92");
        c.AddRange(Enumerable.Repeat(new[] { "tap MissileButton", "wait 3" }, 6).SelectMany(x => x));
        c.AddRange(new[] { "wait 5", "screen", "tap TrainCompletePage/MainMenuButton", "wait 4", "screen" });
        using (HostRun run = new HostRun())
        {
            string output = run.Play(c.ToArray());
            Assert.Contains("panel UI/Welcome", output.Split("> screen")[1]);
            Assert.Equal("Welcome to flight training! Follow the instructions to learn how to fly and fight.",
                HostRun.Shown(output, "TrainingStartPage/completeText", 2));
            Assert.Contains("panel UI/TrainPausePage", output.Split("> screen")[3]);
            Assert.InRange(System.Math.Abs(HostRun.Turned(output, 4, 5)), 10, 179); // the tilt turns the plane
            Assert.Equal("Training complete! You are ready for real combat.", HostRun.Shown(output, "TrainCompletePage/completeText", 6));
            Assert.Contains("panel UI/MainPage", output.Split("> screen")[7]);
            Assert.DoesNotContain("panel UI/Welcome", output.Split("> screen")[7]);

            // A second start: no welcome offer again; the uploaded profile keeps the training and its achievement.
            string second = run.Play("screen");
            Assert.Contains("panel UI/MainPage", second);
            Assert.DoesNotContain("panel UI/Welcome", second);
            System.Text.Json.Nodes.JsonObject profile = run.Uploaded();
            Assert.Equal("True", (string)profile["isFinishTrain"]);
            Assert.Equal("False", (string)profile["isNewer"]);
            Assert.Equal("[\"6\"]", (string)profile["achievements"]);
        }
    }
}
