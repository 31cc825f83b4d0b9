/*
 * Shows the share of a plane's techs the player has upgraded, as a whole-number percent in a text
 * label.
 */
using UnityEngine;

public class TechUpgradeState : MonoBehaviour
{
	public SpriteText planeUpgradeState;

	public int techCount = 0;
	public int upgradeCount = 0;

	static TechUpgradeState _instance;
	
	public static TechUpgradeState inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(TechUpgradeState)) as TechUpgradeState;
				if (_instance == null)
				{
					Debug.Log("Could not locate a TechUpgradeState object. You have to have exactly one TechUpgradeState in the scene.");
				}
			}
			return _instance;
		}
	}
	
	public void InitTechUpgradeState(string planeName)
	{
		techCount = 0;
		PlaneObject planeObject = DataManager.Planes[planeName];

		for (int i = 0; i < planeObject.trees.Length; i++)
		{
			// techCount is the total number of nodes across all of the plane's trees.
			techCount += planeObject.trees[i].tree.Length;
		}

		upgradeCount = 0;
		if (MonoSingleton<UserProfile>.inst.OwnerTechs.ContainsKey(planeName))
		{
			foreach(var kvp in MonoSingleton<UserProfile>.inst.OwnerTechs[planeName])
			{
				// Sums the per-tech values stored in the profile for this plane; a plane with no
				// entry counts as 0.
				upgradeCount += kvp.Value;
			}
		}

		// Rounds down: 3 upgraded of 8 gives 37.5, shown as 37%.
		planeUpgradeState.Text = Mathf.FloorToInt((float)upgradeCount / (float)techCount * 100) + "%";
	}
}
