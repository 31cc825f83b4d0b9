// Stand-in for Unity's Input (UnityEngine): tilt from EngineHost.Acceleration, fingers from EngineHost.Touches, no keyboard.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 acceleration { get { return EngineHost.Acceleration; } }

        public static Touch[] touches { get { return EngineHost.Touches; } }
        public static int touchCount { get { return EngineHost.Touches.Length; } }
        public static Touch GetTouch(int index) { return EngineHost.Touches[index]; }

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
