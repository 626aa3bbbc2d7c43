/// <summary>
/// Parameterless delegates for drag-start and drag-stop notifications.
/// </summary>
public delegate void OnStartDraggingEvent();
public delegate void OnStopDraggingEvent();
