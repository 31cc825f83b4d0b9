using UnityEngine;

#if REPEATED_IN_POPUP_UITYPE // the fuller DeviceGen/RealDeviceGen stand in Popup_UIType.cs
public enum DeviceGen
{
    None,
    Hight,
    Middle,
    Low
}

public enum RealDeviceGen
{
    None,
	Hight,
	Middle,
	Low
}
#endif

public class AppController : MonoBehaviour 
{
	public string resolutionAppend;
	public DeviceGen deviceGen;
	public RealDeviceGen realDeviceGen;
	public AppConfig config;	// 软件全局设置
	/// <summary>
	/// Cached instance; it is found again with FindObjectOfType after a destroy clears it.
	/// </summary>
	private static AppController _instance = null;
	public static AppController inst
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(AppController)) as AppController;

				if(_instance == null)
				{
					Debug.Log("Could not locate a AppController object. You have to have exactly one AppController in the scene.");
				}
			}
			
			return _instance;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		// Kept across scene loads; the engine settings below apply once for the whole app.
		DontDestroyOnLoad(gameObject);
		_instance = this;
		Application.targetFrameRate = 30;
		QualitySettings.SetQualityLevel(0);
		InitAppConfig();
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	public void GetDeviceResolution()
	{
	}

	//初始化
	public void InitAppConfig()
	{
		// Gives null if no AppConfig asset is at this Resources path.
		config = Resources.Load("ScriptableObject/Config/AppConfig", typeof(AppConfig)) as AppConfig;
	}
	
	void OnDestroy() {
		_instance = null;
	}
}
