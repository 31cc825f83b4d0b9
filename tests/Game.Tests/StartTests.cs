using System.IO;
using Xunit;

// The start-up job: boot scene, version check, profile, profile check, main menu (issue 9).
public class StartTests
{
    [Fact]
    public void NewGuestReachesTheMainMenuAndASecondStartLoadsTheSameProfile()
    {
        using (HostRun run = new HostRun())
        {
            string first = run.Play("screen");
            Assert.Contains("File not Exit, Create new", first);
            Assert.Contains("panel UI/mainPanel", first);
            Assert.Equal("NewPlayer", HostRun.Shown(first, "TopPage_iph5(Clone)/nameText"));
            string gold = HostRun.Shown(first, "TopPage_iph5(Clone)/goldText");
            Assert.Single(Directory.GetFiles(run.DataDir, "*Data.dat"));

            string second = run.Play("screen");
            Assert.DoesNotContain("Create new", second);
            Assert.Equal(gold, HostRun.Shown(second, "TopPage_iph5(Clone)/goldText"));
            Assert.Contains("panel UI/mainPanel", second);
        }
    }
}
