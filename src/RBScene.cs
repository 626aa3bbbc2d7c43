/*
 * Runs one battle scene. Init fills in a battle config if none exists, then builds the model, view
 * and controller, wiring each to the model and the view to the controller. It also sets up
 * scripted tutorial turns for arena battles 0 and 1. Each frame, Loop advances the model,
 * controller, view, tutorial and base scene, and stops all of them while the disconnected-gamepad
 * pop-up is showing. A missing config is rebuilt from saved state or from a generated tournament,
 * so the scene can start on its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CardGame;

public class RBScene : BaseSceneController {
  public RBModel model;
  public RBViewManager view;
  public RBController controller;

  public RBattleState State {
    // Casts the base state, so the scene must be driven by an RBattleState or this throws.
    get { return (RBattleState)base.State; }
  }

  protected override bool hasToCheckForDisconnectedGamepads {
    get { return true; }
  }

  protected override bool requiresSecondController {
    // True only with at least two controllers, the second not AI, and the two on different input
    // devices; players who share one device need no second controller.
    get {
      var controllers = model.userControllerList;
      if (controllers.Count <= 1) {
        return false;
      }

      if (controllers[1].IsAI) {
        return false;
      }

      var sameController = ( controllers[0].model.inputController.RetrieveInputDevice() == controllers[1].model.inputController.RetrieveInputDevice() );
      return !sameController;
    }
  }

  private Tutorial tutorial;
  private Tutorial_Combo comboTutorial;
  public bool isInComboTutorial;

  public override void Init(RGameState gameState) {
    base.Init(gameState);

    // Runs before RBModel is created, so game.battleConfig is set by the time the model is built.
    CheckBattleConfigIsNull();
    
    this.model = new RBModel();
    this.model.Init(this);

    this.view.ChangeModel(this.model);
    this.view.Init();

    // The controller is built after the view's Init, and the view receives it only afterwards.
    this.controller = new RBController();
    this.controller.ChangeModel(this.model);
    this.controller.Init(this);

    this.view.ChangeController(this.controller);

    if (PersistentMonoSingleton<Main>.Instance.useTutorial) {
      var tutorialBattleTurns = new List<Tutorial_BattleTurn>();
      // Only arena battle indices 0 and 1 get scripted turns; any other index leaves tutorial
      // null, which Loop checks for.
      if (PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex == 0) {
        tutorialBattleTurns.Add(new Tutorial_Battle1_Turn1());
        tutorialBattleTurns.Add(new Tutorial_Battle1_Turn2());
        tutorialBattleTurns.Add(new Tutorial_Battle1_Turn3());
      } else if (PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex == 1) {
        tutorialBattleTurns.Add(new Tutorial_Battle2_Turn1());
        tutorialBattleTurns.Add(new Tutorial_Battle2_Turn2());
        tutorialBattleTurns.Add(new Tutorial_Battle2_Turn3());
        tutorialBattleTurns.Add(new Tutorial_Battle2_Turn4());
      }

      if (tutorialBattleTurns.Count > 0) {
        tutorial = new Tutorial(this);
        tutorial.Init(tutorialBattleTurns);
      }
    }

    loaded = true;
  }

  public override void Begin() {
    Debug.Log("Begin Battle");

    base.Begin();
    model.Begin();
  }

  public override void Loop(float deltaTime) {
    // Nothing advances, base.Loop included, while the disconnected-gamepad pop-up is showing.
    if (!hasShownDisconnectedGamepadPopUp) {
      model.Loop(deltaTime);
      controller.Loop();
      view.Loop();

      UpdateDebug();

      if(tutorial != null) {
        tutorial.Loop(deltaTime);
      }

      base.Loop(deltaTime);
    }
  }
  
  public override void DrawGUI() {
    view.DrawGUI();
    
    base.DrawGUI();
  }

  public override void Die() {
    Debug.Log("Die Battle");

    base.Die();
    controller.Die();
  }

  private void UpdateDebug() {
    // Acts only when an RBDebugView sits on this GameObject: space logs its text and d toggles it.
    var debugView = this.GetComponent<RBDebugView>();
    if (debugView == null)
      return;

    if (Input.GetKeyDown("space")) {
      Debug.Log(debugView.ToString());
    }

    if (Input.GetKeyDown("d"))
      debugView.enabled = !debugView.enabled;
  }

  private void CheckBattleConfigIsNull() {
    // Saved map and battle data are loaded together, and only when no map data is present yet.
    if (this.game.battleConfig == null) {

      if (this.game.mapGameStateData == null) {
        this.game.mapGameStateData = MapGameStateDataManager.LoadMapGameStateData();
        this.game.battleGameStateData = BattleGameStateDataManager.LoadBattleGameStateData();
      }

      RUser userRobot, aiRobot;
      if (this.game.battleGameStateData != null) {
        // The first two saved robot entries supply the user and the AI opponent.
        userRobot = game.RetrieveUserByArenaRobotId(game.battleGameStateData.robotStateDataList[0].arenaRobotId);
        aiRobot = game.RetrieveUserByArenaRobotId(game.battleGameStateData.robotStateDataList[1].arenaRobotId);
      } else {
        // Without saved battle data, tournament data at index 3 is used with a random character,
        // unless Main.battleRobot is non-empty.
        var tournamentModel = new RMTournamentModel(TournamentDatabase.RetrieveTournamentDataByIndex(3));
        var randomCharacterProp = MonoSingleton<CharacterManager>.Instance.RetrieveRandomCharacter();
        if (PersistentMonoSingleton<Main>.Instance.battleRobot != string.Empty) {
          randomCharacterProp = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(PersistentMonoSingleton<Main>.Instance.battleRobot);
        }
        var currentMapProperties = MapProperties.RetrieveMapPropertiesFromTournament(tournamentModel, tournamentModel.currentArenaIndex);

        PersistentMonoSingleton<Main>.Instance.currentTournament = tournamentModel;
        this.game.CreateNewGridAndUser(randomCharacterProp, currentMapProperties, true);
        userRobot = this.game.userList[0];
        aiRobot = this.game.userList[1];
      }

      this.game.battleConfig = new BattleConfig();
      this.game.battleConfig.userList.Add(userRobot);
      this.game.battleConfig.userList.Add(aiRobot);
      // The user comes first in turn order and the AI second.
      this.game.battleConfig.turnOrder.Add(userRobot);
      this.game.battleConfig.turnOrder.Add(aiRobot);

      if (this.game.battleGameStateData != null) {
        this.game.battleConfig.mapId = HexProperties.ParseHexMapId(this.game.battleGameStateData.battleStateData.mapId);
        this.game.battleConfig.location = HexProperties.ParseLocationType(this.game.battleGameStateData.battleStateData.locationType);
      } else {
        this.game.battleConfig.mapId = HexProperties.RetrieveRandomMapId();
        this.game.battleConfig.location = LocationType.Forest;
      }
    }
  }

  public void CreateComboTutorial(RBRobot currentRobot, ComboMoveData upgradeCardComboMoveData, bool showIntro) {
    // Replaces any earlier combo tutorial, built from the combo move's from and to cards.
    comboTutorial = new Tutorial_Combo(this, currentRobot, upgradeCardComboMoveData.fromCard, upgradeCardComboMoveData.toCard, showIntro);
    comboTutorial.Init();
  }
}
