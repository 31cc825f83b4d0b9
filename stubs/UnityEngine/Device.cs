// Stand-in for Unity's device helpers (UnityEngine): TouchScreenKeyboard, Handheld, AndroidJNI — plain, nothing native.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

    public sealed class TouchScreenKeyboard
    {
        public static bool visible { get { return false; } }
        public static bool hideInput { get; set; }
        public static bool isSupported { get { return true; } }
        public string text { get; set; } = "";
        public bool active { get; set; }
        public bool done { get { return !active; } }
        public bool wasCanceled { get { return false; } }

        public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text ?? "" }; }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return Open(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return Open(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return Open(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) { return Open(text); }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static bool PlayFullScreenMovie(string path) { return true; }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int DetachCurrentThread() { return 0; }
    }
}
