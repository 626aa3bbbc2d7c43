/// <summary>
/// Turns an initiated move into work for the scene's state machine. Each method copies the move's
/// data into a definition or field on a named state, then switches the machine to that state. The
/// state is fetched by the same name later passed to ChangeState, and its data is set before the
/// switch. Hack, glitch, swap, lock and damage moves also send a UseToken analytics event with the
/// card type, while uber-mod and attack moves send none. The move manager calls these from its
/// complex-move check just before the move's own Execute.
/// </summary>
public class RBComplexMoveExecuter {
	private RBScene scene;
	private RBPlayerController robotController;

	public RBComplexMoveExecuter(RBScene scene, RBPlayerController robotController) {
		this.scene = scene;
		this.robotController = robotController;
	}

	public void ExecuteHackMove(RBMove move) {
		// A cast to the wrong move type throws InvalidCastException; the move manager passes only
		// moves it has type-checked.
		RBInitiateHackMove hackMove = (RBInitiateHackMove)move;
		HackDefinition hackDefinition = new HackDefinition();
		hackDefinition.hackMove = hackMove;
		// The acting player's robot is recorded as the modder.
		hackDefinition.modder = hackMove.player.model;
		hackDefinition.hackCard = hackMove.hackCard;
		hackDefinition.targetSlot = hackMove.targetSlot;

		RBHackState hackState = (RBHackState)scene.model.StateMachine.GetState("RBHackState");
		hackState.hackDefinition = hackDefinition;
		scene.model.StateMachine.ChangeState("RBHackState");

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, hackMove.hackCard.cardType.ToString());
	}

	public void ExecuteGlitchMove(RBMove move) {
		RBInitiateGlitchMove glitchMove = (RBInitiateGlitchMove)move;
		GlitchDefinition glitchDefinition = new GlitchDefinition();
		glitchDefinition.glitchMove = glitchMove;
		glitchDefinition.modder = glitchMove.player.model;
		glitchDefinition.glitchCard = glitchMove.glitchCard;
		glitchDefinition.targetSlot = glitchMove.targetSlot;
		// Glitch is the only mod here that also carries a value from the move.
		glitchDefinition.glitchValue = glitchMove.glitchValue;

		RBGlitchState glitchState = (RBGlitchState)scene.model.StateMachine.GetState("RBGlitchState");
		glitchState.glitchDefinition = glitchDefinition;
		scene.model.StateMachine.ChangeState("RBGlitchState");

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, glitchMove.glitchCard.cardType.ToString());
	}

	public void ExecuteSwapMove(RBMove move) {
		RBInitiateSwapMove swapMove = (RBInitiateSwapMove)move;
		SwapDefinition swapDefinition = new SwapDefinition();
		swapDefinition.swapMove = swapMove;
		swapDefinition.modder = swapMove.player.model;
		swapDefinition.swapCard = swapMove.swapCard;
		swapDefinition.fromSlot = swapMove.fromSlot;
		// Swap keeps both ends, the source and destination slots, unlike the single-target mods.
		swapDefinition.toSlot = swapMove.toSlot;

		RBSwapState swapState = (RBSwapState)scene.model.StateMachine.GetState("RBSwapState");
		swapState.swapDefinition = swapDefinition;
		scene.model.StateMachine.ChangeState("RBSwapState");

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, swapMove.swapCard.cardType.ToString());
	}

	public void ExecuteLockMove(RBMove move) {
		RBInitiateLockMove lockMove = (RBInitiateLockMove)move;
		LockDefinition lockDefinition = new LockDefinition();
		lockDefinition.lockMove = lockMove;
		lockDefinition.modder = lockMove.player.model;
		lockDefinition.lockCard = lockMove.lockCard;
		lockDefinition.targetSlot = lockMove.targetSlot;

		RBLockState lockState = (RBLockState)scene.model.StateMachine.GetState("RBLockState");
		lockState.lockDefinition = lockDefinition;
		scene.model.StateMachine.ChangeState("RBLockState");

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, lockMove.lockCard.cardType.ToString());
	}

	/// <summary>
	/// No definition object here: the move itself is handed to the state.
	/// </summary>
	public void ExecuteUberModMove(RBInitiateUberModMove uberModMove) {
		RBUberModState uberModState = (RBUberModState)scene.model.StateMachine.GetState("RBUberModState");
		uberModState.uberModMove = uberModMove;
		scene.model.StateMachine.ChangeState("RBUberModState");
	}

	public void ExecuteDamageMove(RBInitiateDamageMove damageMove) {
		RBDamageState damageState = (RBDamageState)scene.model.StateMachine.GetState("RBDamageState");
		damageState.damageMove = damageMove;
		scene.model.StateMachine.ChangeState("RBDamageState");

		AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, damageMove.damageCard.cardType.ToString());
	}

	public void ExecuteAttackMove(RBMove move) {
		RBInitiateAttackMove attackMove = (RBInitiateAttackMove)move;
		AttackDefinition attackDefinition = new AttackDefinition();
		attackDefinition.attackMove = attackMove;
		attackDefinition.attacker = attackMove.player.model;
		attackDefinition.defender = attackMove.targetPlayer;
		// Attack and defence values are read from the boosted values at the moment the move
		// executes.
		attackDefinition.initialAttackValue = attackMove.player.model.BoostedAttackValue;
		attackDefinition.initialDefenceValue = attackMove.targetPlayer.BoostedDefenceValue;

		RBAttackState attackState = (RBAttackState)scene.model.StateMachine.GetState("RBAttackState");
		attackState.attackDefinition = attackDefinition;
		scene.model.StateMachine.ChangeState("RBAttackState");
	}
}
