// Stand-in for EZ GUI's UIListItemContainer: an item of a scroll list, knowing its list and index.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    UIScrollList list;
    int index;

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public UIScrollList GetScrollList() { return list; }

    internal void SetList(UIScrollList l) { list = l; }

    // Gathers the controls and texts under the item for clipping: nothing to do here.
    public void ScanChildren() { }
}
