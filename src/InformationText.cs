/*
 * Puts one interface over either a SysFontText or a SpriteText, preferring SysFontText when both
 * are set, and stores a URL that OpenURL opens.
 */
using UnityEngine;

public class InformationText : MonoBehaviour
{
	public SysFontText sysFontText;
	
	public SpriteText spriteText;
	
	public UIButton button;
	// Use this for initialization
	
	public float TextLength
	{
		get
		{
			if (sysFontText)
			{
				// Uses pixel width for the system font and TotalWidth for the sprite text, and
				// returns 0 when neither is set.
				return sysFontText.WidthPixels;
			}
			else if (spriteText)
			{
				return spriteText.TotalWidth;
			}
			return 0;
		}
	}
	
	public string Text
	{
		get
		{
			if (sysFontText)
			{
				return sysFontText.Text;
			}
			else if (spriteText)
			{
				return spriteText.Text;
			}
			return null;
		}
		
		set
		{
			if (sysFontText)
			{
				sysFontText.Text = value;
				// The button is resized to the font text's local scale so the tap area matches it.
				button.SetSize(sysFontText.transform.localScale.x,sysFontText.transform.localScale.y);
			}
			if (spriteText)
			{
				// With a sprite text, the text is set through the button rather than on
				// spriteText.
				button.Text = value;
			}
		}
	}
	
	public string URL
	{
		set{url = value;}
	}
	
	
	private string url;
	
	void Start ()
	{
	
	}
	
	public void OpenURL()
	{
		// An empty URL does nothing.
		if (url.Length == 0)
		{
			return;
		}
		
		Application.OpenURL(url);
	}
}
