using UnityEngine;

/// <summary>
/// The HUD radar ("/UI/Radar").
/// </summary>
public class Radar : MonoBehaviour
{
    /// <summary>
    /// True while a missile is flying at the local player; the missiles set and clear it.
    /// </summary>
    public static bool isIncoming;
}
