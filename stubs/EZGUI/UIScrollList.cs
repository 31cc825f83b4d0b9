// Stand-in for EZ GUI's UIScrollList: holds its items (parented under it), the selected item and the scroll position.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
    public delegate void ItemSnappedDelegate(IUIListObject item);

    List<IUIListObject> items = new List<IUIListObject>();
    IUIListObject selectedItem;
    float scrollPos;
    ItemSnappedDelegate itemSnappedDel;

    public int Count { get { return items.Count; } }

    public IUIListObject SelectedItem { get { return selectedItem; } }

    // Adds an object already made; it becomes a list item (the list item container it has, else one is added).
    public void AddItem(GameObject itemGO)
    {
        UIListItemContainer item = itemGO.GetComponent<UIListItemContainer>();
        if (item == null) item = itemGO.AddComponent<UIListItemContainer>();
        itemGO.transform.parent = transform;
        if (!itemGO.active) itemGO.active = true;
        item.SetList(this);
        item.Index = items.Count;
        items.Add(item);
    }

    // Empties the list; the items are destroyed, or else taken out of it and deactivated.
    public void ClearList(bool destroy)
    {
        foreach (IUIListObject item in items)
        {
            UIListItemContainer c = item as UIListItemContainer;
            if (c == null) continue;
            c.SetList(null);
            if (destroy)
            {
                Destroy(c.gameObject);
            }
            else
            {
                c.transform.parent = null;
                c.gameObject.active = false;
            }
        }
        items.Clear();
        selectedItem = null;
        scrollPos = 0f;
    }

    public void SetSelectedItem(int index)
    {
        if (index < 0 || index >= items.Count) return;
        selectedItem = items[index];
    }

    // Scrolls so the item is centred; the list then snaps to it and calls its item-snapped delegates.
    public void ScrollToItem(int index, float scrollTime)
    {
        if (index < 0 || index >= items.Count) return;
        scrollPos = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
        if (itemSnappedDel != null) itemSnappedDel(items[index]);
    }

    public void ScrollListTo(float pos) { scrollPos = Mathf.Clamp01(pos); }

    public void UpdateCamera() { }

    public void AddItemSnappedDelegate(ItemSnappedDelegate del) { itemSnappedDel += del; }

    public void RemoveItemSnappedDelegate(ItemSnappedDelegate del) { itemSnappedDel -= del; }
}
