/*
 * Fills a weapon buy button from a weapon name, looked up first in DataManager.Cannons and then in
 * DataManager.Missiles.
 */
using UnityEngine;

public class SpecialWeaponBuy : MonoBehaviour
{
    public PackedSprite WeaponIcon;
    public SpriteText weaponNameText;
    public SpriteText weaponCountText;

    public void InitWeaponBuyButton(string name, int count)
    {
        // The name doubles as the icon animation. A name found in neither table leaves the icon,
        // count and name text unchanged.
        if (DataManager.Cannons.ContainsKey(name))
        {
            WeaponIcon.PlayAnim(name);
            weaponCountText.Text = count.ToString();
            weaponNameText.Text = DataManager.Cannons[name].cannonShowName + " " + DataManager.Cannons[name].cannonAlias;
        }
        else if (DataManager.Missiles.ContainsKey(name))
        {
            WeaponIcon.PlayAnim(name);
            weaponCountText.Text = count.ToString();
            weaponNameText.Text = DataManager.Missiles[name].missileShowName + " " + DataManager.Missiles[name].missileAlias;
        }
    }
}
