using UnityEngine;

public class LoadWindowTexture : LoadTexture {
	public SimpleSprite sprite ;
	/// <summary>
	/// just used for LoadWindow texture
	/// </summary>
	public float m_width = 913;
	public float m_height = 612;
	public Vector2 m_size = new Vector2(1024, 512);
	// Use this for initialization
	void Start () {
		sprite = GetComponent<SimpleSprite>();
	}
	
	void OnBecameVisible()
	{
		
		if( sprite != null)
		{
			// The material's name is used as the texture name, and the sprite is set to 913 by 612
			// inside the 1024 by 512 texture.
			Load( this.material.name);
			sprite.Setup( m_width , m_height , Vector2.zero , m_size);
		}
	}
	
	void OnBecameInvisible()
	{
		// The texture is freed when no camera sees the window and is loaded again when the window
		// becomes visible.
		Unload();
	}
}
