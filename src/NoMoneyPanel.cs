/*
 * Panel telling the player which currency is short: the NoMoneyPage message sets its text for gold
 * or silver, and its button dismisses the panel together with the transparent background.
 */
using UnityEngine;

public class NoMoneyPanel : MonoBehaviour
{
	public UIButton button;
	public SpriteText infoText;
	UIPanel myPanel;
	MoreMoney moreMoney;
	// Use this for initialization
	void Awake () 
	{
		button.AddInputDelegate(ButtonDelegate);
		Messenger<MoreMoney>.AddListener("NoMoneyPage",NoMoneyPage);
		myPanel = gameObject.GetComponent<UIPanel>();
	}
	
	public void NoMoneyPage(MoreMoney moreMoney)
	{
		this.moreMoney = moreMoney;
		// Any other MoreMoney value is stored but leaves the text as it was.
		if(moreMoney == MoreMoney.MoreGold)
		{
			infoText.Text = "Your gold coins is not enough!";
		}
		else if(moreMoney == MoreMoney.MoreSilver)
		{
			infoText.Text = "Your silver coins is not enough!";
		}
	}
	
	void ButtonDelegate( ref POINTER_INFO ptr )
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if(!MenuUtil.CheckEventExec(ptr.targetObj.name))
			{
				return;
			}
			switch( ptr.targetObj.name )
			{
			case "Button":
				myPanel.Dismiss();
				MenuOfTransparentBKGPage.inst.Dismiss();
				break;
			}
		}
	}
	
	void OnDestroy()
	{
		button.RemoveInputDelegate(ButtonDelegate);
		Messenger<MoreMoney>.RemoveListener("NoMoneyPage",NoMoneyPage);
	}
}
