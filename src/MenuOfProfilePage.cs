/*
 * Fills a profile screen from the UserProfile singleton: level, experience progress, rank icon, VS
 * rating, flight time, wave records and kill and win counts. Start draws every value once and sets
 * the localized labels. The avatar and alias are also redrawn each time "UpdateAvatar" or
 * "UpdateUserAlias" is broadcast. Tapping the name input button broadcasts
 * "InitNameInput_ChangeAlias" so the name input can prepare, then opens that panel through
 * MenuOfSecondPanelControl.
 */
using UnityEngine;

public class MenuOfProfilePage : MonoBehaviour
{
    public UIButton achievementButton;
    public UIButton iButton;
    public UIButton avatarButton;
    public UIButton rankButton;
    public PackedSprite avatar;
    public SpriteText nameText;
    public PackedSprite rankIcon;

    public SpriteText levelText;
    public SpriteText levelNumText;
    public SpriteText XPText;
    public SpriteText XPNumText;
    public UIProgressBar XPBar;
    public SpriteText highestSingleWaveTexh;
    public SpriteText highestSingleWaveNumText;
    public SpriteText highestCoopWaveTexh;
    public SpriteText highestCoopWaveNumText;
    public SpriteText totleTimeText;
    public SpriteText totleTimeNumText;
    public SpriteText survivalKillsText;
    public SpriteText survivalKillsNumText;
    public SpriteText versus1V1WinText;
    public SpriteText versus1V1WinNumText;
    public SpriteText versus2V2WinText;
    public SpriteText versus2V2WinNumText;
    public SpriteText versusKillsText;
    public SpriteText versusKillsNumText;
    public SpriteText VSRatingText;
    public SpriteText VSRatingNumText;
    public SpriteText survivalTitleText;
    public SpriteText versusTitleText;
    public UIButton inputNameBtn;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the alias and avatar follow changes
        // made while this page exists.
        Messenger.AddListener("UpdateAvatar", UpdateAvatar);
        Messenger.AddListener("UpdateUserAlias", UpdateUserAlias);
    }

    // Use this for initialization
    private void Start()
    {
        inputNameBtn.AddInputDelegate(ButtonDelegate);
        SetUp();

        SetText();
    }

    private void SetUp()
    {
        UserProfile p = MonoSingleton<UserProfile>.inst;
        // Each property is read and written back to itself, so its setter runs once before the
        // values below are read.
        p.Experience = p.Experience;
        UserProfile p2 = MonoSingleton<UserProfile>.inst;
        p2.VSRating = p2.VSRating;

        levelNumText.Text = MonoSingleton<UserProfile>.inst.Level.ToString();
        // Shows only the experience gained past experiences[Level - 1]; for example, Level 3 with
        // experiences[2] = 300 and Experience 420 shows 120.
        XPNumText.Text = (MonoSingleton<UserProfile>.inst.Experience - MonoSingleton<UserProfile>.inst.experiences[MonoSingleton<UserProfile>.inst.Level - 1]).ToString();
        // At DataManager.maxLevel the bar is pinned full and experiences[Level] is never read.
        if (MonoSingleton<UserProfile>.inst.Level == DataManager.maxLevel)
        {
            XPBar.Value = 1;
        }
        else
        {
            // Progress is gain past this level's entry over the gap to the next entry. With
            // experiences[2] = 300, experiences[3] = 500 and Experience 420 at Level 3, it is 120
            // / 200 = 0.6. The float cast keeps the division from truncating.
            XPBar.Value = (MonoSingleton<UserProfile>.inst.Experience - MonoSingleton<UserProfile>.inst.experiences[MonoSingleton<UserProfile>.inst.Level - 1]) /
            (float)(MonoSingleton<UserProfile>.inst.experiences[MonoSingleton<UserProfile>.inst.Level] - MonoSingleton<UserProfile>.inst.experiences[MonoSingleton<UserProfile>.inst.Level - 1]);
        }
        
        // rankIcon and avatar may be left unassigned; Rank indexes DataManager.rankNames to pick
        // the animation name.
        if(rankIcon != null)
		    rankIcon.PlayAnim(DataManager.rankNames[MonoSingleton<UserProfile>.inst.Rank]);
        VSRatingNumText.Text = MonoSingleton<UserProfile>.inst.VSRating.ToString();

        // Fractional flight time is dropped by the int cast before formatting.
        totleTimeNumText.Text = Utils.TimeStringUseWord((int)MonoSingleton<UserProfile>.inst.TotleFlyTime);
        highestSingleWaveNumText.Text = MonoSingleton<UserProfile>.inst.MaxCompletedWaveOfSingle.ToString();
        highestCoopWaveNumText.Text = MonoSingleton<UserProfile>.inst.MaxCompleteWaveOfCoop.ToString();
        survivalKillsNumText.Text = MonoSingleton<UserProfile>.inst.KillsNpc.ToString();
        versus1V1WinNumText.Text = MonoSingleton<UserProfile>.inst.Win1V1Games.ToString();
        versus2V2WinNumText.Text = MonoSingleton<UserProfile>.inst.Win2V2Games.ToString();
        versusKillsNumText.Text = MonoSingleton<UserProfile>.inst.KillsPlayerInBattle.ToString();

        // Reuses the message handlers so the first draw and later updates share one path.
        UpdateAvatar();
        UpdateUserAlias();
    }

    void SetText()
    {
        levelText.Text = MonoSingleton<LanguageManager>.inst.GetValue("Level");
        VSRatingText.Text = MonoSingleton<LanguageManager>.inst.GetValue("VS.Point");
        XPText.Text = MonoSingleton<LanguageManager>.inst.GetValue("XP");
    }

    private void OnDestroy()
    {
        inputNameBtn.RemoveInputDelegate(ButtonDelegate);
        Messenger.RemoveListener("UpdateAvatar", UpdateAvatar);
        Messenger.RemoveListener("UpdateUserAlias", UpdateUserAlias);
    }

    private void ButtonDelegate(ref POINTER_INFO ptr)
    {

        // Only inputNameBtn registers this delegate, so any tap opens the name input.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            
            // Broadcast goes out before the panel is brought in, so listeners can prepare the name
            // input first.
            Messenger.Broadcast("InitNameInput_ChangeAlias");
            MenuOfSecondPanelControl._instance.BringInNameInputPanel();
        }
        
    }

    private void ShowAchievement()
    {

    }

    private void UpdateAvatar()
    {
		if(avatar != null)
        	avatar.PlayAnim(MonoSingleton<UserProfile>.inst.CurrentAvatar);
    }

    private void UpdateUserAlias()
    {
        nameText.Text = MonoSingleton<UserProfile>.inst.UserAlias;
    }

}
