/*
 * Drives three stacked progress bars.
 */
using UnityEngine;

public class Multiprogressbar : MonoBehaviour {
	
	public UIProgressBar[] progressBars = new UIProgressBar[3];
	private float[] values = new float[3];
	
	public float[] Values {
		get {
			return values;
		}
		set {
			this.values = value;
			// Bars 1 and 2 add their own value to value 0, so {0.5, 0.2, 0.1} sets 0.5, 0.7 and
			// 0.6; the third value is optional.
			progressBars[0].Value = this.values[0];
			progressBars[1].Value = this.values[0]+this.values[1];
			if(this.values.Length>2){
			progressBars[2].Value = this.values[0]+this.values[2];
			}
		}
	}
	
	public void Hide( bool hide ){
		progressBars[0].Hide(hide);
		progressBars[1].Hide(hide);
		progressBars[2].Hide(hide);	
		
	}
	
}
