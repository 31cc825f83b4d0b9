// Stand-in for EZ GUI's POINTER_INFO and its input/value-changed delegates: what a touch hands to a control.
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        NO_CHANGE,
        PRESS,
        RELEASE,
        TAP,
        DOUBLE_TAP,
        MOVE,
        MOVE_OFF,
        RELEASE_OFF,
        DRAG,
        NO_PUSH,
        PINCH_IN,
        PINCH_OUT
    }

    public INPUT_EVENT evt;
    public IUIObject targetObj;
    public Vector3 devicePos;
    public int layerMask;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public delegate void EZValueChangedDelegate(IUIObject obj);
