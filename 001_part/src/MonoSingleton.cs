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
		if(_Instance == null)
		{
			_Instance = this as T;
		}
		// Release runs on the registered instance, which might not be this object. The next access
		// then searches again.
		_Instance.Release();
        _Instance = null;
	}
		
	public virtual void Release()
	{
	}
}
