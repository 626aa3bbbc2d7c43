/// <summary>
/// State in a StateMachine over a context of type T, with lifecycle methods and events.
/// </summary>
public interface IState<T> {
	event OnEnterStateEvent OnEnter;
	event OnExitStateEvent OnExit;
	StateMachine<T> machine{get;set;}
	T context{get;set;}

	void Init();

	void Enter();
	void Reason();
	void Update(float deltaTime);
	void Exit();
}
