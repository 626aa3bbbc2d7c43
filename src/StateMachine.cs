using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one current state out of the states added to it, each stored under its class name. The
/// initial state is added and entered by the constructor.
/// </summary>
public class StateMachine<T>
{
	#region Variables
	private readonly T context;
	private readonly Dictionary<string, State<T>> states = new Dictionary<string, State<T>>();

	public State<T> currentState { get; private set; }

	/// <summary>
	/// Raised after each change, once the new state has entered, with the types of the last and
	/// the new state.
	/// </summary>
	public event Action<Type, Type> OnStateChanged;
	#endregion

	#region Constructors
	public StateMachine(T context, State<T> initialState)
	{
		this.context = context;

		AddState(initialState);

		currentState = initialState;
		currentState.elapsedTimeInState = 0f;
		currentState.Enter();
	}
	#endregion

	#region Methods
	/// <summary>
	/// The state is registered before its Init runs, so Init can already find it through GetState.
	/// </summary>
	public void AddState(State<T> state)
	{
		state.machine = this;
		state.context = context;
		states[state.StateId] = state;

		state.Init();
	}

	/// <summary>
	/// Null when no state was added under that name.
	/// </summary>
	public State<T> GetState(string stateName)
	{
		State<T> state;
		states.TryGetValue(stateName, out state);
		return state;
	}

	/// <summary>
	/// Changing to the current state exits and enters it again. A name that was never added logs an
	/// error and leaves the current state running.
	/// </summary>
	public void ChangeState(string stateName)
	{
		State<T> newState = GetState(stateName);
		if (newState == null)
		{
			Debug.LogError("StateMachine<" + typeof(T).Name + ">: no state named " + stateName);
			return;
		}

		State<T> lastState = currentState;
		lastState.Exit();

		currentState = newState;
		currentState.elapsedTimeInState = 0f;
		currentState.Enter();

		if (OnStateChanged != null)
			OnStateChanged(lastState.GetType(), newState.GetType());
	}

	public void ChangeState<S>() where S : State<T>
	{
		ChangeState(typeof(S).Name);
	}

	/// <summary>
	/// The current state's time advances first, then it reasons about a change; Update goes to
	/// whichever state is current after that.
	/// </summary>
	public void Update(float deltaTime)
	{
		currentState.elapsedTimeInState += deltaTime;
		currentState.Reason();
		currentState.Update(deltaTime);
	}
	#endregion
}
