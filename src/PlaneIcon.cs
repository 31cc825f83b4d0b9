/*
 * Drives one radio button in a plane selector list. Setting PlaneName looks the plane up in
 * DataManager.Planes and picks the owned or locked icon, the price or requirement text, and a
 * PlaneButtonState. When the button is selected, it passes the name and that state to the plane,
 * info and message managers and records it in selectorManager.currentSelectedPlane. Taps are also
 * reported to the wizard while the profile is neither IsNewer nor IsFinishBuy.
 */
using UnityEngine;

public class PlaneIcon:MonoBehaviour
{
    string planeName;
    public UIRadioBtn planeButton;
    public PackedSprite planeIcon_1;
    public PackedSprite planeIcon_0;
    public SpriteText planeStateText;
    public PackedSprite moneyIcon;
    public SpriteText priceText;
    PlaneButtonState state;

    public ScrollListManager selectorManager;

    void Awake()
    {
        planeButton.AddValueChangedDelegate(ValueChangeDelegate);
        planeButton.AddInputDelegate(InputDelegate);
    }

    public string PlaneName
    {
        get
        {
            return planeName;
        }
        set
        {
            planeName = value;
            planeButton.Text = planeName;
            // The name must be a key of DataManager.Planes, or this lookup throws.
            PlaneObject data = DataManager.Planes[planeName];
            // Price and status are cleared first, so only the branch below that applies fills
            // them.
            moneyIcon.PlayAnim("hide");
            priceText.Text = string.Empty;
            planeStateText.Text = string.Empty;
            //1.plane owner finish buy 2.plane not owner
            if (MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(planeName) && MonoSingleton<UserProfile>.inst.IsFinishBuy)
            {
                planeIcon_1.PlayAnim(planeName + "_1");
                planeIcon_0.PlayAnim("hide");
                if (MonoSingleton<UserProfile>.inst.CurrentFighter == planeName)
                {
                    planeStateText.Text = MonoSingleton<LanguageManager>.inst.GetValue("EQUIPED");
                    state = PlaneButtonState.Null;
                }
                else
                {

                    planeStateText.Text = string.Empty;
                    state = PlaneButtonState.Equip;
                }
            }
            else
            {
                // A plane listed as owned still lands in this branch while IsFinishBuy is false.
                planeIcon_0.PlayAnim(planeName + "_0");
                planeIcon_1.PlayAnim("hide");
                // Checks run in this order: an already unlocked plane shows its price whatever its
                // requirement, then Free, then Level, then Achievement.
                if (MonoSingleton<UserProfile>.inst.UnlockedFighters.Contains(planeName))
                {
                    //show price
                    Utils.ShowMoney(data.price, ref moneyIcon, ref priceText);
                    state = PlaneButtonState.Buy;
                }
                else if (data.requirements == UnLockRequirements.Free)
                {
                    Utils.ShowMoney(data.price, ref moneyIcon, ref priceText);
                    state = PlaneButtonState.Buy;
                }
                else if (data.requirements == UnLockRequirements.Level)
                {
                    // For example, with unlockLevel 10, a level 10 player sees the price and gets
                    // state Buy. A level 9 player sees "LV." plus 10 and gets state Unlock.
                    if (MonoSingleton<UserProfile>.inst.Level >= data.unlockLevel)
                    {
                        Utils.ShowMoney(data.price, ref moneyIcon, ref priceText);
                        state = PlaneButtonState.Buy;
                    }
                    else
                    {
                        //unlock requirement LEVEL
                        planeStateText.Text = MonoSingleton<LanguageManager>.inst.GetValue("LV.") + data.unlockLevel;
                        state = PlaneButtonState.Unlock;
                    }
                }
                else if (data.requirements == UnLockRequirements.Achievement)
                {
                    if (MonoSingleton<UserProfile>.inst.Achievements.Contains(data.unlockAchievementName))
                    {
                        Utils.ShowMoney(data.price, ref moneyIcon, ref priceText);
                        state = PlaneButtonState.Buy;
                    }
                    else
                    {
                        // An unmet achievement gives NotUnlock, unlike an unmet level, which gives
                        // Unlock.
                        planeStateText.Text = MonoSingleton<LanguageManager>.inst.GetValue("GOAL");
                        state = PlaneButtonState.NotUnlock;
                    }
                }
            }

            // The value is reset and then rechecked, so an icon is selected only when it holds the
            // plane the selector manager last recorded.
            planeButton.Value = false;
            if (planeName == selectorManager.currentSelectedPlane)
            {
                planeButton.Value = true;
            }
        }
    }

    void ValueChangeDelegate(IUIObject obj)
    {
        // Only the button turning on acts here; turning off is ignored.
        if (planeButton.Value)
        {
            PlaneManager.inst.InitPlane(planeName);
            ItemInformationManager.inst.InitPlaneInfo(planeName);
            PlaneMessageManager.inst.InitPlaneMessage(planeName, state);
            selectorManager.currentSelectedPlane = planeName;
        }
    }

    void InputDelegate(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && 
            !MonoSingleton<UserProfile>.inst.IsNewer &&
            !MonoSingleton<UserProfile>.inst.IsFinishBuy)
        {
            // Tapping the base plane advances the wizard by broadcasting "ChangePlaneBuyLayer" and
            // step 3. Tapping any other plane pauses step 3.
            if(planeName == MonoSingleton<UserProfile>.inst.basePlane)
            {
                Messenger.Broadcast("ChangePlaneBuyLayer");
                Messenger<int>.Broadcast("Step", 3);
            }
            else
            {
                MonoSingleton<WizardManager>.inst.PauseStep(3);
            }
        }
    }

    void OnDestroy()
    {
        planeButton.RemoveValueChangedDelegate(ValueChangeDelegate);
        planeButton.RemoveInputDelegate(InputDelegate);
    }
}
