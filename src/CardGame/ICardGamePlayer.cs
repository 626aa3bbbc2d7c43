/*
 * Describes a named, turn-taking card game player with a team and activation events.
 */
using System;

namespace CardGame {
	public interface ICardGamePlayer : INameable, ITurnable
	{
		event System.Action OnSetActive;
		event System.Action OnSetInactive;

		CardGameTeam Team { get; set; }
		bool IsActive { get; }
	}
}
