using UnityEngine;

public class LoadUsedWindowTexture : LoadTexture {

	public SimpleSprite sprite ;
	/// <summary>
	/// just used for LoadUsedWindow
	/// </summary>
	public float m_width = 848;
	public float m_height = 548;
	public Vector2 size = new Vector2(1024, 512);
	// Use this for initialization
	void Start () {
		sprite = GetComponent<SimpleSprite>();
	}
	
	void OnBecameVisible()
	{
		
		if( sprite != null)
		{
			// The material's own name is used as the texture name, so the material has to be named
			// after its texture file.
			Load( this.material.name);
			// The sprite is set to the 848 by 548 window area inside the 1024 by 512 texture.
			sprite.Setup( m_width , m_height , Vector2.zero , size);
		}
	}
}
