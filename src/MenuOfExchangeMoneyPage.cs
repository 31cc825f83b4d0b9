/*
 * Shows exchange offers for silver or for gold and flips between the two sets on the change
 * action. InitExchange hands each item the left and right price at its own index, so each price
 * array needs at least as many entries as exchangeMonetItems. forSilver records which set is on
 * screen so the toggle knows which set to show next.
 */
using UnityEngine;

public class MenuOfExchangeMoneyPage : MonoBehaviour {
	public UIButton changeButton;
	public SpriteText titleText;
	public ExchangeMonetItem[] exchangeMonetItems;

	public Price[] leftPrices_ExchangeForSilver;
	public Price[] rightPrices_ExchangeForSilver;
	public Price[] leftPrices_ExchangeForGold;
	public Price[] rightPrices_ExchangeForGold;

	private bool forSilver = true;

	void Start () {
		InitExchange(forSilver);
	}

	void InitExchange(bool forSilver){
		this.forSilver = forSilver;
		if(forSilver){
			titleText.Text = "PURCHASE CASH";
			for (int i = 0; i < exchangeMonetItems.Length; i++) {
				exchangeMonetItems[i].SetUp(leftPrices_ExchangeForSilver[i], rightPrices_ExchangeForSilver[i]);
			}
		}else{
			titleText.Text = "PURCHASE GOLD";

			for (int i = 0; i < exchangeMonetItems.Length; i++) {
				exchangeMonetItems[i].SetUp(leftPrices_ExchangeForGold[i], rightPrices_ExchangeForGold[i]);
			}
		}
	}

	void ChangeButtonAction () {
		if(forSilver){
			InitExchange(false);
		}else{
			InitExchange(true);
		}
	}
}
