/// <summary>
/// Parameterless delegates behind IState's OnEnter and OnExit events.
/// </summary>
public delegate void OnEnterStateEvent();
public delegate void OnExitStateEvent();
