/*
 * Keeps the player list and tracks which player is active. It raises events when players are added
 * or removed and when the active player changes. CardGamePlayer subscribes to OnChangeActivePlayer
 * to raise its own active and inactive events.
 */
using System.Collections.Generic;

namespace CardGame
{
	public class CardGamePlayerManager
	{
		public List<ICardGamePlayer> players;
		protected ICardGamePlayer activePlayer;

		public CardGamePlayerManager ()
		{
			players = new List<ICardGamePlayer>();
		}

		public ICardGamePlayer ActivePlayer
		{
			get { return activePlayer; }
			set
			{
				// Assigning the current player again does nothing, so the event fires only on a
				// real change. On the first assignment the previous value is null.
				if(value == activePlayer)
				{
					return;
				}

				ICardGamePlayer lastActivePlayer = activePlayer;

				activePlayer = value;

				if(OnChangeActivePlayer != null)
				{
					OnChangeActivePlayer(lastActivePlayer, activePlayer);
				}

			}
		}

		public delegate void OnAddPlayerEvent(ICardGamePlayer _player);
		public event OnAddPlayerEvent OnAddPlayer;

		public delegate void OnRemovePlayerEvent(ICardGamePlayer _player);
		public event OnRemovePlayerEvent OnRemovePlayer;

		public delegate void OnChangeActivePlayerEvent(ICardGamePlayer _lastActivePlayer, ICardGamePlayer _newActivePlayer);
		public event OnChangeActivePlayerEvent OnChangeActivePlayer;

		public void AddPlayer (ICardGamePlayer _player)
		{
			players.Add(_player);

			if(OnAddPlayer != null) OnAddPlayer(_player);
		}

		public void RemovePlayer (ICardGamePlayer _player)
		{
			// OnRemovePlayer fires even when the player was not in the list.
			players.Remove(_player);

			if(OnRemovePlayer != null) OnRemovePlayer(_player);
		}
	}
}
