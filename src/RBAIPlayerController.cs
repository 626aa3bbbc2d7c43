/*
 * Drives an AI player. When the active player changes to this controller, it waits for the move
 * manager to rebuild a non-empty move list. It then starts a coroutine that waits a fixed delay,
 * sorts the weighted moves and picks one. aiLevelPercentage limits how far down the ranked list
 * the random pick may reach. Each finished move starts the coroutine again, and when no
 * positive-weight move other than end turn remains, it ends the turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CardGame;

public class RBAIPlayerController : RBPlayerController
{
	private List<RBMove> sortedMoveList;

	private bool isOurTurn;

	//Level in percentage. The higher the better and more chances of killing
	private float aiLevelPercentage;

	private RBAIMoveExecuter aiMoveExecuter;

	public RBAIPlayerController(float aiLevelPercentage, bool canAttack, RBScene battleScene, RUser player, RBRobot model, bool isHandHidden, bool isBoostHidden) : base(battleScene, player, model, isHandHidden, isBoostHidden)
	{
		this.aiLevelPercentage = aiLevelPercentage;
		this.CanAttack = canAttack;
		this.aiMoveExecuter = new RBAIMoveExecuter (battleScene, model);

		battleScene.model.playerManager.OnChangeActivePlayer += this.HandleOnChangeActivePlayer;
	}

    public override bool IsAI
    {
        get { return true; }
    }

    public override bool CanUseCursor
    {
        get { return false; }
    }

    public override bool CanUseMulligan
    {
        get { return false; }
    }

    public override bool CanShowNewCardPopUp
    {
        get { return false; }
    }

    public override bool HasPauseActive
    {
        get { return false; }
    }

	public override bool HasToUpdateTurnTimer
	{
		get { return false; }
	}

	private void HandleOnChangeActivePlayer ( ICardGamePlayer _lastActivePlayer, ICardGamePlayer _newActivePlayer)
	{
		// The cast assumes every player reported by the player manager is an RBRobot.
		RBRobot newActiveRobot = (RBRobot)_newActivePlayer;
		this.isOurTurn = (newActiveRobot.Controller == this);

		//you need to listen for change final moves.
		if (this.isOurTurn)
		{
			// Removing before adding keeps repeated turn changes from stacking the handler, which
			// would start more than one move coroutine per rebuild.
			this.moveManager.OnRebuildMoves -= HandleOnRebuildMoves;
			this.moveManager.OnRebuildMoves += HandleOnRebuildMoves;
		}


        Debug.Log(this.isOurTurn ? "AI TURN" : "USER TURN");
	}

	private void HandleOnRebuildMoves ( RBMove[] moves )
	{
		// An empty rebuild is ignored and the handler stays subscribed for a later one. After the
		// first non-empty rebuild, the next moves are chained from HandleOnCurrentMoveEnd instead.
		if (moves.Length > 0)
		{
			this.moveManager.OnRebuildMoves -= HandleOnRebuildMoves;
			MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (this.ExecuteNextMoveCR ());
		}
	}

	protected override void HandleOnCurrentMoveEnd (RBMove move)
	{
		base.HandleOnCurrentMoveEnd (move);
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(this.ExecuteNextMoveCR());
	}

	public System.Collections.IEnumerator ExecuteNextMoveCR ()
	{
		// Sorting happens after the wait, so it reads the move manager's moves as they stand at
		// that moment.
		yield return new WaitForSeconds (RBGameProperties.AIMoveWaitTime);
        this.SortMoves();
        this.ExecuteNextMove();
	}

	private void ExecuteNextMove ()
	{
		// With an empty sorted list nothing is executed, not even an end-turn move.
		if (this.sortedMoveList.Count > 0)
		{
            // sortedMoveList is already in descending weight order, so this keeps that ranking
            // with end-turn moves dropped.
            List<RBMove> validMoves = this.sortedMoveList.Where (move => !TypeX.IsTypeOf<RBEndTurnMove>(move) && move.weight > 0).ToList();

            Debug.Log("HAND: " + this.model.hand.ToString() + " with " + validMoves.Count + " moves / Energy: " + this.model.Energy + " / AI level " + this.aiLevelPercentage);
            if (validMoves.Count > 0)
            {
                // Example: 10 moves at level 0.75 give ceil(10 × 0.25) = 3, so the pick comes from
                // the top three ranks. Level 0 allows any move, and level 1 gives 0, where
                // Random.Range(0, 0) returns 0, the best move.
                int normalMovesToExecute = (int)Math.Ceiling((double)(validMoves.Count * (1.0f - this.aiLevelPercentage)));

                int random = UnityEngine.Random.Range(0, normalMovesToExecute);

                float bestWeight = validMoves[random].weight;
                List<RBMove> bestCases = new List<RBMove>();
                for (int i = 0; i < validMoves.Count; i++)
                {
                    // Every move tied with the sampled weight is collected, so ties are chosen at
                    // random rather than by list position.
                    if (Mathf.Approximately(validMoves[i].weight, bestWeight))
                    {
                        bestCases.Add(validMoves[i]);
                    }
                }

                RBMove moveToExecute = ListX.Random(bestCases);
                for (int i = 0; i < validMoves.Count; i++)
                {
                    string selectedStr = (validMoves[i] == moveToExecute) ? " *** SELECTED ***" : string.Empty;
                    Debug.Log("OPTION " + i + ": " + validMoves[i].DebugInfo + selectedStr);

                }

                this.ExecuteMove(moveToExecute);
            }
            else
            {
                // Only zero-weight or end-turn moves are left, so a fresh end-turn move is issued.
                this.ExecuteMove(new RBEndTurnMove(this));
            }
		}
	}

    private void ExecuteMove(RBMove move)
    {
        this.aiMoveExecuter.ExecuteMove(move);
    }

    private void SortMoves()
    {
        // Moves with weight 0 or below are dropped, but end-turn moves are kept whatever their
        // weight.
        List<RBMove> validMoves = this.moveManager.validMoves.Where(move => move.weight > 0 || TypeX.IsTypeOf<RBEndTurnMove>(move)).ToList();
        // OrderBy is ascending and stable, so Reverse yields descending weights, with equal
        // weights in reverse of their original order.
        this.sortedMoveList = validMoves.OrderBy(move => move.weight).Reverse().ToList();
    }
}
