/*
 * Runs the map scene. Init casts the game state to RMapState, builds the model, view and
 * controller in that order and wires them together, optionally starts a tutorial for the first two
 * tournament battles, and sets loaded. StartMap then enters the pre-scene state. Each frame, Loop
 * advances model, controller and view, plus the tutorial and, when cheats are on, keyboard debug
 * shortcuts; it does nothing while the disconnected-gamepad popup is shown. Die stops the tutorial
 * and the gamepad cursor before the base teardown.
 */
using System.Collections.Generic;
using UnityEngine;

public class RMScene : BaseSceneController
{
    public RMapState mapState { get; private set; }

	public RMModel model;
    public RMView view;
    public RMController controller;

	private MapTuto mapTuto;

	private bool isDebugVisible = false;


    // constructor
    public RMScene() { }


	/// <summary>
	/// Opts into the base class's gamepad disconnect check, which Loop relies on to pause.
	/// </summary>
	protected override bool hasToCheckForDisconnectedGamepads
	{
		get { return true; }
	}



	public override void Init(RGameState gameState)
	{
		mapState = (RMapState)gameState;

		base.Init(gameState);

		// init model
		this.model = new RMModel();
		// The model is initialised first because the view and controller both receive it through
		// ChangeModel.
		this.model.Init(this);

		view.ChangeModel(this.model);
		view.Init();

		this.controller = new RMController();
		this.controller.ChangeModel(this.model);
		this.controller.Init(this);

		view.ChangeController(this.controller);

		if (PersistentMonoSingleton<Main>.Instance.useTutorial == true)
		{
			// The tutorial follows the first non-AI robot; battle index 0 uses B1, index 1 uses
			// B2, and any other index gets no tutorial.
			RMRobot playerTutorialRobot = model.nonAIRobotList[0];
			if (PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex == 0)
			{
				mapTuto = new MapTuto_B1(this, playerTutorialRobot);
			}
			else if (PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex == 1)
			{
				mapTuto = new MapTuto_B2(this, playerTutorialRobot);
			}
		}

		view.scoreboardUIView.init(this);

		loaded = true;
	}

	public void StartMap()
	{
		model.stateMachine.ChangeState("RMPreSceneState");
	}

	public override void Loop(float deltaTime)
	{
		if (hasShownDisconnectedGamepadPopUp)
			return;

		model.Loop(deltaTime);
		controller.Loop();
		view.Loop();

        // The tutorial is ticked with Unity's Time.deltaTime, not the deltaTime argument.
        if (mapTuto != null) mapTuto.Loop(Time.deltaTime);        

		// Debug controls
		if (PersistentMonoSingleton<Main>.Instance.useCheats)
			UpdateDebug();

		base.Loop(deltaTime);
	}

	private void UpdateDebug()
	{
		// Toggle Debug Window - if true Cursor is visible
		if (Input.GetKeyDown (KeyCode.Space))
		{
			var playerRobot = model.CurrentTurnRobot.controller;
			isDebugVisible = !isDebugVisible;
			view.ShowDebugView(isDebugVisible, playerRobot);
			if (isDebugVisible == true)
			{
				Cursor.visible = true;
			}
			else
			{
				Cursor.visible = GameConfig.isVideoCaptureMode == false;
			}
		}

		// Death
		if(Input.GetKeyDown(KeyCode.Z))
		{
			var playerRobot = model.CurrentTurnRobot.controller;
			// Inflicts 1 damage on whichever robot's turn it is.
			playerRobot.InflictDamage(1, true);
		}

		// Shop
		if(Input.GetKeyDown(KeyCode.S) == true && view.shopUIView.isActiveAndEnabled == false)
		{
			// Create Shop
			List<string> augmentIdList = AugmentDatabase.RetrieveAugmentIdListByTournamentArenaAndDrawnTokens(PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData, model.grid.model.mapProperties);
			var shopAugmentList = new List<string>();

			for (int i = 0; i < 4; i++)
			{
				if (augmentIdList.Count == 0)
				{
					Debug.LogWarning("NO MORE AUGMENTS AVAILABLE IN THE MAP.");
				}
				else
				{
					var randomIndex = Random.Range(0, augmentIdList.Count);

					shopAugmentList.Add(augmentIdList[randomIndex]);

					augmentIdList.RemoveAt(randomIndex);
				}
			}

			var playerRobot = model.CurrentTurnRobot.controller;
			HexData hexData = model.grid.model.RetrieveHexData(playerRobot.model.hexCoord);
			ShopData shopData = new ShopData("Shop_Debug", hexData, shopAugmentList, false);
			model.ChangeToShopState(shopData, playerRobot);
		}

		// Narrative
		if(Input.GetKeyDown(KeyCode.N) == true)
		{
			var narrativeId = PersistentMonoSingleton<Main>.Instance.debugNarrativeId;
			var narrativeType = NarrativeType.Normal;
			// "robotNarrative" uses the Robot type with that id. "genericNarrative" looks up that
			// id and falls back to a random narrative for this tournament and arena. An empty id
			// picks a random one of Normal type, and any other id is played as Normal.
			if (PersistentMonoSingleton<Main>.Instance.debugNarrativeId == "robotNarrative")
			{
				narrativeType = NarrativeType.Robot;
			}
			else if (PersistentMonoSingleton<Main>.Instance.debugNarrativeId == "genericNarrative")
			{
				narrativeType = NarrativeType.Generic;

				// Get Specific Generic Dialogue or Random if not found
				var narrativeData = NarrativeDatabase.RetrieveNarrativeData(PersistentMonoSingleton<Main>.Instance.debugNarrativeId);
				if (narrativeData == null)
				{
					narrativeData = NarrativeDatabase.RetrieveRandomNarrativeDataByTournamentIdAndArenaId(PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.id, game.gridModel.mapProperties);
				}

				narrativeId = narrativeData.id;
			}
			else if (PersistentMonoSingleton<Main>.Instance.debugNarrativeId.IsNullOrEmpty())
			{
				var narrativeData = NarrativeDatabase.RetrieveRandomNarrativeDataByTournamentIdAndArenaId(PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.id, game.gridModel.mapProperties);
				narrativeId = narrativeData.id;
			}

			Debug.Log("Setting type: " + narrativeType);

			model.ChangeToNarrativeState(narrativeId, AxCoord.zero, narrativeType);
		}

		// W and L force the arena win or lose state.
		if (Input.GetKeyDown(KeyCode.W) == true)
		{
			model.stateMachine.ChangeState("RMArenaWinState");
		}

		if (Input.GetKeyDown(KeyCode.L) == true)
		{
			model.stateMachine.ChangeState("RMArenaLoseState");
		}
	}

	public override void Die()
	{
		Debug.Log("Die Map");

        if (mapTuto != null)
        {
            mapTuto.Kill();
        }

		// The gamepad cursor is torn down before the base class's Die.
		model.gamePadCursorController.OnDestroy();
		base.Die();
	}
}
