/*
 * Tech asset: names, maxLevel, a square-or-diamond flag, and BaseProperty and Price lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Tech : ScriptableObject {

    //科技的名子
    [HideInInspector]
    public string techName;
    //改所用到的技术的名子
    public string techAlias;
    public int maxLevel;
    //是square还是diamond
    public bool isSquare;

    /// <summary>
    /// The constructor argument is only capacity; both lists start empty.
    /// </summary>
    public List<BaseProperty> propertys = new List<BaseProperty>(2);
    public List<Price> prices = new List<Price>(6);
}
