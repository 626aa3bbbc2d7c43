/*
 * Base for one scripted tutorial battle turn. Tutorial calls Create with the scene, move manager
 * and robots, then Init on the user's turn, which listens for executed moves and runs the
 * subclass's DoInit. A subclass limits the user by setting currentMoveListAction, which
 * retrieveValidMoveList runs to fill validMovesList. It scripts the AI through
 * RetrieveAICurrentTurnMoveList, where the two random-upgrade helpers can be used. Executing an
 * end-turn move tears the turn down and raises onEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class Tutorial_BattleTurn
{
	public event Action onEnd;

	public bool isInit { get; set; }
	public bool canMoveToNextTurn { get; protected set; }

	public List<RBMove> validMovesList { get; protected set; }

	protected RBScene battleScene;
	protected RBRobotMoveManager moveManager;
	protected RBRobot robot;
	protected RBRobot aiRobot;

	protected Action currentMoveListAction;

	private Coroutine endTurnCoroutine;

	protected Tutorial_BattleTurn ()
	{
		
	}

	public virtual void Create (RBScene battleScene, RBRobotMoveManager moveManager, RBRobot robot, RBRobot aiRobot)
	{
		this.battleScene = battleScene;
		this.moveManager = moveManager;
		this.robot = robot;
		this.aiRobot = aiRobot;

		validMovesList = new List<RBMove> ();
	}

	public void Init ()
	{
		isInit = true;

		moveManager.OnExecuteMove += HandleOnExecuteMove;
		DoInit ();
	}

	public virtual void Loop (float deltaTime)
	{

	}

	/// <summary>
	/// Clears the shared list and lets the current action refill it, so each call returns the same
	/// list instance and drops its earlier contents. With no action set, the list comes back empty.
	/// </summary>
	public List<RBMove> retrieveValidMoveList ()
	{
		validMovesList.Clear ();

		if (currentMoveListAction != null)
			currentMoveListAction ();

		return validMovesList;
	}

	protected abstract void DoInit ();
	public abstract List<Func<RBMove>> RetrieveAICurrentTurnMoveList (RBRobot currentRobot);

	/// <summary>
	/// Stops listening for executed moves first, so further end-turn moves are ignored. Then it
	/// runs the subclass EndTurn hook and notifies onEnd listeners.
	/// </summary>
	protected void dispatchOnEnd ()
	{
		moveManager.OnExecuteMove -= HandleOnExecuteMove;

		battleScene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.removeListeners ();

		EndTurn ();

		if (onEnd != null)
		{
			onEnd ();
		}
	}

	protected virtual void EndTurn ()
	{
		
	}

	protected void ShowEndTurnMessage (string message, float delayTime)
	{
		// From here the only valid move is ending the turn, and that list is applied right away.
		currentMoveListAction = CreateEndTurnValidMoveList;

		robot.Controller.moveManager.SetValidMoveList (retrieveValidMoveList ());

		battleScene.view.view.dock.endTurnButton.SetReady (true);
		endTurnCoroutine = MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (showEndTurnCoroutine (message, delayTime));
	}

	/// <summary>
	/// After delayTime seconds, the text is placed one world unit above and half a unit left of the
	/// end-turn button, with the arrow aimed at the button itself.
	/// </summary>
	IEnumerator showEndTurnCoroutine (string message, float delayTime)
	{
		yield return new WaitForSeconds (delayTime);

		Vector3 buttonPosition = battleScene.view.view.dock.endTurnButton.transform.position;
		Vector3 worldPosition = buttonPosition.AddY (1.0f).AddX (-0.5f);
		Vector3 screenPosition = ScreenDimension.WorldToScreenPosition (battleScene.view.view.camerasManager.battleCamera, worldPosition);
		Vector3 vignettePosition = ScreenDimension.WorldToScreenPosition (battleScene.view.view.camerasManager.battleCamera, buttonPosition);

		battleScene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage (screenPosition, message, false, vignettePosition, PopUpArrowPosition.DownRight);
	}

	protected void HandleOnExecuteMove (RBMove move)
	{
		// The check compares exact types, so a subclass of RBEndTurnMove does not end the tutorial
		// turn.
		if (move.GetType () == typeof(RBEndTurnMove))
		{
			battleScene.view.view.uiPanels.tutorialPopUpView.HideContextArrow ();
			battleScene.view.view.uiPanels.tutorialPopUpView.HideContextMessage ();

			dispatchOnEnd ();

			// This covers an end turn pressed before delayTime has passed, so the message does not
			// appear after the turn has ended.
			if (endTurnCoroutine != null)
			{
				MonoSingleton<MonoBehaviourProxy>.Instance.StopCoroutine (endTurnCoroutine);
			}
		}
	}

	protected void CreateEndTurnValidMoveList ()
	{
		robot.Controller.moveManager.RebuildMoves ();

		validMovesList.Add (moveManager.GetMove<RBEndTurnMove> ());
	}

	protected void CreateNoneValidMoveList ()
	{
		
	}

	/// <summary>
	/// Returns no factory or one. It returns one only if the robot has fuelable attack upgrade
	/// cards and its attack circuit is not complete. The card list is taken now, but the slot is
	/// chosen when the factory runs: the bottom slot, or the top slot once the bottom is filled.
	/// The first card is always used.
	/// </summary>
	public List<Func<RBMove>> RetrieveRandomAttackAIMoveList (RBRobot currentRobot)
	{
		List<Func<RBMove>> aiMoveList = new List<Func<RBMove>> ();

		List<RBUpgradeAttackCard> fueledAttackCardList = currentRobot.hand.actionCards.GetFuelableCards<RBUpgradeAttackCard> (true);
		if (fueledAttackCardList.Count > 0 && !currentRobot.attackCircuit.IsComplete)
		{
			aiMoveList.Add (() =>
			{								
				RBCircuitLayoutSlot slot = currentRobot.attackCircuit.bottomSlot.Filled ? currentRobot.attackCircuit.topSlot : currentRobot.attackCircuit.bottomSlot;
				RBUpgradeAttackCard card = fueledAttackCardList [0];
				return new RBUpgradeCardMove (currentRobot.Controller, slot, card, 1, 1f);
			});
		}

		return aiMoveList;
	}

	/// <summary>
	/// Counterpart of the attack helper, using defence upgrade cards and the defence circuit.
	/// </summary>
	public List<Func<RBMove>> RetrieveRandomDefenceAIMoveList (RBRobot currentRobot)
	{
		List<Func<RBMove>> aiMoveList = new List<Func<RBMove>> ();

		List<RBUpgradeDefenceCard> fueledDefenceCardList = currentRobot.hand.actionCards.GetFuelableCards<RBUpgradeDefenceCard> (true);
		if (fueledDefenceCardList.Count > 0 && !currentRobot.defenceCircuit.IsComplete)
		{
			aiMoveList.Add (() =>
			{
				RBCircuitLayoutSlot slot = currentRobot.defenceCircuit.bottomSlot.Filled ? currentRobot.defenceCircuit.topSlot : currentRobot.defenceCircuit.bottomSlot;
				RBUpgradeDefenceCard card = fueledDefenceCardList [0];
				return new RBUpgradeCardMove (currentRobot.Controller, slot, card, 1, 1f);
			});
		}

		return aiMoveList;
	}
}
