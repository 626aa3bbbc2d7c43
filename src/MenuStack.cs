using System.Collections.Generic;

/// <summary>
/// The stack of screens a menu runs through: the top screen is the one processed.
/// </summary>
public class MenuStack
{
	private readonly Stack<IScreen> screens = new Stack<IScreen>();

	public IScreen Top
	{
		get { return screens.Count > 0 ? screens.Peek() : null; }
	}

	public void Push(IScreen screen)
	{
		screens.Push(screen);
		screen.OnEnter();
	}

	public IScreen Pop()
	{
		IScreen screen = screens.Pop();
		screen.OnExit();
		return screen;
	}

	public void Process()
	{
		if (Top != null)
		{
			Top.Process(this);
		}
	}
}
