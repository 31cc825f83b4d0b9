using UnityEngine;

/// <summary>
/// The image effect on the game cameras at High and Highest quality; CameraManager turns it on
/// and off with its camera. Rendering is not rebuilt here, so it only holds whether it is enabled.
/// </summary>
public class EF2PostEffect : MonoBehaviour
{
}
