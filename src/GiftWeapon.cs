/*
 * Fills one gift row with a weapon's count, display name and icon animation, looking the name up
 * in DataManager.Cannons or Missiles according to isCannon. A name not in that table leaves the
 * row unchanged.
 */
using UnityEngine;

public class GiftWeapon : MonoBehaviour
{
	public SpriteText sum;
	public SpriteText name;
	public PackedSprite icon;

	// Use this for initialization
	public void InitGiftWeapon (string name, int count, bool isCannon)
	{
		if (isCannon)
		{
			if (DataManager.Cannons.ContainsKey(name))
			{
				sum.Text = count.ToString ();
				// The parameter shadows the field, so this.name is the SpriteText, not the weapon
				// name.
				this.name.Text = DataManager.Cannons[name].cannonShowName;
				icon.PlayAnim(name);
			}
		}
		else
		{
			if (DataManager.Missiles.ContainsKey(name))
			{
				sum.Text = count.ToString ();
				this.name.Text = DataManager.Missiles[name].missileShowName;
				icon.PlayAnim(name);
			}
		}
	}
	
}
