using UnityEngine;

/// <summary>
/// The "SetBeLocked" message an AI sends its target: flag true when it locks on, false when it
/// lets go, and trans the AI doing it.
/// </summary>
public class LockObject
{
    public bool flag;
    public Transform trans;
}
