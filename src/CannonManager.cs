/*
 * Keeps one displayed cannon model under this object, loading each cannon's prefab once from
 * Resources and caching it with its material by name. Start shows the profile's current cannon.
 * Each later InitCannon call hides the old model and, on devices whose deviceGen is not _hd, also
 * strips and unloads its main texture. It then shows the requested model, reloading its texture if
 * it was stripped. The static inst accessor finds the scene instance lazily, and OnDestroy clears
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CannonManager : MonoBehaviour {

		public string currentShowCannonName;
		/// <summary>
		/// Cached cannon instances keyed by name; an entry is added the first time a name is shown
		/// and reused on every later switch back to it.
		/// </summary>
		public Dictionary<string,GameObject> cannons = new Dictionary<string,GameObject>();
		/// <summary>
		/// Shared material of each cached cannon, kept so its _MainTex can be cleared and reloaded
		/// without searching the model's renderers again.
		/// </summary>
		public Dictionary<string,Material> materials = new Dictionary<string,Material>();
		// Manager Instance
		private static CannonManager _instance = null;
		public static CannonManager inst {
			get {
				if (_instance == null ) {
					_instance = FindObjectOfType( typeof(CannonManager) ) as CannonManager;
					
					if ( _instance == null ) {
						Debug.Log( "Could not locate a CannonManager object. You have to have exactly one CannonManager in the scene." );
					}
				}
				
				return _instance;
			}
		}
		// Use this for initialization
		void Start () {
			InitCannon(MonoSingleton<UserProfile>.inst.CurrentCannon);
		}
		public void InitCannon (string cannonName) {
			if(cannonName != currentShowCannonName){
				if(cannons.ContainsKey(currentShowCannonName)){
					SetActive(cannons[currentShowCannonName],false);
					if(AppController.inst.deviceGen == DeviceGen._hd)
					{
						SetActive(cannons[currentShowCannonName],false);
					}
					else
					{
						SetActive(cannons[currentShowCannonName],false);
						// The texture reference is read before the slot is cleared so the asset
						// can still be unloaded afterwards.
						Texture unloadTexture = materials[currentShowCannonName].GetTexture("_MainTex");
						materials[currentShowCannonName].SetTexture("_MainTex",null);
						Resources.UnloadAsset(unloadTexture);
					}
				}
				if(!cannons.ContainsKey(cannonName)){
					GameObject go = Instantiate(Resources.Load("Prefabs/WeaponPrefabs/"+cannonName)) as GameObject;
					go.name = cannonName;
					go.transform.parent = transform;
					cannons.Add(cannonName,go);
					if(!materials.ContainsKey (cannonName))
					{
						materials.Add(cannonName,go.GetComponentInChildren<Renderer>().sharedMaterial);
					}
					if(materials[cannonName].GetTexture("_MainTex") == null)
					{
						materials[cannonName].SetTexture("_MainTex",Resources.Load("Textures/Cannons/"+cannonName) as Texture);
					}
				}
				else{
					// A cached cannon that was hidden on a non-HD device has a null _MainTex, so
					// its texture is loaded again from Textures/Cannons before it is shown.
					if(materials[cannonName].GetTexture("_MainTex") == null)
					{
						materials[cannonName].SetTexture("_MainTex",Resources.Load("Textures/Cannons/"+cannonName) as Texture);
					}
					
				}
				currentShowCannonName = cannonName;
				SetActive(cannons[currentShowCannonName],true);	
			}
		}
		
		void SetActive(GameObject obj , bool val)
		{
			obj.SetActiveRecursively(val);
		}
		
		void OnDestroy()
		{
			// Clearing the static reference makes the next inst lookup search the scene again
			// instead of returning a destroyed object.
			cannons = null;
			_instance = null;
		}
}
