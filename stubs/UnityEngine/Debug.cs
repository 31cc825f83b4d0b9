// Stand-in for Unity's Debug (UnityEngine): logs go to standard output, one line each; drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, while Unity gives false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(string prefix, object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
            Application.NotifyLog(text, type == LogType.Exception ? Environment.StackTrace : "", type);
        }

        public static void Log(object message) { Write("", message, LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception, LogType.Exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        /// <summary>
        /// The DrawLine and DrawRay overloads do nothing here, while Unity draws the line in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
}
