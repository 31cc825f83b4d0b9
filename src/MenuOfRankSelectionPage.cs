/*
 * Fills a scroll list with eleven rank entries, numbered 1 to 11, when the page starts. It also
 * sets a fixed explanation of VS points.
 */
using UnityEngine;
using System.Collections.Generic;


public class MenuOfRankSelectionPage : MonoBehaviour
{
    public UIScrollList scrollList;
    public Object rankContainerItemPrefab;

    private List<RankSelectorItemManager> rankSelectorItemManagers = new List<RankSelectorItemManager>();

    public SpriteText VSRatingExplaneText;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        InitRankSelector(false);

        VSRatingExplaneText.Text = "[#9B9A98FF]This is your VS.Point, which acquired in PvP match. The more VS.Point you earn, the more rewards you will be awarded.";
	}
	
	void OnDestroy () 
	{
	}

	private void InitRankSelector(bool refresh)
    {
        // Passing true returns at once; the list is only built by a false call.
        if (refresh)
        {
            return;
        }

        // A list that already has items is left alone, so repeat calls do not add duplicates.
        if (scrollList.Count == 0)
        {
            // When no prefab is assigned, one is loaded from Resources under a folder named by
            // deviceGen.
            if (rankContainerItemPrefab == null)
                rankContainerItemPrefab = (GameObject)Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/RankSelectorItem", typeof(GameObject));
            for (int i = 0; i < 11; i++)
            {
                GameObject container1 = (GameObject)Instantiate(rankContainerItemPrefab);
                rankSelectorItemManagers.Add((RankSelectorItemManager)container1.GetComponent("RankSelectorItemManager"));
            }

            for (int i = 0; i < rankSelectorItemManagers.Count; i++)
            {
                // Ranks are one-based, so the first entry shows rank 1 and the last shows rank 11.
                rankSelectorItemManagers[i].Rank = i + 1;
                scrollList.AddItem(rankSelectorItemManagers[i].gameObject);
            }
        }
	}
}
