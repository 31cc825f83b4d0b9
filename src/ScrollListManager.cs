/*
 * Drives three scrolling pickers, for planes, cannons and missiles, building one icon per name
 * from DataManager's name arrays and keeping the chosen name for each. Awake copies the profile's
 * current picks and hooks up the arrow buttons and the snap events. On first use the Init methods
 * build a list, and later they only relabel the icons already made; they then swap the matching
 * panel in through the inherited panel control. Arrow taps step the selection of whichever list's
 * panel is current, and OnDestroy removes every delegate that Awake added.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScrollListManager : MenuOfPanelControl
{
	/// <summary>
	/// Cached scene instance; Awake sets it and OnDestroy clears it, so inst only searches the
	/// scene when read before Awake or after destruction.
	/// </summary>
	private static ScrollListManager _instance = null;
	public static ScrollListManager inst
	{
		get
		{
			if (_instance == null)
			{
				// Falls back to a scene search; if nothing is found it only logs, and callers
				// receive null.
				_instance = GameObject.FindObjectOfType(typeof(ScrollListManager)) as ScrollListManager;
				if (_instance == null)
				{
					Debug.Log("Could not locate a ScrollListManager object. You have to have exactly one ScrollListManager in the scene.");
				}
			}
			return _instance;
		}
	}

	public UIScrollList cannonScrollList;
	public UIScrollList missileScrollList;
	public UIScrollList planeScrollList;

	public GameObject missileIconPrefab;
	public GameObject planeIconPrefab;
	public GameObject cannonIconPrefab;
	
	/// <summary>
	/// Names of the current picks, seeded from the user profile in Awake; the Init methods use them
	/// to choose which icon starts selected.
	/// </summary>
	public string currentSelectedPlane;
	public string currentSelectedMissile;
	public string currentSelectedCannon;

	/// <summary>
	/// Kept in the same order as the DataManager name arrays: the icon at index i carries name i.
	/// </summary>
	public List<WeaponIcon> missileIcons = new List<WeaponIcon>();
	public List<WeaponIcon> cannonIcons = new List<WeaponIcon>();
	public List<PlaneIcon> planeIcons = new List<PlaneIcon>();

	public UIPanel planeListPanel;
	public UIPanel cannonListPanel;
	public UIPanel missileListPanel;

	public UIButton arrowLeftButton;
	public UIButton arrowRightButton;
	
	void Awake()
	{
		// Set here too, so inst returns this object without a scene search.
		_instance = this;
		currentSelectedPlane = MonoSingleton<UserProfile>.inst.CurrentFighter;
		currentSelectedMissile = MonoSingleton<UserProfile>.inst.CurrentMissile;
		currentSelectedCannon = MonoSingleton<UserProfile>.inst.CurrentCannon;

		// Both arrows share one handler, which tells them apart by the tapped object's name.
		arrowLeftButton.AddInputDelegate(ButtonDelegate);
		arrowRightButton.AddInputDelegate(ButtonDelegate);

		planeScrollList.AddItemSnappedDelegate(SnappedDelegate);
		missileScrollList.AddItemSnappedDelegate(SnappedDelegate);
		cannonScrollList.AddItemSnappedDelegate(SnappedDelegate);
	}

	/// <summary>
	/// Runs when a list settles on an item; marking it selected keeps SelectedItem in step with
	/// what is shown, and MoveScrollList reads that as its starting index.
	/// </summary>
	void SnappedDelegate(IUIListObject item)
	{
		item.GetScrollList().SetSelectedItem(item.Index);
	}

	/// <summary>
	/// With refresh true it only relabels existing icons, so planeIcons must hold at least as many
	/// entries as DataManager.planeNames or the indexer throws. With refresh false it builds the
	/// list when it has no items, or relabels otherwise. In every case the plane panel is brought
	/// in.
	/// </summary>
	public void InitPlaneScrollList(bool refresh)
	{
		if (refresh)
		{
			for (int i = 0; i < DataManager.planeNames.Length; i++)
			{
				planeIcons[i].selectorManager = this;
				planeIcons[i].PlaneName = DataManager.planeNames[i];
				planeIcons[i].gameObject.name = DataManager.planeNames[i];
			}

			planeScrollList.UpdateCamera();
		}
		else
		{

			// Index of the profile's current plane; it stays 0 when no name matches, and if names
			// repeat the last match wins.
			int overStep = 0;

			if (planeScrollList.Count == 0)
			{
				for (int i = 0; i < DataManager.planeNames.Length; i++)
				{
					if (planeIconPrefab == null)
					{
						// The prefab is loaded from Resources by device generation once, then
						// reused for the remaining icons.
						planeIconPrefab = Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/PlaneIcon", typeof(GameObject)) as GameObject;
					}
					GameObject planeIconObj = GameObject.Instantiate(planeIconPrefab) as GameObject;
					planeIcons.Add(planeIconObj.GetComponent<PlaneIcon>());
				}

				// Icons are all created first, then labelled and added to the list in this second
				// pass.
				for (int i = 0; i < DataManager.planeNames.Length; i++)
				{
					planeIcons[i].selectorManager = this;
					planeIcons[i].PlaneName = DataManager.planeNames[i];
					planeIcons[i].gameObject.name = DataManager.planeNames[i];
					planeScrollList.AddItem(planeIcons[i].gameObject);

					if (DataManager.planeNames[i] == currentSelectedPlane)
					{
						overStep = i;
					}
				}
				// Jumps with zero duration so the list opens on the current pick: names A, B, C
				// with B current give overStep 1.
				planeScrollList.ScrollToItem(overStep, 0.0f);
				planeScrollList.SetSelectedItem(overStep);
			}
			else
			{
				for (int i = 0; i < DataManager.planeNames.Length; i++)
				{
					planeIcons[i].selectorManager = this;
					planeIcons[i].PlaneName = DataManager.planeNames[i];
					planeIcons[i].gameObject.name = DataManager.planeNames[i];
				}

				planeScrollList.UpdateCamera();
			}
		}

		BringIn(planeListPanel);
	}
	/// <summary>
	/// Same build-or-relabel flow as InitPlaneScrollList, but without a camera update; needBringIn
	/// false leaves the shown panel in place, so the list can be filled before it is shown.
	/// </summary>
	public void InitCannonScrollList(bool refresh, bool needBringIn)
	{
		if (refresh)
		{
			for (int i = 0; i < DataManager.cannonNames.Length; i++)
			{
				cannonIcons[i].selectorManager = this;
				cannonIcons[i].WeaponName = DataManager.cannonNames[i];
				cannonIcons[i].gameObject.name = DataManager.cannonNames[i];
			}
		}
		else
		{
			int overStep = 0;

			if (cannonScrollList.Count == 0)
			{
				for (int i = 0; i < DataManager.cannonNames.Length; i++)
				{
					if (cannonIconPrefab == null)
					{
						cannonIconPrefab = Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/CannonIcon", typeof(GameObject)) as GameObject;
					}
					GameObject cannonIconObj = GameObject.Instantiate(cannonIconPrefab) as GameObject;
					cannonIcons.Add(cannonIconObj.GetComponent<WeaponIcon>());
				}

				for (int i = 0; i < DataManager.cannonNames.Length; i++)
				{
					cannonIcons[i].selectorManager = this;
					cannonIcons[i].WeaponName = DataManager.cannonNames[i];
					cannonIcons[i].gameObject.name = DataManager.cannonNames[i];
					cannonScrollList.AddItem(cannonIcons[i].gameObject);

					if (DataManager.cannonNames[i] == currentSelectedCannon)
					{
						overStep = i;
					}
				}
				cannonScrollList.ScrollToItem(overStep, 0.0f);
				cannonScrollList.SetSelectedItem(overStep);
			}
			else
			{
				for (int i = 0; i < DataManager.cannonNames.Length; i++)
				{
					cannonIcons[i].selectorManager = this;
					cannonIcons[i].WeaponName = DataManager.cannonNames[i];
					cannonIcons[i].gameObject.name = DataManager.cannonNames[i];
				}
			}
		}

		if (needBringIn)
			BringIn(cannonListPanel);
	}
	/// <summary>
	/// Mirrors InitCannonScrollList using missileIcons, missileIconPrefab and
	/// currentSelectedMissile.
	/// </summary>
	public void InitMissileScrollList(bool refresh, bool needBringIn)
	{
		if (refresh)
		{
			for (int i = 0; i < DataManager.missileNames.Length; i++)
			{
				missileIcons[i].selectorManager = this;
				missileIcons[i].WeaponName = DataManager.missileNames[i];
				missileIcons[i].gameObject.name = DataManager.missileNames[i];
			}
		}
		else
		{
			int overStep = 0;

			if (missileScrollList.Count == 0)
			{
				for (int i = 0; i < DataManager.missileNames.Length; i++)
				{
					if (missileIconPrefab == null)
					{
						missileIconPrefab = Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/MissileIcon", typeof(GameObject)) as GameObject;
					}
					GameObject missileIconObj = GameObject.Instantiate(missileIconPrefab) as GameObject;
					missileIcons.Add(missileIconObj.GetComponent<WeaponIcon>());
				}

				for (int i = 0; i < DataManager.missileNames.Length; i++)
				{
					missileIcons[i].selectorManager = this;
					missileIcons[i].WeaponName = DataManager.missileNames[i];
					missileIcons[i].gameObject.name = DataManager.missileNames[i];
					missileScrollList.AddItem(missileIcons[i].gameObject);

					if (DataManager.missileNames[i] == currentSelectedMissile)
					{
						overStep = i;
					}
				}
				missileScrollList.ScrollToItem(overStep, 0.0f);
				missileScrollList.SetSelectedItem(overStep);
			}
			else
			{
				for (int i = 0; i < DataManager.missileNames.Length; i++)
				{
					missileIcons[i].selectorManager = this;
					missileIcons[i].WeaponName = DataManager.missileNames[i];
					missileIcons[i].gameObject.name = DataManager.missileNames[i];
				}
			}
		}

		if (needBringIn)
			BringIn(missileListPanel);
	}

	/// <summary>
	/// Dismisses the panel that is up before showing the new one, both through the inherited
	/// MenuOfPanelControl methods.
	/// </summary>
	void BringIn(UIPanel panel)
	{
		DismissCurrentPanel();
		BringInCurrentPanel(panel);
	}

	/// <summary>
	/// Only taps count, and the arrows are matched by the GameObject names "ArrowLeftButton" and
	/// "ArrowRightButton", so renaming either object in the scene stops it responding.
	/// </summary>
	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (ptr.targetObj.name == "ArrowLeftButton")
			{
				// The left arrow moves the selection to the previous, lower index.
				MoveScrollList(Direction.LtoR);
			}
			else if (ptr.targetObj.name == "ArrowRightButton")
			{
				MoveScrollList(Direction.RtoL);
			}
		}
	}

	void MoveScrollList(Direction direction)
	{
		// Picks the list whose panel is current; if none of the three is current, targetList stays
		// null and the tap does nothing.
		UIScrollList targetList = null;
		if (missileListPanel == currentPanel)
		{
			targetList = missileScrollList;
		}
		if (cannonListPanel == currentPanel)
		{
			targetList = cannonScrollList;
		}
		if (planeListPanel == currentPanel)
		{
			targetList = planeScrollList;
		}

		if (targetList)
		{

			// Needs a selected item, which the Init methods and SnappedDelegate set.
			int currentIndex = targetList.SelectedItem.Index;
			
			switch (direction)
			{
			case Direction.LtoR:
				// Already on the first item, so there is nothing further left.
				if (currentIndex < 1) return;
				targetList.ScrollToItem(currentIndex-1, 0.1f);
				targetList.SetSelectedItem(currentIndex-1);
				break;
			case Direction.RtoL:
				// Stops at the last item: with Count 5, index 3 moves to 4, while index 4 is
				// greater than 3 and returns.
				if (currentIndex > targetList.Count - 2) return;
				// Animated over 0.1 seconds, unlike the instant jump in the Init methods.
				targetList.ScrollToItem(currentIndex+1, 0.1f);
				targetList.SetSelectedItem(currentIndex+1);
				break;
			default:
				break;
			}
		}

	}

	/// <summary>
	/// Clears the static so inst never hands out this destroyed object, and removes each delegate
	/// added in Awake.
	/// </summary>
	void OnDestroy()
	{
		_instance = null;
		arrowLeftButton.RemoveInputDelegate(ButtonDelegate);
		arrowRightButton.RemoveInputDelegate(ButtonDelegate);

		planeScrollList.RemoveItemSnappedDelegate(SnappedDelegate);
		missileScrollList.RemoveItemSnappedDelegate(SnappedDelegate);
		cannonScrollList.RemoveItemSnappedDelegate(SnappedDelegate);
	}
}
