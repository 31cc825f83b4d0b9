/*
 * Asset data for one avatar, saved as a ScriptableObject: name, unlock requirements, price, type,
 * achievement names, level, rating, info text and an AvatarProperty holding two floats.
 */
using UnityEngine;
using System;

[Serializable]
public class AvatarObject : ScriptableObject {

	public string avatarName;
	public UnLockRequirements requirements;
    public Price price;
	public AvatarType type;
	public AvatarProperty property;
	public string achievementName;
	public string achievementAlias;
	public int level;
    public int VSRating;
    public string avatarInfo;
}

[Serializable]
public class AvatarProperty
{
	//for power

	public float probability;

	//for super

	public float reduceDamage;
}
