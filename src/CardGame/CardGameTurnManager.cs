using System;
using System.Collections.Generic;

namespace CardGame
{
	///<summary>Dictates the flow of the game by defining when each player has control. Expects ownership over the sequence of rounds in the Card Game.</summary>
	public class CardGameTurnManager
	{
		#region Events
		public event Action<CardGameTurn> OnTurnStart;
		public event Action<CardGameTurn> OnTurnEnd;
		public event Action<CardGameRound> OnRoundStart;
		public event Action<CardGameRound> OnRoundEnd;
		#endregion
		#region References
		public List<ITurnable> turnOrder;	
		public CardGameRound currentRound;
		public List<CardGameRound> pastRounds;
		#endregion
		#region Properties
		public int RoundIndex { get; set; }
		#endregion

		public CardGameTurnManager ()
		{
			pastRounds = new List<CardGameRound>();
		}

		/// <summary>Initializes player turn order.</summary>
		public void Init (List<ITurnable> turnOrder)
		{
			this.turnOrder = turnOrder;
		}

		/// <summary>Starts a new round with the existing player turn order, and dispatched OnRoundStart.</summary>
		public virtual void StartNewRound()
		{
			StartNewRound(turnOrder);
		}

		/// <summary>Starts a new round with an updated player turn order, and dispatches OnRoundStart.</summary>
		public virtual void StartNewRound (List<ITurnable> _playerTurnOrder)
		{
			// The new list is stored in the round only, not in turnOrder, so a later parameterless
			// call uses the old order again.
			currentRound = new CardGameRound(this, _playerTurnOrder);
			currentRound.Name = "Round " + (RoundIndex+1);
			currentRound.RoundIndex = RoundIndex;
			currentRound.OnTurnStart += CurrentTurnStarted;
			currentRound.OnTurnEnd += CurrentTurnEnded;
			currentRound.OnRoundStart += CurrentRoundStarted;
			currentRound.OnRoundEnd += CurrentRoundEnded;
			// The round's start event fires inside this call, before the manager's own
			// OnRoundStart.
			currentRound.StartRound();

			if(OnRoundStart != null) OnRoundStart(currentRound);
		}

		/// <summary>Completes a round by adding it to pastRounds, increments roundIndex, and dispatches OnRoundEnd.</summary>
		protected virtual void CompleteRound()
		{	
			pastRounds.Add(currentRound);
			// Incremented after the round is stored, so the next round's name is one higher.
			RoundIndex++;

			if(OnRoundEnd != null) OnRoundEnd(currentRound);
		}

		/// <summary>Called when a new turn in the current round has started, dispatches OnTurnStart.</summary>
		protected void CurrentTurnStarted( CardGameTurn _startedTurn )
		{
			if(OnTurnStart != null)
			{
				OnTurnStart(_startedTurn);
			}
		}

		/// <summary>Called when a new turn in the current round has ended dispatches OnTurnEnd.</summary>
		protected void CurrentTurnEnded( CardGameTurn _endedTurn )
		{
			if(OnTurnEnd != null)
			{
				OnTurnEnd(_endedTurn);
			}
		}

		/// <summary>Called when the turnOrder has restarted on a new round.</summary>
		protected virtual void CurrentRoundStarted( CardGameRound _startedRound )
		{
		}

		/// <summary>Catches OnRoundEnd, then does some cleanup.</summary>
		protected virtual void CurrentRoundEnded (CardGameRound _endedRound)
		{
			if(currentRound != _endedRound)
			{
				UnityEngine.Debug.LogError(DebugX.LogString(this, "The ended round (" + _endedRound+ ") was not the current round (" + currentRound + "). This should never occur."));
			}

			// Round handlers are detached so a finished round cannot send more events through this
			// manager.
			currentRound.OnTurnEnd -= CurrentTurnEnded;
			currentRound.OnRoundEnd -= CurrentRoundEnded;

			CompleteRound();
		}
	}
}
