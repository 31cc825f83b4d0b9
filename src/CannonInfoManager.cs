/*
 * Shows a cannon's damage, hot limit (continue time) and range. Each is a two-segment bar (base
 * value plus bonus) with a "+N%" bonus label. Setting CannonName looks the cannon up in
 * DataManager.Cannons and refreshes all three. Hide toggles all nine widgets together.
 */
using UnityEngine;

public class CannonInfoManager : MonoBehaviour
{
	public SpriteText damageText;
	public SegmentedProgressBar damageBar;
	public SpriteText damageValText;
	
	public SpriteText hotLimitText;
	public SegmentedProgressBar hotLimitBar;
	public SpriteText hotLimitValText;
	
	public SpriteText damageRangeText;
	public SegmentedProgressBar damageRangeBar;
	public SpriteText damageRangeValText;
	
	public string CannonName
	{
		get
		{
			return cannonName;
		}
		set
		{
			cannonName = value;
			Init(cannonName);
		}
	}
	
	/// <summary>
	/// Writing this public field directly skips Init; only the CannonName setter refreshes the
	/// display.
	/// </summary>
	public string cannonName;
	
	public void Hide(bool hide)
	{
		damageText.Hide(hide);
		damageBar.Hide(hide);
		damageValText.Hide(hide);
		hotLimitText.Hide(hide);
		hotLimitBar.Hide(hide);
		hotLimitValText.Hide(hide);
		damageRangeText.Hide(hide);
		damageRangeBar.Hide(hide);
		damageRangeValText.Hide(hide);
	}
	
	void Init (string cannonName)
	{
		var cannonObj = DataManager.Cannons[cannonName];
		// The divisors 6, 8 and 100 scale each stat onto its bar, and the second segment is the
		// base times the bonus fraction. For example, damage 3 with addCannonDamage 0.5 gives
		// {0.5, 0.25} and the label "+50%".
		damageBar.Values = new float[] { cannonObj.properties.cannonDamage/6, cannonObj.properties.cannonDamage*cannonObj.addCannonDamage/6 };
		// A zero bonus leaves the label empty instead of showing "+0%".
		damageValText.Text = (cannonObj.addCannonDamage == 0)? string.Empty : "+"+(cannonObj.addCannonDamage*100).ToString("F0")+"%";
		
		hotLimitBar.Values = new float[] { cannonObj.properties.cannonContinueTime/8, cannonObj.properties.cannonContinueTime*cannonObj.addCannonContinueTime/8 };
		hotLimitValText.Text = (cannonObj.addCannonContinueTime == 0)? string.Empty : "+"+(cannonObj.addCannonContinueTime*100).ToString("F0")+"%";
		
		damageRangeBar.Values = new float[] { cannonObj.properties.cannonRange/100, cannonObj.properties.cannonRange*cannonObj.aadCannonRange/100 };
		damageRangeValText.Text = (cannonObj.aadCannonRange == 0)? string.Empty : "+"+(cannonObj.aadCannonRange*100).ToString("F0")+"%";
	}
}
