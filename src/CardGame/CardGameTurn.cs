using System;

namespace CardGame
{
	///<summary>A turn is everything a player can do at once to another player.</summary>
    public class CardGameTurn : INameable
    {
        #region Events
        public event Action<CardGameTurn> OnTurnStart;
        public event Action<CardGameTurn> OnTurnEnd;
        #endregion
        #region Properties
        public string Name 	{ get; set; }
        public int TurnIndex 	{ get; set; }
        #endregion
        #region References
        public CardGameRound round;
        public ITurnable owner;
        #endregion

        public CardGameTurn (CardGameRound _round, ITurnable _owner)
        {
            round = _round;
            owner = _owner;
        }

        /// <summary>Starts the turn and calls OnTurnStart.</summary>
        public virtual void StartTurn()
        {
            // The owner goes first, so the player is already active when the start event fires.
            owner.StartTurn(this);
			if(OnTurnStart != null) OnTurnStart(this);
        }

        /// <summary>Ends the turn and calls OnTurnEnd.</summary>
        public void EndTurn()
        {
			// The owner clears its Turn before the end event moves the round forward.
			owner.EndTurn();
			if(OnTurnEnd != null) OnTurnEnd(this);
        }
    }
}
