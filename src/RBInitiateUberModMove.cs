/// <summary>
/// Abstract base for uber-mod moves. It tags the move with the Uber chain type, keeps the target
/// robot and uber card, and leaves subclasses to name the mod type. Validity is only the base
/// energy check, and an energy shortfall adds a priority-1 reason.
/// </summary>
public abstract class RBInitiateUberModMove : RBMove {
	public RBRobot targetRobot { get; private set; }
	public RBUberModCard uberModCard { get; private set; }
	public bool IsTargetOpponent { get { return(player.model != targetRobot); } }
	public abstract UberModType uberModType { get; }

	public RBInitiateUberModMove(RBPlayerController player, RBRobot targetRobot, RBUberModCard uberModCard, int energyCost, float weighting = 1f) : base(player, energyCost, weighting) {
		chainMoveType = ChainMoveType.Uber;
		this.targetRobot = targetRobot;
		this.uberModCard = uberModCard;
	}

	protected override bool GetValidState() {
		return (base.GetValidState());
	}

	protected override void CreateInvalidReasons() {
		if (player.model.Energy < energyCost) {
			invalidReasons.Add(new RBMoveError(1, "Uber mod costs " + energyCost));
		}

		base.CreateInvalidReasons();
	}
}
