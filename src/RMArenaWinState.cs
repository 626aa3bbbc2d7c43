/*
 * Runs the sequence that follows an arena win. A first Enter deletes the saved map and battle
 * state and shows the win panel. It also splits the map reward among surviving human robots,
 * checks an achievement, sends analytics and counts the win. Closing the win panel either moves to
 * the next arena through the arena-choice panel and a map reload, or, after the last arena, opens
 * the end-of-tournament shop or the tournament-end panel. The shop path sets hasSeenShop, so the
 * next Enter goes straight to the tournament-end panel, which leads to the dialogue outro, with a
 * game-complete panel first after the final tournament.
 */
using UnityEngine;
using System.Collections.Generic;

public class RMArenaWinState : RMState
{
    /// <summary>
    /// Created on every fresh win; its OnNext event starts the next step in OnMapWinMenuClosed.
    /// </summary>
    MapWinUIView mapWinUIView;
    /// <summary>
    /// Arena-choice panel shown between arenas; Exit unhooks its handler when this field is set.
    /// </summary>
    RMChooseArenaUIView mapIntroUIView;
    TournamentEndUIView tournamentEndUIView;
    GameCompleteUIView gameCompleteUIView;

    /// <summary>
    /// Set when the end-of-tournament shop opens; the next Enter then skips all win bookkeeping,
    /// shows the tournament-end panel and clears it.
    /// </summary>
    bool hasSeenShop;

    public RMArenaWinState()
    {

    }
    #region State Methods
    public override void Enter()
    {
        Debug.Log("RMArenaWinState enter");

        base.Enter();

        if(hasSeenShop == true)
        {
            ShowTournamentEndUI();
            hasSeenShop = false;
        } else
        {
            // Removes the stored map and battle progress for the finished arena before anything
            // else runs.
            MapGameStateDataManager.DeleteGameStateData();
            BattleGameStateDataManager.DeleteGameStateData();

            mapWinUIView = UIMenu.IntantiateUIMenu<MapWinUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.mapWinUIViewPrefab);
            mapWinUIView.Show(context.scene.game.gridModel.mapProperties);
            // Removing before adding keeps at most one subscription of this handler on the panel.
            mapWinUIView.OnNext -= OnMapWinMenuClosed;
            mapWinUIView.OnNext += OnMapWinMenuClosed;

            //distribute reward money to each player robot
            int totalReward = context.scene.game.gridModel.mapProperties.reward;
            List<RMRobot> robotList = context.scene.model.AliveNonAIRobots();
            // Integer division already drops the remainder, so FloorToInt only sees a whole
            // number; a reward of 100 split among 3 robots gives each 33, and the leftover 1 is
            // not paid out.
            int eachReward = Mathf.FloorToInt(totalReward / robotList.Count);
            for(int i = 0; i < robotList.Count; ++i)
            {
                RMRobot robot = robotList[i];
                robot.model.user.Robot.Money += eachReward;
            }

            //check peace keeper unlock
            if(PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaNumKills == 0)
            {
                // Unlocked only when the tournament recorded no kills in this arena.
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.Peacenik);
            }

            //send events
            SendEventList();

            //disable back and next buttons
            context.scene.view.sceneUIView.SetMenuActive(false);

            GameSaveManager.IncrementArenaWins();
        }
    }

    public override void Exit()
    {
        Debug.Log("RMArenaWinState exit");
        // Unhooks handlers from any panels this state has created; the win panel's handler is
        // removed in its own callback instead.
        if (mapIntroUIView != null)
            mapIntroUIView.OnArenaChosen -= OnArenaChosen;

        if (gameCompleteUIView != null)
            gameCompleteUIView.OnMenuClosed -= HandleOnGameCompleteMenuClosed;

        if(tournamentEndUIView != null)
            tournamentEndUIView.OnMenuClosed -= OnTournamentMenuClosed;
    }

    void SendEventList()
    {
        // Counters are read from save data; the tournament count is used only by the
        // tournament-level events below.
        int tournamentCount = GameSaveManager.RetrieveIntValue(GameSaveDataId.tournamentCount);
        int arenaCount = GameSaveManager.RetrieveIntValue(GameSaveDataId.arenaCount);
        // Builds ids from the tournament index and arena index: tournament 3, arena 2 gives "T3"
        // and "T3_A2".
        string tournamentIndex = "T" + PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index.ToString();
        string arenaIndex = tournamentIndex + "_A" + PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;
        // Cash comes from the first human robot only, and Enter calls this after the reward has
        // been added.
        int cash = context.scene.model.nonAIRobotList[0].model.user.Robot.Money;
        
        Dictionary<string, object> winArenaParams = new Dictionary<string, object>();
        Dictionary<string, object> endArenaParams = new Dictionary<string, object>();
        Dictionary<string, object> endTournamentParams = new Dictionary<string, object>();
        
        winArenaParams.Add(EventParameterId.TournamentIndex, tournamentIndex);
        winArenaParams.Add(EventParameterId.ArenaIndex, arenaIndex);
        winArenaParams.Add(EventParameterId.ArenaCount, arenaCount);
        winArenaParams.Add(EventParameterId.Cash, cash);

        endArenaParams.Add(EventParameterId.TournamentIndex, tournamentIndex);
        endArenaParams.Add(EventParameterId.ArenaIndex, arenaIndex);
        endArenaParams.Add(EventParameterId.ArenaCount, arenaCount);
        endArenaParams.Add(EventParameterId.Cash, cash);
        endArenaParams.Add(EventParameterId.Outcome, "Win");

        endTournamentParams.Add(EventParameterId.TournamentIndex, tournamentIndex);
        endTournamentParams.Add(EventParameterId.TournamentCount, tournamentCount);
        endTournamentParams.Add(EventParameterId.Cash, cash);
        endTournamentParams.Add(EventParameterId.Outcome, "Win");

        // On the last arena the tournament win and end events go out first; the arena win and end
        // events are sent for every win.
        if (PersistentMonoSingleton<Main>.Instance.currentTournament.IsCurrentArenaLast == true)
        {
            AnalyticsEventManager.SendEvent(EventId.WinTournament, EventParameterId.TournamentIndex, tournamentIndex, 
                EventParameterId.TournamentCount, tournamentCount, EventParameterId.Cash, cash);

            AnalyticsEventManager.SendEvent(EventId.EndTournament, endTournamentParams);
        }
        AnalyticsEventManager.SendEvent(EventId.WinArena, winArenaParams);
        AnalyticsEventManager.SendEvent(EventId.EndArena, endArenaParams);
    }

    void OnMapWinMenuClosed()
    {
        Debug.Log("RMArenaWinState OnMapWinMenuClosed");
        mapWinUIView.OnNext -= OnMapWinMenuClosed;
        // The panel object is destroyed after half a second, once its handler has been unhooked.
        CustomUtil.DestroyOnTime(.5f, mapWinUIView.gameObject);

        if (PersistentMonoSingleton<Main>.Instance.currentTournament.IsCurrentArenaLast == true)
        {
            // Tutorial and T8 tournaments skip the shop and show the tournament-end panel at once;
            // every other final arena opens the shop first.
            if(PersistentMonoSingleton<Main>.Instance.useTutorial == true || 
                PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.isT8 == true)
            {
                ShowTournamentEndUI();
            } else
            {
                ShowTournamentEndShop();
            }
        }
        else
        {
            // The arena index is advanced before the choice panel is built, so the panel receives
            // a tournament that already points at the next arena.
            int nextArenaIndex = PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex + 1;
            PersistentMonoSingleton<Main>.Instance.currentTournament.SetArenaIndex(nextArenaIndex);
            ShowSelectArenaUI();
        }
    }

    void ShowSelectArenaUI()
    {
        Debug.Log("RMArenaWinState ShowSelectArenaUI");
        mapIntroUIView = UIMenu.IntantiateUIMenu<RMChooseArenaUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.mapIntroUIViewPrefab);
        // The panel also gets the map id of the arena just won.
        mapIntroUIView.Show(PersistentMonoSingleton<Main>.Instance.currentTournament, context.grid.model.mapProperties.mapId);
        mapIntroUIView.OnArenaChosen += OnArenaChosen;
    }

    void OnArenaChosen(MapProperties mapProperties)
    {
        Debug.Log("RMArenaWinState OnArenaChosen");
        mapIntroUIView.OnArenaChosen -= OnArenaChosen;
        LoadNextArena(mapProperties);
    }

    void LoadNextArena(MapProperties mapProperties)
    {
        Debug.Log("RMArenaWinState LoadNextArena");
        // The new map is created on the persistent game object before the map scene is reloaded.
        PersistentMonoSingleton<Main>.Instance.game.CreateNewMap(mapProperties);

        context.scene.game.LoadScene(GameStateId.Map);
    }

    void ShowTournamentEndShop()
    {
        Debug.Log("RMArenaWinState ShowTournamentEndShop");
        // Set before switching to the shop so the next Enter takes the tournament-end branch.
        hasSeenShop = true;

        //select 4 random upgrades for shop
        RMModel readOnlyModel = context.scene.model;
        List<string> validAugList = AugmentDatabase.RetrieveAugmentIdListByTournamentArenaAndDrawnTokens(
            PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData, readOnlyModel.grid.model.mapProperties);

        List<string> augListToDraw = new List<string>();
        // Draws up to four distinct augments without replacement, since each pick is removed from
        // the pool; with only 2 valid augments, two are drawn and the last two passes just log a
        // warning, so the shop can hold fewer than four.
        for(int i = 0; i < 4; ++i)
        {
            if(validAugList.Count == 0)
            {
                Debug.LogWarning("NO MORE AUGMENTS AVAILABLE IN THE MAP.");
            } else
            {
                int randIndex = UnityEngine.Random.Range(0, validAugList.Count);
                augListToDraw.Add(validAugList[randIndex]);
                validAugList.RemoveAt(randIndex);
            }
        }

        List<RMRobot> robotList = context.scene.model.AliveNonAIRobots();
        // The shop is tied to the first surviving human robot and to the hex it stands on.
        RMRobotController controller = robotList[0].controller;
        HexData hexData = readOnlyModel.grid.model.RetrieveHexData(controller.model.hexCoord);

        ShopData shopData = new ShopData("Shop_Tournament_End", hexData, augListToDraw, true);
        readOnlyModel.ChangeToShopState(shopData, controller);
    }

    void ShowTournamentEndUI()
    {
        Debug.Log("RMArenaWinState ShowTournamentEndUI");

        //save data and increment wins
        List<RMRobot> robotList = context.scene.model.AliveNonAIRobots();
        TournamentData tournamentData = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData;

        //check tournament completed achievement
        CheckTournamentAchievementUnlocked(tournamentData);

        // Robot data is saved, and the close-shave check made, only outside the tutorial;
        // justCompletedTutorial below records the tutorial case either way.
        if (tournamentData.IsTutorial == false)
        {
            //save robot data for each robot
            for (int i = 0; i < robotList.Count; ++i)
            {
                RRobot robot = robotList[i].model.user.Robot;
                RobotData robotData = RobotData.ParseRobotToRobotData(robot);
                RobotDataManager.StoreRobotData(robot.Character.robotId, robotData);

                //check close shave
                if (robot.Health == 1)
                {
                    // Unlocked when a surviving robot ends the tournament on exactly 1 health.
                    PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.CloseShave);
                }
            }
        }
        //save tutorial progress
        PersistentMonoSingleton<Main>.Instance.justCompletedTutorial = tournamentData.IsTutorial;

        //calculate final tournament star count
        int cashAndKillStars = context.scene.model.AliveNonAIRobotsCash();
        int overkillStars = context.scene.model.AliveNonAIRobotsOverkill();

        // The tournament data turns the cash-and-kill and overkill totals into a star count.
        int numStarsGained = tournamentData.RetrieveStars(cashAndKillStars, overkillStars);

        //save star count if new best score
        int savedStarCount = GameSaveManager.RetrieveIntValue(GameSaveDataId.tournamentBestStars + tournamentData.index);
        // Only a strictly higher count overwrites the best stored for this tournament index, so
        // the total read below sums best results.
        if(numStarsGained > savedStarCount)
        {
            GameSaveManager.StoreIntValue(GameSaveDataId.tournamentBestStars + tournamentData.index, numStarsGained);
        }

        PersistentMonoSingleton<PlatformManager>.Instance.UpdateGameProgressStat();

        //check total progress achievement
        int totalNumStars = RetrieveTournamentTotalGainedStarsExcludingTutorial();
        CheckGainedStarsAchievementUnlocked(totalNumStars);

        Debug.Log("Total arch enemy kills: " + PersistentMonoSingleton<Main>.Instance.currentTournament.numArchEnemyKills);
        // Unlocked once at least 2 arch enemy kills were recorded during this tournament.
        if(PersistentMonoSingleton<Main>.Instance.currentTournament.numArchEnemyKills >= 2)
        {
            //check revengence
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.Revengeance);
        }

        //show ui
        tournamentEndUIView = UIMenu.IntantiateUIMenu<TournamentEndUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.tournamentEndUIViewPrefab);
        tournamentEndUIView.Show(numStarsGained, cashAndKillStars, overkillStars, tournamentData.isT8, tournamentData.index);
        tournamentEndUIView.OnMenuClosed += OnTournamentMenuClosed;
    }
    void OnTournamentMenuClosed()
    {
        Debug.Log("RMArenaWinState OnTournamentMenuClosed");
        tournamentEndUIView.OnMenuClosed -= OnTournamentMenuClosed;
        CustomUtil.DestroyOnTime(.5f, tournamentEndUIView.gameObject);

        // The tournament with the highest index shows the game-complete panel before the outro;
        // any other tournament goes straight to the outro.
        if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index == TournamentDatabase.NumTournaments-1)
        {
            ShowGameCompleteUI();
        }
        else
        {
            ShowDialogueOutro();
        }
    }

    void ShowGameCompleteUI()
    {
        Debug.Log("RMArenaWinState ShowGameCompleteUI");
        gameCompleteUIView = UIMenu.IntantiateUIMenu<GameCompleteUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.gameCompleteUIViewPrefab);
        gameCompleteUIView.Show(false);
        gameCompleteUIView.OnMenuClosed += HandleOnGameCompleteMenuClosed;

        //check robo slayer
        if (PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel() == Main.DifficultyLevel.Deadly)
        {
            // Unlocked only when the game is completed on the Deadly difficulty level.
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.RoboSlayer);
        }
    }


    void HandleOnGameCompleteMenuClosed()
    {
        Debug.Log("RMArenaWinState HandleOnGameCompleteMenuClosed");
        gameCompleteUIView.OnMenuClosed -= HandleOnGameCompleteMenuClosed;
        // The outro follows once the game-complete panel is closed.
        ShowDialogueOutro();
    }

    void ShowDialogueOutro()
    {
        Debug.Log("RMArenaWinState ShowDialogueOutro");
        context.stateMachine.ChangeState("RMDialogueOutroState");
    }

    void CheckTournamentAchievementUnlocked(TournamentData tournamentData)
    {
        if(tournamentData.IsTutorial == true)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.OutOfTheFryingPan);
        }

        List<AchievementData> completedEventList = Achievements.CompletedTournamentAchievementList;

        for(int i = 0; i < completedEventList.Count; ++i)
        {
            // Each completion achievement stores a tournament index in value, and every entry that
            // matches this tournament is unlocked.
            if(tournamentData.index == completedEventList[i].value)
            {
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(completedEventList[i]);
            }
        }
        PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("CompletedTournament", tournamentData.index, false);
    }

    void CheckGainedStarsAchievementUnlocked(int totalNumStars)
    {
        List<AchievementData> gainedStarsEventList = Achievements.GainedStarsAchievementList;
        for (int i = 0; i < gainedStarsEventList.Count; ++i)
        {
            // Every threshold reached is unlocked, not only the highest: with 20 stars, entries of
            // 10 and 20 unlock and one of 30 does not.
            if (totalNumStars >= gainedStarsEventList[i].value)
            {
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(gainedStarsEventList[i]);
            }
        }
        PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("TournamentStars", totalNumStars, false);
    }

    int RetrieveTournamentTotalGainedStarsExcludingTutorial()
    {
        int numStars = 0;
        List<TournamentData> tList = TournamentDatabase.RetrieveTournamentDataList();
        // Starts at 1, so the first tournament in the list is left out; every other tournament
        // adds its saved best star count.
        for (int i = 1; i < tList.Count; ++i)
        {
            TournamentData tournamentData = tList[i];
            int savedStarCount = GameSaveManager.RetrieveIntValue(GameSaveDataId.tournamentBestStars + tournamentData.index);
            numStars += savedStarCount;
        }
        return numStars;
    }
    #endregion
}
