// Stand-in for Unity's Screen and SystemInfo (UnityEngine): a 960x640 landscape phone; a stable device id kept in the data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These are settable here, while Unity's Screen.width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        static string deviceId;

        // A stable id: made once and kept in <data>/device_id.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId != null) return deviceId;
                string path = Path.Combine(EngineHost.DataPath, "device_id");
                if (File.Exists(path)) deviceId = File.ReadAllText(path).Trim();
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = Guid.NewGuid().ToString("N");
                    File.WriteAllText(path, deviceId);
                }
                return deviceId;
            }
        }

        internal static void Reset() { deviceId = null; }

        /// <summary>
        /// This name is fixed here, while Unity reports the device's own name.
        /// </summary>
        public static string deviceName { get { return "standin"; } }
    }
}
