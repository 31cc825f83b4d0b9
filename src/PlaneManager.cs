/*
 * Shows one plane model at a time in the hangar, together with its shadow sprite. Plane instances
 * and their shared materials are cached by name. When switching, the previous plane is hidden, and
 * on non-HD devices its normal and main textures are also removed from the material and the main
 * texture unloaded. The chosen plane's missing textures are loaded again. inst finds the scene's
 * PlaneManager lazily, OnDestroy clears it along with the caches, and Start shows the profile's
 * current fighter.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneManager : MonoBehaviour
{
	public PackedSprite shadow;
	public string currentShowPlaneName;
	public Dictionary<string,Material> materials = new Dictionary<string, Material>();
	public Dictionary<string,GameObject> planes = new Dictionary<string, GameObject>();
	
#region INSTANCE
	/// <summary>
	/// Found by FindObjectOfType on first access; if none exists, a message is logged and null is
	/// returned.
	/// </summary>
	private static PlaneManager _instance = null;
	public static PlaneManager inst
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PlaneManager)) as PlaneManager;
	
				if (_instance == null)
				{
					Debug.Log("Could not locate a PlaneManager " +
						"object. You have to have exactly one PlaneManager in the scene.");
				}
			}
				
			return _instance;
		}
	}
#endregion
	
	// Use this for initialization
	void Start ()
	{
		InitPlane(MonoSingleton<UserProfile>.inst.CurrentFighter);
	}
	
	private void OnDestroy()
	{
		materials = null;
		planes = null;
		_instance = null;
	}
	
	public void InitPlane(string planeName)
	{
		// Outside the hangar, unless the user is new or has just finished a buy, only the shadow
		// is hidden and nothing else changes.
		if (!MonoSingleton<UserProfile>.inst.IsNewer && 
			!MonoSingleton<UserProfile>.inst.IsFinishBuy && 
			!MenuOfRootPanelControl._instance.inHangar)
		{
			shadow.Hide(true);
			return;
		}
		
		// An empty name leaves the current plane and shadow state as they are.
		if (planeName.Length == 0)
		{
			return;
		}
		
		shadow.Hide(false);
		
		// Choosing the plane already shown does nothing beyond showing the shadow.
		if (currentShowPlaneName != planeName)
		{
			if (planes.ContainsKey(currentShowPlaneName))
			{
				if(AppController.inst.deviceGen == DeviceGen._hd){
					//hd机器直接隐藏资源不释放
					SetActive (planes[currentShowPlaneName], false);
				}else{
					SetActive (planes[currentShowPlaneName], false);
					// The textures are taken off the shared material so the reload checks below
					// find them null when this plane is shown again.
					Texture normal = materials[currentShowPlaneName].GetTexture("_NormalTex");
					materials[currentShowPlaneName].SetTexture("_NormalTex",null);
					Texture main = materials[currentShowPlaneName].GetTexture("_MainTex");
					materials[currentShowPlaneName].SetTexture("_MainTex",null);	
					Resources.UnloadAsset(main);
				}
			}
			if (!planes.ContainsKey (planeName)) {
			// Loaded from Resources "Prefabs/PlanePrefabs/<name>", named after the plane and
			// parented under this object.
			GameObject plane = Instantiate(Resources.Load ("Prefabs/PlanePrefabs/" + planeName)) as GameObject;
			plane.name = planeName;
			plane.transform.parent = transform;
			planes.Add(planeName, plane);
			//save new plane's material
			if(!materials.ContainsKey(planeName))
				materials.Add(planeName, plane.GetComponentInChildren<Renderer>().sharedMaterial);
			// The normal texture is loaded only when the downloaded asset is available. The main
			// texture comes from Resources "Textures/PlaneColor/<name>".
			if (materials[planeName].GetTexture("_NormalTex") == null&&MonoSingleton<DownloadObbExample>.inst.asset!=null){
				materials[planeName].SetTexture("_NormalTex", MonoSingleton<DownloadObbExample>.inst.asset.Load(planeName,typeof(Texture)) as Texture);
			}
			if(materials[planeName].GetTexture("_MainTex") == null)
				materials[planeName].SetTexture("_MainTex",Resources.Load("Textures/PlaneColor/" + planeName) as Texture);

		}else{
			if (materials[planeName].GetTexture("_NormalTex") == null&&MonoSingleton<DownloadObbExample>.inst.asset!=null){
				materials[planeName].SetTexture("_NormalTex", MonoSingleton<DownloadObbExample>.inst.asset.Load(planeName,typeof(Texture)) as Texture);
			}
			if(materials[planeName].GetTexture("_MainTex") == null)
				materials[planeName].SetTexture("_MainTex",Resources.Load("Textures/PlaneColor/" + planeName) as Texture);
		}

			currentShowPlaneName = planeName;
			SetActive (planes[currentShowPlaneName], true);
			// The shadow animation name comes from the plane's DataManager entry.
			shadow.PlayAnim (DataManager.Planes[currentShowPlaneName].shadowName);
			
			//挂弹过场
			MissileManager.inst.MountMissile(MonoSingleton<UserProfile>.inst.CurrentMissile,planes[currentShowPlaneName]);  
		}
	}
	
	/// <summary>
	/// Turns the whole hierarchy of the plane on or off.
	/// </summary>
	void SetActive (GameObject obj, bool val){
		obj.SetActiveRecursively(val);
	}
}
