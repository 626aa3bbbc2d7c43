/*
 * Computes overall game progress as a percentage, counting each tournament as two points and each
 * quick battle as one. An entry counts as completed only if its index is at or below the saved
 * current index and its saved best result is above zero.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Stats 
{
    public static float GetGameProgress()
    {
        #region Tournament Progress

        float tournamentWeight = 2.0f;

        // calculate progress for tournaments
        // Beat each tournament to get 2 points
        List<TournamentData> tournamentList = TournamentDatabase.RetrieveTournamentDataList();
        int tournamentCompletedCount = 0;

        int currentTournamentIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex);

        for (int i = 0; i < tournamentList.Count; i++)
        {
            TournamentData tournament = tournamentList[i];

            if (currentTournamentIndex >= tournament.index)
            {
                // calculate if we have gotten a star this tournament
                var numStars = GameSaveManager.RetrieveIntValue(GameSaveDataId.tournamentBestStars + tournament.index);

                if (numStars > 0)
                {
                    tournamentCompletedCount++;
                }
            }
        }

        #endregion

        #region Quick Battle Progress

        int numQuickBattles = QuickBattleDatabase.NumQuickBattles;
        int currentQuickBattleIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentQuickBattleIndex);

        int quickBattleCompletedCount = 0;

        for (int i = 0; i < numQuickBattles; i++)
        {
            QuickBattleData quickBattle = QuickBattleDatabase.RetrieveQuickBattleDataByIndex(i);

            if (currentQuickBattleIndex >= quickBattle.index)
            {
                // calculate if we have gotten a rank in this quick battle
                var rank = GameSaveManager.RetrieveIntValue(GameSaveDataId.quickBattleBestRank + quickBattle.index);

                if (rank > 0)
                {
                    quickBattleCompletedCount++;
                }
            }
        }

        #endregion

        #region Calculation

        float completed = tournamentCompletedCount * tournamentWeight + quickBattleCompletedCount;
        float total = tournamentList.Count * tournamentWeight + numQuickBattles;

        // Example: 5 tournaments with 3 completed and 10 quick battles with 4 completed give
        // (3×2+4)/(5×2+10)×100 = 50. With no tournaments and no quick battles, total is 0 and the
        // float division returns NaN.
        float percentComplete = (completed / total) * 100.0f;

        return percentComplete;

        #endregion
    }
}
