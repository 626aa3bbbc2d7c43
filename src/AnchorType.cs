/// <summary>
/// Screen edge or corner that UIAnchor snaps an object to.
/// </summary>
public enum AnchorType
{
	Top,
	Bottom,
	Left,
	Right,
	TopLeft,
	TopRight
}
