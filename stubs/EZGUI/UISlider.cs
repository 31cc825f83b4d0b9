// Stand-in for EZ GUI's UISlider: holds a value in 0..1 (starting at defaultValue) and reports its changes.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
    public float defaultValue;
    [SerializeField] float m_value;
    bool valueSet;

    void Start()
    {
        if (!valueSet)
        {
            valueSet = true;
            m_value = Mathf.Clamp01(defaultValue);
        }
    }

    public float Value
    {
        get { return m_value; }
        set
        {
            valueSet = true;
            float prev = m_value;
            m_value = Mathf.Clamp01(value);
            if (prev != m_value) CallChangeDelegate();
        }
    }
}
