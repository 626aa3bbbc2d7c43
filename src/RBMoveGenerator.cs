/*
 * Builds the player's candidate moves from the state machine's current state, has each move
 * validate itself, and splits the moves into valid and invalid arrays. Call GenerateMoves, then
 * ValidateMoves, then the Store methods, because the split reads each move's valid flag, which
 * validation sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class RBMoveGenerator
{
	public static void GenerateMoves(RBPlayerController _player, ref RBMove[] moves)
	{
		List<RBMove> movesList;
		CreateMovesFromGameState(_player, out movesList, _player.gameModel.StateMachine.currentState.GetType());
		moves = movesList.ToArray();
	}

	public static void ValidateMoves(ref RBMove[] moves)
	{
		for (int i = 0; i < moves.Length; i++)
			moves[i].Validate();
	}

    public static void StoreValidMoves(ref RBMove[] moves, out RBMove[] validMoves)
	{
		List<RBMove> _validMoves = new List<RBMove>();
		for (int i = 0; i < moves.Length; i++)
			if (moves[i].valid)
				_validMoves.Add(moves[i]);
		validMoves = _validMoves.ToArray();
	}

    public static void StoreInvalidMoves(ref RBMove[] moves, out RBMove[] invalidMoves)
	{
		List<RBMove> _invalidMoves = new List<RBMove>();
		for (int i = 0; i < moves.Length; i++)
			if (!moves[i].valid)
				_invalidMoves.Add(moves[i]);
		invalidMoves = _invalidMoves.ToArray();
	}

    private static void CreateMovesFromGameState(RBPlayerController _player, out List<RBMove> moves, Type gameState)
    {
		moves = new List<RBMove>();
		// Only the play and help-mode states produce moves. In any other state, the list stays
		// empty and GenerateMoves returns an empty array.
		if (TypeX.IsTypeOf<RBPlayState>(gameState) || TypeX.IsTypeOf<RBHelpModeState>(gameState))
			RBPlayStateMoveGenerator.CreateMoves(_player, ref moves);
	}
}
