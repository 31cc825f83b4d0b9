/*
 * Grants rewards for versus rating thresholds on an "InitVSPointReward" message and shows the
 * totals for every threshold reached.
 */
using UnityEngine;

public class MenuOfVSPointRewardPage : MonoBehaviour {
	public UIButton continueButton;
	public SpriteText buttonText;
	public SpriteText rewardText;
	public SpriteText silverText;
	public SpriteText pointText;
	public SpriteText timeText;
	public PackedSprite goldIcon;
	public PackedSprite silverIcon;
	public SpriteText goldText;
	public UIPanel textPanel;
	
	private Object rewardItem;
	private int index;
	private Price awardPrice;
	
	/// <summary>
	/// Entry i pays for threshold i of DataManager.VSPointsForReward, so there may be no more
	/// thresholds than entries.
	/// </summary>
	public static int[] silvers = new int[]{50, 100, 0};
	public static int[] golds = new int[]{0, 0, 1};
	
	#region Awake
	private void Awake(){
		Messenger.AddListener("InitVSPointReward",InitVSPointReward);
	}
	#endregion
	
	#region OnDestroy
	private void OnDestroy(){
		Messenger.RemoveListener("InitVSPointReward",InitVSPointReward);
	}
	#endregion
	
	#region InitVSPointReward
	public void InitVSPointReward(){
		pointText.Text = UserProfile.inst.TempVSRating.ToString();
		
		int gold = 0;
		int silver = 0;
		for(int i = 0; i < DataManager.VSPointsForReward.Length; i++){
			bool reached = UserProfile.inst.TempVSRating >= DataManager.VSPointsForReward[i];
			// VsRatingAwardCount counts thresholds already paid, so each is granted once; a rating
			// past the first two thresholds with a count of 1 grants only 100 silver.
			if(reached && UserProfile.inst.VsRatingAwardCount < i + 1){
				UserProfile.inst.VsRatingAwardCount = i + 1;
				gold += golds[i];
				silver += silvers[i];
			}
		}
		goldText.Text = gold.ToString();
		silverText.Text = silver.ToString();
		
		if(gold > 0 || silver > 0){
			UserProfile.inst.AddGold(gold);
			UserProfile.inst.AddCredit(silver);
			UserProfile.inst.UploadUserProfile();
		}
		
		// The second pass overwrites the texts with the total of all reached thresholds, whether
		// paid now or earlier: 150 silver in the example above.
		gold = 0;
		silver = 0;
		for(int i = 0; i < DataManager.VSPointsForReward.Length; i++){
			if(UserProfile.inst.TempVSRating >= DataManager.VSPointsForReward[i]){
				gold += golds[i];
				silver += silvers[i];
			}
		}
		goldText.Text = gold.ToString();
		silverText.Text = silver.ToString();
	}
	#endregion
	
	#region ContinueAction
	private void ContinueAction(){
		MenuOfFirshPanelControl._instance.DismissCurrentPanel();
	}
	#endregion
	
	private void EnableUpdate(bool enabled){
		this.enabled = enabled;
	}
}
