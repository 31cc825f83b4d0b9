// Stand-in for Unity's immediate-mode GUI (UnityEngine): plain; a Button/Toggle answers pressed only when the host armed its text (EngineHost.PressGui), a TextField gives what the host typed into it (EngineHost.TypeGui); what the last frame drew is kept for the host's screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        static readonly List<string> armed = new List<string>();

        internal static void Arm(string label) { if (label != null) armed.Add(label); }

        // What this frame's OnGUI drew, as "gui KIND: TEXT" lines.
        static readonly List<string> drawn = new List<string>();
        static int drawnFrame = -1;

        internal static void Draw(string kind, string text)
        {
            if (drawnFrame != Time.frameCount) { drawn.Clear(); drawnFrame = Time.frameCount; }
            drawn.Add("gui " + kind + ": " + (text ?? "").Replace("\n", " / "));
        }

        // Text the host typed into the n-th text field a frame draws (EngineHost.TypeGui), taken by its next draw.
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();

        internal static void Type(int field, string text) { typed[field] = text; }

        internal static string Field(string text)
        {
            int n = drawnFrame == Time.frameCount ? drawn.FindAll(l => l.StartsWith("gui field:")).Count + 1 : 1;
            string t;
            if (typed.TryGetValue(n, out t)) { typed.Remove(n); text = t; }
            Draw("field", text);
            return text;
        }

        /// <summary>Host view: the labels, buttons, toggles and fields the last frame's OnGUI drew (none if it drew nothing).</summary>
        public static string[] HostScreenLines()
        {
            return drawnFrame == Time.frameCount ? drawn.ToArray() : new string[0];
        }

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
        /// <summary>
        /// This is only stored: unlike in Unity, setting enabled to false does not stop Button or
        /// Toggle from answering an armed label.
        /// </summary>
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        static GUISkin skinValue;
        public static GUISkin skin
        {
            get { if (skinValue == null) skinValue = ScriptableObject.CreateInstance<GUISkin>(); return skinValue; }
            set { skinValue = value; }
        }

        /// <summary>
        /// Unlike Unity, this stub ignores the position and style, and each call only adds a text
        /// line to the frame's drawn list.
        /// </summary>
        public static void Label(Rect position, string text) { Draw("label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("label", text); }
        public static void Box(Rect position, string text) { Draw("box", text); }
        /// <summary>
        /// Answers true only when the host armed this text, while Unity answers true when the user
        /// clicks the button.
        /// </summary>
        public static bool Button(Rect position, string text) { Draw("button", text); return Take(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { Draw("button", text); return Take(text); }
        public static bool Button(Rect position, GUIContent content) { Draw("button", TextOf(content)); return Take(TextOf(content)); }
        public static bool Toggle(Rect position, bool value, string text) { bool v = Take(text) ? !value : value; Draw("toggle " + (v ? "on" : "off"), text); return v; }
        /// <summary>
        /// Returns the text the host typed for this field, or else the given text unchanged, while
        /// Unity edits the text from keyboard input.
        /// </summary>
        public static string TextField(Rect position, string text) { return Field(text); }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label", text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("label", text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Draw("box", text); }
        public static bool Button(string text, params GUILayoutOption[] options) { GUI.Draw("button", text); return GUI.Take(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("button", text); return GUI.Take(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { GUI.Draw("button", GUI.TextOf(content)); return GUI.Take(GUI.TextOf(content)); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { bool v = GUI.Take(text) ? !value : value; GUI.Draw("toggle " + (v ? "on" : "off"), text); return v; }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        /// <summary>
        /// Does nothing here, and BeginScrollView below returns its position unchanged, while Unity
        /// lays out and scrolls the content.
        /// </summary>
        public static void Space(float pixels) { }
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
