/*
 * Serializable pair of a popup kind and an accompanying info string, so it can appear in
 * Unity-serialized fields.
 */
using UnityEngine;

[System.Serializable]
public class PopItem {
    public Popups pop;
	public string itemInfo;
    public PopItem(Popups pop, string itemInfo) {
        this.pop = pop;
		this.itemInfo = itemInfo;
    }
}
