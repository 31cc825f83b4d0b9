/*
 * Shows one rank in a list: name and icon from DataManager.rankNames, rating range from
 * DataManager.rankVsRating. The entry is dimmed when the player's rank is lower, and the dimming
 * is applied again on "RankPanelTransitionComplete".
 */
using UnityEngine;

public class RankSelectorItemManager : MonoBehaviour {

    public PackedSprite rankIcon;
    public SpriteText nameText;
    public SpriteText vsRatingText;
    int rank;
    Color color = new Color(1, 1, 1, 0.3f);

    void Awake()
    {
        Messenger.AddListener("RankPanelTransitionComplete", RankPanelTransitionComplete);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("RankPanelTransitionComplete", RankPanelTransitionComplete);
    }

    public int Rank
    {
        set
        {
            rank = value;
            // The rank name is also the icon's animation name.
            nameText.Text = DataManager.rankNames[rank];
            rankIcon.PlayAnim(nameText.Text);
            // Ranks count from 1. Rank r shows rankVsRating[r-2]+1 to rankVsRating[r-1], so rank 3
            // spans rankVsRating[1]+1 to rankVsRating[2]. The last rank shows only a lower bound,
            // taken from the second-to-last rating.
            if(rank==1)
            {
                vsRatingText.Text = "0-199";
            }
            else if(rank == DataManager.rankNames.Length-1)
            {
                vsRatingText.Text = ">" + DataManager.rankVsRating[DataManager.rankVsRating.Length-2];
            }
            else
            {
                vsRatingText.Text = (DataManager.rankVsRating[rank - 2] + 1) + "-" + DataManager.rankVsRating[rank - 1];
            }

            if(MonoSingleton<UserProfile>.inst.Rank < rank)
            {
                rankIcon.SetColor(color);
                nameText.SetColor(color);
                vsRatingText.SetColor(new Color(1, 1, 0f, 0.3f));
            }
        }
    }

    void RankPanelTransitionComplete()
    {
        if (MonoSingleton<UserProfile>.inst.Rank < rank)
        {
            rankIcon.SetColor(color);
            nameText.SetColor(color);
            vsRatingText.SetColor(new Color(1, 1, 0f, 0.3f));
        }
    }
}
