/*
 * Moves the UIButton's object by a fixed local offset while a finger holds it and back to its
 * starting local position otherwise, driven by the button's input delegate and iTween.
 */
using UnityEngine;
/// <summary>
/// 同时作用于手指按住按钮所触发的Tween，和button一开始的位置有关
/// </summary>
public class UIButtonOffset : MonoBehaviour
{
    private UIButton button;

    private Vector3 originalPosition;

    // 所有button触发Tween事件都是依赖这个偏移值
    private Vector3 offset = new Vector3(10f, -10f, 0);

    float duration = 0.01f;

    iTween.EaseType easeType = iTween.EaseType.linear;


    void Awake()
    {
        button = GetComponent<UIButton>();
        if (button != null)
        {
            button.AddInputDelegate(InputDelegate);
            // Captured once in Awake, so every move is relative to the position at Awake; if the
            // button is moved later, a release snaps it back to that old spot.
            originalPosition = button.transform.localPosition;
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
                PlayAnim(offset + originalPosition);
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                PlayAnim(Vector3.zero + originalPosition);
                break;
            case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                PlayAnim(Vector3.zero + originalPosition);
                break;
        }
    }

    void PlayAnim(Vector3 offset)
    {
        // Each event starts a 0.01 s linear local MoveTo that ignores timeScale, so it still plays
        // while the game is paused.
        iTween.MoveTo(gameObject, iTween.Hash("position", offset, "time", duration, "easeType", easeType, "ignoretimescale", true,"islocal",true));
    }
}
