/*
 * Holds progress through a tournament: arena and battle indices, kill counts, owned special boosts
 * and the tournament's data. It can be saved to and rebuilt from TournamentStateData, which keeps
 * only the arena index, the tournament id and the boost list. It also draws random arena maps from
 * the player's owned arenas and builds the localized arena title.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RMTournamentModel {
    public int battleIndex;
    public int currentArenaIndex { get; private set; }
    public int currentArenaBattleIndex;
    public int currentArenaNumKills;
    public int numArchEnemyKills;
    public bool newArchEnemy; 
    public List<string> specialBoostIdList = new List<string>();
    public string selectedRobotId;
    public TournamentData tournamentData;

    /// <summary>
    /// Counters start at 0, the arena index keeps its default of 0, and the boost list is loaded
    /// from the save data.
    /// </summary>
    public RMTournamentModel(TournamentData tournamentData) {
        this.battleIndex = 0;
        this.currentArenaBattleIndex = 0;
        this.currentArenaNumKills = 0;
        this.numArchEnemyKills = 0;
        this.selectedRobotId = CharacterId.Franklin;
        this.tournamentData = tournamentData;

        this.specialBoostIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedSpecialBoostIdList);

        Debug.Log("Loading player's special boost list: " + string.Join(", ", specialBoostIdList.ToArray()));
    }

    /// <summary>
    /// True once the owned boost count reaches RBCardFactory.SpecialBoostCount.
    /// </summary>
    public bool HasUnlockedAllSBs() {
        if(specialBoostIdList.Count >= RBCardFactory.SpecialBoostCount) {
            return true;
        }
        return false;
    }

    public HexMapId RetrieveNewMapId() {
        return RetrieveNewMapId(new List<HexMapId>());
    }

    /// <summary>
    /// Draws maps without replacement from the owned arena pool until one is not in
    /// invalidMapIdList. If every card is excluded, the last one drawn is returned. At least one
    /// owned arena is expected, since the first draw indexes the list.
    /// </summary>
    public HexMapId RetrieveNewMapId(List<HexMapId> invalidMapIdList) {
        List<string> ownedArenaIdPoolList = GameSaveManager.RetrieveOwnedArenaList();
        List<HexMapId> deckMapIdList = new List<HexMapId>(TournamentDatabase.ParseMapIdPoolList(ownedArenaIdPoolList));
        HexMapId selectedMapId;
        do {
            int cardIndex = Random.Range(0, deckMapIdList.Count);
             selectedMapId = deckMapIdList[cardIndex];
            deckMapIdList.RemoveAt(cardIndex);
        } while(invalidMapIdList.Contains(selectedMapId) && deckMapIdList.Count > 0);
        return selectedMapId;
    }

    public List<RBCardType> RetrieveSpecialBoostList() {
        List<RBCardType> cardTypes = new List<RBCardType>();

        foreach(string sbId in specialBoostIdList) {
            cardTypes.Add(RBCardFactory.ParseBoostIdToCardType(sbId));
        }
        return cardTypes;
    }

    /// <summary>
    /// Moving to another arena resets the per-arena battle index and kill count.
    /// </summary>
    public void SetArenaIndex(int arenaIndex) {
        currentArenaIndex = arenaIndex;
        currentArenaBattleIndex = 0;
        currentArenaNumKills = 0;
    }

    /// <summary>
    /// Example: arena index 1 of 4 turns "#current" into 2 and "#max" into 4 in the localized
    /// title.
    /// </summary>
    public string RetrieveCurrentArenaName() {
        int arenaCurrent = currentArenaIndex + 1;
        int arenaCount = tournamentData.numArenas;

        string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arena_title");
        title = title.Replace("#current", arenaCurrent.ToString());
        title = title.Replace("#max", arenaCount.ToString());
        return title;
    }

    public bool IsCurrentArenaFirst {
        get {
            return (currentArenaIndex == 0);
        }
    }

    public bool IsCurrentArenaLast {
        get {
            return (currentArenaIndex == (tournamentData.numArenas - 1));
        }
    }

    public TournamentStateData RetrieveStateData() {
        TournamentStateData tournamentStateData = new TournamentStateData() {
            currentArenaIndex = this.currentArenaIndex,
            tournamentId = this.tournamentData.id, 
            specialBoostIdList = this.specialBoostIdList
        };

        return tournamentStateData;
    }

    /// <summary>
    /// The constructor runs first and loads boosts from the save. The initializer then replaces the
    /// boosts and the arena index with the saved values, while the other counters restart at 0.
    /// </summary>
    public static RMTournamentModel InstantiateTournamentFromStateData(TournamentStateData tournamentStateData) {
        TournamentData tournamentData = TournamentDatabase.RetrieveTournamentData(tournamentStateData.tournamentId);
        
        RMTournamentModel tournament = new RMTournamentModel(tournamentData) {
            currentArenaIndex = tournamentStateData.currentArenaIndex,
            specialBoostIdList = tournamentStateData.specialBoostIdList
        };

        return tournament;
    }
}
