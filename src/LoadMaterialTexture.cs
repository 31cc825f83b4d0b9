/*
 * Calls the inherited Load with the material's name when any camera sees this renderer, and Unload
 * when none does.
 */
using UnityEngine;

public class LoadMaterialTexture : LoadTexture
{
	void Awake()
	{
		GetMaterial();
	}
	
	void OnBecameVisible()
	{
		Load(material.name);
	}
	
	void OnBecameInvisible()
	{
		Unload();
	}
}
