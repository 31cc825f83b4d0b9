/*
 * Asset describing one plane: shop and unlock data, a Properties base stat set, add* increments,
 * derived stats hidden from the inspector, and its techs and tech trees. GetAdditionProperty
 * recomputes the hidden stats from properties and propertyAddition, so it has to run after both
 * are assigned. CreateTree turns each tree's index fields into parent and child references and has
 * to run before any code walks the nodes by reference.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlaneObject : ScriptableObject {
    #region For Archived and Tech management
    public string planeName;
    public string planeAlias;
    public string showName;
    public string shadowName;

    public PlaneType planeType;

    public bool isJet;

    public bool hasMissile = true;
    public bool hasCockpitView = true;

    public UnLockRequirements requirements;
    //Use for the old ones
    public int unlockLevel;
    public string unlockAchievementName;

    public Price price;

    public Price earlyUnlockPrice;

    /// <summary>
    /// Multipliers by slot: 0 scales cannon and missile damage, 1 scales hp, 2 scales speed and
    /// rotate speed; a new array holds zeros, which would zero those stats.
    /// </summary>
    public float[] propertyAddition = new float[3];

    public Properties properties;

    public float addHp;
    public float addPower;
    public float addCannonDamage;
    public float addMissileDamage;
    public float addSpeed;
    public float addRotateSpeed;
    public float addX2Attack;

    [HideInInspector]
    public float hp = 100f;
    [HideInInspector]
    public float power = 100f;
    [HideInInspector]
    public float speed = 180f;
    [HideInInspector]
    public float rotateSpeed = 40f;
    [HideInInspector]
    public float x2Attack = 0.02f;
    [HideInInspector]
    public float missileDamage = 25f;
    [HideInInspector]
    public float cannonDamage = 2f;

    public List<Tech> techs = new List<Tech>();
    public TechTree[] trees;
    #endregion

    #region For All
    public float durability = 1000f;
    public float multRepair = 1.0f;

    public string planeInfo;

    public bool isGift = false;
    public int earlyUnlockLevel = 0;
    #endregion

    /// <summary>
    /// Overwrites the hidden stats from properties; for example properties.hp 100 with
    /// propertyAddition[1] of 1.2 gives hp 120. x2Attack and power are copied unscaled, and
    /// properties must not be null.
    /// </summary>
    public void GetAdditionProperty() {
        cannonDamage = properties.cannonDamage * propertyAddition[0];
        missileDamage = properties.missileDamage * propertyAddition[0];

        hp = properties.hp * propertyAddition[1];

        speed = properties.speed * propertyAddition[2];
        rotateSpeed = properties.rotateSpeed * propertyAddition[2];

        x2Attack = properties.x2Attack;
        power = properties.power;
    }

    /// <summary>
    /// Every index is a position in the same tree array, so an index outside it throws; -1 sets the
    /// reference to null, so calling this again rebuilds the same links instead of adding to them.
    /// </summary>
    public void CreateTree() {
        for (int i = 0;i < trees.Length; i++) {
            for (int j = 0; j < trees[i].tree.Length; j++) {
                if (trees[i].tree[j].lIndex != -1) {
                    trees[i].tree[j].lChildTechNode = trees[i].tree[trees[i].tree[j].lIndex];
                } else {
                    trees[i].tree[j].lChildTechNode = null;
                }

                if (trees[i].tree[j].rIndex != -1) {
                    trees[i].tree[j].rChildTechNode = trees[i].tree[trees[i].tree[j].rIndex];
                } else {
                    trees[i].tree[j].rChildTechNode = null;
                }

                if (trees[i].tree[j].parentIndex != -1) {
                    trees[i].tree[j].parentTechNode = trees[i].tree[trees[i].tree[j].parentIndex];
                } else {
                    trees[i].tree[j].parentTechNode = null;
                }
            }
        }
    }
}
