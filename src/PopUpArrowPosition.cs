/// <summary>
/// Side of a tutorial pop-up that its arrow points from. The value indexes the pop-up's arrow and
/// pivot lists, so those follow this order.
/// </summary>
public enum PopUpArrowPosition
{
	Up,
	Down,
	Left,
	Right,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}
