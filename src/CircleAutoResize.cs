/*
 * Stretches the height of this object's PackedSprite, UIButton or UIRadioBtn (checked in that
 * order) by the screen aspect relative to HUDCameraSetting.fAspect, keeping its width. Objects
 * with none of these are left alone.
 */
using UnityEngine;

public class CircleAutoResize : MonoBehaviour
{
	AutoSpriteBase autoSpriteBase;
	
	void Start ()
	{
		if (transform.GetComponent<PackedSprite>() != null)
		{
			autoSpriteBase = transform.GetComponent<PackedSprite>();
		}
		else if (transform.GetComponent<UIButton>() != null)
		{
			autoSpriteBase = transform.GetComponent<UIButton>();
		}
		else if (transform.GetComponent<UIRadioBtn>() != null)
		{
			autoSpriteBase = transform.GetComponent<UIRadioBtn>();
		}
		
		if (autoSpriteBase == null)
		{
			return;
		}
		
		// For example, a 16:9 screen (about 1.78) with fAspect 1.5 gives a ratio of about 1.19, so
		// a height of 100 becomes about 119.
		var fRatio = (float)Screen.width/(float)Screen.height/HUDCameraSetting.fAspect;
		
		var newHeight = fRatio*autoSpriteBase.height;
		
		autoSpriteBase.SetSize(autoSpriteBase.width, newHeight);
	}
}
