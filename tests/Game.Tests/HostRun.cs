// Runs the game from its start, the host program, in a process of its own with a fresh data folder and its own
// web server stand-in, typing the device's commands, as a player would; the tests read what it printed.
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostRun : IDisposable
{
    public static readonly string Repo = FindRepo();
    public readonly string DataDir;
    public readonly string ServerDir;
    // Extra settings of the run (the server stand-in's, the host's).
    public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

    public HostRun()
    {
        string root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        DataDir = Path.Combine(root, "device");
        ServerDir = Path.Combine(root, "server");
        Settings["GAME_SEED"] = "1"; // repeatable runs
    }

    // Starts the game, types the commands, quits, and returns all it printed.
    public string Play(params string[] commands)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = Repo,
        };
        psi.Environment["GAME_DATA_DIR"] = DataDir;
        psi.Environment["GAMESERVER_DATA"] = ServerDir;
        psi.Environment["GAME_RESOURCES"] = Path.Combine(Repo, "Resources");
        foreach (var setting in Settings)
            psi.Environment[setting.Key] = setting.Value;
        using (Process p = Process.Start(psi))
        {
            System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
            System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
            foreach (string c in commands)
                p.StandardInput.WriteLine(c);
            p.StandardInput.WriteLine("quit");
            p.StandardInput.Close();
            if (!p.WaitForExit(300000))
            {
                p.Kill(true);
                throw new TimeoutException("the game did not quit");
            }
            return output.Result + err.Result;
        }
    }

    // The text shown at a path by the last `screen` command before the given mark ("> screen" lines).
    public static string Shown(string output, string pathEnd, int screen = -1)
    {
        string[] screens = output.Split("> screen");
        string s = screens[screen < 0 ? screens.Length - 1 : screen];
        foreach (string line in s.Split('\n'))
        {
            string l = line.TrimEnd('\r');
            int colon = l.IndexOf(": ");
            if (l.StartsWith("text ") && colon > 0 && l.Substring(5, colon - 5).EndsWith(pathEnd))
                return l.Substring(colon + 2);
        }
        return null;
    }

    // How far the pilot's heading turned (degrees, to the right positive) from one screen to a later one.
    public static int Turned(string output, int from, int to)
    {
        string[] screens = output.Split("> screen");
        int turn = Heading(screens[to]) - Heading(screens[from]);
        return (turn + 540) % 360 - 180;
    }

    // How far the player's plane moved to its right between two screens, across the heading it had at the first.
    public static double Sideways(string output, int from, int to)
    {
        string[] screens = output.Split("> screen");
        double[] start = Position(screens[from]), end = Position(screens[to]);
        double heading = Heading(screens[from]) * Math.PI / 180;
        return (end[0] - start[0]) * Math.Cos(heading) - (end[1] - start[1]) * Math.Sin(heading);
    }

    static double[] Position(string screen)
    {
        string[] at = screen.Split("player: ")[1].Split(" at ")[1].Split('\n')[0].Split(' ');
        return new[] { double.Parse(at[0]), double.Parse(at[1]) };
    }

    static int Heading(string screen)
    {
        return int.Parse(screen.Split("player: heading ")[1].Split(' ')[0]);
    }

    // The key the game encrypts its save with (the AppConfig asset's profileKey).
    public static string ProfileKey
    {
        get
        {
            return JsonDocument.Parse(File.ReadAllText(Path.Combine(Repo, "Resources/ScriptableObject/Config/AppConfig.json")))
                .RootElement.GetProperty("fields").GetProperty("profileKey").GetString();
        }
    }

    string SaveFile
    {
        get { return Directory.GetFiles(DataDir, "*Data.dat").Single(); }
    }

    // The device's save, decrypted with the profile key.
    public Dictionary<string, object> Saved()
    {
        using (BinaryReader r = new BinaryReader(File.OpenRead(SaveFile)))
            return (Dictionary<string, object>)JsonParse.Json.Deserialize(Utils.PassportDecrypt(r.ReadString(), ProfileKey).Replace("\0", string.Empty));
    }

    // The profile the game last uploaded from this device, as the server stand-in keeps it.
    public JsonObject Uploaded()
    {
        string userId = Path.GetFileName(SaveFile).Replace("Data.dat", "");
        return JsonNode.Parse(File.ReadAllText(Path.Combine(ServerDir, "profiles.json")))[userId].AsObject();
    }

    // Changes the profiles the server keeps and removes the device's save, so the next start restores it from there.
    public void Restore(Action<JsonObject> change)
    {
        string file = Path.Combine(ServerDir, "profiles.json");
        JsonObject all = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        foreach (KeyValuePair<string, JsonNode> p in all)
            change(p.Value.AsObject());
        File.WriteAllText(file, all.ToJsonString());
        File.Delete(SaveFile);
    }

    static string FindRepo()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                return d.FullName;
        throw new DirectoryNotFoundException("Game.csproj");
    }

    public void Dispose()
    {
        try { Directory.Delete(Path.GetDirectoryName(DataDir), true); } catch (IOException) { }
    }
}
