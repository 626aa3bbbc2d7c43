/*
 * Shows the loading screen with an action card when the map scene begins, then leaves it by one of
 * three paths: the skip button, a six-second timer or immediate fast load. Whichever path comes
 * first calls LoadNextState, and hasToSkipLoading makes sure that happens once. LoadNextState
 * fades the screen in, tears down the loading view, starts the map music and picks the next map
 * state from the saved-data and new-arena flags.
 */
using UnityEngine;

public class RMPreSceneState : RMState {

    float time;
    bool hasToSkipLoading;
    RLoadingUIView loadingMenuUIView;

    public RMPreSceneState() {
    }

    public override void Enter() {
        var prevState = (RLoadingState)context.scene.game.StateMachine.GetState("RLoadingState");

        // Uses the card chosen by RLoadingState, or draws a random one from the action deck when
        // none was set.
        RBActionCard actionCard = (prevState.actionCardToShow == null)
            ? RBActionDeck.RandomActionDeck.Draw()
            : prevState.actionCardToShow;
        
        loadingMenuUIView = UnityEngine.Object.Instantiate<RLoadingUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.loadingMenuUIView).GetComponent<RLoadingUIView>();
        loadingMenuUIView.Show(actionCard, true);
        loadingMenuUIView.OnSkip += HandleOnLoadingSkip;

        // Counts every entry in save data; the 35th entry turns fast load on, and from then on the
        // screen is skipped at once.
        var screenEnterCount = GameSaveManager.IncrementIntValue(GameSaveDataId.loadScreenCount, 1);
        if (screenEnterCount == 35) {
            GameSaveManager.SetBoolValue(GameSaveDataId.isFastLoadEnabled, true);
        }

        var isFastLoad = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isFastLoadEnabled);
        if (!isFastLoad) {
            // The timer starts from the time already spent since the loading state exited, so that
            // time counts toward the six seconds.
            time = Time.unscaledTime - prevState.lastExitTime;
            hasToSkipLoading = false;
        }
        else {
            hasToSkipLoading = true;
            LoadNextState();
        }
        
        base.Enter();
    }

    /// <summary>
    /// The click sound plays on every press, but only the first skip or timeout reaches
    /// LoadNextState.
    /// </summary>
    void HandleOnLoadingSkip() {
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Click, MonoSingleton<GeneralAudioDatabase>.Instance.ClickLevel);
        if (!hasToSkipLoading) {
            hasToSkipLoading = true;
            LoadNextState();
        }
    }

    /// <summary>
    /// Adds frame time until six seconds have passed, then loads the next state once.
    /// </summary>
    public override void Reason()  {
        if (!hasToSkipLoading) {
            if (time < 6f) {
                time += Time.deltaTime;
            }
            else if(!hasToSkipLoading) {
                hasToSkipLoading = true;
                LoadNextState();
            }
        }

        base.Reason();
    }

    void LoadNextState() {
        UICamera.screenFade.SetColor(Color.black);
        UICamera.screenFade.Fade(Color.clear, 1.5f);
        // The skip handler is detached before the view is destroyed.
        loadingMenuUIView.OnSkip -= HandleOnLoadingSkip;

        GameObject.Destroy(loadingMenuUIView.gameObject);

        // Start playing the map music.
        PlayMapLoopMusic();

        // Saved map data means a restored game, which goes to RMQuickLoadState. A new arena is
        // saved first unless it is a tutorial. It then opens with dialogue on the tournament's
        // first arena and with the arena intro otherwise. Any other entry comes back from a battle
        // and goes to RMRobotDeathState.
        if (context.scene.game.mapGameStateData != null) {
            context.scene.game.isNewArena = false;
            context.scene.model.stateMachine.ChangeState("RMQuickLoadState");
            return;
        }

        if (context.scene.game.isNewArena) {
            if (!Main.Instance.currentTournament.tournamentData.IsTutorial) {
                SaveArena();
            }

            context.scene.game.isNewArena = false;
            if (Main.Instance.currentTournament.IsCurrentArenaFirst) {
                context.scene.model.stateMachine.ChangeState("RMDialogueIntroState");
            }
            else {
                context.scene.model.stateMachine.ChangeState("RMArenaIntroState");
            }
        }
        else {
            context.scene.model.stateMachine.ChangeState("RMRobotDeathState");
        }
    }

    void SaveArena() {
        var mapGameStateData = context.scene.game.RetrieveMapGameStateData();
        MapGameStateDataManager.SaveStateData(mapGameStateData);
    }

    void PlayMapLoopMusic() {
        MusicDatabase.Instance.NewArena(context.scene.game.gridModel.mapProperties.mapId);

        AudioClip mapMusic = MusicDatabase.Instance.GetMapMusic(context.scene.game.gridModel.mapProperties.mapId);
        MonoSingleton<AudioManager>.Instance.KillAllSounds();
        MonoSingleton<AudioManager>.Instance.PlayMusic(mapMusic);
    }
}
