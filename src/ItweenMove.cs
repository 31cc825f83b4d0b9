using UnityEngine;

/// <summary>
/// The lock-on marker ("TargetRectLock"). When a plane is locked the marker is parented to that
/// plane's target rectangle and Move shows it closing in; HideAll hides it again.
/// </summary>
public class ItweenMove : MonoBehaviour
{
    /// <summary>
    /// The marker starts this many times its size and shrinks onto the target in time seconds.
    /// </summary>
    public float fromScale = 3f;
    public float time = 0.5f;

    public void Move()
    {
        foreach (PackedSprite sprite in GetComponentsInChildren<PackedSprite>())
        {
            sprite.Hide(false);
        }
        transform.localScale = Vector3.one;
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one * fromScale, "time", time));
    }

    public void HideAll()
    {
        foreach (PackedSprite sprite in GetComponentsInChildren<PackedSprite>())
        {
            sprite.Hide(true);
        }
    }
}
