/*
 * Shows the xp, armor and attack prop icons for each prop the user holds a positive count of; in
 * training mode all stay hidden.
 */
using UnityEngine;

public class PorpScript : MonoBehaviour {
    public PackedSprite xp;
    public PackedSprite armor;
    public PackedSprite attack;
	// Use this for initialization
	void Start () {
        // Hidden first so only owned props reappear.
        xp.Hide(true);
        armor.Hide(true);
        attack.Hide(true);
		if(MonoSingleton<UserProfile>.inst.gameInfo.gameMode != GameModes.Training)
		{
	        if (MonoSingleton<UserProfile>.inst.OwnerProps["xp"] > 0) xp.Hide(false);
	        if (MonoSingleton<UserProfile>.inst.OwnerProps["armor"] > 0) armor.Hide(false);
	        if (MonoSingleton<UserProfile>.inst.OwnerProps["attack"] > 0) attack.Hide(false);
		}
	}
}
