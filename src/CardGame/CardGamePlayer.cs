using System;

namespace CardGame
{
	///<summary>This the the default class that provides a implementation for a player in a CardGame, including logic for turns and teams.</summary>
    public class CardGamePlayer : ICardGamePlayer, INameable, ITurnable
    {
    	///<summary>Constructor so that we have to pass in the reference to CardGamePlayerManager and not internally set it via the ICardGamePlayers</summary>
    	public CardGamePlayer (CardGamePlayerManager _playerManager, CardGameTeam _team = null)
    	{
    		PlayerManager = _playerManager;
    		Team = _team;

    		// Every player keeps this subscription for as long as the manager lives.
    		PlayerManager.OnChangeActivePlayer += HandleOnChangeActivePlayer;
    	}

    	public string Name { get; set; }
    	public CardGamePlayerManager PlayerManager { get; set; }
		public CardGameTeam Team { get; set; }

		public event Action OnSetActive;
    	public event Action OnSetInactive;
    	public bool IsActive { get { return PlayerManager.ActivePlayer == this; } }

    	public event Action<CardGameTurn> OnStartTurn;
    	public event Action<CardGameTurn> OnEndTurn;
    	public CardGameTurn Turn { get; set; }
    	public bool IsCurrentTurn { get { return Turn != null; } }

		public virtual void StartTurn (CardGameTurn _turn)
		{
			Turn = _turn;
			// Becoming active here raises OnSetActive before OnStartTurn.
			PlayerManager.ActivePlayer = this;

			if(OnStartTurn != null) OnStartTurn(Turn);
		}

		public virtual void EndTurn ()
		{
			// Listeners still see the turn before it is cleared. Ending does not change the active
			// player.
			if(OnEndTurn != null) OnEndTurn(Turn);

			Turn = null;
		}

		private void HandleOnChangeActivePlayer (ICardGamePlayer _lastActivePlayer, ICardGamePlayer _newActivePlayer)
		{
			// When a player hands control to itself, the manager's setter has already returned
			// without raising the event.
			if(_lastActivePlayer == this)
			{
				if(OnSetInactive != null) OnSetInactive();
			}
			else if(_newActivePlayer == this)
			{
				if(OnSetActive != null) OnSetActive();
			}
		}
    }
}
