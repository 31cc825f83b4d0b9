/*
 * Shows or hides a menu button that offers the plane pack at UserProfile.currentPlanePackIndex in
 * DataManager.packPlanes. Start subscribes to the "RefreshPlanePack" and "HidePlanePack" messages
 * and to the button's input, then runs SetUp. A refresh message runs SetUp again, so the button
 * reappears or hides as the profile changes. Release removes the same subscriptions, and a tap
 * hands the pack's plane name to MenuOfPlaneGiftPage.
 */
using UnityEngine;

public class IAPFighterPusher : MonoSingleton<IAPFighterPusher>
{
    public PackedSprite normalIcon;
    public UIButton normalButton;
    public SpriteText normalText;
    public PackedSprite glow; 


    string[] normalPack = { "P40", "ZERO", "B17", "TBF", "ME262", "MIGE15" };
    void Start()
    {
        Messenger.AddListener("RefreshPlanePack", RefreshPlanePack);
        normalButton.AddInputDelegate(ButtonDelegate);
        Messenger.AddListener("HidePlanePack", HidePlanePack);

        SetUp();
    }

    void SetUp()
    {
        // An index of -1 means no pack is current, and returning here keeps the packPlanes lookups
        // below from indexing with -1.
        if(MonoSingleton<UserProfile>.inst.currentPlanePackIndex==-1)
        {
            HidePlanePack();
            return;
        }

        // Once the player owns the pack's plane there is nothing left to offer, so the button
        // stays hidden.
        if(MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(DataManager.packPlanes[MonoSingleton<UserProfile>.inst.currentPlanePackIndex].planeName))
        {
            HidePlanePack();
            return;
        }

        ShowPlanePack();

        // The pack name is also used as the icon's animation name, so each packName needs a
        // matching animation on normalIcon.
        normalIcon.PlayAnim(DataManager.packPlanes[MonoSingleton<UserProfile>.inst.currentPlanePackIndex].packName);
        normalText.Text = DataManager.packPlanes[MonoSingleton<UserProfile>.inst.currentPlanePackIndex].packName;
    }


    public override void Release()
    {
        normalButton.RemoveInputDelegate(ButtonDelegate);
        Messenger.RemoveListener("HidePlanePack", HidePlanePack);
        Messenger.RemoveListener("RefreshPlanePack", RefreshPlanePack);
    }

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            MonoSingleton<MenuOfPlaneGiftPage>.inst.PushPlane(DataManager.packPlanes[MonoSingleton<UserProfile>.inst.currentPlanePackIndex].planeName);
        }
    }

    public void PushRandomPlane()
    {
    }

    void RefreshPlanePack()
    {
        SetUp();
    }

    public void HidePlanePack()
    {
        normalButton.Hide(true);
        normalIcon.Hide(true);
        normalText.Hide(true);
        glow.Hide(true);
    }

    public void ShowPlanePack()
    {
        normalButton.Hide(false);
        normalIcon.Hide(false);
        normalText.Hide(false);
        glow.Hide(false);
    }

}
