// Stand-in for EZ GUI's UIRadioBtn: on when tapped, turning off the other radio buttons of its group (the same
// radioGroup, and the same parent unless useParentForGrouping is off).
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
    public int radioGroup;
    public bool useParentForGrouping = true;
    public AudioSource soundToPlay;
    [SerializeField] bool btnValue;

    public bool Value
    {
        get { return btnValue; }
        set
        {
            bool prev = btnValue;
            btnValue = value;
            if (btnValue) PopOtherButtonsInGroup();
            if (prev != btnValue) CallChangeDelegate();
        }
    }

    protected override void OnInvoke() { Value = true; }

    void PopOtherButtonsInGroup()
    {
        Transform parent = transform.parent;
        foreach (Object o in FindObjectsOfType(typeof(UIRadioBtn)))
        {
            UIRadioBtn other = (UIRadioBtn)o;
            if (other == this || other.radioGroup != radioGroup || other.useParentForGrouping != useParentForGrouping) continue;
            if (useParentForGrouping && other.transform.parent != parent) continue;
            if (other.btnValue) other.Value = false;
        }
    }
}
