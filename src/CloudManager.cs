/*
 * Runs a repeating cloud-layer animation on a set of PackedSprites. Start shrinks them to zero
 * size. Once CloudMove runs, an iTween value grows each sprite to 1020 square and raises its alpha
 * over 5–10 s. On completion it resets and hides the sprites, then schedules the next CloudMove
 * 10–20 s later unless the game is over.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour {
	

	public Camera HUDCamera;


	
	public PackedSprite[] sprites;
	Color color = new Color(1,1,1,0);
	
	float moveTime = 5;
	
	void Awake () {
		

	
	}
	
	
	// Use this for initialization
	void Start () {
		foreach (PackedSprite sp in sprites) 
		{
			sp.SetSize(0,0);
			sp.Hide(false);
		}
		
		moveTime = Random.Range(5f, 10f);
	}
	
	//云层出现逐渐变大动画
	void CloudMove()
	{
		foreach (PackedSprite sp in sprites) 
		{
			sp.Hide(false);
		}
		// iTween drives a value from 0 to 1 on an ease-in circular curve, calling
		// UpdateCloudController on each update and CompleteOfCloudController at the end, both by
		// name, so renaming them breaks the link.
		iTween.ValueTo(gameObject,iTween.Hash("time",moveTime,"from",0,"to",1,"easetype",iTween.EaseType.easeInCirc ,"onupdate","UpdateCloudController", "onupdatetarget",gameObject,"oncomplete","CompleteOfCloudController","oncompletetarget",gameObject));
	}
	void UpdateCloudController(float newValue)
	{
		color.a = newValue;
		foreach (PackedSprite sp in sprites) 
		{		
			// For example, at value 0.5 each sprite is 510 by 510 with alpha 0.5.
			sp.SetSize(1020 * newValue,1020 * newValue);
			sp.SetColor(color);
		}
	}	

	//云层隐藏，先复原，为下次作动画准备
	void CompleteOfCloudController()
	{
		color.a = 0;
		foreach (PackedSprite sp in sprites) 
		{
			sp.SetColor(color);
			sp.Hide(true);
		}
		// After GameOver no further cycle is scheduled, and the sprites stay hidden.
		if(GameManager.inst.gameState != GameState.GameOver)
		{
			moveTime = Random.Range(5f, 10f);
			Invoke("CloudMove", Random.Range(10f, 20f));
		}
	}
}
