using Xunit;

// The hangar jobs from the main menu: browsing the plane list, buying the first plane, an early unlock
// refused for too little gold.
public class MenuTests
{
    const string Top = "TopPage_iph5(Clone)/";
    const string Planes = "planeListPanel/List/";

    [Fact]
    public void NewPilotBuysTheFirstPlaneAndAnEarlyUnlockWithoutGoldOpensTheMoreMoneyPage()
    {
        using (HostRun run = new HostRun())
        {
            string first = run.Play("tap SkipButton", "tap doneButton", "tap HangarButton", "screen",
                "tap PlaneMessage/button", "tap planeInfoShowPanel/button", "screen",
                "tap P51/planeButton", "tap PlaneMessage/button", "tap planeInfoShowPanel/button", "screen",
                "tap moreMoneyPanel/CancelButton", "screen");
            // Browsing: the base plane for sale, the others locked by level or by a goal.
            Assert.Equal("BUY", HostRun.Shown(first, "PlaneMessage/button", 1));
            Assert.Equal("150", HostRun.Shown(first, Planes + "P47/priceText", 1));
            Assert.Equal("LV.3", HostRun.Shown(first, Planes + "P51/planeStateText", 1));
            Assert.Equal("GOAL", HostRun.Shown(first, Planes + "RedBaron/planeStateText", 1));
            string silver = HostRun.Shown(first, Top + "silverText", 1);
            // Bought: the price taken, the plane equipped.
            Assert.Equal((int.Parse(silver) - 150).ToString(), HostRun.Shown(first, Top + "silverText", 2));
            Assert.Equal("EQUIPPED", HostRun.Shown(first, Planes + "P47/planeStateText", 2));
            // The early unlock costs 5 gold; a new pilot has 3: the more-money page, nothing taken.
            Assert.Equal("Your gold is not enough!", HostRun.Shown(first, "moreMoneyPanel/infoText", 3));
            Assert.Equal("3", HostRun.Shown(first, Top + "goldText", 3));
            Assert.Equal("LV.3", HostRun.Shown(first, Planes + "P51/planeStateText", 3));
            // Cancel closes it, nothing bought.
            Assert.DoesNotContain("panel UI/moreMoneyPanel", first.Split("> screen")[4]);
            Assert.Equal("3", HostRun.Shown(first, Top + "goldText"));

            // The next start: the day's reward page pops up, and its button closes it.
            string second = run.Play("screen", "tap dailyRewardPanel/ContinueButton", "tap HangarButton", "screen");
            Assert.Contains("panel UI/dailyRewardPanel", second.Split("> screen")[1]);
            Assert.DoesNotContain("panel UI/dailyRewardPanel", second.Split("> screen")[2]);
            Assert.Equal(HostRun.Shown(first, Top + "silverText"), HostRun.Shown(second, Top + "silverText"));
            Assert.Equal("EQUIPPED", HostRun.Shown(second, Planes + "P47/planeStateText"));
        }
    }
}
