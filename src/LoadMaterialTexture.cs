using UnityEngine;

public class LoadMaterialTexture : LoadTexture
{
	void Awake()
	{
		
	}
	
	/// <summary>
	/// Loads by the material's name while visible and unloads when hidden.
	/// </summary>
	void OnBecameVisible()
	{
		Load(material.name);
	}
	
	void OnBecameInvisible()
	{
		Unload();
	}
}
