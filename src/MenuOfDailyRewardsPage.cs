/*
 * Grants the daily login reward when the page wakes. A first claim or a broken streak resets the
 * count, a one-day gap advances it, and a same-day visit grants nothing. The count cycles through
 * five reward slots taken from the static gold and silver tables. Each grant records today as the
 * last reward date and uploads the profile.
 */
using UnityEngine;

public class MenuOfDailyRewardsPage : MonoBehaviour {
	public UIButton continueButton;
	public SpriteText rewardText;
	public PackedSprite goldIcon;
	public PackedSprite silverIcon;
	public SpriteText goldText;
	public SpriteText silverText;
	public rewardItem[] rewardItems;
	public GameObject item;

	public int count;

	public static int[] rewardSilvers = {50, 75, 100, 0, 0};
	public static int[] rewardGolds = {0, 0, 0, 1, 1};

	void Awake(){
		InitDailyRewardPage();
	}

	void OnDestroy(){
	}

	public void InitDailyRewardPage(){
		if(UserProfile.inst.LastDailyRewardDate.Length == 0){
			ResetDailyAwardCount();
			AddDailyRewardsMoney();
		}else{
			System.DateTime lastDate;
			if(!System.DateTime.TryParse(UserProfile.inst.LastDailyRewardDate, out lastDate))
				lastDate = System.DateTime.Today;
			System.DateTime nowDate;
			if(!System.DateTime.TryParse(UserProfile.inst.today, out nowDate))
				nowDate = System.DateTime.Today;
			System.TimeSpan timeSpan = nowDate - lastDate;
			
			// Dates that fail to parse count as today; a gap of exactly one day continues the
			// streak, and any other nonzero gap resets it to a fresh first claim.
			if(timeSpan.TotalDays == 1){
				AddDailyRewardsMoney();
			}else if(timeSpan.TotalDays == 0){
				
			}else{
				ResetDailyAwardCount();
				AddDailyRewardsMoney();
			}
		}

		// Five-slot cycle: a DailyAwardCount of 7 gives slot 1, which is 75 silver and 0 gold.
		count = (UserProfile.inst.DailyAwardCount-1)%5;

		for (int i = 0; i < rewardItems.Length; i++) {
			rewardItems[i].SetUp(i, count);
		}

		goldText.Text = rewardGolds[count].ToString();
		silverText.Text = rewardSilvers[count].ToString();
	}

	void AddDailyRewardsMoney(){
		UserProfile.inst.DailyAwardCount++;
		UserProfile.inst.LastDailyRewardDate = UserProfile.inst.today;

		count = (UserProfile.inst.DailyAwardCount-1)%5;
		Price price = new Price(rewardGolds[count], rewardSilvers[count]);
		UserProfile.inst.AddPrice(price);
		UserProfile.inst.UploadUserProfile();
	}

	void ResetDailyAwardCount(){
		UserProfile.inst.DailyAwardCount = 0;
	}

	void ContinueAction () {
		MenuOfFirshPanelControl._instance.DismissCurrentPanel();
	}
}
