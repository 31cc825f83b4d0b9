/*
 * Each mask reports its own on-screen state as a "MaskVisibleChange" message tagged with its
 * MaskType, driven by Unity's renderer visibility callbacks. A Second-type mask also watches its
 * own panel: when that panel is brought in it broadcasts "FirstTransparentVisible" false a moment
 * later, and when the panel is dismissed it broadcasts true at once. Listeners are added in Awake
 * and removed in OnDestroy.
 */
using UnityEngine;

public class MaskVisible : MonoBehaviour
{

    public SimpleSprite mask;
    public bool tempVisible;
    public MaskType maskType;
    public UIPanel myPanel;

    void Awake()
    {
        Messenger<UIPanel>.AddListener("TransparentPanelDismiss", TransparentPanelDismiss);
        Messenger<UIPanel>.AddListener("TransparentPanelBringIn", TransparentPanelBringIn);
        Messenger<bool>.AddListener("FirstTransparentVisible", FirstTransparentVisible);
    }

    void OnDestroy()
    {
        Messenger<UIPanel>.RemoveListener("TransparentPanelDismiss", TransparentPanelDismiss);
        Messenger<UIPanel>.RemoveListener("TransparentPanelBringIn", TransparentPanelBringIn);
        Messenger<bool>.RemoveListener("FirstTransparentVisible", FirstTransparentVisible);
    }

    void FirstTransparentVisible(bool visible)
    {
        if (maskType == MaskType.First)
        {
            if (visible)
            {
            }
        }
    }

    void TransparentPanelBringIn(UIPanel panel)
    {
        if (maskType == MaskType.Second)
        {
            // Panels are compared by reference, so only the panel wired into myPanel triggers this
            // mask.
            if (panel == myPanel)
            {
                Invoke("TransparentPanelBringIn_Invoke", 0.01f);
            }
        }
    }

    void TransparentPanelBringIn_Invoke()
    {
        Messenger<bool>.Broadcast("FirstTransparentVisible", false);
    }

    void TransparentPanelDismiss(UIPanel panel)
    {
        if (maskType == MaskType.Second)
        {
            if (panel == myPanel)
            {
                Messenger<bool>.Broadcast("FirstTransparentVisible", true);
            }
        }
    }

    void OnBecameVisible()
    {
        // Unity calls this when a renderer on this object becomes visible to any camera;
        // tempVisible holds the state last reported.
        this.tempVisible = true;
        Messenger<MaskType,bool>.Broadcast("MaskVisibleChange", maskType,tempVisible);
    }

    void OnBecameInvisible()
    {
        this.tempVisible = false;
        Messenger<MaskType, bool>.Broadcast("MaskVisibleChange", maskType,tempVisible);
    }

}
