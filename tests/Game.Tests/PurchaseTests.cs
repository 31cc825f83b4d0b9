using System;
using System.IO;
using UnityEngine;
using Xunit;

// The paid purchase rules: the billing stand-in answers paid only by this test's own call, so the game is
// booted in this process (once for the whole test run: the game's static tables refuse a second load) and driven
// with the host's commands: a coin pack, the weapon pack and the plane pack, each granting what it sells.
public class PurchaseTests
{
    [Fact]
    public void PaidCoinWeaponAndPlanePacksGrantWhatTheySell()
    {
        string root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        EngineHost.DataPath = Path.Combine(root, "device");
        GameServer.Server server = new GameServer.Server(Path.Combine(root, "server"));
        try
        {
            server.Start(Program.ServerPort);
        }
        catch (Exception)
        {
            server = null; // another host serves the port: the game uses that one
        }
        try
        {
            Program.Boot();
            Program.Command("tap SkipButton");
            Program.Command("tap doneButton");
            GoogleIAB.TestPurchasesSucceed = true;
            UserProfile profile = UserProfile.inst;

            int gold = profile.Gold;
            Program.Command("tap moreGoldButton");
            Program.Command("tap BuyButton");
            Assert.Contains(profile.Gold - gold, IAPManager.inst.IAP_COINS_NUM);
            Assert.NotEmpty(profile.Transactions);

            PackWeapon pack = DataManager.packWeapons[profile.currentWeaponPackIndex];
            gold = profile.Gold;
            int cannons = profile.OwnerCannonCounts.ContainsKey(pack.cannonName) ? profile.OwnerCannonCounts[pack.cannonName] : 0;
            Program.Command("tap WeaponPusher/weaponPackButton");
            // The pack's two rows, each with its own weapon and count.
            string[] shown = EZGUIHost.ScreenLines();
            Assert.Contains("text UI/WeaponGift/specialWeaponBuy1/weaponCountText: " + pack.cannonCount, shown);
            Assert.Contains("text UI/WeaponGift/specialWeaponBuy2/weaponCountText: " + pack.missileCount, shown);
            Program.Command("tap WeaponGift/buyButton");
            Assert.True(profile.weaponPackBuy);
            Assert.Equal(cannons + pack.cannonCount, profile.OwnerCannonCounts[pack.cannonName]);
            Assert.Equal(gold + pack.gold, profile.Gold);

            string plane = DataManager.packPlanes[profile.currentPlanePackIndex].planeName;
            Assert.DoesNotContain(plane, profile.OwnerFighters);
            Program.Command("tap PlanePusher/normalButton");
            shown = EZGUIHost.ScreenLines();
            Assert.Contains("text UI/giftPanel/weapon1/name: " + DataManager.Cannons[DataManager.cannonNames[3]].cannonShowName, shown);
            Assert.Contains("text UI/giftPanel/weapon2/name: " + DataManager.Missiles[DataManager.missileNames[3]].missileShowName, shown);
            Program.Command("tap BuyBtn");
            Assert.Contains(plane, profile.OwnerFighters);
            Assert.Equal(plane, profile.CurrentFighter);
            Assert.True(profile.planePackBuy);
        }
        finally
        {
            GoogleIAB.TestPurchasesSucceed = false;
            Program.Command("quit");
            if (server != null)
                server.Stop();
            try { Directory.Delete(root, true); } catch (IOException) { }
        }
    }
}
