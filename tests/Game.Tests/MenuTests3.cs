using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

// The hangar jobs (ammunition, techs, avatars, props, repair, rank and profile pages) and the menu jobs
// (tasks, settings, name, leaderboard, news), each from the start; results read on screen and in the profile
// the game uploaded to the server stand-in.
public class MenuTests3
{
    const string Top = "TopPage_iph5(Clone)/";

    [Fact]
    public void NewPilotResearchesATechBuysMissilesAndIsRefusedWhatItCannotAfford()
    {
        using (HostRun run = new HostRun())
        {
            string first = run.Play("tap SkipButton", "tap doneButton", "tap HangarButton",
                "tap PlaneMessage/button", "tap planeInfoShowPanel/button",
                "tap TechButton", "tap techButton", "screen", "tap researchButton", "screen",
                "tap TechBackButton", "tap hangarPanel/MissileButton", "tap V21/MissileButton", "tap WeaponMessage/button",
                "tap weaponInfoShowPanel/button", "screen",
                "tap R73/MissileButton", "tap WeaponMessage/button", "tap weaponInfoShowPanel/button", "screen",
                "tap TechButton", "tap ArmorTech/techButton", "tap researchButton", "screen",
                "tap " + Top + "backButton", "tap " + Top + "avatarButton", "tap profilePanel/avatarButton", "tap America", "screen");
            // The first tech: 500 silver of the 1050 left after the plane; one of the plane's 15 techs researched.
            Assert.Equal("High-Speed Propeller", HostRun.Shown(first, "techUpgradeInfoShowPanel/techNameText", 1));
            Assert.Equal("500", HostRun.Shown(first, "techUpgradeInfoShowPanel/priceText", 1));
            Assert.Equal("0%", HostRun.Shown(first, "TechTree/planeUpgradeState", 1));
            Assert.Equal("550", HostRun.Shown(first, Top + "silverText", 2));
            Assert.Equal("6%", HostRun.Shown(first, "TechTree/planeUpgradeState", 2));
            // 50 V21 missiles for 400 silver.
            Assert.Equal("50", HostRun.Shown(first, "weaponInfoShowPanel/ammoText", 3));
            Assert.Equal("150", HostRun.Shown(first, Top + "silverText", 3));
            // R73 costs 15 gold, a new pilot has 3: the more-money page, nothing taken.
            Assert.Equal("Your gold is not enough!", HostRun.Shown(first, "moreMoneyPanel/infoText", 4));
            Assert.Equal("3", HostRun.Shown(first, Top + "goldText", 4));
            // Armor Tech, open once its parent is researched, costs 500 silver of the 150 left: the more-money page, nothing taken.
            Assert.Equal("Your cash is not enough!", HostRun.Shown(first, "moreMoneyPanel/infoText", 5));
            Assert.Equal("150", HostRun.Shown(first, Top + "silverText", 5));
            // A flag for level 5: locked for a level-1 pilot.
            Assert.Contains("Require level 5", HostRun.Shown(first, "avatarShowPanel/propertyText"));

            JsonObject p = run.Uploaded();
            Assert.Equal("V21", (string)p["currentMissile"]);
            Assert.Equal(50, Json(p, "ownerMissileCounts")["V21"].GetValue<int>());
            Assert.False(Json(p, "ownerMissileCounts").AsObject().ContainsKey("R73"));
            Assert.Equal(1, Json(p, "ownerTechs")["P47"].AsObject().Sum(t => t.Value.GetValue<int>()));
            Assert.Equal("[\"Man\",\"Woman\"]", (string)p["ownerAvatars"]);

            string second = run.Play("tap HangarButton", "tap TechButton", "screen");
            Assert.Equal("150", HostRun.Shown(second, Top + "silverText"));
            Assert.Equal("6%", HostRun.Shown(second, "TechTree/planeUpgradeState"));
            Assert.Equal("V21", (string)run.Uploaded()["currentMissile"]);
        }
    }

    [Fact]
    public void PilotWithMoneyRepairsResearchesBuysCannonShellsPropsAndAFlagAndSeesTheRankAndProfilePages()
    {
        using (HostRun run = new HostRun())
        {
            run.Play("tap SkipButton", "tap doneButton", "tap HangarButton", "tap PlaneMessage/button", "tap planeInfoShowPanel/button");
            // The server keeps a richer, damaged profile; a device without a save gets it back at the start.
            run.Restore(p =>
            {
                p["gold"] = "100";
                p["credit"] = "20000";
                p["experience"] = "5000";
                JsonNode durability = Json(p, "fighterDurability");
                durability["P47"] = 500;
                p["fighterDurability"] = durability.ToJsonString();
            });
            // P51 looked at, then P47 again: its card is back, and its button repairs it.
            string output = run.Play("screen", "tap HangarButton", "tap P51/planeButton", "tap P47/planeButton", "tap PlaneMessage/button", "screen",
                "tap RepairButton", "screen", "tap repairCompletedPanel/okButton", "tap achievementUnlockPage/OKButton",
                "tap TechButton", "tap techButton", "tap researchButton", "tap ArmorTech/techButton", "tap researchButton", "tap TechBackButton", "screen",
                "tap hangarPanel/CannonButton", "tap G245/CannonButton", "tap WeaponMessage/button", "tap weaponInfoShowPanel/button", "screen",
                "tap G230/CannonButton", "tap G245/CannonButton", "tap " + Top + "backButton", "tap PropsButton", "tap XP", "tap propsInfoShowPanel/buyButton", "screen",
                "tap " + Top + "avatarButton", "screen", "tap profilePanel/avatarButton", "tap America", "tap avatarShowPanel/buyButton", "screen",
                "tap " + Top + "avatarButton", "tap profilePanel/rankButton", "screen");
            int gold = int.Parse(HostRun.Shown(output, Top + "goldText", 1));
            Assert.Equal("20000", HostRun.Shown(output, Top + "silverText", 1));
            // Repair: half the lost durability times the plane's rate; the first repair's goal pays 200 back.
            Assert.Equal("50/100", HostRun.Shown(output, "repairPanel/stateValueText", 2));
            Assert.Equal("250 CASH", HostRun.Shown(output, "repairPanel/priceText", 2));
            Assert.Equal("Repair Completed!", HostRun.Shown(output, "repairCompletedPanel/titleText", 3));
            Assert.Equal("100/100", HostRun.Shown(output, "PlaneMessage/stateValueText", 3));
            Assert.Equal("19950", HostRun.Shown(output, Top + "silverText", 3));
            // High-Speed Propeller, then its child Armor Tech, 500 silver each: the hangar's armor row shows its 5%.
            Assert.Equal("+5%", HostRun.Shown(output, "planeInfoManager/armorValText", 4));
            Assert.Equal("18950", HostRun.Shown(output, Top + "silverText", 4));
            // 1000 G245 rounds for 500 silver on the 1000 given at the start; then the base cannon is chosen, and G245 again.
            Assert.Equal("2000", HostRun.Shown(output, "weaponInfoShowPanel/ammoText", 5));
            Assert.Equal("18450", HostRun.Shown(output, Top + "silverText", 5));
            // Double XP for 15 gold, 5 games.
            Assert.Equal("5", HostRun.Shown(output, "propsInfoShowPanel/gameText", 6));
            Assert.Equal((gold - 15).ToString(), HostRun.Shown(output, Top + "goldText", 6));
            // The profile page's stats.
            Assert.Equal("10", HostRun.Shown(output, "profilePanel/levelNumText", 7));
            Assert.Equal("150", HostRun.Shown(output, "profilePanel/VSRatingNumText", 7));
            // The flag at level 10: 2000 silver, owned and worn.
            Assert.Equal("16450", HostRun.Shown(output, Top + "silverText", 8));
            // The rank page: 11 ranks by VS points.
            Assert.Contains("text UI/rankPanel/scrollList/RankSelectorItem(Clone)/vsRatingText: >19999", output);

            JsonObject p = run.Uploaded();
            Assert.Equal("America", (string)p["currentAvatar"]);
            Assert.Contains("America", (string)p["ownerAvatars"]);
            Assert.Equal(5, Json(p, "ownerProps")["xp"].GetValue<int>());
            Assert.Equal(1000, Json(p, "fighterDurability")["P47"].GetValue<int>());
            Assert.Equal(2, Json(p, "ownerTechs")["P47"].AsObject().Sum(t => t.Value.GetValue<int>()));
            Assert.Equal(2000, Json(p, "ownerCannonCounts")["G245"].GetValue<int>());
            Assert.Equal("G245", (string)p["currentCannon"]);
        }
    }

    [Fact]
    public void SettingsAndANewNameAreKeptTheLeaderboardListsTheKeptProfilesAndTheTickerShowsTheNews()
    {
        using (HostRun run = new HostRun())
        {
            // The server keeps another pilot, and has a news item.
            Directory.CreateDirectory(run.ServerDir);
            File.WriteAllText(Path.Combine(run.ServerDir, "profiles.json"),
                "{\"other\": {\"userId\": \"other\", \"userAlias\": \"Baron\", \"deviceName\": \"IOS\", \"killsNpc\": \"42\", \"totleFlyTimes\": \"3600\", \"killsPlayerInBattle\": \"0\", \"vsRating\": \"90\"}}");
            File.WriteAllText(Path.Combine(run.ServerDir, "information.json"), "[{\"text\": \"Double XP weekend!\", \"url\": \"\"}]");
            string first = run.Play("tap SkipButton", "type nameInput Ace", "tap doneButton", "tap VSPointRewardButton", "screen",
                "tap settingButton", "tap MusicSliderButton 0.2", "tap SoundSliderButton 0.8", "tap MusicRadioButton", "tap SoundRadioButton", "tap FlipYRadioButton", "tap JoystickControl",
                "tap leaderBoardButton", "screen", "tap NPCKillsButton", "screen", "tap VSRatingButton", "screen");
            Assert.Equal("Ace", HostRun.Shown(first, Top + "nameText", 1));
            // The tasks page: the day's reward, the three VS-point goals of the day, the goals.
            Assert.Contains("TaskSelectorItem(Clone)/contentText: VS Point reach 300", first.Split("> screen")[1]);
            Assert.Contains("TaskSelectorItem(Clone)/awardText: 1 Gold", first.Split("> screen")[1]);
            // Fly time: the other pilot first, then the player's own row, pinned as 2nd.
            Assert.Contains("LeaderboardItem(Clone)/playerNameText: Baron", first.Split("> screen")[2]);
            Assert.Equal("Ace", HostRun.Shown(first, "myItem/playerNameText", 2));
            Assert.Equal("2.", HostRun.Shown(first, "myItem/indexText", 2));
            Assert.Equal("42", HostRun.Shown(first, "LeaderboardItem(Clone)/contentText", 3));
            // VS points: the player's 150 before the other's 90.
            Assert.Equal("1.", HostRun.Shown(first, "myItem/championIndex", 4));
            Assert.Equal("150", HostRun.Shown(first, "LeaderboardItem(Clone)/contentText", 4));

            // A pushed item kept on the device.
            string prefs = Path.Combine(run.DataDir, "PlayerPrefs.json");
            JsonObject kept = JsonNode.Parse(File.ReadAllText(prefs)).AsObject();
            kept["Information"] = new JsonArray("string", "[\"{\\\"text\\\":\\\"Kept news\\\",\\\"url\\\":\\\"http://127.0.0.1/news\\\"}\"]");
            File.WriteAllText(prefs, kept.ToJsonString());
            List<string> commands = new List<string> { "tap settingButton" };
            for (int i = 0; i < 25; i++)
                commands.AddRange(new[] { "screen", "tap informationText/button" });
            // A survival battle flown with the pad: a finger on the stick turns right, then back; one on the cannon button doesn't steer;
            // a swipe while paused does nothing; a swipe to the right rolls the plane to its right.
            commands.AddRange(new[] { "tap UI/MainPage/SingleButton", "tap UI/singlePanel/SingleButton", "wait 10", "screen",
                "drag BackStick 80 0 2", "screen", "drag BackStick -80 0 2", "screen", "drag CannonButton 80 0 2", "screen",
                "tap PauseButton", "swipe up", "tap ContinueButton", "wait 2", "screen", "swipe up", "wait 2", "screen",
                "wait 4", "screen", "swipe right", "wait 2", "screen" });
            string second = run.Play(commands.ToArray());
            Assert.Equal("Ace", HostRun.Shown(second, Top + "nameText", 1));
            Assert.Contains("text UI/settingPanel/JoystickControl: CONTROL PAD", second);
            Assert.Contains("informationText/sysFontText: Kept news", second);
            Assert.Contains("informationText/sysFontText: Double XP weekend!", second);
            // The kept item opens its link; the server's item and the tips have none.
            Assert.Contains("[Application.OpenURL] http://127.0.0.1/news", second);
            Assert.Equal(second.Split("[Application.OpenURL] ").Length, second.Split("[Application.OpenURL] http://127.0.0.1/news").Length);

            Dictionary<string, object> saved = run.Saved();
            Assert.Equal("False", saved["musicOn"].ToString());
            Assert.Equal("False", saved["soundOn"].ToString());
            Assert.Equal(0.2, double.Parse(saved["musicVolume"].ToString()), 3);
            Assert.Equal(0.8, double.Parse(saved["soundVolume"].ToString()), 3);
            Assert.Contains("panel UI/HUDPage", second.Split("> screen").Last());
            Assert.InRange(HostRun.Turned(second, 26, 27), 30, 179);
            Assert.InRange(HostRun.Turned(second, 27, 28), -179, -30);
            Assert.Equal(0, HostRun.Turned(second, 28, 29));
            // A swipe while paused starts no manoeuvre: after Continue the plane flies on as it was.
            string[] screens = second.Split("> screen");
            Assert.Equal(screens[29].Split("player: ")[1].Split(" at ")[0], screens[30].Split("player: ")[1].Split(" at ")[0]);
            Assert.InRange(HostRun.Sideways(second, 32, 33), 50, 400);
            Assert.DoesNotContain("Exception", second);
            Assert.Equal("JOYSTICK", (string)run.Uploaded()["control"]);
            Assert.Equal("Ace", (string)run.Uploaded()["userAlias"]);
            Assert.Contains("\"Invert_Y\":[\"int\",\"1\"]", File.ReadAllText(prefs).Replace(" ", "").Replace("\n", "").Replace("\r", ""));
        }
    }

    // A field of the uploaded profile holding JSON text.
    static JsonNode Json(JsonObject profile, string field)
    {
        return JsonNode.Parse((string)profile[field]);
    }
}
