/*
 * Play state that runs a nested cursor state machine. The nested machine starts in
 * RBPlayEmptyCursorState and holds a robot-dragging state plus one holding state per card kind.
 * Init builds the machine. Enter and Exit both reset it to the empty state, so a held-card state
 * never carries over across leaving and re-entering play. Update ticks the nested machine before
 * the base update.
 */
using CardGame;

public class RBPlayCursorState : StateRBCursor
{
	#region Members

	public StateMachineRBCursor stateMachine;
	
	#endregion
	
	#region State Methods

	/// <summary>
	/// Enter and Update use stateMachine, so Init must run before either of them.
	/// </summary>
	public override void Init()
	{
		CreateStateMachine();

		base.Init();
	}

	public override void Enter()
	{
		stateMachine.ChangeState("RBPlayEmptyCursorState");

		base.Enter();
	}

	public override void Exit()
	{
		stateMachine.ChangeState("RBPlayEmptyCursorState");

		base.Exit();
	}

	public override void Update(float deltaTime)
	{
		stateMachine.Update(deltaTime);
		
		base.Update(deltaTime);
	}

	private void CreateStateMachine()
	{
		// The nested states are given this state's context, so they work on the same cursor
		// object.
		stateMachine = new StateMachineRBCursor(context, new RBPlayEmptyCursorState());
		
		// Robot
		stateMachine.AddState(new RBPlayDraggingRobotCursorState());
		stateMachine.AddState(new RBPlayHoldingRBGlitchCardCursorState()); 
		stateMachine.AddState(new RBPlayHoldingRBHackCardCursorState()); 
		stateMachine.AddState(new RBPlayHoldingRBSwapCardCursorState()); 
		stateMachine.AddState(new RBPlayHoldingRBLockCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBUberGlitchCardCursorState()); 
		stateMachine.AddState(new RBPlayHoldingRBUberHackCardCursorState()); 
		stateMachine.AddState(new RBPlayHoldingRBUberSwapCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBUberLockCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBBoostCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBUpgradeEitherCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBUpgradeDefenceCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBUpgradeAttackCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBCashCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBEnergyCardCursorState());
		stateMachine.AddState(new RBPlayHoldingRBDamageCardCursorState());
	}
	#endregion
}
