/*
 * Shows two values as stacked bars: the first bar draws the first value and the second bar draws
 * the sum of both.
 */
using UnityEngine;

public class SegmentedProgressBar : MonoBehaviour
{
	public UIProgressBar[] progressBars = new UIProgressBar[2];

	float[] values = new float[2];
	public float[] Values
	{
		get
		{
			return values;
		}
		set
		{
			// Keeps the given array, which needs at least two entries; {0.3, 0.2} sets the bars to
			// 0.3 and 0.5.
			values = value;
			progressBars[0].Value = values[0];
			progressBars[1].Value = values[0] + values[1];
		}
	}

	public void Hide(bool hide)
	{
		progressBars[0].Hide(hide);
		progressBars[1].Hide(hide);
	}
}
