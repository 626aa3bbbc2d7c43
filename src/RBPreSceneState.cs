/*
 * Shows a loading screen with an action card before a battle, then hands control to the quick-load
 * or versus state. Enter builds the loading view and counts loading screens in the save data. If
 * fast load is on it moves on at once; otherwise it starts a timer that Reason advances. The skip
 * event, the timer and the fast-load path all lead to LoadNextState, and hasToSkipLoading makes it
 * run once. In multiplayer, Enter also swaps the battle location for a different random one.
 */
using CardGame;
using SonyPS4SavedGames;
using UnityEngine;

public class RBPreSceneState : RBState
{
    /// <summary>
    /// Seconds counted toward the 6 s minimum display, seeded in Enter with the time since the
    /// loading state last exited.
    /// </summary>
    private float time;
    /// <summary>
    /// Set once the transition has started; every path checks it so LoadNextState runs at most
    /// once.
    /// </summary>
    private bool hasToSkipLoading;
    private RLoadingUIView loadingMenuUIView;

    public override void Enter()
    {
        RLoadingState loadState = (RLoadingState)context.scene.game.StateMachine.GetState(typeof(RLoadingState).Name);

        // Falls back to a card drawn from the random deck when the loading state named none.
        RBActionCard actionCard = loadState.actionCardToShow == null ? RBActionDeck.RandomActionDeck.Draw() : loadState.actionCardToShow;

        loadingMenuUIView = Object.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.loadingMenuUIView).GetComponent<RLoadingUIView>();
        loadingMenuUIView.Show(actionCard, true);

        loadingMenuUIView.OnSkip += HandleOnLoadingSkip;

        int loadCount = GameSaveManager.IncrementIntValue(GameSaveDataId.loadScreenCount, 1);
        // Equality, not >=, so the flag is written only on the call that brings the counter to
        // exactly 35; later calls just read the stored value.
        if (loadCount == 35)
        {
            GameSaveManager.SetBoolValue(GameSaveDataId.isFastLoadEnabled, true);
        }
        bool isFastLoadEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isFastLoadEnabled);


        if (!isFastLoadEnabled)
        {
            // Credits time already spent: if the loading state exited 2 s ago, time starts at 2
            // and Reason waits about 4 s more.
            time = Time.unscaledTime - loadState.lastExitTime;
            hasToSkipLoading = false;
        }
        else
        {
            hasToSkipLoading = true;
            LoadNextState();
        }

        if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
        {
            LocationType existingLocation = context.scene.game.battleConfig.location;

            LocationType randomLocation = existingLocation;

            // Rerolls until the random value differs from the current location, so a multiplayer
            // battle never repeats it; this needs at least two LocationType values to finish.
            while (existingLocation == randomLocation)
            {
                randomLocation = CustomUtil.RetrieveRandomEnum<LocationType>();
            }

            context.scene.game.battleConfig.location = randomLocation;
        }

        base.Enter();
    }

    public override void Exit()
    {
        // Detaches again in case LoadNextState never ran; removing a handler that is not attached
        // does nothing in C#.
        loadingMenuUIView.OnSkip -= HandleOnLoadingSkip;
        base.Exit();
    }


    void HandleOnLoadingSkip()
    {
        if (!hasToSkipLoading)
        {
            hasToSkipLoading = true;
            LoadNextState();
        }
    }

    public override void Reason()
    {
        if (!hasToSkipLoading)
        {
            if (time < 6)
            {
                time += Time.deltaTime;
            }
            else
            {
                if (!hasToSkipLoading)
                {
                    hasToSkipLoading = true;
                    LoadNextState();
                }
                
            }
        }

        base.Reason();
    }

    void LoadNextState()
    {
        UICamera.screenFade.SetColor(Color.black);
        UICamera.screenFade.Fade(Color.clear, 1.5f);

        loadingMenuUIView.OnSkip -= HandleOnLoadingSkip;
        // The view is destroyed here, so Exit only touches its event and never its game object.
        Object.Destroy(loadingMenuUIView.gameObject);

        PlayBattleLoopMusic();

        // Saved battle data means a game in progress is resumed through quick load; without it the
        // versus intro runs.
        if(context.scene.game.battleGameStateData != null)
        {
            context.StateMachine.ChangeState("RBQuickLoadState");
        }
        else
        {
            context.StateMachine.ChangeState("RBVSState");
        }
        
    }

    void PlayBattleLoopMusic()
    {
        Debug.Log("Is this MP? " + PersistentMonoSingleton<Main>.Instance.isMultiplayer);

        if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
        {
            PersistentMonoSingleton<MusicDatabase>.Instance.NewArena(context.scene.game.battleConfig.mapId);
        }

        AudioClip battleMusic = PersistentMonoSingleton<MusicDatabase>.Instance.GetBattleMusic(context.scene.game.battleConfig.mapId);
        MonoSingleton<AudioManager>.Instance.KillAllSounds();
        MonoSingleton<AudioManager>.Instance.PlayMusic(battleMusic);
    }
}
