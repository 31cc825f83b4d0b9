// Stand-in for Unity's immediate-mode GUI (UnityEngine): plain; a Button/Toggle answers pressed only when the host armed its text (EngineHost.PressGui).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        static readonly List<string> armed = new List<string>();

        internal static void Arm(string label) { if (label != null) armed.Add(label); }
        internal static void Reset() { armed.Clear(); color = Color.white; enabled = true; depth = 0; skin = null; }

        // True once for an armed label.
        internal static bool Take(string label)
        {
            if (label == null) return false;
            int i = armed.IndexOf(label);
            if (i < 0) return false;
            armed.RemoveAt(i);
            return true;
        }

        internal static string TextOf(GUIContent content) { return content == null ? null : content.text; }

        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        static GUISkin skinValue;
        public static GUISkin skin
        {
            get { if (skinValue == null) skinValue = ScriptableObject.CreateInstance<GUISkin>(); return skinValue; }
            set { skinValue = value; }
        }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return Take(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Take(text); }
        public static bool Button(Rect position, GUIContent content) { return Take(TextOf(content)); }
        public static bool Toggle(Rect position, bool value, string text) { return Take(text) ? !value : value; }
        public static string TextField(Rect position, string text) { return text; }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Take(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Take(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Take(GUI.TextOf(content)); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Take(text) ? !value : value; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string type;
        internal readonly object value;
        internal GUILayoutOption(string type, object value) { this.type = type; this.value = value; }
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
    }

    public class GUIStyle
    {
        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { name = other.name; font = other.font; fontSize = other.fontSize; } }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
    }
}
