/*
 * Shows or hides this whole object tree in answer to the "IsAllMaskVisible" message: false
 * activates it, true deactivates it.
 */
using UnityEngine;

public class MaskListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Messenger<bool>.AddListener("IsAllMaskVisible",IsAllMaskVisible);
	}

    void IsAllMaskVisible(bool visible)
    {
        if (!visible)
        {
            // Cancelling first drops a toggle still pending from an earlier message, so only the
            // latest message takes effect, and Invoke applies it a moment later rather than inside
            // the broadcast.
            CancelInvoke();
            Invoke("VisibleCamera", 0.0001f);
        }
        else
        {
            CancelInvoke();
            Invoke("UnVisibleCamera", 0.0001f);
        }
    }

    void VisibleCamera()
    {
        this.gameObject.SetActiveRecursively(true);
    }

    void UnVisibleCamera()
    {
        this.gameObject.SetActiveRecursively(false);
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("IsAllMaskVisible", IsAllMaskVisible);
    }
}
