// Stand-in for EZ GUI's IUIObject and IUIListObject interfaces: a control, and an item of a scroll list.
using UnityEngine;

public interface IUIObject
{
    string name { get; set; }
    GameObject gameObject { get; }
    Transform transform { get; }
}

public interface IUIListObject : IUIObject
{
    int Index { get; set; }
    UIScrollList GetScrollList();
}
