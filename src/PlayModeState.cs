/// <summary>
/// Play-mode state: stopped, playing or paused.
/// </summary>
public enum PlayModeState
{
	Stopped,
	Playing,
	Paused
}
