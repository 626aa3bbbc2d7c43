/// <summary>
/// Phases of a pointer or touch point, including two pinch states.
/// </summary>
public enum InputPointState
{
	Released,
	Started,
	Tap,
	Stationary,
	Moving,
	Pinch1,
	Pinch2
}
