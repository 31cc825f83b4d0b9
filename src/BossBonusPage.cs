/*
 * Shows a timed ammo bonus banner in response to the BringInBossBonusPage message, which carries
 * the amount and a weapon name.
 */
using UnityEngine;

public class BossBonusPage : MonoBehaviour
{
    public SpriteText infoText;
    public PackedSprite weaponIcon;
    public UIPanel panel;

    void Start()
    {
        Messenger<int, string>.AddListener("BringInBossBonusPage", BringInBossBonusPage);
    }

    void OnDestroy()
    {
        Messenger<int, string>.RemoveListener("BringInBossBonusPage", BringInBossBonusPage);
    }

    private void SetUp(int awardNum, string weaponName)
    {
        infoText.Text = "+ " + awardNum + " AMMO";
        weaponIcon.PlayAnim(weaponName);
    }

    private void BringInBossBonusPage(int awardNum, string weaponName)
    {
        // Cancelling pending invokes restarts the four-second dismiss timer if a new bonus arrives
        // while shown. Text and icon are set only for names found among cannons or missiles;
        // otherwise the panel opens with its previous contents.
        this.CancelInvoke();
        if (DataManager.Cannons.ContainsKey(weaponName))
        {
            SetUp(awardNum, weaponName);
        }
        else if (DataManager.Missiles.ContainsKey(weaponName))
        {
            SetUp(awardNum, weaponName);
        }
        panel.BringIn();
        Invoke("DimissBossBonusPage", 4f);
    }

    private void DimissBossBonusPage()
    {
        panel.Dismiss();
    }
}
