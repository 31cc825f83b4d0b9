/*
 * Loads a material's missing main texture from Resources when first visible, named after the
 * material without Unity's " (Instance)" suffix.
 */
using UnityEngine;

public class TerrainMaterialManager : MonoBehaviour {

	Material mat;
	// Use this for initialization
	void Start () {
		mat = renderer.material;
	}
	
	void OnBecameVisible()
	{
		if(!mat.mainTexture)
		{
			mat.mainTexture = (Texture2D)Resources.Load("Textures/Terrains/" + mat.name.Replace(" (Instance)", ""), typeof(Texture2D));
		}
	}
}
