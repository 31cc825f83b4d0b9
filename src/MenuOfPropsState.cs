/*
 * Tints the xp, attack and armor icons with their own color while at least one use of that prop is
 * owned, and with disableColor otherwise. The tints are drawn in Start and redrawn whenever
 * "UpdatePropsState" is broadcast, which the props info page does after a purchase.
 */
using UnityEngine;

public class MenuOfPropsState : MonoBehaviour
{

    public PackedSprite xpIcon;
    public PackedSprite attackIcon;
    public PackedSprite armorIcon;

    public Color attackColor;
    public Color xpColor;
    public Color armorColor;
    public Color disableColor;
	
	void Awake ()
	{
        Messenger.AddListener("UpdatePropsState", UpdatePropsState);
	}
	
	void Start()
	{
        UpdatePropsState();
	}

    void UpdatePropsState()
    {
        // Reads the same lower-case keys that the purchase path writes with AddOwnerProp.
        if (MonoSingleton<UserProfile>.inst.OwnerProps["xp"] > 0)
        {
            xpIcon.SetColor(xpColor);
        }
        else
        {
            xpIcon.SetColor(disableColor);
        }

        if (MonoSingleton<UserProfile>.inst.OwnerProps["armor"] > 0)
        {
            armorIcon.SetColor(armorColor);
        }
        else
        {
            armorIcon.SetColor(disableColor);
        }

        if (MonoSingleton<UserProfile>.inst.OwnerProps["attack"] > 0)
        {
            attackIcon.SetColor(attackColor);
        }
        else
        {
            attackIcon.SetColor(disableColor);
        }
    }
	
	void OnDestroy ()
	{
        Messenger.RemoveListener("UpdatePropsState", UpdatePropsState);
	}
}
