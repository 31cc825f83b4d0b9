/*
 * Tracks whether any child MaskVisible is showing. On each "MaskVisibleChange" message it
 * recomputes that, blocks hangar camera input while one is showing, and rebroadcasts the result as
 * "IsAllMaskVisible".
 */
using UnityEngine;

public class VisibleController : MonoBehaviour
{
    public bool visible = false;
    public MaskVisible[] maskVisibles;

    bool onDestroy;

    void Awake()
    {
        maskVisibles = GetComponentsInChildren<MaskVisible>();
        Messenger<MaskType, bool>.AddListener("MaskVisibleChange", MaskVisibleChange);
    }

    void MaskVisibleChange(MaskType maskType, bool tempVisible)
    {
        if (!onDestroy)
        {
            // The message's arguments are ignored; the flag is true if any child's tempVisible is.
            visible = false;
            for (int i = 0; i < maskVisibles.Length; i++)
            {
                visible = maskVisibles[i].tempVisible || visible;
            }
            if (HangarCamera.inst != null)
            {
                HangarCamera.inst.blockInput = visible;
            }
            Messenger<bool>.Broadcast("IsAllMaskVisible", visible);
        }
    }

    void OnDestroy()
    {
        onDestroy = true;
        Messenger<MaskType, bool>.RemoveListener("MaskVisibleChange", MaskVisibleChange);
    }
}
