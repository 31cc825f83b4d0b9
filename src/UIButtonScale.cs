/*
 * Shrinks the UIButton's object to the pressed scale while it is pressed or dragged and sets it to
 * scale one on release, tap, move-off or release-off, through the button's input delegate.
 */
using UnityEngine;
/// <summary>
/// 同时作用于手指按住按钮所触发的事件，和Tween效果与previous方法所得到的Scale的初始值有关
/// </summary>
public class UIButtonScale : MonoBehaviour
{
    private UIButton button;
    public Vector3 pressed = new Vector3(0.9f, 0.9f, 0.9f);

    float duration = 0.01f;

    iTween.EaseType easeType = iTween.EaseType.linear;

    void Awake()
    {        
        button = GetComponent<UIButton>();
        if (button != null)
        {
            button.AddInputDelegate(InputDelegate);
        }
    }

    void OnDestroy()
    {
        if (button != null)
        {
            button.RemoveInputDelegate(InputDelegate);
        }
    }

    void InputDelegate(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                PlayAnim(pressed);
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // Goes back to Vector3.one rather than a saved scale, so an object built at
                // another scale ends at 1 after its first release.
                PlayAnim(Vector3.one);
                break;
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                PlayAnim(Vector3.one);
                break;
        }
    }

    void PlayAnim(Vector3 scale)
    {
        // A 0.01 s linear scale tween that ignores timeScale, so it runs during pause.
        iTween.ScaleTo(gameObject, iTween.Hash("scale",scale,"time",duration, "easeType", easeType, "ignoretimescale", true));
    }
}
