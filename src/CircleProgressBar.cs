using UnityEngine;

public class CircleProgressBar : MonoBehaviour
{
	public PackedSprite[] dots;
	public SpriteText text;
	
	
	private float m_value;
	
#region VALUE
	public float Value
	{
		get{return m_value;}
		set
		{
			m_value = value;
			text.Text = Mathf.RoundToInt(m_value*100)+"%";
			UpdateValue();
		}
	}
#endregion
	// Use this for initialization
	void Awake ()
	{
	
	}
	
	void UpdateValue()
	{
		// Maps 0..1 onto the 24 dots (indices 0..23); values outside that range would index past
		// the array.
		int idx = Mathf.RoundToInt(m_value*23);
		
		for (int i = 0; i <= idx; i++)
		{
			dots[i].PlayAnim("filled");
		}
		
		// Dots up to and including idx are set to filled; the rest are set to empty.
		for (int i = idx+1; i < 24; i++)
		{
			dots[i].PlayAnim("empty");
		}
		
	}
	
	public void Hide(bool hide)
	{
		foreach (PackedSprite dot in dots)
		{
			dot.Hide (hide);
		}
		text.Hide(hide);
	}
}
