/*
 * Shows a UIRadioBtn with trueColor when its value is true and with falseColor when it is false,
 * also matching the text alpha, through the value-changed delegate.
 */
using UnityEngine;


public class UIRadioButtonTransparent : MonoBehaviour {

    private UIRadioBtn btn;
    public Color trueColor = new Color(1f, 1f, 1f, 1f);
    public Color falseColor = new Color(1f, 1f, 1f, 0.5F);

    void Awake()
    {
        btn = GetComponent<UIRadioBtn>();
        if (btn != null)
        {
            // Starts faded whatever the button's first Value is, until the first value change.
            btn.SetColor(falseColor);
            btn.AddValueChangedDelegate(ValueChangeDelegate);
        }
    }
    

    void ValueChangeDelegate( IUIObject obj)
    {
        if(btn.Value == false)
        {
            btn.SetColor(falseColor);
            if(btn.spriteText != null)
            {
                // Only the alpha is copied to the text, so the text's RGB stays as it is.
                btn.spriteText.color.a = falseColor.a;
            }
                
        }
        else
        {
            btn.SetColor(trueColor);
            if (btn.spriteText != null)
            {
                btn.spriteText.color.a = trueColor.a;
            }
        }
    }


    void OnDestroy()
    {
        if (btn != null)
        {
            btn.RemoveValueChangedDelegate(ValueChangeDelegate);
        }
    }
}
