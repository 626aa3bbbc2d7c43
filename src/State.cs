using System;

/// <summary>
/// Base of every state run by a StateMachine. The machine sets context and machine when the state
/// is added, calls Init once, then Enter and Exit on each change and Reason and Update every frame
/// while the state is current. Subclasses call the base methods, so none of them is abstract.
/// </summary>
public abstract class State<T> : IState<T>
{
	#region Variables
	public event OnEnterStateEvent OnEnter;
	public event OnExitStateEvent OnExit;

	public StateMachine<T> machine { get; set; }
	public T context { get; set; }

	/// <summary>
	/// Seconds since the state was last entered, advanced by the machine's Update.
	/// </summary>
	public float elapsedTimeInState { get; internal set; }

	/// <summary>
	/// True from Enter until Exit, so only the machine's current state is active.
	/// </summary>
	public bool active { get; private set; }
	#endregion

	#region Properties
	/// <summary>
	/// The key the machine stores the state under: its class name.
	/// </summary>
	public string StateId
	{
		get { return GetType().Name; }
	}
	#endregion

	#region IState
	public virtual void Init()
	{
	}

	/// <summary>
	/// Marks the state active before OnEnter is raised, so handlers already see it as active.
	/// </summary>
	public virtual void Enter()
	{
		active = true;

		if (OnEnter != null)
			OnEnter();
	}

	public virtual void Reason()
	{
	}

	public virtual void Update(float deltaTime)
	{
	}

	public virtual void Exit()
	{
		active = false;

		if (OnExit != null)
			OnExit();
	}
	#endregion
}
