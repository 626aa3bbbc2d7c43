/*
 * Runs the chain of reward pop-ups after a tournament win. Enter hides the scene menu and resets
 * the per-visit flags. It must call CheckForUnlockedSpecialBoosts before CheckForUnlockPopUp,
 * because the first fills the boost queue that the second reads. CheckForUnlockPopUp finds the
 * first pending reward in a fixed order, records it, and opens one pop-up whose close callback is
 * CheckForUnlockPopUp itself. Each pass therefore re-reads the save data and moves on to the next
 * reward, until no branch matches and the title menu loads. Exit turns the scene menu back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class RMCheckWinUnlockState : RMState {

    UnlockedRobotUIView unlockRobotUIView;
    UnlockedArenaUIView unlockArenaUIView;
    UnlockedAugmentUIView unlockedAugmentsUIView;
    UnlockedHazardUIView unlockedHazardUIView;
    UnlockedSpecialBoostUIView unlockSpecialBoostUIView;
    UnlockedUIView unlockedUIView;
    UnlockedTagUIView unlockedTagUIView;

    /// <summary>
    /// Set when the tournament unlock pop-up opens and that tournament has augments. The augment
    /// pop-up then waits for a later pass, after the maze and island branches, and this flag is
    /// cleared when it opens.
    /// </summary>
    bool hasToShowUnlockedAugments;
    /// <summary>
    /// Not saved, so the deadly-mode pop-up appears at most once per entry to this state.
    /// </summary>
    bool hasToShowDeadlyMode;

    /// <summary>
    /// Queue of boost ids filled by CheckForUnlockedSpecialBoosts; each pass of the chain takes one
    /// from the front.
    /// </summary>
    List<string> newlyUnlockedSpecialBoosts;

    public RMCheckWinUnlockState() {}

    public override void Enter() {
        base.Enter();

        context.scene.view.sceneUIView.SetMenuActive(false);

        hasToShowUnlockedAugments = false;
        hasToShowDeadlyMode = false;

        // Must run first: it assigns newlyUnlockedSpecialBoosts, whose Count CheckForUnlockPopUp
        // reads.
        CheckForUnlockedSpecialBoosts();
        CheckForUnlockPopUp();
    }

    public override void Exit() {
        base.Exit();

        context.scene.view.sceneUIView.SetMenuActive(true);
    }

    /// <summary>
    /// Called once from Enter and again from every pop-up's close callback. The branch order sets
    /// the order rewards appear: robot, arena, next tournament, maze, island, augments, boosts,
    /// quick battle, two-player, deadly mode, then the title menu. A branch stops matching only
    /// when the value it tests has changed, so most branches write that value (save data, a list or
    /// a field) before opening their pop-up.
    /// </summary>
    void CheckForUnlockPopUp() {
        int currentTournamentIndex = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index;
        string unlockThisRobotOnWin = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.robotUnlockId;
        string unlockArenaId = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.arenaUnlockId;
        List<string> playerRobotIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedRobotIdList);
        List<string> playerArenaIdList = GameSaveManager.RetrieveOwnedArenaList();
        // Read fresh on each pass, so a store made by the tournament branch on an earlier pass is
        // seen here.
        int nextTournamentIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex);
        // Index of the tournament after the one just won; winning index 2 gives 3.
        int currentTournamentViewIndex = currentTournamentIndex + 1;
        bool isQuickBattleModeUnlocked = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isQuickBattleModeUnlocked);
        bool is2PModeUnlocked = GameSaveManager.RetrieveBoolValue(GameSaveDataId.is2PModeUnlocked);
        bool hasUnlockedMapMaze = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasUnlockedMapMaze);
        bool hasUnlockedMapIsland = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasUnlockedMapIsland);

        TournamentData nextTournamentData = null;
        List<string> unlockedHazardIdList = new List<string>();
        // When the won tournament is the last one, nextTournamentData stays null, which rules out
        // the tournament, maze and island branches.
        if(currentTournamentViewIndex < TournamentDatabase.NumTournaments) {
            nextTournamentData = TournamentDatabase.RetrieveTournamentDataByIndex(currentTournamentViewIndex);
            unlockedHazardIdList = RetrieveUnlockedHazardIdList(nextTournamentData);
        }

        // Shown only when the tournament names a robot the player does not own yet; this branch
        // writes no save value itself.
        if(!string.IsNullOrEmpty(unlockThisRobotOnWin) && !playerRobotIdList.Contains(unlockThisRobotOnWin)) {
            RobotDataManager.CreateRobotData(unlockThisRobotOnWin);
            ShowUnlockRobotUI(unlockThisRobotOnWin);

        } else if(!string.IsNullOrEmpty(unlockArenaId) && !playerArenaIdList.Contains(unlockArenaId)) {
            // The arena is added to the owned list and saved before the pop-up opens, so the
            // Contains test fails on the next pass.
            playerArenaIdList.Add(unlockArenaId);
            GameSaveManager.StoreListValue(GameSaveDataId.ownedArenaIdList, playerArenaIdList);
            GameSaveManager.StoreStringValue(GameSaveDataId.newUnlockedArenaId, unlockArenaId);
            ShowUnlockArenaUI(unlockArenaId);

        } else if(nextTournamentData != null && nextTournamentIndex < currentTournamentViewIndex) {
            if(PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index == nextTournamentIndex) {
                GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, currentTournamentViewIndex);
            }
            ShowTournamentUnlockedUI(nextTournamentData);
            if(AugmentDatabase.RetrieveAugmentIdListByTournamentIndex(currentTournamentViewIndex).Count > 0) {
                hasToShowUnlockedAugments = true;
            }

        } else if(nextTournamentData != null && nextTournamentData.CanHaveMaze && !hasUnlockedMapMaze) {
            GameSaveManager.StoreBoolValue(GameSaveDataId.HasUnlockedMapMaze, true);
            ShowArenaModeUnlockedUI("maze");

        } else if(nextTournamentData != null && nextTournamentData.CanHaveIsland && !hasUnlockedMapIsland) {
            GameSaveManager.StoreBoolValue(GameSaveDataId.HasUnlockedMapIsland, true);
            ShowArenaModeUnlockedUI("island");

        } else if(hasToShowUnlockedAugments) {
            TournamentData unlockedtournamentData = TournamentDatabase.RetrieveTournamentDataByIndex(nextTournamentIndex);
            hasToShowUnlockedAugments = false;
            ShowUnlockedAugments(unlockedtournamentData);

        } else if(newlyUnlockedSpecialBoosts.Count > 0) {
            string specialBoostId = newlyUnlockedSpecialBoosts[0];
            newlyUnlockedSpecialBoosts.RemoveAt(0);
            ShowUnlockSpecialBoostUI(specialBoostId);

        } else if(currentTournamentIndex == 1 && !isQuickBattleModeUnlocked) {
            GameSaveManager.StoreBoolValue(GameSaveDataId.isQuickBattleModeUnlocked, true);
            ShowQuickBattleModeUnlockedUI();

        } else if(currentTournamentIndex >= 0 && !is2PModeUnlocked) {
            GameSaveManager.StoreBoolValue(GameSaveDataId.is2PModeUnlocked, true);
            Show2PModeUnlockedUI();

        } else if(currentTournamentIndex == 8 && PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() != Main.DifficultyLevel.Deadly && !hasToShowDeadlyMode) {
            hasToShowDeadlyMode = true;
            ShowDeadlyModeUnlockedUI();

        } else {
            context.scene.game.LoadScene(GameStateId.TitleMenu);
        }
    }

    /// <summary>
    /// Compares the boosts saved as owned with the current tournament's list and queues the ones
    /// not owned before. The tournament's list is then saved as the owned list. The loop runs
    /// backwards, so the queue is in reverse order: owned [a] with tournament [a, b, c] gives [c,
    /// b], and c is shown first.
    /// </summary>
    void CheckForUnlockedSpecialBoosts() {
        List<string> ownedSpecialBoostIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedSpecialBoostIdList);
        Debug.Log("Already owned special boosts: " + string.Join(", ", ownedSpecialBoostIdList.ToArray()));

        List<string> tournamentSpecialBoostIdList = new List<string>(PersistentMonoSingleton<Main>.Instance.currentTournament.specialBoostIdList);

        GameSaveManager.StoreListValue(GameSaveDataId.ownedSpecialBoostIdList, tournamentSpecialBoostIdList);

        newlyUnlockedSpecialBoosts = new List<string>();
        for (int i = tournamentSpecialBoostIdList.Count - 1; i >= 0; i--) {
            string specialBoostId = tournamentSpecialBoostIdList[i];
            if (!ownedSpecialBoostIdList.Contains(specialBoostId)) {
                newlyUnlockedSpecialBoosts.Add(specialBoostId);
            }
        }

        Debug.Log("Newly unlocked special boosts: " + string.Join(", ", newlyUnlockedSpecialBoosts.ToArray()));
    }

    /// <summary>
    /// Each Show method instantiates its pop-up prefab, keeps it in a field, and passes
    /// CheckForUnlockPopUp as the close callback, which is what advances the chain.
    /// </summary>
    void ShowUnlockRobotUI(string robotId) {
        CharacterProperties characterProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotId);
        unlockRobotUIView = UIMenu.IntantiateUIMenu<UnlockedRobotUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedRobotUIViewPrefab);
        unlockRobotUIView.Show(characterProperties, CheckForUnlockPopUp);
    }

    void ShowUnlockArenaUI(string arenaId) {
        HexMapId hexMapId = HexProperties.ParseHexMapId(arenaId);
        unlockArenaUIView = UIMenu.IntantiateUIMenu<UnlockedArenaUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.unlockedArenaUIViewPrefab);
        unlockArenaUIView.Show(hexMapId, CheckForUnlockPopUp);
    }

    void ShowUnlockSpecialBoostUI(string boostId) {
        unlockSpecialBoostUIView = UIMenu.IntantiateUIMenu<UnlockedSpecialBoostUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.unlockedSpecialBoostUIViewPrefab);
        unlockSpecialBoostUIView.Show(boostId, CheckForUnlockPopUp);
    }

    void ShowTournamentUnlockedUI(TournamentData tournamentData) {
        string newMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_tournament");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_tournament");
        string dataIfTournamentIcon = tournamentData.index.ToString();

        // Fills the #tournamentName placeholder; the tournament index, as a string, is passed to
        // the view as its icon data.
        message = message.Replace("#tournamentName", tournamentData.name);

        unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
        unlockedTagUIView.Show(newMessage, message, dataIfTournamentIcon, CheckForUnlockPopUp, TagIcon.TextTag);
    }

    void ShowQuickBattleModeUnlockedUI() {
        string newMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_quickbattle_mode_title");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_quickbattle_mode");
        unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
        unlockedTagUIView.Show(newMessage, message, string.Empty, CheckForUnlockPopUp, TagIcon.QuickBattles);
    }

    void ShowHazardUnlockedUI(string hazardId) {
        Debug.Log("ShowHazardUnlockedUI: " + hazardId);
        string newMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlocked");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_hazard");
        unlockedHazardUIView = UIMenu.IntantiateUIMenu<UnlockedHazardUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.unlockedHazardUIViewPrefab);
        unlockedHazardUIView.Show(newMessage, message, hazardId, CheckForUnlockPopUp);
    }

    void ShowUnlockedAugments(TournamentData tournamentData) {
        // The same lookup the tournament branch used to decide that this pop-up was needed; its
        // count fills #numAugments.
        List<string> unlockedAugmentIdList = AugmentDatabase.RetrieveAugmentIdListByTournamentIndex(tournamentData.index);
        string newMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_augments");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_augments");

        message = message.Replace("#numAugments", unlockedAugmentIdList.Count.ToString());
        message = message.Replace("#tournamentName", tournamentData.name);

        unlockedAugmentsUIView = UIMenu.IntantiateUIMenu<UnlockedAugmentUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.unlockedAugmentUIViewPrefab);
        unlockedAugmentsUIView.Show(newMessage, message, unlockedAugmentIdList, CheckForUnlockPopUp);
    }

    void ShowArenaModeUnlockedUI(string arenaModeName) {
        string newMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlocked");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_arenamode");
        // The mode name selects the text key, so "maze" reads rb_arenamode_maze_name. The icon is
        // Labyrinth for every name except "island", which gets Islands.
        string arenaModeText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arenamode_" + arenaModeName + "_name");
        message = message.Replace("#arenaModeName", arenaModeText);

        TagIcon tagIcon = TagIcon.Labyrinth;
        if(arenaModeName == "island") {
            tagIcon = TagIcon.Islands;
        }

        unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
        unlockedTagUIView.Show(newMessage, message, string.Empty, CheckForUnlockPopUp, tagIcon);
    }

    void Show2PModeUnlockedUI() {
        string newMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_multiplayer_title");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_multiplayer");
        unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
        unlockedTagUIView.Show(newMessage, message, string.Empty, CheckForUnlockPopUp, TagIcon.Multiplayer);
    }

    void ShowDeadlyModeUnlockedUI() {
        string newMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_deadlyMode_title");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_deadlyMode");
        unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
        unlockedTagUIView.Show(newMessage, message, string.Empty, CheckForUnlockPopUp, TagIcon.DeadlyMode);
    }

    /// <summary>
    /// Lists hazard ids that the given tournament can have and whose saved unlock flag is not yet
    /// set. The flag is keyed by HasUnlockedHazard plus the id and defaults to false. Returns an
    /// empty list when no hazard qualifies.
    /// </summary>
    List<string> RetrieveUnlockedHazardIdList(TournamentData tournamentData) {
        List<string> unlockedHazardIdList = new List<string>();
        int numHazards = HazardId.HazardList.Count;
        for (int i = 0; i < numHazards; i++) {
            string hazardId = HazardId.HazardList[i];
            bool hasUnlockedHazard = GameSaveManager.RetrieveBoolValue(GameSaveDataId.HasUnlockedHazard + hazardId, false);
            bool willUnlockHazard = tournamentData.CanHaveHazard(hazardId);

            if(willUnlockHazard && !hasUnlockedHazard) {
                Debug.Log("RetrieveUnlockedHazardIdList found: " + hazardId);
                unlockedHazardIdList.Add(hazardId);
            }
        }

        return unlockedHazardIdList;
    }
}
