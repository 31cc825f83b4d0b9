/*
 * Shows the profile's rank icon: the inherited Load reads "Rank/" plus
 * DataManager.rankNames[Rank], then the sprite is set up at width by height.
 */
using UnityEngine;

public class LoadRankTexture : LoadTexture
{
	public float width=50f;
	public float height=58f;
	public SimpleSprite sprite;
	// Use this for initialization
	void Start ()
	{
		
		sprite=GetComponent<SimpleSprite>();
		UpdateRank();
	}
	
	void UpdateRank()
	{
		UpdateRank_Param(DataManager.rankNames[MonoSingleton<UserProfile>.inst.Rank]);
	}
	
	void UpdateRank_Param(string rankName)
	{
		if(sprite!=null)
		{
			Load("Rank/"+rankName);
			sprite.Setup(width,height,new Vector2(0,-2),new Vector2(64,64));
		}
	}
}
