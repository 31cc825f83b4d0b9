using Xunit;

// The money jobs from the main menu: exchanging gold for silver, refused for too little gold; the
// daily reward given once a day.
public class MenuTests2
{
    const string Top = "TopPage_iph5(Clone)/";

    [Fact]
    public void GoldExchangesForSilverAtTheRateAndTooLittleGoldIsRefused()
    {
        using (HostRun run = new HostRun())
        {
            string first = run.Play("tap SkipButton", "tap doneButton", "screen",
                "tap moreSilverButton", "tap Item0/Button", "tap ConfirmButton", "screen",
                "tap Item1/Button", "tap ConfirmButton", "screen");
            // A new pilot: 3 gold, and the first day's reward of 50 silver on top of the starting silver.
            Assert.Equal("3", HostRun.Shown(first, Top + "goldText", 1));
            Assert.Equal("1200", HostRun.Shown(first, Top + "silverText", 1));
            // 1 gold for 50 silver (and the first exchange's goal reward).
            Assert.Equal("2", HostRun.Shown(first, Top + "goldText", 2));
            Assert.Contains("Trader", HostRun.Shown(first, "achievementUnlockPage/contentText", 2));
            int silver = int.Parse(HostRun.Shown(first, Top + "silverText", 2));
            int reward = silver - 1250;
            Assert.True(reward >= 0);
            // 10 gold asked, 2 held: refused, nothing taken.
            Assert.Equal("Your gold is not enough!", HostRun.Shown(first, "moreMoneyPanel/infoText"));
            Assert.Equal("2", HostRun.Shown(first, Top + "goldText"));
            Assert.Equal(silver.ToString(), HostRun.Shown(first, Top + "silverText"));

            // A second start the same day: kept, and no second daily reward.
            string second = run.Play("screen");
            Assert.Equal("2", HostRun.Shown(second, Top + "goldText"));
            Assert.Equal(silver.ToString(), HostRun.Shown(second, Top + "silverText"));
        }
    }

    [Fact]
    public void AnUnpaidCoinPackShowsTheFailureAndGrantsNothing()
    {
        using (HostRun run = new HostRun())
        {
            string output = run.Play("tap SkipButton", "tap doneButton", "tap moreGoldButton", "tap BuyButton", "screen", "alert Okay");
            Assert.Contains("ALERT: Error | Purchase Failed", output);
            Assert.Equal("3", HostRun.Shown(output, Top + "goldText"));
        }
    }
}
