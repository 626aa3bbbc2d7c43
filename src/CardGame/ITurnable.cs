namespace CardGame {
	/// <summary>
	/// Something that takes turns: a turn starts it with itself and ends it.
	/// </summary>
	public interface ITurnable {
		void StartTurn(CardGameTurn _turn);
		void EndTurn();
	}
}
