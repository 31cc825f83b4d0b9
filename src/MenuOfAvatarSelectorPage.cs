/*
 * Builds and refreshes the avatar picker, which shows DataManager.avatarNames four to a page. A
 * non-refresh call fills an empty scroll list, creating page items from a prefab when needed; a
 * refresh call only reassigns names to the existing page managers and re-runs their Init. Both are
 * reached through the "InitAvatarSelector" message or the public method, and other code finds the
 * page through inst.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuOfAvatarSelectorPage : MonoBehaviour
{
    public UIScrollList scrollList;
    public UnityEngine.Object avatarContainerItemPrefab;
    /// <summary>
    /// One manager per page, index i holding avatars 4i to 4i+3; grows in InitAvatarSelector when
    /// the data needs more pages.
    /// </summary>
    public List<AvatarSelectorItemManager> avatarSelectorItemManagers = new List<AvatarSelectorItemManager>(7);

    private static MenuOfAvatarSelectorPage _instance = null;
    public static MenuOfAvatarSelectorPage inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MenuOfAvatarSelectorPage)) as MenuOfAvatarSelectorPage;

                if (_instance == null)
                {
                    Debug.Log("Could not locate a MenuOfAvatarSelectorPage object. You have to have exactly one MenuOfAvatarSelectorPage in the scene.");
                }

            }
            return _instance;
        }
    }

    void Awake()
    {
        // Awake sets the instance directly, so inst falls back to the scene search only before
        // Awake or after OnDestroy.
        _instance = this;
        Messenger<bool>.AddListener("InitAvatarSelector", InitAvatarSelector);
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        _instance = null;
        Messenger<bool>.RemoveListener("InitAvatarSelector", InitAvatarSelector);
    }

    public void InitAvatarSelector(bool refresh)
    {
        int pageNum = 0; ;
        // Rounds the page count up: 10 avatars give 10/4 + 1 = 3 pages, 8 give 2, and an empty
        // array gives 0, which leaves the pages untouched.
        if (DataManager.avatarNames.Length % 4 != 0)
        {
            pageNum = DataManager.avatarNames.Length / 4 + 1;
        }
        else
        {
            pageNum = DataManager.avatarNames.Length / 4;
        }

        if (refresh)
        {
            for (int i = 0; i < pageNum; i++)
            {
                string[] names = new string[4];
                for (int j = i * 4; j < (i + 1) * 4; j++)
                {
                    if (j < DataManager.avatarNames.Length)
                    {
                        names[j - i * 4] = DataManager.avatarNames[j];
                    }
                    else
                    {
                        // Slots past the end of the data get the "unuse" marker; with 10 avatars
                        // the third page holds names 8 and 9 plus two markers.
                        names[j - i * 4] = "unuse";
                    }
                }
                this.avatarSelectorItemManagers[i].AvatarNames = names;
                this.avatarSelectorItemManagers[i].Init();
            }
        }
        else if (scrollList.Count == 0)
        {
            // This branch runs only while the scroll list is empty, so repeated non-refresh calls
            // add no duplicate items; the prefab is loaded from Resources by device generation
            // only when none is assigned.
            if (this.avatarContainerItemPrefab == null)
            {
                this.avatarContainerItemPrefab = Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/AvatarSelectorItem", typeof(GameObject));
            }
            // o is the number of managers already present, so only the shortfall is created: with
            // 2 existing and 3 pages one item is instantiated, and none when o is at least
            // pageNum.
            for (int o = this.avatarSelectorItemManagers.Count,i = 0; i < pageNum - o; i++)
            {
                this.avatarSelectorItemManagers.Add(((GameObject)Instantiate(this.avatarContainerItemPrefab)).GetComponent<AvatarSelectorItemManager>());
            }

            for (int i = 0; i < pageNum; i++)
            {
                string[] names = new string[4];
                for (int j = i * 4; j < (i + 1) * 4; j++)
                {
                    if (j < DataManager.avatarNames.Length)
                    {
                        names[j - i * 4] = DataManager.avatarNames[j];
                    }
                    else
                    {
                        names[j - i * 4] = "unuse";
                    }
                }
                this.avatarSelectorItemManagers[i].AvatarNames = names;
                this.avatarSelectorItemManagers[i].Init();
                this.scrollList.AddItem(this.avatarSelectorItemManagers[i].gameObject);
            }
        }
    }
}
