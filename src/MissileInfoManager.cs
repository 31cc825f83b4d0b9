/*
 * Shows a missile's damage, lock distance and trace stats as two-part bars with bonus percentages.
 * Setting MissileName looks the missile up and refreshes all three rows, and Hide toggles every
 * widget.
 */
using UnityEngine;

public class MissileInfoManager : MonoBehaviour {
	
	public SpriteText damageText;
    public SegmentedProgressBar damageBar;
    public SpriteText damageValText;
	
	public SpriteText lockDistanceText;
    public SegmentedProgressBar lockDistanceBar;
    public SpriteText lockDistanceValText;
	
	public SpriteText missileTraceText;
    public SegmentedProgressBar missileTraceBar;
    public SpriteText missileTraceValText;
	
	public string missileName;		
	
	public void Hide( bool hide ){		
		damageText.Hide(hide);
		damageBar.Hide(hide);
		damageValText.Hide(hide);
		
		
		lockDistanceText.Hide(hide);
		lockDistanceBar.Hide (hide);
		lockDistanceValText.Hide(hide);
		
		missileTraceText.Hide(hide);
		missileTraceBar.Hide(hide);
		missileTraceValText.Hide(hide);
		
	}
	
	public string MissileName {
		get {
			return this.missileName;
		}
		set {
			missileName = value;
			Init(missileName);
		}
	}
	
	private void Init(string missileName){
		// The name must be a key in DataManager.Missiles.
		MissileObject mo = DataManager.Missiles[missileName];
		// Each bar gets a base part and a bonus part (base times the added fraction), both divided
		// by a fixed maximum: damage 80 with addMissileDamage 0.25 gives {1, 0.25} and the text
		// "+25%".
		damageBar.Values = new float[]{mo.properties.missileDamage/80,mo.properties.missileDamage*mo.addMissileDamage/80};
		// A zero bonus leaves the text empty.
		damageValText.Text = mo.addMissileDamage==0?string.Empty:"+"+(mo.addMissileDamage*100).ToString("F0")+"%";
		
		lockDistanceBar.Values = new float[]{mo.properties.missileAttackDistance/4000,mo.properties.missileAttackDistance*mo.addMissileAttackDistance/4000};
		lockDistanceValText.Text = mo.addMissileAttackDistance==0?string.Empty:"+"+(mo.addMissileAttackDistance*100).ToString("F0")+"%";
		
		missileTraceBar.Values = new float[]{mo.properties.missileDegree/100,mo.properties.missileDegree*mo.addMissileDegree/100};
		missileTraceValText.Text = mo.addMissileDegree==0?string.Empty:"+"+(mo.addMissileDegree*100).ToString("F0")+"%";
	}
	
}
