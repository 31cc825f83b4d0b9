/*
 * Component that exposes only an integer count, editable in the Inspector, which defaults to 60.
 */
using UnityEngine;

public class GarbageCollectManager : MonoBehaviour
{
    public int count = 60;
}
