/*
 * Debounces UI events by key through a shared timestamp table, and loads menu prefabs for the
 * current device generation from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuUtil {
	public static Dictionary<string,float> eventExecTimes = new Dictionary<string, float>();
	/// <summary>
	/// A first call records the time and passes; later calls fail within 0.3 seconds of the last
	/// pass, but always pass while Time.timeScale is 0, without updating the time.
	/// </summary>
	public static bool CheckEventExec(string eventKey){
		if(eventExecTimes.ContainsKey(eventKey)){
			if(Time.timeScale == 0){
				return true;
			}
			if(Time.time - eventExecTimes[eventKey] < 0.3f){
				return false;
			}
			eventExecTimes[eventKey] = Time.time;
			return true;
		}else{
			eventExecTimes.Add(eventKey,Time.time);
			return true;
		}
	}
	
	/// <summary>
	/// Same as above with a caller-chosen interval and no exemption for a paused game.
	/// </summary>
	public static bool CheckEventExec(string eventKey, float time){
		if(eventExecTimes.ContainsKey(eventKey)){
			if(Time.time - eventExecTimes[eventKey] < time){
				return false;
			}
			eventExecTimes[eventKey] = Time.time;
			return true;
		}else{
			eventExecTimes.Add(eventKey,Time.time);
			return true;
		}
	}
	
	public static GameObject LoadMenuPrefab(string name, Transform parent, Vector3 position){
		Object prefab = Resources.Load("Prefabs/MenuPrefabs/"+AppController.inst.deviceGen+"/"+name,typeof(GameObject));
		// A missing prefab is logged and yields null, which LoadMenuPanel passes on.
		if(prefab == null){
			string exc = "Prefabs/MenuPrefabs/"+AppController.inst.deviceGen+"/"+name;
			Debug.LogError(exc + " not exit ");
			return null;
		}
		GameObject te = Object.Instantiate(prefab) as GameObject;
		te.transform.parent = parent;
		te.transform.localPosition = position;
		return te;
	}
	
	public static UIPanel LoadMenuPanel(string name, Transform parent = null, Vector3 position = default(Vector3)){
		UIPanel result = null;
		GameObject loader = LoadMenuPrefab(name, parent,position);
		if(loader != null){
			result = loader.GetComponent<UIPanel>();
		}
		return result;
	}
}
