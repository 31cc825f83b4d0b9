using UnityEngine;

/// <summary>
/// loadTexture script use for every prefensPrefab to load and unload texture to specific material
/// </summary>
public class LoadTexture : MonoBehaviour {
	/// <summary>
	/// Load Texture with the path {should be without texture name}
	/// </summary>
	public Material material;

	public string texturePath = "Textures/" ; 
	
	void Awake()
	{
		GetMaterial();

	}
	
	public void GetMaterial()
	{
		if( material == null)
		{
			Renderer render = GetComponent<Renderer>();
			if(render == null)
			{
				Debug.LogWarning( gameObject.name +" No renderer Component ");
			}
			else
			{
				// This is the shared material, so any texture set on it shows on every renderer
				// that uses the same material.
				material = GetComponent<Renderer>().sharedMaterial;
				if( material == null)
				{
				
					Debug.LogWarning( gameObject.name +" 's renderer Component no material");
					
				}
			}
		}
	}
	
	
	/// <summary>
	/// Loads the texture of path+textureName.
	/// </summary>
	/// <param name="textureName"> example: towerPole </param>
	public void Load( string textureName)
	{
		if( material == null)
			return;
		
		if( material.mainTexture == null)
		{
			// The texture is read from texturePath, then the device generation folder, then the
			// name, for example "Textures/" + gen + "/towerPole".
			material.mainTexture = Resources.Load( texturePath + AppController.inst.deviceGen + "/" + textureName , typeof(Texture)) as Texture;
		}
		else
		{	
			string name = material.mainTexture.name; 
			// This reloads only when the current texture's name is not part of the requested name,
			// so asking again for the same texture does not load it a second time.
			if(!textureName.Contains(name))
			{
				material.mainTexture = Resources.Load( texturePath + AppController.inst.deviceGen + "/" + textureName , typeof(Texture)) as Texture;
			}
		}
		
	
		
	}
	/// <summary>
	/// Unloads the texture.
	/// </summary>
	public void Unload()
	{
		if( material == null )
			return;
		
		if( material.mainTexture != null)
		{
			// The asset is unloaded first and the slot is cleared after, so the material keeps no
			// reference to a released texture.
			Resources.UnloadAsset( material.mainTexture );
			material.mainTexture = null;
		}
		
	}
	
	
	/// <summary>
	/// if this script is destroyed, then clear the material's texture.
	/// </summary>
	void OnDestroy()
	{
		if( material!= null)
		{
			// The shared material outlives this object, so its texture is cleared here to stop it
			// pointing at this object's texture.
			material.mainTexture = null;
		}
	}
}
