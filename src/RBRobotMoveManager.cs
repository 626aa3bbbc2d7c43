/*
 * Keeps one player's current move list and runs moves for it. RebuildMoves regenerates and
 * validates moves through RBMoveGenerator and splits them into valid and invalid arrays.
 * ExecuteMove tracks chains of same-type moves, sends complex moves to the complex executer, runs
 * the move and listens for its end, which triggers another rebuild. The typed getters filter the
 * arrays with OfType and return null when the array is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class RBRobotMoveManager {
	private RBPlayerController robotController;
	public RBMove[] moves;
	public RBMove[] validMoves;
	public RBMove[] invalidMoves;
	private RBMove currentMove;
	private RBMove previousMove;
	/// <summary>
	/// Count of same-type moves after the first in the current chain; 0 means no chain.
	/// </summary>
	public int chainLength;

	public event Action<RBMove[]> OnRebuildMoves;
	public event Action<RBMove> OnExecuteMove;
	public event Action<RBMove> OnCurrentMoveEnd;

	public RBRobotMoveManager(RBPlayerController robotController) {
		this.robotController = robotController;
	}

	public void RebuildMoves() {
		if (validMoves != null) {
			// Detaches ExecuteMove from the old valid moves before they are replaced.
			DestroyValidMoves();
		}

		RBMoveGenerator.GenerateMoves(robotController, ref moves);
		RBMoveGenerator.ValidateMoves(ref moves);
		FillValidAndInvalidMoveArrays();

		if (OnRebuildMoves != null) {
			OnRebuildMoves(moves);
		}
	}

	/// <summary>
	/// Replaces moves only; validMoves and invalidMoves stay as they were until
	/// FillValidAndInvalidMoveArrays or RebuildMoves runs.
	/// </summary>
	public void SetValidMoveList(List<RBMove> validMoves) {
		moves = validMoves.ToArray();

		if (OnRebuildMoves != null) {
			OnRebuildMoves(moves);
		}
	}

	public void FillValidAndInvalidMoveArrays() {
		RBMoveGenerator.StoreValidMoves(ref moves, out validMoves);
		RBMoveGenerator.StoreInvalidMoves(ref moves, out invalidMoves);
	}

	public void ExecuteMove(RBMove move) {
		// A move of type InvalidAndIgnore never becomes previousMove, so it sits invisibly inside
		// a chain.
		if (currentMove != null && currentMove.chainMoveType != ChainMoveType.InvalidAndIgnore) {
			previousMove = currentMove;
		}

		currentMove = move;

		bool isTutorial = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial;
		bool isMultiplayerBattles = PersistentMonoSingleton<Main>.Instance.isMultiplayer && PersistentMonoSingleton<Main>.Instance.game.versusMatch.versusConfig.modeOption.winRule == MultiplayerWinRule.Battles;
		// Chains count only outside tutorials and battles-rule multiplayer matches. Take
		// UpgradeAttack, then an InvalidAndIgnore move, then UpgradeAttack: the middle move
		// neither resets the chain nor becomes previous, so the third move gets chainPosition 1.
		if (!isTutorial && !isMultiplayerBattles && previousMove != null && currentMove != null && previousMove.IsValidForChain() && currentMove.IsValidForChain() && previousMove.chainMoveType == currentMove.chainMoveType) {
			chainLength++;
			currentMove.chainPosition = chainLength;
		} else if (currentMove.chainMoveType != ChainMoveType.InvalidAndIgnore) {
			chainLength = 0;
		}

		// Subscribed before Execute so an OnEnd raised inside ApplyMove reaches HandleOnMoveEnd.
		currentMove.OnEnd += HandleOnMoveEnd;
		// Complex moves switch the state machine before the move's own cost and apply steps run.
		CheckIsComplexMove(move);
		currentMove.Execute();

		if (OnExecuteMove != null) {
			OnExecuteMove(move);
		}
	}

	private void CheckIsComplexMove(RBMove move) {
		if (TypeX.IsTypeOf<RBInitiateHackMove>(move)) {
			robotController.complexMoveExecuter.ExecuteHackMove((RBInitiateHackMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateGlitchMove>(move)) {
			robotController.complexMoveExecuter.ExecuteGlitchMove((RBInitiateGlitchMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateSwapMove>(move)) {
			robotController.complexMoveExecuter.ExecuteSwapMove((RBInitiateSwapMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateLockMove>(move)) {
			robotController.complexMoveExecuter.ExecuteLockMove((RBInitiateLockMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateUberModMove>(move)) {
			robotController.complexMoveExecuter.ExecuteUberModMove((RBInitiateUberModMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateDamageMove>(move)) {
			robotController.complexMoveExecuter.ExecuteDamageMove((RBInitiateDamageMove)move);
		} else if (TypeX.IsTypeOf<RBInitiateAttackMove>(move)) {
			robotController.complexMoveExecuter.ExecuteAttackMove((RBInitiateAttackMove)move);
		}
	}

	/// <summary>
	/// Detaches from the current move, reports its end, then rebuilds the moves for the new board.
	/// </summary>
	private void HandleOnMoveEnd() {
		currentMove.OnEnd -= HandleOnMoveEnd;

		if (OnCurrentMoveEnd != null) {
			OnCurrentMoveEnd(currentMove);
		}
		RebuildMoves();
	}

	private void DestroyValidMoves() {
		int count = validMoves.Length;
		for (int i = 0; i < count; i++) {
			validMoves[i].OnExecute -= ExecuteMove;
		}

		validMoves = null;
	}

	public T GetMove<T>() where T : RBMove {
		T[] fetchedMoves = GetMoves<T>();
		if (ListX.IsNullOrEmpty(fetchedMoves)) {
			return(null);
		}

		return(fetchedMoves[0]);
	}

	public bool ContainsMove<T>() where T : RBMove {
		return(GetMove<T>() != null);
	}

	public bool TryGetMove<T>(out T move) where T : RBMove {
		move = GetMove<T>();

		return(move != null);
	}

	public T[] GetMoves<T>() where T : RBMove {
		if (ListX.IsNullOrEmpty(moves)) {
			return(null);
		}

		// OfType also matches subclasses, and a type with no matches yields an empty array rather
		// than null.
		T[] selectedMoves = moves.OfType<T>().ToArray();
		return(selectedMoves);
	}

	/// <summary>
	/// Reads validMoves, which only RebuildMoves or FillValidAndInvalidMoveArrays refresh.
	/// </summary>
	public T[] GetValidMoves<T>() where T : RBMove {
		if (ListX.IsNullOrEmpty(validMoves)) {
			return(null);
		}

		T[] selectedMoves = validMoves.OfType<T>().ToArray();
		return(selectedMoves);
	}

	public T GetValidMove<T>() where T : RBMove {
		T[] fetchedMoves = GetValidMoves<T>();
		if (ListX.IsNullOrEmpty(fetchedMoves)) {
			return(null);
		}

		return(fetchedMoves[0]);
	}

	public bool ContainsValidMove<T>() where T : RBMove {
		return(GetValidMove<T>() != null);
	}
}
