/*
 * Lays out one upgrade tree of a plane with pooled TechIcon objects and reports once every tree of
 * the current plane has been shown. Start subscribes to messenger events and sizes a flag array
 * for the current fighter. InitTechTree, fired by both tree events, marks a tree as shown, grows
 * the icon pool, maps nodes to icons by index and walks the tree with PreOrder to place and set up
 * each icon. Once all flags are true it broadcasts ReportCompleteTech.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TechTreeManager : MonoBehaviour
{
	private static TechTreeManager _instance = null;
	public static TechTreeManager inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(TechTreeManager)) as TechTreeManager;
				if (_instance == null)
				{
					Debug.Log("Could not locate a TechTreeManager object. You have to have exactly one TechTreeManager in the scene.");
				}
			}
			return _instance;
		}
	}

	public UnityEngine.Object techIconPrefab;
	public SpriteText planeNameText;
	public UIRadioBtn[] dotSliderButton;
	public Transform techTree;
	/// <summary>
	/// Rebuilt on each InitTechTree call; it links each node of the shown tree to the icon at the
	/// same index.
	/// </summary>
	private Dictionary<Node, TechIcon> mapOfNodeIcon = new Dictionary<Node, TechIcon>();
	/// <summary>
	/// The pool only grows; icons beyond the current tree's size are hidden, not destroyed.
	/// </summary>
	public List<TechIcon> techIcons = new List<TechIcon>(7);
	public GameObject techLevelButtonObject;

	/// <summary>
	/// One flag per tree of the current fighter, set when that tree is shown and reset whenever the
	/// fighter changes.
	/// </summary>
	public bool[] techTreeCompleteUpgrade;

	public Vector2 startPosition = new Vector2(-318, 20); 
	public Vector2 lDeflectionPosition = new Vector2(178, -75); 
	public Vector2 rDeflectionPosition = new Vector2(178, 75);
	
	public float xDeflection = 178;
	public float yDeflection_firstLevel = 75;
	public float yDeflection_sceondLevel = 50;

	void Awake()
	{
		if (techLevelButtonObject == null)
		{
			techLevelButtonObject = MenuUtil.LoadMenuPrefab("TechLevelButtonPage_" + AppController.inst.realDeviceGen, transform, Vector3.zero);
		}
	}

	// Use this for initialization
	void Start()
	{
		Messenger<int, string>.AddListener("UpdateTechTree", InitTechTree);
		Messenger<string>.AddListener("CurrentFighterChange", CurrentFighterChange);
		Messenger<int, string>.AddListener("InitTechTree", InitTechTree);
		// Called once here so the flag array exists before the first InitTechTree event.
		CurrentFighterChange(MonoSingleton<UserProfile>.inst.CurrentFighter);
	}

	void CurrentFighterChange(string currentFighter)
	{
		if (currentFighter.Length == 0)
			return;
		techTreeCompleteUpgrade = new bool[DataManager.Planes[currentFighter].trees.Length];
		for (int i = 0; i < techTreeCompleteUpgrade.Length; i++)
		{
			techTreeCompleteUpgrade[i] = false;
		}
	}
	
	/// <summary>
	/// level counts from 1: level 1 selects tree 0 and the first dot button.
	/// </summary>
	public void InitTechTree(int level, string fighterName)
	{
		if (fighterName.Length == 0)
			return;

		
		dotSliderButton[level - 1].Value = true;
		
		PlaneObject planeObject = DataManager.Planes[fighterName];
		planeNameText.Text = planeObject.planeAlias + Color.white + "    -    upgrade tech";
		planeNameText.SetCharacterSize(32);
	
		int index = level - 1;
		if (index < planeObject.trees.Length)
		{
			techTreeCompleteUpgrade[index] = true;

			// Only the shortfall is created: with 4 pooled icons, a 7-node tree makes 3 more.
			int existTree = techIcons.Count;

			for (int i = 0; i < planeObject.trees[index].tree.Length - existTree; i++)
			{
				if (techIconPrefab == null)
				{
					techIconPrefab = Resources.Load("Prefabs/MenuPrefabs/" + AppController.inst.deviceGen + "/TechIcon", typeof(GameObject));
				}
				GameObject techIconObj = GameObject.Instantiate(techIconPrefab) as GameObject;
				techIconObj.transform.parent = techTree;
				TechIcon techIcon = techIconObj.GetComponent<TechIcon>();
				techIcons.Add(techIcon);
		}

			// Cleared first because showing a tree again would re-add the same nodes, and
			// Dictionary.Add throws on a duplicate key.
			mapOfNodeIcon.Clear();

			for (int i = 0; i < planeObject.trees[index].tree.Length; i++)
			{
				mapOfNodeIcon.Add(planeObject.trees[index].tree[i], techIcons[i]);
			}

			for (int i = planeObject.trees[index].tree.Length; i < techIcons.Count; i++)
			{
				techIcons[i].gameObject.SetActiveRecursively(false);
			}

			// These five planes start their tree 40 units higher.
			if (fighterName == "F86" || fighterName == "MIGE15" || fighterName == "TBF" || fighterName == "JU87" || fighterName == "EA")
			{
				startPosition = new Vector2(-318, 60);
			}
			else
			{
				startPosition = new Vector2(-318, 20);
			}
			PreOrder(planeObject.trees[index].tree[0], startPosition, level);
		}
		else
		{
			// A level past the plane's last tree hides every icon.
			for (int i = 0; i < techIcons.Count; i++)
			{
				techIcons[i].gameObject.SetActiveRecursively(false);
			}
		}

		// Broadcasts only after each tree has been shown since the last fighter change.
		bool allTreeCompleteUpgrade = true;

		for (int i = 0; i < techTreeCompleteUpgrade.Length; i++)
		{
			allTreeCompleteUpgrade &= techTreeCompleteUpgrade[i];
		}

		if (allTreeCompleteUpgrade)
		{
			Messenger.Broadcast("ReportCompleteTech");
		}
	}

	/// <summary>
	/// Recurses into the children before setting up the node's own icon. From (-318, 20) with
	/// xDeflection 178, the root's children go to (-140, -55) and (-140, 95); deeper levels spread
	/// by 50. A lone left child stays level, at (-140, 20).
	/// </summary>
	void PreOrder(Node node, Vector2 position, int level)
	{
		if (node == null) return;

		float yDeflection = yDeflection_firstLevel;
		if (node.parentTechNode != null)
		{
			yDeflection = yDeflection_sceondLevel;
		}

		Vector2 lPosition = position + new Vector2(xDeflection, -yDeflection);
		Vector2 rPosition = position + new Vector2(xDeflection, yDeflection);
		
		if (node.lChildTechNode != null && node.rChildTechNode == null)
		{
			lPosition = position + new Vector2(xDeflection, 0);
		}

		PreOrder(node.lChildTechNode, lPosition, level);
		PreOrder(node.rChildTechNode, rPosition, level);


		// Every node reached must be a key in mapOfNodeIcon, or the indexer throws.
		mapOfNodeIcon[node].transform.localPosition = new Vector3(position.x, position.y, 0);
		mapOfNodeIcon[node].gameObject.SetActiveRecursively(true);
		mapOfNodeIcon[node].tech = node.techData;
		if (node.parentTechNode != null)
		{
			mapOfNodeIcon[node].parentTech = node.parentTechNode.techData;
		}
		else
		{
			mapOfNodeIcon[node].parentTech = null;
		}

		mapOfNodeIcon[node].level = level;
		mapOfNodeIcon[node].node = node;
		mapOfNodeIcon[node].SetUp();
	}

	void OnDestroy()
	{
		Messenger<int, string>.RemoveListener("UpdateTechTree", InitTechTree);
		Messenger<string>.RemoveListener("CurrentFighterChange", CurrentFighterChange);
		Messenger<int, string>.RemoveListener("InitTechTree", InitTechTree);
		techIcons = null;
		_instance = null;
	}
}
