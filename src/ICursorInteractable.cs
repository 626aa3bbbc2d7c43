/*
 * Contract for objects that react to a card-game cursor: each cursor phase has a method and an
 * event of the same name, plus an interactability flag with its own change event.
 */
using System;
using CardGame;

public interface ICursorInteractable {
	event Action<CardGameCursor> OnCursorDown;
	event Action<CardGameCursor> OnCursorHold;
	event Action<CardGameCursor> OnCursorUp;
	event Action<CardGameCursor> OnCursorOver;
	event Action<CardGameCursor> OnCursorStay;
	event Action<CardGameCursor> OnCursorExit;
	event Action<bool> OnChangeIsInteractable;

	bool IsInteractable { get; }

	/// <summary>
	/// These six methods pair by name with the six cursor events above, from down and hold through
	/// up, over, stay and exit.
	/// </summary>
	void CursorDown(CardGameCursor cursor);
	void CursorHold(CardGameCursor cursor);
	void CursorUp(CardGameCursor cursor);
	void CursorOver(CardGameCursor cursor);
	void CursorStay(CardGameCursor cursor);
	void CursorExit(CardGameCursor cursor);
}
