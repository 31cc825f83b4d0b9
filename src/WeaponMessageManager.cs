/*
 * Fills the weapon info panel for a cannon or missile by name, from DataManager and the player's
 * owned counts. It keeps the name, price and pack size so that a tap on the button can broadcast
 * them to the buy page. The button's input delegate is added in Start and removed in Release.
 */
using UnityEngine;

public class WeaponMessageManager : MonoSingleton<WeaponMessageManager>
{
    public SpriteText nameText;
    public SpriteText ammoText;
    public SpriteText addAmmoValText;
    public SpriteText addAmmoText;

    private string name;
    private Price price;
    private Price giftPrice;
    private int count;

    public UIButton button;

    void Start()
    {
        button.AddInputDelegate(ButtonDelegate);
    }

    public override void Release()
    {
        button.RemoveInputDelegate(ButtonDelegate);
    }

    public void InitWeaponMessage(string name)
    {
        // Cannons are checked first, so a name in both tables shows as a cannon. A name in neither
        // table leaves the fields and texts from the previous call.
        if (DataManager.Cannons.ContainsKey(name))
        {
            this.name = name;
            giftPrice = DataManager.Cannons[name].giftPrice;
            price = DataManager.Cannons[name].price;
            count = DataManager.Cannons[name].cannonCount;
            this.nameText.Text = DataManager.Cannons[name].cannonShowName + " " + DataManager.Cannons[name].cannonAlias;
            // Shows the owned ammo count, or 0 when the player owns none.
            if (MonoSingleton<UserProfile>.inst.OwnerCannonCounts.ContainsKey(name))
            {
                this.ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerCannonCounts[name].ToString();
            }
            else
            {
                this.ammoText.Text = "0";
            }
            // Pack size: the ammo one purchase adds.
            this.addAmmoValText.Text = DataManager.Cannons[name].cannonCount.ToString();
            // Base-type weapons show "Unlimited" ammo and hide the buy button and pack-size texts.
            // Other weapons show them again, because the same panel is reused across weapons.
            if (DataManager.Cannons[name].isBaseType)
            {
                this.button.Hide(true);
                this.ammoText.Text = "Unlimited";
                addAmmoText.Hide(true);
                addAmmoValText.Hide(true);
            }
            else
            {
                this.button.Hide(false);
                addAmmoText.Hide(false);
                addAmmoValText.Hide(false);
            }
        }
        else if (DataManager.Missiles.ContainsKey(name))
        {
            this.name = name;
            giftPrice = DataManager.Missiles[name].giftPrice;
            price = DataManager.Missiles[name].price;
            count = DataManager.Missiles[name].missileCount;
            this.nameText.Text = DataManager.Missiles[name].missileShowName + " " + DataManager.Missiles[name].missileAlias;
            if (MonoSingleton<UserProfile>.inst.OwnerMissileCounts.ContainsKey(name))
            {
                this.ammoText.Text = MonoSingleton<UserProfile>.inst.OwnerMissileCounts[name].ToString();
            }
            else
            {
                this.ammoText.Text = "0";
            }
            this.addAmmoValText.Text = DataManager.Missiles[name].missileCount.ToString();
            if (DataManager.Missiles[name].isBaseType)
            {
                this.button.Hide(true);
                this.ammoText.Text = "Unlimited";
                addAmmoText.Hide(true);
                addAmmoValText.Hide(true);
            }
            else
            {
                this.button.Hide(false);
                addAmmoText.Hide(false);
                addAmmoValText.Hide(false);
            }
        }
    }

    private void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Listeners must be registered through Messenger<string, Price, int>, or this throws.
            // The values come from the last InitWeaponMessage call that found the name.
            Messenger<string, Price, int>.Broadcast("InitBuyWeaponPage", this.name, this.price, count);
            MenuOfSecondPanelControl._instance.BringInWeaponInfoShowPanel(); 
        }
    }
}
