/*
 * Shows one missile or cannon slot in the weapon selector and reacts when its radio button is
 * turned on. Setting WeaponName does the display work: it reads ownership from UserProfile, picks
 * the owned or unowned icon, marks the slot Owner, Active or Buy, restores the radio selection
 * from the ScrollListManager and shows the price. The weapon kind a slot handles is decided by the
 * button's GameObject name, "MissileButton" or "CannonButton".
 */
using UnityEngine;

public class WeaponIcon : MonoBehaviour
{

    private string weaponName;

    public UIRadioBtn weaponButton;
    public PackedSprite weaponIcon_1;
    public PackedSprite weaponIcon_0;

    /// <summary>
    /// Owner means bought, Active means bought and currently equipped, Buy means not owned; set
    /// only in the WeaponName setter.
    /// </summary>
    private ItemState state;

    public ScrollListManager selectorManager;

    public PackedSprite moneyIcon;
    public SpriteText priceText;
    public PackedSprite saleIcon;

    void Awake()
    {
        weaponButton.AddValueChangedDelegate(ValueChangeDelegate);
    }

    public string WeaponName
    {
        get
        {
            return weaponName;
        }
        set
        {
            weaponName = value;
            // Cleared first so a reused slot does not keep the selection of the weapon it showed
            // before; it is set again only when this weapon matches the selector's current choice.
            this.weaponButton.Value = false;

            if (this.weaponButton.name == "MissileButton")
            {
                if (MonoSingleton<UserProfile>.inst.OwnerMissiles.Contains(this.weaponName))
                {
                    state = ItemState.Owner;
                    // Owned weapons play the name + "_1" animation and hide the other sprite;
                    // unowned ones use name + "_0".
                    this.weaponIcon_1.PlayAnim(this.weaponName + "_1");
                    this.weaponIcon_0.PlayAnim("hide");
                    // An owned missile counts as equipped only when the current fighter's plane
                    // data has hasMissile set; otherwise it stays Owner even if it is the current
                    // missile.
                    if (DataManager.Planes[MonoSingleton<UserProfile>.inst.CurrentFighter].hasMissile)
                    {
                        if (MonoSingleton<UserProfile>.inst.CurrentMissile == weaponName)
                        {
                            state = ItemState.Active;
                        }
                    }
                }
                else
                {
                    state = ItemState.Buy;
                    this.weaponIcon_0.PlayAnim(this.weaponName + "_0");
                    this.weaponIcon_1.PlayAnim("hide");
                }
                if (this.weaponName == this.selectorManager.currentSelectedMissile)
                {
                    this.weaponButton.Value = true;
                }
            }
            else if (this.weaponButton.name == "CannonButton")
            {
                if (MonoSingleton<UserProfile>.inst.OwnerCannons.Contains(this.weaponName))
                {
                    state = ItemState.Owner;
                    this.weaponIcon_1.PlayAnim(this.weaponName + "_1");
                    this.weaponIcon_0.PlayAnim("hide");
                    if (MonoSingleton<UserProfile>.inst.CurrentCannon == weaponName)
                    {
                        state = ItemState.Active;
                    }
                }
                else
                {
                    state = ItemState.Buy;
                    this.weaponIcon_0.PlayAnim(this.weaponName + "_0");
                    this.weaponIcon_1.PlayAnim("hide");
                }

                if (this.weaponName == selectorManager.currentSelectedCannon)
                {
                    this.weaponButton.Value = true;
                }
            }

            // Cannon prices are looked up first, then missile prices; a name in neither dictionary
            // leaves the price display as it was.
            if (DataManager.Cannons.ContainsKey(weaponName))
            {
                Utils.ShowMoney(DataManager.Cannons[weaponName].price, ref moneyIcon,ref priceText);
            }
            else if (DataManager.Missiles.ContainsKey(weaponName))
            {
                Utils.ShowMoney(DataManager.Missiles[weaponName].price, ref moneyIcon, ref priceText);
            }

            saleIcon.PlayAnim("hide");

        }
    }



    void ValueChangeDelegate(IUIObject obj)
    {
        // Only the change to selected is handled; turning the button off does nothing here.
        if (weaponButton.Value)
        {
            if (obj.name == "MissileButton")
            {
                MissileManager.inst.InitMissile(weaponName);
                ItemInformationManager.inst.InitMissileInfo(weaponName);
                this.selectorManager.currentSelectedMissile = weaponName;
                // Only owned missiles are equipped: the profile's current missile changes, the
                // missile is mounted on the current fighter's plane if PlaneManager holds it, and
                // the plane is re-initialised. An unowned missile is only previewed and its info
                // shown.
                if (state == ItemState.Owner || state == ItemState.Active)
                {
                    MonoSingleton<UserProfile>.inst.CurrentMissile = weaponName;
                    if (PlaneManager.inst.planes.ContainsKey(MonoSingleton<UserProfile>.inst.CurrentFighter))
                    {
                        MissileManager.inst.MountMissile(weaponName, PlaneManager.inst.planes[MonoSingleton<UserProfile>.inst.CurrentFighter]);
                    }
                    PlaneManager.inst.InitPlane(MonoSingleton<UserProfile>.inst.CurrentFighter);
                }

            }
            else if (obj.name == "CannonButton")
            {
                CannonManager.inst.InitCannon(weaponName);
                ItemInformationManager.inst.InitCannonInfo(weaponName);
                this.selectorManager.currentSelectedCannon = weaponName;
                MonoSingleton<UserProfile>.inst.CurrentCannon = weaponName;
            }

            // Both weapon kinds end by refreshing the weapon message with this name.
            MonoSingleton<WeaponMessageManager>.inst.InitWeaponMessage(weaponName);
        }
    }

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!MenuUtil.CheckEventExec(weaponName))
                return;
            switch (state)
            {
                case ItemState.Active:
                    break;
                case ItemState.Owner:
                    break;
                case ItemState.Buy:
                    break;
            }
        }

    }

    void OnDestroy()
    {
        weaponButton.RemoveValueChangedDelegate(ValueChangeDelegate);
    }
}
