// Stand-in for Unity's device helpers (UnityEngine): TouchScreenKeyboard, Handheld, AndroidJNI — plain, nothing native.
namespace UnityEngine
{
    public sealed class TouchScreenKeyboard
    {
        public static bool visible { get { return false; } }
        public string text { get; set; } = "";
        public bool active { get; set; }
        public bool done { get { return !active; } }

        /// <summary>
        /// The keyboard opened here is never active, so done is true at once, unlike Unity's
        /// keyboard, which opens active.
        /// </summary>
        public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text ?? "" }; }
    }

    public static class Handheld
    {
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }
}
