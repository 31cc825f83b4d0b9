// Stand-in for EZ GUI's UIStateToggleBtn: a button stepping through named states when tapped.
using UnityEngine;

public class UIStateToggleBtn : AutoSpriteControlBase
{
    // The states' names, in order; the game's toggles are "true"/"false".
    public string[] stateNames = { "true", "false" };
    public AudioSource soundToPlay;
    [SerializeField] int curStateIndex;

    public string StateName { get { return stateNames.Length == 0 ? "" : stateNames[curStateIndex]; } }


    public void SetToggleState(int s)
    {
        if (s >= 0 && s < stateNames.Length) curStateIndex = s;
    }

    public void SetToggleState(string stateName)
    {
        SetToggleState(System.Array.IndexOf(stateNames, stateName));
    }

    protected override void OnInvoke()
    {
        if (stateNames.Length > 0) curStateIndex = (curStateIndex + 1) % stateNames.Length;
        CallChangeDelegate();
    }
}
