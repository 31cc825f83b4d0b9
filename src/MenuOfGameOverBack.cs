/*
 * Shows the profile's gold and credit, refreshing on Start and on each UpdateMoney broadcast until
 * the object is destroyed.
 */
using UnityEngine;

public class MenuOfGameOverBack : MonoBehaviour {

    public SpriteText goldText;
    public SpriteText silverText;

	void Start () {
        Messenger.AddListener("UpdateMoney", UpdateMoney);
        UpdateMoney();
	}

    void OnDestroy() {
        Messenger.RemoveListener("UpdateMoney", UpdateMoney);
    }
	
	public void UpdateMoney() {
        goldText.Text = UserProfile.inst.Gold.ToString();
        silverText.Text = UserProfile.inst.Credit.ToString();
    }
}
