// The start: does Unity's part for the game (DESIGN.md, "The start"). It sets the engine stand-in up, starts the
// game's web server stand-in when none is listening, builds the boot scene, runs the player loop at 30 frames a
// second of game time and reads the device's stand-in commands on standard input.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 1f / 30f;
    public const int ServerPort = 18080;

    public static int Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // The device's random source, fixed by a setting for repeatable runs.
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        if (!string.IsNullOrEmpty(seed))
            UnityEngine.Random.seed = int.Parse(seed);
        GameServer.Server server = StartServer();
        Boot();
        Run(Console.In);
        if (server != null)
            server.Stop();
        return 0;
    }

    // The game's web server stand-in, in this process, unless one already listens on the AppConfig port or the
    // setting GAMESERVER_EXTERNAL=1 says it is started apart (or not at all).
    public static GameServer.Server StartServer()
    {
        if (Environment.GetEnvironmentVariable("GAMESERVER_EXTERNAL") == "1")
            return null;
        try
        {
            GameServer.Server server = new GameServer.Server();
            server.Start(ServerPort);
            return server;
        }
        catch (Exception e)
        {
            Console.WriteLine("host: game server not started here (" + e.Message + "); using the one listening");
            return null;
        }
    }

    public static void Boot()
    {
        EngineHost.SceneBuilder = Scenes.Build;
        EngineHost.PrefabBuilder = Prefabs.Build;
        Application.LoadLevel(Scenes.Boot);
        // Start-up: the boot step, the login scene and the server's answers, until the menu or an alert.
        RunUntil(() => Application.loadedLevelName == Scenes.Menu || EtceteraPlatformBinding.OpenAlert != null, 120f);
        RunFor(1f);
    }

    public static void Run(System.IO.TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            if (!Command(line))
                return;
        }
        Command("quit");
    }

    // One typed command of the device's stand-in; false once the game is quit.
    public static bool Command(string line)
    {
        try
        {
            return Do(line);
        }
        catch (Exception e)
        {
            // As the engine does for the game's exceptions: printed, and the game goes on.
            Console.WriteLine("Exception: " + e);
            EngineHost.Exceptions.Add(e);
            return true;
        }
    }

    static bool Do(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        string verb = parts[0].ToLowerInvariant();
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (verb)
        {
            case "tap":
                // An optional point along the control: the fraction of its width from its left edge.
                string[] at = arg.Split(' ');
                float along;
                if (at.Length != 2 || !float.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out along))
                    along = 0.5f;
                else
                    arg = at[0];
                if (!EZGUIHost.Tap(arg, along))
                    Console.WriteLine("host: no control '" + arg + "' on screen");
                RunFor(1f);
                break;
            case "type":
                string[] field = arg.Split(new[] { ' ' }, 2);
                // "#N": the N-th text field the on-screen debug GUI draws, as `screen` lists them.
                if (field[0].StartsWith("#"))
                    EngineHost.TypeGui(int.Parse(field[0].Substring(1)), field.Length > 1 ? field[1] : string.Empty);
                else if (!EZGUIHost.Type(field[0], field.Length > 1 ? field[1] : string.Empty))
                    Console.WriteLine("host: no text field '" + field[0] + "' on screen");
                RunFor(FrameTime * 2);
                break;
            case "alert":
                if (!EtceteraPlatformBinding.AnswerAlert(arg))
                    Console.WriteLine("host: no open alert with '" + arg + "'");
                RunFor(1f);
                break;
            case "swipe":
                FingerGestures.HostSwipe((FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), arg, true));
                RunFor(1f);
                break;
            case "tilt":
                string[] v = arg.Split(' ');
                EngineHost.Acceleration = new Vector3(float.Parse(v[0]), float.Parse(v[1]), float.Parse(v[2]));
                RunFor(FrameTime);
                break;
            case "drag":
                string[] d = arg.Split(' ');
                Vector3 from;
                if (!OnScreen(d[0], out from))
                    Console.WriteLine("host: no object '" + d[0] + "' on screen");
                else
                    Drag(from, new Vector2(float.Parse(d[1]), float.Parse(d[2])), d.Length > 3 ? float.Parse(d[3]) : 1f);
                break;
            case "gui":
                EngineHost.PressGui(arg);
                RunFor(FrameTime * 2);
                break;
            case "wait":
                RunFor(float.Parse(arg));
                break;
            case "screen":
                foreach (string l in EZGUIHost.ScreenLines())
                    Console.WriteLine(l);
                foreach (string l in GUI.HostScreenLines())
                    Console.WriteLine(l);
                if (EtceteraPlatformBinding.OpenAlert != null)
                    Console.WriteLine("alert: " + EtceteraPlatformBinding.OpenAlert);
                if (EtceteraPlatformBinding.ActivityViewShown)
                    Console.WriteLine("activity view shown");
                // The sky isn't drawn here: the plane the pilot flies, its heading, its pitch (nose up positive) and where it is over the ground (x, z).
                ExecuteOrder pilot = (ExecuteOrder)UnityEngine.Object.FindObjectOfType(typeof(ExecuteOrder));
                if (pilot != null)
                    Console.WriteLine("player: heading " + Mathf.RoundToInt(pilot.transform.eulerAngles.y) % 360 + " pitch "
                        + Mathf.RoundToInt(-Mathf.DeltaAngle(0f, pilot.transform.eulerAngles.x)) + " at "
                        + Mathf.RoundToInt(pilot.transform.position.x) + " " + Mathf.RoundToInt(pilot.transform.position.z));
                break;
            case "quit":
                EngineHost.Quit();
                RunFor(2f);
                return false;
            default:
                Console.WriteLine("host: commands are tap NAME [ALONG], drag NAME DX DY [SECONDS], type FIELD|#N TEXT, alert BUTTON, swipe left|right|up|down, tilt X Y Z, gui LABEL, wait SECONDS, screen, quit");
                break;
        }
        return true;
    }

    // Where the object with this name or path (or its end after a '/'), active and outside dismissed panels, is on the
    // screen: as the camera that draws its layer and is drawn last (the highest depth) shows it.
    static bool OnScreen(string nameOrPath, out Vector3 at)
    {
        at = Vector3.zero;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (!t.gameObject.activeInHierarchy || EZGUIHost.InDismissedPanel(t) || !EZGUIHost.Named(t, nameOrPath))
                continue;
            Camera top = null;
            foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
                if (c.enabled && (c.cullingMask & (1 << t.gameObject.layer)) != 0 && (top == null || c.depth > top.depth))
                    top = c;
            if (top == null)
                return false;
            at = top.WorldToScreenPoint(t.position);
            return true;
        }
        return false;
    }

    // One finger as a touch screen reports it: it lands at `at`, moves `by` pixels over five frames, rests there
    // `rest` seconds and lifts.
    static void Drag(Vector2 at, Vector2 by, float rest)
    {
        const int moves = 5;
        Finger(at, Vector2.zero, TouchPhase.Began);
        for (int i = 1; i <= moves; i++)
            Finger(at + by * i / moves, by / moves, TouchPhase.Moved);
        for (float t = 0; t < rest; t += FrameTime)
            Finger(at + by, Vector2.zero, TouchPhase.Stationary);
        Finger(at + by, Vector2.zero, TouchPhase.Ended);
        EngineHost.Touches = new Touch[0];
    }

    static void Finger(Vector2 position, Vector2 delta, TouchPhase phase)
    {
        EngineHost.Touches = new[] { new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase } };
        Frame();
    }

    public static void RunFor(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames; i++)
            Frame();
    }

    public static bool RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds; t += FrameTime)
        {
            if (done())
                return true;
            Frame();
        }
        return done();
    }

    // One frame; a short real pause lets the web requests on this machine answer between frames.
    static void Frame()
    {
        EngineHost.Step(FrameTime);
        Thread.Sleep(1);
    }
}
