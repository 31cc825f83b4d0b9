// Stand-in for Unity's Application (UnityEngine): level loading through EngineHost, data path, platform Android, logs.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback logCallback;
        internal static string loadedLevelNameValue = "";
        internal static int loadedLevelValue = -1;


        // ---- levels ----
        public static string loadedLevelName { get { return loadedLevelNameValue; } }
        public static int loadedLevel { get { return loadedLevelValue; } }
        public static bool isLoadingLevel { get { return EngineHost.IsLoadingLevel; } }

        static string NameOf(int index)
        {
            if (index >= 0 && index < EngineHost.SceneNames.Count) return EngineHost.SceneNames[index];
            Debug.LogError("Level index " + index + " is not in EngineHost.SceneNames");
            return null;
        }

        // Loads happen at the end of the current frame (EngineHost.Step), as in Unity.
        public static void LoadLevel(string name) { EngineHost.RequestLoad(name, false); }
        public static void LoadLevel(int index) { string n = NameOf(index); if (n != null) LoadLevel(n); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineHost.RequestLoad(levelName, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return EngineHost.RequestLoad(levelName, true); }

        // ---- paths and device ----
        public static string persistentDataPath { get { return EngineHost.DataPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        /// <summary>
        /// Always Android here, whatever the host; Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// Always reachable by local network here; Unity reports the device's real connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[Application.OpenURL] " + url);
            Console.Out.Flush();
        }

        /// <summary>
        /// Only prints a line here and the game keeps running, whereas a Unity player exits.
        /// </summary>
        public static void Quit()
        {
            Console.Out.WriteLine("[Application.Quit]");
            Console.Out.Flush();
        }

        // ---- logs ----
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        static bool inCallback;

        internal static void NotifyLog(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logCallback;
            if (cb == null || inCallback) return;
            inCallback = true;
            try { cb(condition, stackTrace, type); }
            catch (Exception e) { Console.Out.WriteLine("Exception in log callback: " + e); }
            finally { inCallback = false; }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
}
