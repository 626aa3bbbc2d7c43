/*
 * Declares a deck over one card type that exposes only a draw event.
 */
namespace CardGame {
	public interface IDeck<T> where T : ICard{
		event OnDrawEvent OnDraw;
	}
}
