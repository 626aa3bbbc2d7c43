/*
 * Plays an AI player's chosen move on the board. ExecuteMove picks a handler by the move's runtime
 * type, and most card moves first glide the card's view toward a target position over
 * RBGameProperties.AIMovePerformTime. Once the glide ends, the move is passed to the robot
 * controller's move manager. The animation is started by MoveToTarget, stepped by the UpdateMove
 * coroutine on the MonoBehaviourProxy singleton (this class is not a MonoBehaviour), and finished
 * by OnMoveComplete, which calls the stored end action. Draw-card, end-turn and unmatched moves
 * skip the animation and execute at once. The card, tween, move and end-action fields hold one
 * animation at a time, so a new MoveToTarget call replaces them.
 */
using System;
using System.Collections;
using UnityEngine;

public class RBAIMoveExecuter {
	private RBScene battleScene;
	private RBRobot robot;
	/// <summary>
	/// True from MoveToTarget until the tween reports completion; UpdateMove keeps stepping the
	/// tween only while this is set.
	/// </summary>
	private bool inMove;
	private RBCard card;
	private Transform cardTransform;
	private Vector3Tween targetPositionTween;
	/// <summary>
	/// Move handed to the move manager by ExecuteCurrentMove; each handler sets it before starting
	/// any animation.
	/// </summary>
	private RBMove currentMove;
	private Action currentOnEndAction;

	public RBAIMoveExecuter(RBScene battleScene, RBRobot robot) {
		this.battleScene = battleScene;
		this.robot = robot;
	}

	/// <summary>
	/// Checks run in order using TypeX.IsTypeOf; any move type not listed falls to the last branch
	/// and executes without animation.
	/// </summary>
	public void ExecuteMove(RBMove move) {
		if (TypeX.IsTypeOf<RBDrawCardMove>(move)) {
			ExecuteDrawCardMove((RBDrawCardMove)move);
		} else if (TypeX.IsTypeOf<RBUpgradeCardMove>(move)) {
			ExecuteUpgradeCardMove((RBUpgradeCardMove)move);
		} else if (TypeX.IsTypeOf<RBReUpgradeCardMove>(move)) {
			ExecuteReUpgradeCardMove((RBReUpgradeCardMove)move);
		} else if (TypeX.IsTypeOf<RBComboMove>(move)) {
			ExecuteComboMove((RBComboMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateHackMove>(move)) {
			ExecuteHackMove((RBInitiateHackMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateGlitchMove>(move)) {
			ExecuteGlitchMove((RBInitiateGlitchMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateSwapMove>(move)) {
			ExecuteSwapMove((RBInitiateSwapMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateLockMove>(move)) {
			ExecuteLockMove((RBInitiateLockMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateEnergyMove>(move)) {
			ExecuteEnergyMove((RBInitiateEnergyMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateDamageMove>(move)) {
			ExecuteDamageMove((RBInitiateDamageMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateCashMove>(move)) {
			ExecuteCashMove((RBInitiateCashMove)move);
		} else if (TypeX.IsTypeOf<RBBoostMove>(move)) {
			ExecuteBoostMove((RBBoostMove)move);
		} else if (TypeX.IsTypeOf<RBEndTurnMove>(move)) {
			ExecuteEndTurnMove((RBEndTurnMove)move);
		} else {
			currentMove = move;
			ExecuteCurrentMove();
		}
	}

	/// <summary>
	/// Skips the type dispatch, so no card is moved even for card moves.
	/// </summary>
	public void ExecuteWithNoAnimation(RBMove move) {
		currentMove = move;
		ExecuteCurrentMove();
	}

	private void ExecuteDrawCardMove(RBDrawCardMove move) {
		currentMove = move;
		ExecuteCurrentMove();
	}

	private void ExecuteUpgradeCardMove(RBUpgradeCardMove move) {
		Transform upgradeSlotTransform = move.slot.viewTransform;

		currentMove = move;
		MoveToTarget(move.upgradeCard, upgradeSlotTransform.position, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteReUpgradeCardMove(RBReUpgradeCardMove move) {
		Transform upgradeSlotTransform = move.slot.viewTransform;

		currentMove = move;
		MoveToTarget(move.upgradeCard, upgradeSlotTransform.position, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteComboMove(RBComboMove move) {
		Transform circuitSlotTransform = move.toCard.viewTransform;

		currentMove = move;
		MoveToTarget(move.fromCard, circuitSlotTransform.position, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteHackMove(RBInitiateHackMove move) {
		Transform hackSlotTransform = move.targetSlot.viewTransform;
		// Aims beside the slot rather than at its centre: a slot at (2, 1, 0) gives a target of
		// (3.25, 0.25, 0).
		Vector3 targetPosition = hackSlotTransform.position + Vector3.down * 0.75f + Vector3.right * 1.25f;

		currentMove = move;
		MoveToTarget(move.hackCard, targetPosition, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteGlitchMove(RBInitiateGlitchMove move) {
		Transform glitchSlotTransform = move.targetSlot.viewTransform;
		Vector3 targetPosition = glitchSlotTransform.position + Vector3.down * 0.75f + Vector3.right * 1.25f;

		currentMove = move;
		MoveToTarget(move.glitchCard, targetPosition, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteSwapMove(RBInitiateSwapMove move) {
		Transform swapSlotTransform = move.fromSlot.viewTransform;
		Vector3 targetPosition = swapSlotTransform.position + Vector3.down * 0.75f + Vector3.right * 1.25f;

		currentMove = move;
		MoveToTarget(move.swapCard, targetPosition, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteLockMove(RBInitiateLockMove move) {
		Transform lockSlotTransform = move.targetSlot.viewTransform;
		Vector3 targetPosition = lockSlotTransform.position + Vector3.down * 0.75f + Vector3.right * 1.25f;

		currentMove = move;
		// The animation is skipped only when the player's hand is hidden and the target slot
		// belongs to the player's own robot; in that case the move executes at once.
		bool isHandVisible = !move.player.isHandHidden || move.targetSlot.RobotOwner != move.player.model;
		if (isHandVisible) {
			MoveToTarget(move.lockCard, targetPosition, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
		} else {
			ExecuteCurrentMove();
		}
	}

	private void ExecuteEnergyMove(RBInitiateEnergyMove move) {
		Transform robotTransform = move.player.model.viewTransform;

		currentMove = move;
		MoveToTarget(move.energyCard, robotTransform.position, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteDamageMove(RBInitiateDamageMove move) {
		Transform robotTransform = move.targetRobot.viewTransform;

		// In SplitXP mode with the AI hand hidden, a damage card aimed at a robot with 3 or less
		// health has its value set to 1 before the animation and the move run.
		if (PersistentMonoSingleton<Main>.Instance.currentGameMode == GameMode.SplitXP && PersistentMonoSingleton<Main>.Instance.IsAIHandHidden && move.targetRobot.robot.Health <= 3) {
			move.damageCard.SetDamageValue(1);
		}

		currentMove = move;
		MoveToTarget(move.damageCard, robotTransform.position, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteCashMove(RBInitiateCashMove move) {
		Transform robotTransform = move.player.model.viewTransform;

		currentMove = move;
		MoveToTarget(move.cashCard, robotTransform.position, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void ExecuteBoostMove(RBBoostMove move) {
		Transform circuitSlotTransform = move.slot.viewTransform;

		currentMove = move;
		MoveToTarget(move.boostCard, circuitSlotTransform.position, RBGameProperties.AIMovePerformTime, ExecuteCurrentMove);
	}

	private void MoveToTarget(RBCard card, Vector3 targetPosition, float time, Action onEndAction) {
		this.card = card;
		cardTransform = card.viewTransform;
		targetPositionTween = new Vector3Tween("AI card");
		// The z change happens before the tween reads the start position, so the tween starts from
		// the adjusted position.
		cardTransform.position = cardTransform.position.AddZ(-5f);
		// Paired with the removal in OnMoveComplete.
		targetPositionTween.OnComplete += OnMoveComplete;
		targetPositionTween.Tween(cardTransform.position, targetPosition, time, AnimationCurveX.easeInOut);
		inMove = true;
		currentOnEndAction = onEndAction;
		// The card draws on the "Cursor" sort layer while moving and goes back to "Default" in
		// OnMoveComplete.
		card.DispatchSetSpriteSortLayer("Cursor");


		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateMove());
	}

	/// <summary>
	/// Each pass advances the tween by the frame's delta time, writes the result to the card, then
	/// waits about that long; the loop ends on the first check after inMove turns false.
	/// </summary>
	private IEnumerator UpdateMove() {
		while (inMove) {
			cardTransform.position = targetPositionTween.Loop(Time.deltaTime);
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	/// <summary>
	/// Clears inMove and restores the sort layer before running the end action, which for every
	/// caller here is ExecuteCurrentMove.
	/// </summary>
	private void OnMoveComplete() {
		targetPositionTween.OnComplete -= OnMoveComplete;
		inMove = false;
		card.DispatchSetSpriteSortLayer("Default");
		currentOnEndAction();
	}

	/// <summary>
	/// Hands the stored move to the robot controller's move manager, which applies it; every path
	/// in this class ends here.
	/// </summary>
	private void ExecuteCurrentMove() {
		robot.Controller.moveManager.ExecuteMove(currentMove);
	}

	private void ExecuteEndTurnMove(RBEndTurnMove move) {
		currentMove = move;
		ExecuteCurrentMove();
	}
}
