/*
 * Shows and mounts missile models in pairs. InitMissile shows a preview pair under the left and
 * right anchors, creating it once per missile name and hiding the previous pair. MountMissile
 * places a separate pair at a plane's ML and MR child transforms, or hides that pair when the
 * plane's data says it carries no missile. Both caches keep every pair they create, so switching
 * back to a name reuses its instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissileManager : MonoBehaviour {
	public Transform left;
	public Transform right;
	public string currentShowMissileName;
	public string currentMountMissileName;
	/// <summary>
	/// Preview pairs by missile name: index 0 sits under left, index 1 under right.
	/// </summary>
	public Dictionary<string , GameObject[]> missiles = new Dictionary<string,GameObject[]>();
	/// <summary>
	/// Mounted pairs by missile name, parented to this manager and moved to the plane's mount
	/// points on each call.
	/// </summary>
	public Dictionary<string , GameObject[]> mountMissiles = new Dictionary<string,GameObject[]>();
	private static MissileManager _instance = null;
	public static MissileManager inst {
		get {
			if (_instance == null ) {
				_instance = FindObjectOfType( typeof(MissileManager) ) as MissileManager;
				
				if ( _instance == null ) {
					Debug.Log( "Could not locate a MissileManager object. You have to have exactly one MissileManager in the scene." );
				}
			}
			
			return _instance;
		}
	}
	// Use this for initialization
	void Start () {
		InitMissile(MonoSingleton<UserProfile>.inst.CurrentMissile);
	}
	public void InitMissile (string missileName) {
		if(currentShowMissileName != missileName){
			if(missiles.ContainsKey(currentShowMissileName)){
				SetActive(missiles[currentShowMissileName],false);
			}
			if(!missiles.ContainsKey(missileName)){
				Object missile = Resources.Load("Prefabs/WeaponPrefabs/"+missileName,typeof(GameObject));
				GameObject[] go = new GameObject[2];
				go[0] = Instantiate(missile) as GameObject;
				go[1] = Instantiate(missile) as GameObject;
				go[0].name = missileName;
				go[1].name = missileName;
				go[0].transform.parent = left;
				go[1].transform.parent = right;
				// Zeroing local position puts each copy exactly on its anchor.
				go[0].transform.localPosition = go[1].transform.localPosition = Vector3.zero;
				missiles.Add(missileName,go);
			}
			currentShowMissileName = missileName;
			SetActive(missiles[currentShowMissileName],true);	
		}
	}
	
	public void MountMissile(string missileName,GameObject plane)
	{
		// For a plane without missiles, only the pair with the requested name is hidden, and
		// currentMountMissileName is left unchanged.
		if(!DataManager.Planes[plane.name].hasMissile)
		{
			if(mountMissiles.ContainsKey(missileName))
			{
				SetActive(mountMissiles[missileName],false);
			}
			return;
		}
		// Only a changed name hides the old pair. The pair is repositioned even when the name is
		// unchanged, so a repeated call moves it to the plane's current mount points. It stays
		// parented to this manager and does not follow the plane afterwards.
		if(currentMountMissileName != missileName){
			if(mountMissiles.ContainsKey(currentMountMissileName)){
				SetActive(mountMissiles[currentMountMissileName],false);
			}
			if(!mountMissiles.ContainsKey(missileName)){
				Object missile = Resources.Load("Prefabs/WeaponPrefabs/"+missileName,typeof(GameObject));
				GameObject[] go = new GameObject[2];
				go[0] = Instantiate(missile) as GameObject;
				go[1] = Instantiate(missile) as GameObject;
				go[0].name = missileName;
				go[1].name = missileName;
				go[0].transform.parent = transform;
				go[1].transform.parent = transform;
				mountMissiles.Add(missileName,go);
			}
		}
		mountMissiles[missileName][0].transform.position = plane.transform.Find("ML").position;
		mountMissiles[missileName][1].transform.position = plane.transform.Find("MR").position;
		mountMissiles[missileName][0].transform.rotation = plane.transform.Find("ML").rotation;
		mountMissiles[missileName][1].transform.rotation = plane.transform.Find("MR").rotation;
		currentMountMissileName = missileName;
		SetActive(mountMissiles[missileName],true);
	}
	
	void SetActive(GameObject[] objs , bool val)
	{
		foreach(GameObject g in objs)
		{
			g.SetActiveRecursively(val);
		}
	}
	
	void OnDestroy()
	{
		missiles = null;
		mountMissiles = null;
		_instance = null;
	}
}
