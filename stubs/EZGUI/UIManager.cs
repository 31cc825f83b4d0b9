// Stand-in for EZ GUI's UIManager: the scene's input settings (block/lock input, touches, pointers' layer masks, ray camera).
using UnityEngine;

public class UIManager : MonoBehaviour
{
    static UIManager s_Instance;

    public bool blockInput;
    public int numTouches = 12;
    public POINTER_INFO[,] pointers;
    Camera m_rayCamera;
    int inputLockCount;

    public static UIManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (UIManager)FindObjectOfType(typeof(UIManager));
                if (s_Instance == null) s_Instance = new GameObject("UIManager").AddComponent<UIManager>();
            }
            return s_Instance;
        }
    }

    void Awake()
    {
        if (s_Instance == null) s_Instance = this;
        if (pointers == null)
        {
            pointers = new POINTER_INFO[1, 1];
            pointers[0, 0].layerMask = -1;
        }
    }

    // The UI camera: the one set, else the main camera, else one made on this object, orthographic at a world unit
    // a screen pixel, as a UI camera is set up.
    public Camera rayCamera
    {
        get
        {
            if (m_rayCamera == null) m_rayCamera = Camera.main;
            if (m_rayCamera == null)
            {
                m_rayCamera = gameObject.AddComponent<Camera>();
                m_rayCamera.orthographic = true;
                m_rayCamera.orthographicSize = Screen.height * 0.5f;
            }
            return m_rayCamera;
        }
        set { m_rayCamera = value; }
    }

    public void LockInput() { inputLockCount++; }

    // Whether a touch reaches the controls now.
    internal bool InputBlocked { get { return blockInput || inputLockCount > 0; } }
}
