using Xunit;

// The single-player survival battle (issue 12): from the main menu through the door loader into the fight, and
// back through the game-over page.
public class BattleTests
{
    [Fact]
    public void SingleSurvivalSpawnsWaveOneAndGivingUpReturnsThroughTheResultsToTheMainMenu()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play(
                "tap UI/mainPanel/SingleButton", "tap UI/singlePanel/SingleButton", "tilt -0.63 0 -0.92", "wait 12", "screen",
                "tap PauseButton", "tap GiveUpButton", "wait 6", "screen",
                "tap MenuButton", "wait 4", "screen");
            Assert.Equal("1-40", HostRun.Shown(output, "UI/HUDPage/wave", 1));
            Assert.NotNull(HostRun.Shown(output, "TargetRectPool(Clone)/AIAlias", 1));
            Assert.Contains("panel UI/GameOverPage", output.Split("> screen")[2]);
            Assert.Equal("WAVE:", HostRun.Shown(output, "UI/GameOverPage/waveText", 2));
            Assert.Contains("panel UI/mainPanel", output.Split("> screen")[3]);
        }
    }
}
