/*
 * Declares PlayerControl6, an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

public class PlayerControl6 : MonoBehaviour {
}
