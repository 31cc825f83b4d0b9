using UnityEngine;

/// <summary>
/// The hangar's camera. Panels that cover the hangar set blockInput so touches meant for them do
/// not also turn the view.
/// </summary>
public class HangarCamera : MonoSingleton<HangarCamera>
{
    public bool blockInput;
}
