/*
 * Moves an object so it lines up with a chosen screen anchor, such as a corner or an edge
 * midpoint, offset inward by a pixel amount. The component stores an anchor and an offset and
 * applies them through SetUp. The extension overloads fill in a zero offset or Camera.main, and
 * all of them lead to DoScreenPlacement. That method turns the anchor into a screen point at the
 * target's depth, converts it to world space with the camera, and by default copies only the x
 * coordinate onto the target.
 */
using UnityEngine;

/// <summary>
/// Lets the component's Unity messages run in the editor as well as in play mode.
/// </summary>
[ExecuteInEditMode]
public class ScreenPlacement : MonoBehaviour {
    public ScreenPosition position;
    public Vector2 pixelOffset;

    void Awake() {
    }

    /// <summary>
    /// Uses the Transform overload without a camera, so placement goes through Camera.main.
    /// </summary>
    public void SetUp() {
        transform.ScreenPlacement(position, pixelOffset);
    }
}

public static class ScreenPlacementExtension {
    public static void ScreenPlacement(this GameObject target, ScreenPosition position) {
        target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
    }
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera) {
        target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
    }
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge) {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
    }
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
    }

    public static void ScreenPlacement(this Transform target, ScreenPosition position) {
        target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
    }
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera) {
        target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
    }
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge) {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
    }
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
    }
    static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera, bool ingnoreY = true) {
        Vector3 newTargetPosition = Vector3.zero;
        // Depth passed to ScreenToWorldPoint as the distance from the camera. For example, a
        // camera at z -10 and a target at z 0 give 10, which keeps the result on the target's
        // plane.
        float zOffset = -renderingCamera.transform.position.z + target.position.z;
        switch (position) {
            case ScreenPosition.UpperLeft:
                // Screen y grows upward, so top anchors subtract the offset from Screen.height,
                // and a positive y offset moves the point down. Right anchors likewise subtract
                // from Screen.width.
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.UpperMiddle:
                // Screen.width / 2 is integer division, so a 1025-pixel-wide screen centres at
                // 512.
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.UpperRight:
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.Left:
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.Middle:
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.Right:
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.LowerLeft:
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.LowerMiddle:
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, zOffset));
                break;
            case ScreenPosition.LowerRight:
                newTargetPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, zOffset));
                break;
        }
        // All public overloads leave ingnoreY at its default of true, so only x changes and the
        // target keeps its y and z.
        if (ingnoreY) {
            Vector3 t = target.transform.position;
            t.x = newTargetPosition.x;
            target.transform.position = t;
        } else {
            target.transform.position = newTargetPosition;
        }
    }
}
