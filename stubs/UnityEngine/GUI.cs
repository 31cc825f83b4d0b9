// Stand-in for Unity's immediate-mode GUI (UnityEngine): plain; a Button/Toggle answers pressed only when the host armed its text (EngineHost.PressGui).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        static readonly List<string> armed = new List<string>();

        internal static void Arm(string label) { if (label != null) armed.Add(label); }
        internal static void Reset() { armed.Clear(); color = Color.white; backgroundColor = Color.white; contentColor = Color.white; enabled = true; depth = 0; skin = null; }
        internal static void BeginOnGUI() { }
        internal static void EndFrame() { }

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
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        static GUISkin skinValue;
        public static GUISkin skin
        {
            get { if (skinValue == null) skinValue = ScriptableObject.CreateInstance<GUISkin>(); return skinValue; }
            set { skinValue = value; }
        }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, GUIContent content) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return Take(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Take(text); }
        public static bool Button(Rect position, GUIContent content) { return Take(TextOf(content)); }
        public static bool Button(Rect position, Texture image) { return false; }
        public static bool Toggle(Rect position, bool value, string text) { return Take(text) ? !value : value; }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Take(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Take(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Take(GUI.TextOf(content)); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Take(text) ? !value : value; }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return GUI.Take(GUI.TextOf(content)) ? !value : value; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand); }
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
        public string tooltip { get; set; } = "";
        public static readonly GUIContent none = new GUIContent("");
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { if (src != null) { text = src.text; image = src.image; tooltip = src.tooltip; } }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; normal = other.normal; hover = other.hover; active = other.active; font = other.font;
            fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
        }
        public static GUIStyle none { get { return new GUIStyle(); } }
        public Vector2 CalcSize(GUIContent content) { return new Vector2(content == null || content.text == null ? 0 : content.text.Length * 8f, 16f); }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle GetStyle(string styleName) { return new GUIStyle { name = styleName }; }
    }

    public sealed class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Material material { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Vector2 pixelOffset { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = Color.gray;
        public Rect pixelInset { get; set; }
        public bool HitTest(Vector3 screenPosition) { return false; }
    }
}
