/*
 * Asset holding one missile's shop data: names, normal and gift Price, a count, a Properties
 * reference and add* increments; hidden missileDegree starts at 25, unlike Properties' 20.
 */
using UnityEngine;

public class MissileObject : ScriptableObject {
    [HideInInspector]
    public string missileName;
    public string missileAlias;
    public string missileShowName;
    public Price price;
    public Price giftPrice;
    public int missileCount;
    public bool isBaseType;

    public Properties properties;

    public float addMissileDamage;
    public float addMissileDegree;
    public float addMissileAttackDistance;

    [HideInInspector]
    public float missileDamage = 25f;
    [HideInInspector]
    public float missileAttackDistance = 2600f;

    [HideInInspector]
    public float missileDegree = 25f;
}
