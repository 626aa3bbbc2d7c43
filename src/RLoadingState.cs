/*
 * Game state for the loading scene that, once the scene has loaded, switches the state machine to
 * the state matching the requested next scene. Enter arms hasToLoad and Reason clears it on the
 * first frame sceneLoaded is true, so each entry makes at most one transition. SetNextSceneToLoad
 * changes the target before entering; it defaults to Splash, and the card it stores is what the
 * loading scene shows.
 */
using UnityEngine;

public class RLoadingState : RGameState
{
    public RLoadingScene scene;
    bool hasToLoad;

    string nextSceneToLoad = GameStateId.Splash;

    public float lastExitTime { get; private set; }
    public RBActionCard actionCardToShow { get; private set; }

    public override string sceneName
    {
        get
        {
            return GameStateId.Loading;
        }
    }

    public override void OnLoad()
    {
        scene = ObjectX.FindObjectOfType<RLoadingScene>();

        if (scene == null)
        {
            Debug.LogError(DebugX.LogString(scene));
        }

        scene.Init(this);
        scene.Begin();

        base.OnLoad();
    }
    public override void Enter()
    {
        hasToLoad = true;

        base.Enter();
    }

    public override void Reason()
    {
        base.Reason();

        if (sceneLoaded && hasToLoad)
        {
            hasToLoad = false;

            // A next scene matching none of these ids makes no transition, and with hasToLoad
            // already cleared none follows until the next Enter.
            if (nextSceneToLoad == GameStateId.Splash)
            {
                context.StateMachine.ChangeState("RSplashState");
            }
            else if (nextSceneToLoad == GameStateId.TitleMenu)
            {
                context.StateMachine.ChangeState("RTitleMenuState");
            }
            else if (nextSceneToLoad == GameStateId.Map)
            {
                context.StateMachine.ChangeState("RMapState");
            }
            else if (nextSceneToLoad == GameStateId.Battle)
            {
                context.StateMachine.ChangeState("RBattleState");
            }
            else if (nextSceneToLoad == GameStateId.CutScene)
            {
                context.StateMachine.ChangeState("RCutSceneState");
            }
        }
    }

    public override void Update(float deltaTime)
    {
        if (sceneLoaded)
        {
            scene.Loop(deltaTime);
        }

        base.Update(deltaTime);
    }

    public override void Exit()
    {
        // Unscaled time, so the stamp ignores Time.timeScale.
        lastExitTime = Time.unscaledTime;

        if (sceneLoaded)
        {
            scene.Die();
        }

        base.Exit();
    }

    public void SetNextSceneToLoad(string nextSceneToLoad)
    {
        // Without an explicit card, one drawn from RBActionDeck.RandomActionDeck is shown.
        SetNextSceneToLoad(nextSceneToLoad, RBActionDeck.RandomActionDeck.Draw());
    }

    public void SetNextSceneToLoad(string nextSceneToLoad, RBActionCard actionCardToShow)
    {
        this.nextSceneToLoad = nextSceneToLoad;
        this.actionCardToShow = actionCardToShow;
    }
}
