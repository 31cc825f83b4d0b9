using UnityEngine;

/// <summary>
/// The nodes of a path that DynamicPath flies, in order.
/// </summary>
public class FighterPath : MonoBehaviour
{
    public Transform[] nodes;
}
