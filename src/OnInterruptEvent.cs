/// <summary>
/// Raised by a tween that is stopped before it reaches its target.
/// </summary>
public delegate void OnInterruptEvent();
