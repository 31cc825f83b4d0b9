/*
 * Lets the player pick a map from a horizontal scroll list, either by swiping until an item snaps
 * or by tapping the left and right arrow buttons, and publishes the choice in the static MapIndex.
 * Start fills the list from mapObjs and resets the selection to the first map; each later change
 * goes through the selected list item, whose zero-based Index is turned into the one-based
 * MapIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapSelector : MonoBehaviour
{

    public UIScrollList scrollList;
    public GameObject[] mapObjs;
    public UIButton arrowLeft;
    public UIButton arrowRight;

    private static Dictionary<string, int> cy;
    /// <summary>
    /// One-based map number read through the static field, where 1 is the first entry of mapObjs;
    /// being static it outlives this component and keeps the last choice until Start runs again.
    /// </summary>
    public static int MapIndex = 1;


    void Start()
    {
        this.scrollList.AddItemSnappedDelegate(ItemSnappedDelegate);
        this.arrowLeft.AddInputDelegate(ButtonDelegate);
        this.arrowRight.AddInputDelegate(ButtonDelegate);

        this.scrollList.ClearList(false);
        for (int i = 0; i < this.mapObjs.Length; i++)
        {
            this.scrollList.AddItem(mapObjs[i]);
        }

        this.scrollList.SetSelectedItem(0);
        this.scrollList.ScrollListTo(0);
        MapIndex = 1;
    }

    void OnDestroy()
    {
        this.scrollList.RemoveItemSnappedDelegate(ItemSnappedDelegate);
        this.arrowLeft.RemoveInputDelegate(ButtonDelegate);
        this.arrowRight.RemoveInputDelegate(ButtonDelegate);
    }

    void ItemSnappedDelegate(IUIListObject item)
    {
        this.scrollList.SetSelectedItem(item.Index);
        // Example: snapping to the third map (Index 2) sets MapIndex to 3.
        MapIndex = item.Index + 1;
    }

    void ButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // When MenuUtil.CheckEventExec returns false for this button name, the tap is dropped.
            if (!MenuUtil.CheckEventExec(ptr.targetObj.name, 0.2f))
                return;
            // The branch is chosen by the tapped object's name, so the arrow GameObjects must be
            // named exactly as these cases.
            switch (ptr.targetObj.name)
            {
                // arrowLeftButton
                case "ArrowLeftButton":
                    MovePlaneSelector(Direction.LtoR);
                    break;
                case "ArrowRightButton":
                    MovePlaneSelector(Direction.RtoL);
                    break;
            }
        }

    }

    void MovePlaneSelector(Direction direction)
    {
        int index = this.scrollList.SelectedItem.Index;

        switch (direction)
        {
            case Direction.LtoR:
                // Stops at the first map: with index 0 the left arrow does nothing.
                if (index < 1)
                    return;
                this.scrollList.ScrollToItem(index - 1, 0.1f);
                this.scrollList.SetSelectedItem(index - 1);
                break;
            case Direction.RtoL:
                // Stops at the last map: with 5 maps, index 4 exceeds 3 and the right arrow does
                // nothing, while index 3 still moves to 4.
                if (index > this.mapObjs.Length - 2)
                    return;
                this.scrollList.ScrollToItem(index + 1, 0.1f);
                this.scrollList.SetSelectedItem(index + 1);
                break;
        }

        // Re-reads the selection after the move so MapIndex stays one-based and in step with the
        // list, as in the snap handler.
        MapIndex = this.scrollList.SelectedItem.Index + 1;
    }
}
