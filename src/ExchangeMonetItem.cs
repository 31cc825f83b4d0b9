/*
 * Shows one currency exchange offer as two prices, each with a money icon and text. Convert sends
 * the stored prices to "InitMoneyExchangeConfirmPage" and brings in the confirm page. SetUp must
 * run first so Convert has prices to send.
 */
using UnityEngine;

public class ExchangeMonetItem : MonoBehaviour
{
	public UIButton button;
	public PackedSprite leftMoneyIcon;
	public SpriteText leftText;
	
	public PackedSprite rightMoneyIcon;
	public SpriteText rightText;

	public UIPanel leftPanel;
	public UIPanel rightPanel;
	
	private Price leftPrice;
	private Price rightPrice;
	
	private MoreMoney moreMoney;

	public void SetUp(Price leftPrice, Price rightPrice)
	{
		leftPanel.BringIn ();
		rightPanel.BringIn ();
		this.leftPrice = leftPrice;
		this.rightPrice = rightPrice;
		
		// ShowMoney takes the icon and text by ref and sets them for the given price.
		Utils.ShowMoney(leftPrice,ref leftMoneyIcon,ref leftText);
		Utils.ShowMoney(rightPrice,ref rightMoneyIcon,ref rightText);
	}
	
	private void Convert()
	{
		Messenger<Price,Price>.Broadcast("InitMoneyExchangeConfirmPage",leftPrice,rightPrice);
		MenuOfSecondPanelControl._instance.BringInMoneyExchangeConfirmPage();
	}
}
