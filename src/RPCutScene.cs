/*
 * Scene controller that ends the cut scene on whichever comes first: the video ending, the skip
 * button or any left mouse click. All three go through HandleOnCutSceneMenuEnd. Its hasEnded guard
 * lets only the first one act, and it then picks the next scene from the current RCutSceneState
 * and tournament.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CustomUI;

public class RPCutScene : BaseSceneController {

    public RCutScene cutSceneMenu;
    public UIButton skipButton;

    private bool hasEnded;

    protected override bool hasToCheckForDisconnectedGamepads { get { return false; } }

    // -------------------------------------------------------------------------

    public override void Init(RGameState gameState) {
        Debug.Log("RPCutScene Init: " + gameState.ToString());
		base.Init (gameState);

		skipButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_skip").ToUpper());
		skipButton.gameObject.SetActive(true);

		cutSceneMenu.Init ();
		cutSceneMenu.OnEnd += HandleOnCutSceneMenuEnd;
	}

    // -------------------------------------------------------------------------

    void Awake() {
        // Subscribed in Awake rather than Init, so the button works as soon as the object exists;
        // OnDestroy removes the handler.
        skipButton.OnClick += HandleOnCutSceneMenuEnd;
    }

    void OnDestroy() {
        skipButton.OnClick -= HandleOnCutSceneMenuEnd;
    }

    void Update() {
        // A click on the skip button also passes this check; the hasEnded guard stops the second
        // call from acting.
        if (!hasEnded && Input.GetMouseButtonDown(0))
            HandleOnScreenClick();
    }

    // -------------------------------------------------------------------------

    void HandleOnScreenClick() {
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Click, MonoSingleton<GeneralAudioDatabase>.Instance.ClickLevel);
        HandleOnCutSceneMenuEnd();
    }

    void HandleOnCutSceneMenuEnd() {
        Debug.Log("HandleOnCutSceneMenuEnd");
        if (hasEnded)
            return;
        hasEnded = true;

        // prevent bugs.
        skipButton.gameObject.SetActive(false);
        cutSceneMenu.OnEnd -= HandleOnCutSceneMenuEnd;

        // Assumes the state machine is still in the cut-scene state when the end fires.
        RCutSceneState cutSceneState = (RCutSceneState)game.StateMachine.currentState;
        if (cutSceneState.isAttractLoop)
            LoadMainMenu();
        else if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial)
            LoadTutorial();
        else
            game.LoadScene(GameStateId.Map);
    }

    void LoadTutorial() {
        // Sets where the title menu starts on its next load, then builds a new grid and user with
        // the CharacterId.Franklin character on the tutorial map before loading the map scene.
        RTitleMenuState titleState = (RTitleMenuState)game.StateMachine.GetState(typeof(RTitleMenuState).Name);
        titleState.startFromMenuId = MenuId.TournamentSelectMenu;
        CharacterProperties characterProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.Franklin);
        MapProperties mapProperties = MapProperties.TutorialMapProperties;
        game.CreateNewGridAndUser(characterProperties, mapProperties);
        game.LoadScene(GameStateId.Map);
    }

    void LoadMainMenu() {
        RTitleMenuState titleState = (RTitleMenuState)game.StateMachine.GetState(typeof(RTitleMenuState).Name);
        titleState.startFromMenuId = MenuId.TitleMenu;
        game.LoadScene(GameStateId.TitleMenu);
    }
}
