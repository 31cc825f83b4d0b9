/*
 * Fills the in-app purchase scroll list with IAPItem objects. On the first Start it instantiates
 * one item per product identifier plus one, calls SetUp on each with an index, and adds it to the
 * list. A "GetMoreGold" message with true re-runs SetUp on the existing items. Indexing starts at
 * -1 unless the "TapjoyEnable" preference is the string "false", in which case it starts at 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOfIAPPage : MonoBehaviour {


	
	public UIScrollList scrollList;
	
	public List<IAPItem> IAPItems;
	
	public GameObject IAPPrefab;
	
	void Awake()
	{
		Messenger<bool>.AddListener("GetMoreGold", GetMoreGold);
	}
	
	// Use this for initialization
	void Start () 
	{	
		GetMoreGold(false);
	}
	
	void OnDestroy()
	{
		Messenger<bool>.RemoveListener("GetMoreGold", GetMoreGold);
	}
	
	void GetMoreGold(bool refresh)
	{
		int startIndex = 0;
		if (refresh)
		{
			if (PlayerPrefs.GetString("TapjoyEnable") == "false")
			{
				startIndex = 0;
			}
			else
			{
				startIndex = -1;
			}
			// The loop ends on startIndex while i walks IAPItems in step. For example, with 3
			// products starting at -1, items 0 to 3 get indices -1 to 2.
			for (int i = 0; startIndex < IAPManager.inst.productIdentifiers.Length; i ++)
			{
				IAPItems[i].SetUp(startIndex);
				startIndex ++;
			}
			
			scrollList.UpdateCamera();
		}
		else
		if (scrollList.Count == 0)
		{
			// One extra item is instantiated for the -1 index. When indexing starts at 0, the last
			// item is created but neither set up nor added.
			for (int i = 0; i < IAPManager.inst.productIdentifiers.Length + 1; i ++)
			{
				
				if (IAPPrefab == null)
				{
					IAPPrefab = (GameObject)Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/IAPItem", typeof(GameObject));
				}
				
				GameObject g = Instantiate(IAPPrefab) as GameObject;
				
				IAPItems.Add(g.GetComponent<IAPItem>());
			}
			
			if (PlayerPrefs.GetString("TapjoyEnable") == "false")
			{
				startIndex = 0;
			}
			else
			{
				startIndex = -1;
			}
			
			int iapItemIndex = 0;
			
			for (int i = startIndex; i < IAPManager.inst.productIdentifiers.Length; i ++)
			{
				IAPItems[iapItemIndex].SetUp(i);
				scrollList.AddItem(IAPItems[iapItemIndex].gameObject);
				iapItemIndex++;
			}
		}
	}
	
}
