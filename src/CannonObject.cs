/*
 * Asset holding one cannon's shop data: names, normal and gift Price, a count, a Properties
 * reference and add* increments; its hidden damage, continue time and range start at Properties'
 * defaults.
 */
using UnityEngine;

public class CannonObject : ScriptableObject {
    [HideInInspector]
    public string cannonName;
    public string cannonAlias;
    public string cannonShowName;
    public Price price;
    public Price giftPrice;
    public bool isBaseType;
    public int cannonCount;

    public Properties properties;

    public float addCannonDamage;
    public float addCannonContinueTime;
    public float aadCannonRange;

    [HideInInspector]
    public float cannonDamage = 2f;
    [HideInInspector]
    public float cannonContinueTime = 4f;		//fire time
    [HideInInspector]
    public float cannonRange = 40f;
}
