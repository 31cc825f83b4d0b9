using System.IO;
using Xunit;

// The training mission (issue 13): offered to a new pilot on the welcome page, flown in the battle scene through the
// door loader, and kept as finished in the profile.
public class TrainingTests
{
    [Fact]
    public void ANewPilotStartsTrainingPausesAndCompletesItAndTheProfileKeepsIt()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play("tilt -0.63 0 -0.92", "screen", "tap UI/Welcome/StartButton", "wait 4", "screen",
                "tap PauseButton", "screen", "tap TrainPausePage/ContinueButton", "tap TrainingStartPage/SkipButton", "wait 5", "screen",
                "tap TrainCompletePage/MainMenuButton", "wait 4", "screen");
            Assert.Contains("panel UI/Welcome", output.Split("> screen")[1]);
            Assert.Equal("Welcome to flight training! Follow the instructions to learn how to fly and fight.",
                HostRun.Shown(output, "TrainingStartPage/completeText", 2));
            Assert.Contains("panel UI/TrainPausePage", output.Split("> screen")[3]);
            Assert.Equal("Training complete! You are ready for real combat.", HostRun.Shown(output, "TrainCompletePage/completeText", 4));
            Assert.Contains("panel UI/mainPanel", output.Split("> screen")[5]);
            Assert.DoesNotContain("panel UI/Welcome", output.Split("> screen")[5]);

            // A second start: no welcome offer again, and the uploaded profile says the training is done.
            string second = run.Play("screen");
            Assert.Contains("panel UI/mainPanel", second);
            Assert.DoesNotContain("panel UI/Welcome", second);
            string profiles = File.ReadAllText(Path.Combine(run.ServerDir, "profiles.json"));
            Assert.Contains("\"isFinishTrain\": \"True\"", profiles);
            Assert.Contains("\"isNewer\": \"False\"", profiles);
        }
    }
}
