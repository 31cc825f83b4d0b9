/*
 * Keeps a set of radio buttons in step with plain numbered buttons and with the
 * "ChangeRomeNumbersValue" message. Whenever a radio turns on, it broadcasts "InitTechTree" with
 * that radio's index and the current fighter. Start selects the first radio after the delegates
 * are attached.
 */
using UnityEngine;

public class MenuOfRomeNumberAction : MonoBehaviour
{
    public UIRadioBtn[] romeNumbersButton;
    public UIButton[] buttons;

    void Start()
    {
        Messenger<int>.AddListener("ChangeRomeNumbersValue", ChangeRomeNumbersValue);

        foreach (UIRadioBtn rrb in romeNumbersButton)
        {
            rrb.AddValueChangedDelegate(ValueChangeDelegate);
        }

        foreach (UIButton bt in buttons)
        {
            bt.AddInputDelegate(InputDelegate);
        }
        // Set after the delegates are added, so the value-change handler sees the first selection.
        romeNumbersButton[0].Value = true;
    }
    void OnDestroy()
    {
        Messenger<int>.RemoveListener("ChangeRomeNumbersValue", ChangeRomeNumbersValue);
        foreach (UIRadioBtn rrb in romeNumbersButton)
        {
            rrb.RemoveValueChangedDelegate(ValueChangeDelegate);
        }

        foreach (UIButton bt in buttons)
        {
            bt.RemoveInputDelegate(InputDelegate);
        }
    }

    void InputDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Plain button names are one-based numbers; "2" selects romeNumbersButton[1]. A radio
            // that is already on is left alone.
            int index = int.Parse(ptr.targetObj.name);
            if (!romeNumbersButton[index - 1].Value)
            { 
                romeNumbersButton[index - 1].Value = true;
            }
        }

    }
    void ValueChangeDelegate(IUIObject obj)
    {
        UIRadioBtn rrb = (UIRadioBtn)obj;
        if (rrb.Value)
        {
            string name = obj.name;
            // Reads only the single character after the first underscore, so a name like "Tab_3"
            // gives 3.
            int index = int.Parse(name.Substring(name.IndexOf("_") + 1, 1));
            Messenger<int, string>.Broadcast("InitTechTree", index, MonoSingleton<UserProfile>.inst.CurrentFighter);
        }

    }


    void ChangeRomeNumbersValue(int num)
    {
        // A radio that is already on is turned off and back on, so the value-change delegate runs
        // again with Value true and repeats the "InitTechTree" broadcast.
        if (romeNumbersButton[num - 1].Value)
        {
            romeNumbersButton[num - 1].Value = false;
            romeNumbersButton[num - 1].Value = true;
        }
        else
        {
            romeNumbersButton[num - 1].Value = true;
        }

    }
}
