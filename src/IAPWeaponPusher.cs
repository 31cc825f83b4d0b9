/*
 * Shows a weapon pack offer until UserProfile.weaponPackBuy is set, using the name of the pack at
 * currentWeaponPackIndex in DataManager.packWeapons. Subscriptions made in Awake are removed in
 * OnDestroy. The "HideWeaponPack" message only hides the offer; showing happens once, in Start.
 */
using UnityEngine;

public class IAPWeaponPusher : MonoBehaviour
{
    public UIButton weaponPackButton;
    public SpriteText packName;
    public PackedSprite packSprite;
    public PackWeapon packWeapon;
    public PackedSprite glow;


    void Awake()
    {
          Messenger.AddListener("HideWeaponPack", HideWeaponPack);
        weaponPackButton.AddInputDelegate(ButtonDelegate);
    }

    void Start()
    {
        SetUpWeaponPack();
    }

    void SetUpWeaponPack()
    {
        if(MonoSingleton<UserProfile>.inst.weaponPackBuy)
        {
            HideWeaponPack();
            return;
        }

        ShowWeaponPack();

        packName.Text = DataManager.packWeapons[MonoSingleton<UserProfile>.inst.currentWeaponPackIndex].packName;
    }

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The gift page receives the pack before it pops up, so it opens with this pack's buy
            // button already filled in.
            MonoSingleton<MenuOfWeaponGiftShowPage>.inst.InitSpecialWeaponBuyButton(DataManager.packWeapons[MonoSingleton<UserProfile>.inst.currentWeaponPackIndex]);
            MonoSingleton<MenuOfWeaponGiftShowPage>.inst.PopupWeaponGiftShowPage();
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("HideWeaponPack", HideWeaponPack);
        weaponPackButton.RemoveInputDelegate(ButtonDelegate);
    }

    void HideWeaponPack()
    {
        glow.Hide(true);
        weaponPackButton.Hide(true);
        packName.Hide(true);
        packSprite.Hide(true);
    }

    void ShowWeaponPack()
    {
        glow.Hide(false);
        weaponPackButton.Hide(false);
        packName.Hide(false);
        packSprite.Hide(false);
    }
}
