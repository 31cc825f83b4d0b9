/*
 * Drives the game host through start-up. A first run creates and saves a guest profile, and a
 * second run loads it again. A server that refuses the version, and a missing server, each stop
 * start-up at an alert. Settings are changed before Play so they apply to that start.
 */
using System.IO;
using Xunit;

// The start-up job: boot scene, version check, profile, profile check, main menu.
public class StartTests
{
    [Fact]
    public void NewGuestReachesTheMainMenuAndASecondStartLoadsTheSameProfile()
    {
        using (HostRun run = new HostRun())
        {
            string first = run.Play("screen");
            Assert.Contains("File not Exit, Create new", first);
            Assert.Contains("panel UI/MainPage", first);
            Assert.Equal("NewPlayer", HostRun.Shown(first, "TopPage_iph5(Clone)/nameText"));
            string gold = HostRun.Shown(first, "TopPage_iph5(Clone)/goldText");
            // The first run leaves exactly one save file, which the second run must load.
            Assert.Single(Directory.GetFiles(run.DataDir, "*Data.dat"));

            string second = run.Play("screen");
            // Loading the existing file means no new profile is created.
            Assert.DoesNotContain("Create new", second);
            Assert.Equal(gold, HostRun.Shown(second, "TopPage_iph5(Clone)/goldText"));
            Assert.Contains("panel UI/MainPage", second);
        }
    }

    [Fact]
    public void AVersionTheServerRefusesAsksForTheUpgradeAndAMissingServerForARetry()
    {
        using (HostRun run = new HostRun())
        {
            // The server's accepted versions are set to 0.9 alone, so the game's version is
            // refused.
            run.Settings["GAMESERVER_VERSIONS"] = "0.9";
            string refused = run.Play("screen", "alert GetItNow");
            Assert.Contains("ALERT: New Version Available", refused);
            Assert.Contains("[Application.OpenURL] http://127.0.0.1:18080/upgradeGooglePlay", refused);
            // Refusal stops start-up before the player is signed in.
            Assert.DoesNotContain("PlayerAuthenticated", refused);
            Assert.Equal(2, Count(refused, "CheckUpgradeAvailable"));
        }
        using (HostRun run = new HostRun())
        {
            // With the host's own server left out, the version check finds none and asks for a
            // retry.
            run.Settings["GAMESERVER_EXTERNAL"] = "1";
            string offline = run.Play("screen", "alert Retry");
            Assert.Contains("ALERT: Connection Error", offline);
            Assert.Equal(2, Count(offline, "CheckUpgradeAvailable"));
            // Even after Retry, the menu is never reached.
            Assert.DoesNotContain("panel UI/MainPage", offline);
        }
    }

    static int Count(string s, string part)
    {
        // Splitting gives one more piece than there are matches. For example, "a-b-a" split on "a"
        // gives three pieces, so the count is 2.
        return s.Split(part).Length - 1;
    }
}
