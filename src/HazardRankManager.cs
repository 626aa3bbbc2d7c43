/*
 * Turns a hazard rank into tuning numbers for ring, cloud, guard, storm, earthquake, current and
 * meteor hazards. Every method except RetrieveCloudDamageByRank first passes the rank through
 * CheckRankIncrease, which adds one unless the Main singleton reports Normal difficulty, then
 * clamps it to minRank..maxRank and either reads an eight-entry table at rank - 1 or evaluates a
 * short formula. Shifting before clamping means rank 8 stays 8 on other difficulty levels, while
 * rank 1 is read as 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class HazardRankManager
{
    /// <summary>
    /// The tables below hold exactly eight entries, so raising maxRank above 8 or lowering minRank
    /// below 1 would index outside them.
    /// </summary>
    public static int minRank = 1;
    public static int maxRank = 8;

    public static int CheckRankIncrease(int rank)
    {
        // Any level other than Normal counts one rank higher.
        if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() != Main.DifficultyLevel.Normal)
        {
            return rank + 1;
        }
        return rank;
    }

    //Ring
    public static int RetrieveRingInitialNumTurnsByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank      = Mathf.Clamp(rank, minRank, maxRank);
        // Rank 1 gives 6 turns and rank 8 gives 3; with the shift, rank 1 on a non-Normal level
        // reads the second entry, still 6.
        var table = new List<int>() {6, 6, 5, 5, 4, 4, 3, 3};

        return table[rank-1];
    }

    public static int RetrieveRingNumTurnsByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank      = Mathf.Clamp(rank, minRank, maxRank);
        var table = new List<int>() {4, 4, 4, 3, 3, 3, 2, 2};

        return table[rank-1];
    }

    //Cloud
    public static int RetrieveCloudRadiusByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        var table = new List<int>() {1, 2, 2, 2, 3, 3, 3, 4};

        return table[rank-1];
    }

    public static int RetrieveCloudDamageByRank(int rank)
    {
        // Always 1: rank and difficulty are ignored.
        return 1;
    }

    public static int RetrieveCloudMoveDistanceByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        var table = new List<int>() {1, 1, 1, 1, 2, 2, 2, 3};

        return table[rank-1];
    }

    public static float RetrieveCloudChaseProbByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);
        // Rises by 0.025 per rank, from 0.225 at rank 1 to 0.4 at rank 8; the clamp to 1 is never
        // reached in this range.
        var prob = 0.2f + rank*0.025f;
        prob     = Mathf.Clamp(prob, 0.0f, 1.0f);

        return prob;
    }

    public static int RetrieveGuardRadiusByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        var table = new List<int>() {1, 2, 2, 2, 3, 3, 4, 4};

        return table[rank-1];
    }

    public static int RetrieveGuardDamageByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        var table = new List<int>() {1, 1, 1, 2, 2, 2, 3, 3};

        return table[rank-1];
    }

    public static int RetrieveNumGuardsByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        var table = new List<int>() {1, 2, 2, 3, 3, 4, 4, 4};

        return table[rank-1];
    }

    //Storm
    public static int RetrieveStormRadiusByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        // Floored, so rank 3 gives 2 + 1.35 = 3.35, radius 3, and rank 8 gives 5.6, radius 5.
        var eqn = 2.0f + rank*0.45f;

        return Mathf.FloorToInt(eqn);
    }

    public static int RetrieveStormDamageByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        // Rank 4 gives exactly 3.0, damage 3; rank 8 gives 4.
        var eqn = 2.0f + rank*0.25f;

        return Mathf.FloorToInt(eqn);
    }

    public static float RetrieveStormTurnProbabilityByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        // Reaches 0.2 + 0.8 = 1.0 at rank 8, and the clamp holds it at no more than 1.
        var prob = 0.2f + rank*0.1f;
        prob     = Mathf.Clamp(prob, 0.0f, 1.0f);

        return prob;
    }

    //Earthquake
    public static float RetrieveEarthquakeTurnProbabilityByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        // Rank 1 gives 0.2 and rank 8 gives 0.2 + 7 * 0.086 = 0.802.
        var prob = 0.2f + (rank - 1)*0.086f;
        prob     = Mathf.Clamp(prob, 0.0f, 1.0f);

        return prob;
    }

    //CurrentMover
    public static float RetrieveCurrentTurnProbabilityByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        // From 0.2 at rank 1 up to 0.55 at rank 8.
        var prob = 0.2f + (rank - 1)*0.05f;
        prob     = Mathf.Clamp(prob, 0.0f, 1.0f);

        return prob;
    }

    public static int RetrieveCurrentDistanceByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        // The distance equals the shifted, clamped rank, 1 to 8.
        var value = rank;

        return value;
    }

    //Meteor
    public static float RetrieveMeteorTurnProbabilityByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        var prob = 0.2f + (rank - 1)*0.086f;
        prob     = Mathf.Clamp(prob, 0.0f, 1.0f);

        return prob;
    }

    public static int RetrieveMeteorNumMeteorsByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        // Two meteors per rank on top of 8: 10 at rank 1, 24 at rank 8; the floor leaves this
        // whole number unchanged.
        float equation = 8 + rank*2;

        return Mathf.FloorToInt(equation);
    }

    public static int RetrieveMeteorDamageByRank(int rank)
    {
        rank = CheckRankIncrease(rank);

        rank = Mathf.Clamp(rank, minRank, maxRank);

        var table = new List<int>() {1, 1, 1, 2, 2, 2, 3, 3};

        return table[rank-1];
    }
}
