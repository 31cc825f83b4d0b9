/*
 * Tells the player that their Silvers (Popups.MoreCredit) or Golds (Popups.MoreGold) fall short
 * and labels the buy button to match. Any other popup value keeps the previous texts, and SetUp
 * always ends by showing the page.
 */
using UnityEngine;

public class MenuOfPopupMoreMoneyPage : MonoBehaviour {
	public SpriteText contentText;
	public UIButton buyButton;

	void Start () {
	
	}

	public void Hide (bool hide) {
		contentText.Hide (hide);
		buyButton.Hide (hide);
	}

	public void SetUp (Popups popup) {
		if( popup == Popups.MoreCredit ) {
			contentText.Text = "Your Silvers are not enough for this item.";
			buyButton.Text = "Buy Silvers";
		} else if ( popup == Popups.MoreGold ) {
			contentText.Text = "Your Golds are not enough for this item.";
			buyButton.Text = "Buy Golds";
		}
		Hide (false);
	}
}
