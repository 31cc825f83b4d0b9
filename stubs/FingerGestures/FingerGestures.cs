// Stand-in for FingerGestures: the swipe event, raised when the host is told to swipe.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection { Right, Left, Up, Down }

    public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);

    public static event SwipeEventHandler OnFingerSwipe;

    // Host-facing (not FingerGestures'): one finger swiping from the screen's centre, fast (1000 pixels a second).
    public static void HostSwipe(SwipeDirection direction)
    {
        if (OnFingerSwipe != null)
            OnFingerSwipe(0, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), direction, 1000f);
    }
}
