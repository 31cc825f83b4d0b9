/*
 * Sets up one node of a tech tree: SetUp works out from the player's owned tech levels for the
 * current fighter whether this icon is done, upgradable or locked, sets its mask, frame and branch
 * sprites to match, and records in TechTreeManager whether the icons of its level are done.
 * Tapping the icon sends its tech, level and state to the tech info page and brings that panel in.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TechIcon : MonoBehaviour
{

    public UIButton techButton;
    public Tech tech;
    public Tech parentTech;
    public Node node;
    /// <summary>
    /// One-based tier of this icon; it indexes TechTreeManager.inst.techTreeCompleteUpgrade at
    /// level - 1 and, for icons without a parent, at level - 2.
    /// </summary>
    public int level;


    public PackedSprite techMask;
    public PackedSprite researchIcon;
    public PackedSprite techIcon;
    public PackedSprite techFrame;

    public TechState techState;

    public PackedSprite pitchfok;
    public PackedSprite line;

    public void SetUp()
    {
        // A level counts as done once the owned level of this tech reaches this icon's level.
        // Otherwise it is unlockable only once its parent tech has reached this icon's level.
        if (MonoSingleton<UserProfile>.inst.OwnerTechs[MonoSingleton<UserProfile>.inst.CurrentFighter][this.tech.techName] >= this.level)
        {
            techState = TechState.DotNeedUpgrade;
        }
        else
        {
            if (parentTech != null)
            {
                // The parent's owned level is compared with this icon's level, not level - 1: with
                // level 3 the parent must already own level 3 or more.
                if (MonoSingleton<UserProfile>.inst.OwnerTechs[MonoSingleton<UserProfile>.inst.CurrentFighter][this.parentTech.techName] >= this.level)
                {
                    techState = TechState.CanUpgrade;
                }
                else
                {
                    techState = TechState.CanNotUpgrade;
                }
            }
            else
            {
                // Icons without a parent open at level 1, and at a higher level only once the
                // level below is flagged complete; a level under 1 stays locked.
                if (level == 1)
                {
                    techState = TechState.CanUpgrade;
                }
                else if (level > 1)
                {
                    if (TechTreeManager.inst.techTreeCompleteUpgrade[level - 2])
                    {
                        techState = TechState.CanUpgrade;
                    }
                    else
                    {
                        techState = TechState.CanNotUpgrade;
                    }
                }
                else
                {
                    techState = TechState.CanNotUpgrade;
                }
            }
        }

        switch (techState)
        {
            case TechState.CanUpgrade:
                this.techMask.PlayAnim("hide");
                this.researchIcon.Hide(false);
                pitchfok.PlayAnim("fade");
                line.PlayAnim("fade");
                // An icon of a level that is not done clears that level's complete flag, so the
                // flag stays true only if every icon of the level set up so far is done.
                // Parentless icons of the next level read this flag, so they see only icons whose
                // SetUp already ran.
                TechTreeManager.inst.techTreeCompleteUpgrade[level - 1] = false;
                break;
            case TechState.CanNotUpgrade:
                this.techMask.PlayAnim("show");
                this.researchIcon.Hide(true);
                pitchfok.PlayAnim("fade");
                line.PlayAnim("fade");
                TechTreeManager.inst.techTreeCompleteUpgrade[level - 1] = false;
                break;
            case TechState.DotNeedUpgrade:
                this.techMask.PlayAnim("hide");
                this.researchIcon.Hide(true);
                // ANDing with true leaves the flag as earlier icons of this level left it.
                TechTreeManager.inst.techTreeCompleteUpgrade[level - 1] &= true;

                pitchfok.PlayAnim("color");
                line.PlayAnim("color");
                break;
        }

        // The frame animation is named after the state enum member, so the sprite needs an
        // animation per TechState name.
        this.techFrame.PlayAnim(this.techState.ToString());

        this.techIcon.PlayAnim(this.tech.techName);

        // Pitchfork for two children, straight line for a left child only, neither for a leaf;
        // with only a right child no branch matches and both sprites keep their earlier
        // visibility.
        if (node.lChildTechNode != null && node.rChildTechNode != null)
        {
            pitchfok.Hide(false);
            line.Hide(true);
        }
        else if (node.lChildTechNode != null && node.rChildTechNode == null)
        {
            pitchfok.Hide(true);
            line.Hide(false);
        }
        else if (node.lChildTechNode == null && node.rChildTechNode == null)
        {
            pitchfok.Hide(true);
            line.Hide(true);
        }



    }

    void Start()
    {
        techButton.AddInputDelegate(ButtonDelegate);
    }

    void OnDestroy()
    {
        techButton.RemoveInputDelegate(ButtonDelegate);
    }

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // In this flag combination only an upgradable icon reacts, and it also broadcasts
            // "Step" with 7 before opening the info page; otherwise any icon opens the page
            // whatever its state.
            if (!MonoSingleton<UserProfile>.inst.IsNewer && MonoSingleton<UserProfile>.inst.IsFinishBuy && !MonoSingleton<UserProfile>.inst.IsFinishUpgradeTech)
            {
                if (techState == TechState.CanUpgrade)
                {
                    Messenger<int>.Broadcast("Step", 7);
                    Messenger<Tech, int, TechState>.Broadcast("InitTechInfoPage", tech, level, techState);
                    MenuOfSecondPanelControl._instance.BringInTechUpgradeInfoShowPanel();
                }
            }
            else
            {
                Messenger<Tech, int, TechState>.Broadcast("InitTechInfoPage", tech, level, techState);
                MenuOfSecondPanelControl._instance.BringInTechUpgradeInfoShowPanel();
            }
        }
    }
}
