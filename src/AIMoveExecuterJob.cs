/*
 * Wraps one robot's move scoring as a ThreadedJob: ThreadFunction replaces aiMoveList with the
 * calculator's ranked list, and until it runs readers see the empty list set in the constructor.
 */
using System.Collections.Generic;

public class AIMoveExecuterJob : ThreadedJob {
	private RMRobotController robotController;
	private RMRobotMoveWeightCalculator moveWeightCalculator;
	public List<AIMapMove> aiMoveList { get; private set; }

	public AIMoveExecuterJob(RMRobotController robotController, RMRobotMoveWeightCalculator moveWeightCalculator) {
		aiMoveList = new List<AIMapMove>();
		this.robotController = robotController;
		this.moveWeightCalculator = moveWeightCalculator;
	}

	protected override void ThreadFunction() {
		aiMoveList = moveWeightCalculator.RetrieveAIMoveList(robotController);
	}
}
