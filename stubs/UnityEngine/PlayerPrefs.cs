// Stand-in for Unity's PlayerPrefs (UnityEngine): typed keys kept in PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type ("int"|"float"|"string"), value]
        static Dictionary<string, string[]> prefs;
        static string loadedFrom;

        /// <summary>
        /// Prefs live in a JSON file here, unlike Unity, which keeps them in platform stores such
        /// as the Windows registry or a macOS plist.
        /// </summary>
        static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }

        internal static void Unload() { prefs = null; loadedFrom = null; }

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                string path = FilePath;
                if (prefs != null && loadedFrom == path) return prefs;
                prefs = new Dictionary<string, string[]>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    try { prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? prefs; }
                    catch (JsonException e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                }
                return prefs;
            }
        }

        /// <summary>
        /// Each set writes the file at once, unlike Unity, which keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, string type, string value)
        {
            Prefs[key] = new string[] { type, value };
            Save();
        }

        static string Get(string key, string type)
        {
            string[] v;
            if (key != null && Prefs.TryGetValue(key, out v) && v != null && v.Length == 2 && v[0] == type) return v[1];
            return null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string s = Get(key, "int");
            int v;
            return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string s = Get(key, "float");
            float v;
            return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string s = Get(key, "string");
            return s ?? defaultValue;
        }

        public static bool HasKey(string key) { return key != null && Prefs.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (key != null && Prefs.Remove(key)) Save();
        }


        public static void Save()
        {
            string path = FilePath;
            File.WriteAllText(path, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
