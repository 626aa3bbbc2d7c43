/*
 * Shows the player's rank from a total star count. RankManager turns the count into a rank number
 * and into the stars held within that rank. The star holder shows those stars against the number
 * the next rank needs.
 */
using System;
using UnityEngine;

public class SelectMultiplayerGameModeUI_Rank : MonoBehaviour
{
    public UnityEngine.UI.Text rankLabel;
    public TMPro.TextMeshProUGUI rankValueLabel;
    public RBRankUpUI_StarHolder starHolder;

    public void Init(int numStars)
    {
        int rankNumStars = RankManager.RetrieveRankNumStars(numStars);
        int rank = RankManager.NumStarsToRank(numStars);
        int nextRankNumStars = RankManager.NumStarsForNextRank(rank);

        rankLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_rank").ToUpper();
        rankValueLabel.text = rank.ToString();
        starHolder.Init(rankNumStars, nextRankNumStars);
    }
}
