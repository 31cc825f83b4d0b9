/*
 * Scene singleton that holds the current quality level. When autoChoseQualityOnStart is set, Awake
 * overwrites the Inspector value with the detected level, and detection always gives High.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
	public bool autoChoseQualityOnStart = true;
	public Quality currentQuality = Quality.Medium;
	
	private static QualityManager _instance = null;
	public static QualityManager inst
	{
        get
        {
            // The first access looks the component up in the scene and caches it. If none exists,
            // the getter logs a warning and returns null, and the next access searches again.
            if (_instance == null)
            {
				_instance = FindObjectOfType(typeof(QualityManager)) as QualityManager;
				if (_instance == null)
				{
					Debug.LogWarning("LanguageManager not exit in this scene");
				}
            }

            return _instance;
        }
	}

	void Awake()
	{
		if(autoChoseQualityOnStart)
		{
			AutoDetectQuality();
		}
	}
	
	void AutoDetectQuality()
	{
		//Temporaly default high level
		currentQuality = Quality.High;
	}
	
	void OnDestroy()
	{
		// Clearing the cache makes the next access search the scene again, not hold on to a
		// destroyed component.
		_instance = null;
	}
}
