using UnityEngine;


public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _Instance;
	
	public static T inst
	{
		get
		{
			if(_Instance == null)
			{
				// Searches the scene when nothing is registered. This returns null if no instance
				// exists.
				_Instance = FindObjectOfType(typeof(T)) as T;
			}
			
			return _Instance;
		}
	}
	
	void Awake()
	{
		if(_Instance == null)
		{
			_Instance = this as T;
		}
	}
	
	void OnDestroy()
	{
		// Each object releases its own listeners; the registered reference is cleared only when it
		// is this object, and the next access then searches again.
		Release();
		if(_Instance == this)
		{
			_Instance = null;
		}
	}
		
	public virtual void Release()
	{
	}
}
