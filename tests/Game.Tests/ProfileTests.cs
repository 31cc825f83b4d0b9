using System.Collections.Generic;
using System.IO;
using System.Text.Json;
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
            string key = JsonDocument.Parse(File.ReadAllText(Path.Combine(HostRun.Repo, "Resources/ScriptableObject/Config/AppConfig.json")))
                .RootElement.GetProperty("fields").GetProperty("profileKey").GetString();
            string text;
            using (BinaryReader r = new BinaryReader(File.OpenRead(save)))
                text = Utils.PassportDecrypt(r.ReadString(), key).Replace("\0", string.Empty);
            Dictionary<string, object> profile = (Dictionary<string, object>)JsonParse.Json.Deserialize(text);
            Assert.Equal("3", profile["gold"].ToString());
            profile["gold"] = "9999";
            using (BinaryWriter w = new BinaryWriter(File.Create(save)))
                w.Write(Utils.PassportEncrypt(JsonParse.Json.Serialize(profile), key));

            string second = run.Play("screen");
            Assert.Contains("Data Cracked", second);
            Assert.Equal("3", HostRun.Shown(second, "TopPage_iph5(Clone)/goldText"));
        }
    }
}
