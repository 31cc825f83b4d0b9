// Stand-in for Unity's Input (UnityEngine): tilt from EngineHost.Acceleration, no touches, no keyboard.
namespace UnityEngine
{
    public static class Input
    {
        static readonly Touch[] noTouches = new Touch[0];

        public static Vector3 acceleration { get { return EngineHost.Acceleration; } }

        public static Touch[] touches { get { return noTouches; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return noTouches[index]; }

        // No keyboard here: no key is ever pressed.
        public static bool GetKeyDown(KeyCode key) { return false; }

    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }


    public enum KeyCode { Escape = 27 }
}
