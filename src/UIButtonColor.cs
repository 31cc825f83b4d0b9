/*
 * Tints the UIButton on the same object with pressedColor while it is pressed or dragged and with
 * normalColor on release, tap, move-off or release-off, by subscribing to its input delegate.
 */
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    private UIButton button;
    public Color normalColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// The default pressed tint keeps RGB and halves the alpha.
    /// </summary>
    public Color pressedColor = new Color(1f, 1f, 1f, 0.5F);
    float duration = 0.01f;
    iTween.EaseType easeType = iTween.EaseType.linear;


    void Awake()
    {
        // With no UIButton the component does nothing, and OnDestroy skips unregistering.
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
                PlayAnim(pressedColor);
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                PlayAnim(normalColor);
                break;
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                PlayAnim(normalColor);
                break;
        }
    }

    void PlayAnim(Color color)
    {
        // The color is applied at once through SetColor, with no tween.
        button.SetColor(color);
    }

}
