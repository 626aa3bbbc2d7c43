/// <summary>
/// Raised when a tween or a screen fade reaches its target.
/// </summary>
public delegate void OnCompleteEvent();
