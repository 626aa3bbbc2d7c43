/*
 * Game state for the battle scene. On load it finds the RBScene, initialises it and begins it,
 * then forwards updates and GUI drawing while the scene is loaded. It also handles leaving for the
 * map, fleeing, network disconnection and online invitations.
 */
using UnityEngine;

public class RBattleState : RGameState {
  public RBScene scene;

  //STATE ID
  public override string sceneName {
    get { return GameStateId.Battle; }
  }
  //STATE

  public override void OnLoad() {
    // A scene that is already set means OnLoad has run, so Init and Begin happen once per state
    // object.
    if (this.scene != null) {
      return;
    }
    this.scene = ObjectX.FindObjectOfType<RBScene>();
    if (this.scene == null) {
      Debug.LogError(DebugX.LogString(this.scene));
    }

    // Init must come before Begin, and base.OnLoad runs after both.
    this.scene.Init(this);
    this.scene.Begin();

    base.OnLoad();
  }

  public override void Enter() {
    base.Enter();

    if (PersistentMonoSingleton<Main>.Instance.isOnline) {
      PersistentMonoSingleton<PlatformManager>.Instance.StartedMultiplayer();
    }
  }

  public override void Update(float deltaTime) {
    if (this.sceneLoaded) {
      this.scene.Loop(deltaTime);
    }
    base.Update(deltaTime);
  }

  public override void DrawGUI() {
    if (this.sceneLoaded) {
      this.scene.DrawGUI();
    }
    base.DrawGUI();
  }

  public override void Exit() {
    // Called on every exit, online or not. The message bus is cleared before the scene dies.
    PersistentMonoSingleton<PlatformManager>.Instance.StoppedMultiplayer();

    RBMessageBus.ClearActionList();

    if (this.sceneLoaded) {
      this.scene.Die();
    }

    base.Exit();
  }

  public void TransitionToMapState() {
    // Both tournament counters advance. Outside the tutorial, Main's battle index also advances
    // and is saved.
    PersistentMonoSingleton<Main>.Instance.currentTournament.battleIndex++;
    PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex++;

    if (!PersistentMonoSingleton<Main>.Instance.useTutorial) {
      PersistentMonoSingleton<Main>.Instance.currentBattleIndex++;
      GameSaveManager.StoreIntValue(GameSaveDataId.currentBattleIndex, PersistentMonoSingleton<Main>.Instance.currentBattleIndex);
    }
    
    this.scene.game.LoadScene(GameStateId.Map);
  }

  public void FleeToMapState(RUser user) {
    // The flee flags are set on the map state before the map scene is loaded.
    RMapState mapState = (RMapState)this.scene.game.StateMachine.GetState("RMapState");
    mapState.hasToFlee = true;
    mapState.currentFleeRobot = user;

    this.scene.game.LoadScene(GameStateId.Map);
  }

  public override void OnDisconnectedFromServer() {
    Debug.Log("RBattleState - OnDisconnectedFromServer");

    scene.model.StateMachine.ChangeState("RBDisconnectedState");
  }

  public override void OnHandleDisconnection() {
    Debug.Log("RBattleState - OnHandleDisconnection");

    PersistentMonoSingleton<Main>.Instance.networkManager.Disconnect();
    scene.game.LoadScene(GameStateId.TitleMenu);
  }

  public override void OnHandleInvitationAccepted(string invitationMessage) {
    if (!PersistentMonoSingleton<Main>.Instance.isOnline) {
      // An invitation is accepted only offline, in RBPlayState and on a human user's turn;
      // otherwise a warning is logged.
      var inBattlePlayState = scene.model.StateMachine.currentState.StateId == "RBPlayState";
      if (inBattlePlayState && !scene.game.turnManager.CurrentUser.IsAI) {
        scene.model.StateMachine.ChangeState("RBAcceptOnlineInvitationState");
      } else {
        Debug.LogWarning("Can't accept an online invitation during this battle state.");
      }
    } else {
      Debug.LogWarning("Can't accept an online invitation during an online battle.");
    }
  }
}
