/*
 * Model of the title scene: it owns the menu state machine and drives it each frame. Init builds
 * the machine with the title-menu states, hooks state changes and starts at RTPreSceneState, and
 * Loop then updates it. In kiosk mode Loop also counts time since the last state change. After 90
 * seconds it wipes save and game-state data, reloads the save and switches the game to the cut
 * scene in attract-loop mode.
 */
using UnityEngine;

public class RTModel : MVCModelBase
{
    #region Variables
    /// <summary>
    /// Seconds since the last state change; counted only in kiosk mode and reset by
    /// HandleOnStateChanged.
    /// </summary>
    private float inactiveTime;
    #endregion

    #region Properties
    public RTScene scene { get; private set; }
    public StateMachineRTModel stateMachine { get; private set; }
    #endregion

    #region Communication
    public void Init(RTScene scene)
    {
        this.scene = scene;

        PersistentMonoSingleton<RankManager>.Instance.Init();

        CreateStateMachine();

        // Common
        PersistentMonoSingleton<UIInputManager>.Instance.SetChangeInputModeEnabled(true);

        // Subscribed before the first ChangeState so that change also resets inactiveTime.
        stateMachine.OnStateChanged += HandleOnStateChanged;
        stateMachine.ChangeState("RTPreSceneState");
    }

    public void Begin()
    {
    }

    public void Loop(float deltaTime)
    {
        // Loop can be called before Init creates the machine and then does nothing.
        if (stateMachine == null)
        {
            return;
        }

        stateMachine.Update(deltaTime);

        if (GameConfig.isKioskMode)
        {
            inactiveTime += deltaTime;

            // At 60 frames per second this is about 5,400 frames without a state change; the timer
            // is zeroed first so the reset runs once per idle period.
            if (inactiveTime > 90)
            {
                inactiveTime = 0;
                DeleteAndResetGame();
            }
        }
    }
    #endregion

    #region Methods
    private void CreateStateMachine()
    {
        // RTEmptyState is the starting state; ChangeState calls elsewhere refer by name to the
        // states added here.
        stateMachine = new StateMachineRTModel(this, new RTEmptyState());
        stateMachine.AddState(new RTChangeUserState());
        stateMachine.AddState(new RTPreSceneState());
        stateMachine.AddState(new RTPressAState());
        stateMachine.AddState(new RTTitleMenuState());
        stateMachine.AddState(new RTAcceptInviteFromBootState());
        stateMachine.AddState(new RTTutorialState());
        stateMachine.AddState(new RTOptionsState());
        stateMachine.AddState(new RTCheckAllowedLeaderboardState());
        stateMachine.AddState(new RTLeaderboardsState());
        stateMachine.AddState(new RT1PLocalTutorialState());
        stateMachine.AddState(new RT1PLocalSelectTournamentState());
        stateMachine.AddState(new RT1PLocalSelectDifficultyState());
        stateMachine.AddState(new RTDeckInfoState());
        stateMachine.AddState(new RT1PLocalSelectQuickBattleState());
        stateMachine.AddState(new RT1PLocalSelectQuickBattleRobotState());
        stateMachine.AddState(new RT1PLocalSelectRobotState());
        stateMachine.AddState(new RT2PLocalSelectModeState());
        stateMachine.AddState(new RT2PLocalSelectRobotState());
        stateMachine.AddState(new RT2PLocalSelectAugmentListState());
        stateMachine.AddState(new RTCheckAllowedChallengeFriendState());
        stateMachine.AddState(new RT2POnlineSelectFriendState());
        stateMachine.AddState(new RT2POnlineFriendSelectMPModeState());
        stateMachine.AddState(new RT2POnlineAcceptFriendInvitationState());
        stateMachine.AddState(new RT2POnlineFindOpponentState());
        stateMachine.AddState(new RT2POnlineSelectRobotState());
        stateMachine.AddState(new RTCheckAllowedOnline2PState());
        stateMachine.AddState(new RTCheckGameVersionState());
        stateMachine.AddState(new RTCheckSeasonState());
        stateMachine.AddState(new RTCheckIsTrialState());
        stateMachine.AddState(new RTCheckIsBetaState());
        stateMachine.AddState(new RTCheckGameSaveCorruptionState());
        stateMachine.AddState(new RTDisconnectedState());
        stateMachine.AddState(new RTQuickLoadState());
    }

    private void DeleteAndResetGame()
    {
        GameSaveManager.DeleteData();

        // The handler is attached before LoadData so it can't miss a load that completes during
        // the call; it removes itself after running once.
        GameSaveManager.OnLoaded += HandlePostDeleteLoaded;
        GameSaveManager.LoadData();

        MapGameStateDataManager.DeleteGameStateData();
        BattleGameStateDataManager.DeleteGameStateData();
    }

    private void HandlePostDeleteLoaded(LoadResult obj)
    {
        GameSaveManager.OnLoaded -= HandlePostDeleteLoaded;

        PersistentMonoSingleton<RankManager>.Instance.ResetRank();

        RCutSceneState cutSceneState = (RCutSceneState)scene.game.StateMachine.GetState("RCutSceneState");
        // Set before LoadScene so the cut-scene state is already in attract-loop mode when it
        // starts.
        cutSceneState.isAttractLoop = true;
        scene.game.LoadScene(GameStateId.CutScene);
    }
    #endregion

    #region Events
    private void HandleOnStateChanged(System.Type lastStateType, System.Type newStateType)
    {
        inactiveTime = 0;
    }
    #endregion
}
