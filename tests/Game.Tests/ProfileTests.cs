/*
 * Saves a profile on a first run, then writes it back with more gold, using the same encryption
 * and key, and starts again. The game must notice the edit and show the original gold.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

// The saved profile: encrypted with the profile key and checked against its own digest when loaded.
public class ProfileTests
{
    [Fact]
    public void ASaveEditedOutsideTheGameIsRefusedAndTheProfileReset()
    {
        using (HostRun run = new HostRun())
        {
            run.Play();
            string save = Directory.GetFiles(run.DataDir, "*Data.dat")[0];
            Dictionary<string, object> profile = run.Saved();
            Assert.Equal("3", profile["gold"].ToString());
            profile["gold"] = "9999";
            // The file is encrypted correctly, so only the digest check can catch the changed
            // gold.
            using (BinaryWriter w = new BinaryWriter(File.Create(save)))
                w.Write(Utils.PassportEncrypt(JsonParse.Json.Serialize(profile), HostRun.ProfileKey));

            string second = run.Play("screen");
            Assert.Contains("Data Cracked", second);
            // The reset profile shows the starting 3 gold, not 9999.
            Assert.Equal("3", HostRun.Shown(second, "TopPage_iph5(Clone)/goldText"));
        }
    }
}
