using System;
using System.Collections.Generic;

namespace CardGame
{
	///<summary>A round is everything a user can play, or can be thought of as a time in which all cards unexposed to the opponent can be "collapsed" into their final state.</summary>
	public class CardGameRound : INameable
    {
        #region Events
        public event Action<CardGameTurn>	OnTurnStart;
        public event Action<CardGameTurn>	OnTurnEnd;
        public event Action<CardGameRound>	OnRoundStart;
        public event Action<CardGameRound>	OnRoundEnd;	
        #endregion
        #region Properties
        private string name = "Standard Round";	
        public string Name	{ get { return name; } set { name = value; } }
        public CardGameTurnManager turnManager;
        public IList<ITurnable> turnOrder;
        protected int turnIndex;	
        #endregion
        #region References
        public CardGameTurn currentTurn;
        public List<CardGameTurn> pastTurns;	
        #endregion

        public CardGameRound (CardGameTurnManager _turnManager, IList<ITurnable> _turnOrder)
        {
            turnManager = _turnManager;
            turnOrder = _turnOrder;
            pastTurns = new List<CardGameTurn>();
        }	
        public int RoundIndex { get; set; }
        public int TurnIndex {	get { return turnIndex; } set	{ turnIndex = value; } }
        /// <summary>Starts a round and calls OnRoundStart</summary>
        public void StartRound()
        {
            StartRound(turnOrder, 0);
        }	
        /// <summary>Starts a round and calls OnRoundStart with a new specified turn order.</summary>
        public void StartRound(IList<ITurnable> _turnOrder, int _turnIndex)
        {
            turnOrder = _turnOrder;
            turnIndex = _turnIndex;

            if(OnRoundStart != null) OnRoundStart(this);
        }	
        /// <summary>Ends a round and calls OnRoundEnd</summary>
        public void EndRound()
        {
            if(OnRoundEnd != null) OnRoundEnd(this);
        }	
        /// <summary>Starts a new turn using the next ITurnable in the turn order list.</summary>
        public virtual void StartNewTurn()
        {
            // Throws when turnIndex is past the end of turnOrder, which is the case after the last
            // turn of a round.
            StartNewTurn(turnOrder[turnIndex]);
        }
        /// <summary>Starts a new turn using the specified ITurnable in the turn order list.</summary>
        public virtual void StartNewTurn (ITurnable _player)
        {
            currentTurn = new CardGameTurn(this, _player);
            // Turn numbers count from 1 while RoundIndex counts from 0. turnIndex 0 in RoundIndex
            // 0 reads "Turn 1 in Round 0".
            currentTurn.Name = "Turn " + (turnIndex + 1) + " in Round " + RoundIndex + " controlled by "+ _player + ".";
            currentTurn.TurnIndex = turnIndex;
            currentTurn.OnTurnStart += CurrentTurnStarted;
            currentTurn.OnTurnEnd += CurrentTurnEnded;		
            // CurrentTurnStarted must be subscribed before this call, because the start event
            // fires inside it.
            currentTurn.StartTurn();
        }	
        /// <summary>Catches OnStartTurn event, passes it along</summary>
        public virtual void CurrentTurnStarted (CardGameTurn _turn)
        {
            if(OnTurnStart != null) OnTurnStart(_turn);
        }	
        /// <summary>Catches OnEndTurn event, stops listening, and completes turn.</summary>
        public virtual void CurrentTurnEnded (CardGameTurn _turn)
        {
            if(currentTurn != _turn)
            {
                DebugX.LogError(this, "The ended turn was not the current turn. This should never occur.");
            }

            // OnTurnStart stays subscribed, which is harmless because each turn starts only once.
            currentTurn.OnTurnEnd -= CurrentTurnEnded;
            CompleteTurn();
        }	
        /// <summary>Does cleanup for an ended turn, including storing it to pastTurns and incrementing the turnIndex.
        /// Also, calls EndRound if all players have completed their turn.</summary>
        protected virtual void CompleteTurn()
        {
            pastTurns.Add(currentTurn);
            // The index moves on before OnTurnEnd fires, so listeners see the index of the next
            // turn.
            TurnIndex++;

            if(OnTurnEnd != null) OnTurnEnd(currentTurn);

            // The round ends on its own after the last turn. The next turn has to be started from
            // outside.
            if(turnIndex >= turnOrder.Count)
            {
                EndRound();
            }
        }
        /// <summary>Checks to see if this is the last turn in the round.</summary>
        public virtual bool IsLastTurn (CardGameTurn _turn)
        {
            return _turn.TurnIndex == turnOrder.Count - 1;
        }
        /// <summary>Returns the current turn's owner.</summary>
	    public ITurnable CurrentTurnOwner
		{
			// Out of range once the last turn has completed.
			get { return turnOrder[TurnIndex]; }
		}
        /// <summary>Returns the next turn's owner (wraps around turnOrder).</summary>
		public ITurnable NextTurnOwner
		{
			get
			{
				int nextIndex = TurnIndex + 1;
			
				// Wraps to the first player, so the last player's next owner is the first one.
				if(nextIndex >= turnOrder.Count)
				{
					nextIndex = 0;
				}
			
				return turnOrder[nextIndex];
			}
		}	
    }
}
