/*
 * Runs a scripted battle tutorial as a list of Tutorial_BattleTurn steps. Init hooks active-player
 * changes, turn starts and move rebuilds, and turns combos off for both robots. Each change of
 * active player moves to the next scripted turn when the current one allows it, then rebuilds the
 * user's moves or gives the AI that turn's scripted moves. When the user's turn starts, a pending
 * turn is initialised by a coroutine, and Loop passes frame updates to the current turn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using CardGame;

public class Tutorial
{
	private RBScene battleScene;

	private RBRobot robot;
	private RBRobot aiRobot;

	private bool isUserActive;

	private Tutorial_BattleTurn currentTurn;

	private List<Tutorial_BattleTurn> turnList;

	private int currentTurnIndex = 0;

	public Tutorial (RBScene battleScene)
	{
		this.battleScene = battleScene;
	}

	public void Init (List<Tutorial_BattleTurn> turnList)
	{
		this.turnList = turnList;

		battleScene.model.playerManager.OnChangeActivePlayer += OnChangeActivePlayer;

		robot = (RBRobot)battleScene.model.playerManager.players [0];
		aiRobot = (RBRobot)battleScene.model.playerManager.players [1];

		battleScene.controller.cursor.showComboPopUp = false;

		robot.Controller.SetCanCombo (false);
		aiRobot.Controller.SetCanCombo (false);

		// Removing before adding keeps a repeated Init from subscribing these two handlers twice.
		RBMessageBus.OnTurnStart -= OnTurnStart;
		robot.Controller.moveManager.OnRebuildMoves -= OnRebuildMoves;

		RBMessageBus.OnTurnStart += OnTurnStart;
		robot.Controller.moveManager.OnRebuildMoves += OnRebuildMoves;
	}

	public void Loop (float deltaTime)
	{
		if (currentTurn != null)
		{
			currentTurn.Loop (deltaTime);
		}
	}

	void OnChangeActivePlayer (ICardGamePlayer lastActivePlayer, ICardGamePlayer newActivePlayer)
	{
		int roundIndex = battleScene.model.turnManager.currentRound.RoundIndex;
		// Once every scripted turn has been used, the last turn stays current and only the user/AI
		// hand-off below still runs.
		if (currentTurnIndex < turnList.Count)
		{
			// we can only change to the next turn if we do not have an ongoing turn. nor any sub turns (a turn with a delayed ending)
			if (currentTurnIndex == 0 || currentTurn.canMoveToNextTurn)
			{
				currentTurn = turnList [currentTurnIndex];
				currentTurn.Create (battleScene, robot.Controller.moveManager, robot, aiRobot);

				currentTurnIndex++;
			}

			// A turn that cannot hand over yet, whether just created or still running, is marked
			// not initialised, so the user's next OnTurnStart runs InitCurrentTurn for it.
			if (currentTurnIndex > 0 && !currentTurn.canMoveToNextTurn)
			{
				currentTurn.isInit = false;
			}
		}

		var currentRobot = (RBRobot)newActivePlayer;
		if (!currentRobot.Controller.IsAI)
		{
			robot.Controller.moveManager.RebuildMoves ();
			isUserActive = true;
		}

		// The AI controller gets the current turn's scripted move factories instead of choosing
		// its own moves.
		if (currentRobot.Controller.IsAI)
		{
			((RBTutorialPlayerController)aiRobot.Controller).SetCurrentTurnMoveList (currentTurn.RetrieveAICurrentTurnMoveList (aiRobot));
			isUserActive = false;
		}
	}

	void OnTurnStart (int roundIndex, RBRobot robot)
	{
		if (isUserActive && currentTurn != null)
		{
			if (!currentTurn.isInit)
			{
				// we don't want to show the turn info anymore and we can't change to the next turn until we hit the end of the current turn.
				currentTurn.isInit = true;

				MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (InitCurrentTurn ());
			}
		}
	}

	void OnRebuildMoves (RBMove[] moves)
	{
		if (currentTurn != null)
		{
			battleScene.view.view.dock.endTurnButton.SetReady (false);
		}
	}

	/// <summary>
	/// Hides the cursor for half a second before the turn's Init runs. HandleOnTurnEnd is removed
	/// before it is added, so re-initialising a turn does not subscribe it twice.
	/// </summary>
	IEnumerator InitCurrentTurn ()
	{
		battleScene.controller.cursor.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		battleScene.controller.cursor.SetActive (true);

		currentTurn.Init ();
		currentTurn.onEnd -= HandleOnTurnEnd;
		currentTurn.onEnd += HandleOnTurnEnd;
	}

	void SetValidMoveList (List<RBMove> validMoves)
	{
		robot.Controller.moveManager.SetValidMoveList (validMoves);
	}

	void HandleOnTurnEnd ()
	{
		currentTurn.onEnd -= HandleOnTurnEnd;
	}

}
