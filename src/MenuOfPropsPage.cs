/*
 * Labels three prop buttons with their bonus percentages at Start. A tap broadcasts the tapped
 * button's lower-cased GameObject name to the props info page and then opens that panel. Button
 * names must therefore lower-case to keys of DataManager.Props.
 */
using UnityEngine;
using System;

public class MenuOfPropsPage : MonoBehaviour
{
	public UIButton xpButton;
	public UIButton attacButton;
	public UIButton armorButton;
	
	public SpriteText xpAdd;
	public SpriteText attackAdd;
	public SpriteText armorAdd;
	
	// Use this for initialization
	void Start ()
	{
		xpButton.AddInputDelegate (InputDelegate);
		attacButton.AddInputDelegate (InputDelegate);
		armorButton.AddInputDelegate (InputDelegate);
        // The bonus is scaled to a percentage; an addProperty of 0.1 reads "XP +10%".
        xpAdd.Text = xpAdd.Text = "XP +" + (DataManager.Props["xp"].addProperty * 100)+"%";
        attackAdd.Text = "ATTACK +" + (DataManager.Props["attack"].addProperty * 100) + "%";
        armorAdd.Text = "ARMOR +" + (DataManager.Props["armor"].addProperty * 100) + "%";
	}
	
	void OnDestroy ()
	{
		xpButton.RemoveInputDelegate (InputDelegate);
		attacButton.RemoveInputDelegate (InputDelegate);
		armorButton.RemoveInputDelegate (InputDelegate);
	}

	private void InputDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The page is filled by the broadcast before its panel is brought in.
            Messenger<string>.Broadcast("InitPropsInfoPage",ptr.targetObj.name.ToLower());
            MenuOfSecondPanelControl._instance.BringInPropsInfoShowPanel();
        }
    }
}
