using UnityEngine;

/// <summary>
/// The way points of a fighter's opening flight, in order (ExecuteOrder reads their local
/// positions).
/// </summary>
public class Paths : MonoBehaviour
{
    public Transform[] paths;
}
