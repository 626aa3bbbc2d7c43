/*
 * Runs one AI robot's map turn, with a small helper that tweens a Transform between hex positions.
 * MoveController moves a Transform along a Vector3Tween toward a hex's world position, advanced by
 * its owner's Update calls, and raises onMoveEnd with the target coordinate when the tween
 * completes. RMRobotAIUserController starts the turn with a coroutine chain that checks the jet
 * pack, cloaking and whirlwind augments, then runs an AIMoveExecuterJob frame by frame until it
 * yields a weighted move list. It takes the highest-weight moves one at a time until one has a
 * walkable path, then walks the path one hex at a time, each step resumed from
 * robotController.onReady. The turn stops when energy runs out, the target is reached, a human
 * robot becomes adjacent, or a teleport starts a fresh planning pass.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathFind;

/// <summary>
/// Tween-driven mover for one Transform: MoveTo starts a tween, Update writes the tweened position
/// each frame, and OnComplete clears the move state and reports the reached hex.
/// </summary>
public class MoveController 
{
	private RMGridModel gridModel;
	private Transform transform;
    /// <summary>
    /// Reused for every move; OnComplete is attached per move rather than once in the constructor.
    /// </summary>
    private Vector3Tween targetPositionTween;
    /// <summary>
    /// Receives the coordinate given to the most recent MoveTo, not one read back from the
    /// Transform.
    /// </summary>
    public event System.Action<AxCoord> onMoveEnd;
	/// <summary>
	/// Gates Update, so the Transform is only written while a tween is running; putOnHex does not
	/// touch it.
	/// </summary>
	bool inMove = false;
    /// <summary>
    /// Set on every MoveTo from the horizontal direction only; for example, start x 3 and end x 1
    /// gives true.
    /// </summary>
    public bool isFliped { get; private set; }

    AxCoord targetHexCoord;

    float moveTime;

    public MoveController (RMGridModel gridModel, Transform transform)
    {
		this.gridModel = gridModel;
		this.transform = transform;

        isFliped = false;

        targetPositionTween = new Vector3Tween ("Robot move");
	}

    /// <summary>
    /// Detaches itself before notifying, so each MoveTo, which attaches the handler again, produces
    /// exactly one completion call.
    /// </summary>
    void OnComplete()
    {
        targetPositionTween.OnComplete -= OnComplete;

        inMove = false;

        if (null != onMoveEnd)
        {
            onMoveEnd(targetHexCoord);
        }
    }

    /// <summary>
    /// The start is the Transform's current position and the end is the grid's position for the
    /// hex, tweened over the given time with an ease-in-out curve.
    /// </summary>
    public void MoveTo (AxCoord hexCoord, float time, bool isFloating)
    {
        moveTime = time;
        targetHexCoord = hexCoord;

        if (null == transform)
        {
            Debug.Log ("MoveController: Transform is null (crash here Alex 3/8/17)");
        }

		Vector3 start = transform.position;
		Vector3 end = gridModel.RetrieveHexPosition(hexCoord);
		
		// Both ends are raised by the same 1 unit, so a floating robot keeps its height for the
		// whole tween instead of rising or sinking.
		if (true == isFloating)
		{
			start = start.AddY (1.0f);
			end = end.AddY (1.0f);
		}

		inMove = true;

        // Attached before Tween starts, so even a tween that finishes at once still reaches
        // OnComplete.
        targetPositionTween.OnComplete += OnComplete;
	    targetPositionTween.Tween (start, end, moveTime, AnimationCurveX.easeInOut);

        isFliped = end.x < start.x;
    }

	/// <summary>
	/// Snaps straight to the hex with no tween, no change to inMove and no onMoveEnd event.
	/// </summary>
	public void putOnHex(AxCoord hexCoord)
	{
		Vector3 targetPosition = gridModel.RetrieveHexPosition(hexCoord);
		
		transform.position = targetPosition;
	}

	/// <summary>
	/// The owner must call this every frame; Loop advances the tween by deltaTime and returns the
	/// position to apply.
	/// </summary>
	public void Update (float deltaTime) 
	{
		if (true == inMove)
		{
			transform.position = targetPositionTween.Loop (deltaTime);
		}
	}
}

/// <summary>
/// AI user controller. Turn flow: StartTurn, then augment checks, ExecuteNextMove,
/// CheckIsExecuterJobDone, Move, then CheckForMove stepping through MoveTo and EndCurrentMove until
/// a battle or turn-end event is dispatched.
/// </summary>
public class RMRobotAIUserController : RMRobotUserController
{
	MoveController moveController;

    /// <summary>
    /// The move chosen in CheckIsExecuterJobDone; CheckForMove reads its type, target robot and
    /// augment once the path is finished.
    /// </summary>
    AIMapMove currentAIMove;

    /// <summary>
    /// The hex this turn's walk aims for, which may be short of the move's own target; CheckForMove
    /// compares the robot's final hex with it.
    /// </summary>
    AxCoord currentTargetHexCoord;

    /// <summary>
    /// Produces aiMoveList, scored by the weight calculator chosen in the constructor.
    /// </summary>
    AIMoveExecuterJob aiMoveExecuterJob;

    /// <summary>
    /// Base ids EliteSentry and Kernel get the sentry weight calculator and every other character
    /// gets the enemy one; currentPath starts as an empty list so base-class checks see a non-null
    /// path before the first move.
    /// </summary>
    public RMRobotAIUserController ( RMScene scene, RMGrid grid, RMRobotModel model, RMRobotController robotController ):base(scene, grid, robotController)
	{
        currentPath = new List<HexData>();

        bool isSentry = model.user.Robot.Character.GetBaseID() == CharacterId.EliteSentry
                     || model.user.Robot.Character.GetBaseID() == CharacterId.Kernel;

        if (isSentry == true)
        {
            aiMoveExecuterJob = new AIMoveExecuterJob(robotController, new RMSentryRobotMoveWeightCalculator(scene, grid.model) );
        }
        else
        {
            aiMoveExecuterJob = new AIMoveExecuterJob(robotController, new RMEnemyRobotMoveWeightCalculator(scene, grid.model) );
        }
    }

    /// <summary>
    /// This class is not a MonoBehaviour, so its coroutines run on the shared MonoBehaviourProxy
    /// instance.
    /// </summary>
    public override void StartTurn()
    {
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ExecuteTurnFirstMove());
    }

    /// <summary>
    /// Each augment check is awaited in turn, including its pause, so all activations finish before
    /// any movement is planned.
    /// </summary>
    IEnumerator ExecuteTurnFirstMove()
    {
        yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckUseJetPack());
        yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckUseCloaking());
        yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckUseWhirlwind());

        ExecuteNextMove();
    }

    /// <summary>
    /// Uses the jet pack whenever it is equipped and charged, then waits 0.25 s before the next
    /// check.
    /// </summary>
    IEnumerator CheckUseJetPack()
    {
        AugmentModel augmentJetPack = robotController.model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.JetPack);
        if (augmentJetPack != null && augmentJetPack.IsCharged == true)
        {
            robotController.ActivateJetPack(augmentJetPack);
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Cloaking is only started when none is already in use, a charged one exists, and the grid
    /// returns at least one robot within radius 3 of this robot.
    /// </summary>
    IEnumerator CheckUseCloaking()
    {
        AugmentModel augmentCloakingInUse = robotController.model.user.Robot.augmentManager.RetrieveAugmentInUseByCategory(AugmentCategory.Cloaking);
        AugmentModel augmentCloakingCharged = robotController.model.user.Robot.augmentManager.RetrieveAugmentIsChargedByCategory(AugmentCategory.Cloaking);
        
        if (augmentCloakingInUse == null && augmentCloakingCharged != null)
        {
            int numberOfEnemies = grid.model.RetrieveRobotListInRadius(robotController.model.hexCoord, 3).Count;
            if (numberOfEnemies > 0)
            {
                robotController.ActivateCloaking(augmentCloakingCharged);
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    /// <summary>
    /// Whirlwind fires with a probability of 0.333 per counted robot within radius 2. For example,
    /// 1 robot gives about 33 %, 2 robots about 67 %, and 4 or more always fire because
    /// Random.value never exceeds 1.
    /// </summary>
    IEnumerator CheckUseWhirlwind()
    {
        AugmentModel augmentWhirlwindCharged = robotController.model.user.Robot.augmentManager.RetrieveAugmentIsChargedByCategory(AugmentCategory.Whirlwind);
        
        if (augmentWhirlwindCharged != null)
        {
            List<RMRobotController> robotsInRange = grid.model.RetrieveRobotListInRadius(robotController.model.hexCoord, 2);
            bool isT8 = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.isT8;
            
            int nEnemiesInRange = 0;
            // In a T8 tournament only non-AI robots count; otherwise every robot returned for the
            // radius counts.
            if (isT8)
            {
                for(int i = 0; i < robotsInRange.Count; i++)
                {
                    RMRobotController robot = robotsInRange[i];
                    if(robot.IsAI == false)
                    {
                        nEnemiesInRange++;
                    }
                }
            }
            else
            {
                nEnemiesInRange = robotsInRange.Count;
            }
            
            float probability = nEnemiesInRange * 0.333f;
            bool doIt = Random.value < probability;
            // The count check keeps the case of zero robots out even though its probability of 0
            // already fails the roll.
            if (nEnemiesInRange >= 1 && doIt)
            {
                robotController.ActivateWhirlwind(augmentWhirlwindCharged);
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Clears the path state so the base class does not treat the robot as still moving while the
    /// job plans, then polls the job from a coroutine.
    /// </summary>
    void ExecuteNextMove()
    {
        Debug.Log("ExecuteNextMove");

        currentPathHexIndex = 0;
        currentPath = null;

        aiMoveExecuterJob.Start();

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckIsExecuterJobDone());
    }

	/// <summary>
	/// Polls the job once per frame until it is done, then takes moves from aiMoveList in weight
	/// order until one yields a non-empty walkable path. If the list runs out first, the move and
	/// the turn both end.
	/// </summary>
	IEnumerator CheckIsExecuterJobDone()
    {
		while (aiMoveExecuterJob.IsDone == false) 
		{
			aiMoveExecuterJob.Update();
			
			yield return null;
		}

		double cost = 999; 
		bool hasFoundPath = false;
		AIMapMove aiMove = null; 
		AxCoord targetHexCoord = null;
		List<HexData> path = new List<HexData> ();
			
		while (hasFoundPath == false && aiMoveExecuterJob.aiMoveList.Count > 0)
		{
			aiMove = null;
			
			// Discards moves until one has a non-null, on-grid target or the list is empty;
			// RetrieveNextAIMove removes every move it returns.
			while (aiMoveExecuterJob.aiMoveList.Count > 0 && (aiMove == null || aiMove.targetCoord == null || grid.model.isCoordOnBounds(aiMove.targetCoord) == false))
			{
				aiMove = RetrieveNextAIMove (aiMoveExecuterJob.aiMoveList);
			}
			
			// A BattleForRobot move can still give null here when no walkable hex next to the
			// target robot is found, which sends the loop on to the next move.
			targetHexCoord = aiMove != null ? RetrieveAIMoveTargetCoord(aiMove) : null;

			if (aiMove != null && targetHexCoord != null)
			{
				HexData startHexData = robotController.model.RetrieveHexData();
				HexData endHexData = grid.model.RetrieveHexData(targetHexCoord);
				
				// Only the path's emptiness is used here; Move computes the walking path again
				// with FindPathHexData.
				path = PathFind.PathFind.FindPathHexDataCanWalkTo(startHexData, endHexData, robotController, out cost);
				
				hasFoundPath = path.Count > 0;
			}
			else
			{
				Debug.LogError("Didn't find an AI move with a valid target location. Issue that arose in in play test with Robin Jan 2017.");
			}
		}

		// On success the chosen move and this turn's target are stored before Move, because
		// CheckForMove reads both when the walk ends.
		if (hasFoundPath == true)
		{
			currentAIMove = aiMove;
			currentTargetHexCoord = targetHexCoord;
            
			Debug.Log("EXECUTE MAP MOVE - " + robotController.model.user.Robot.Character.robotId + " (" + currentAIMove.weight + "): " + currentAIMove.type);

			Move(currentTargetHexCoord);
		}
		else 
		{
			Debug.LogError("No path found for move.");
			robotController.EndCurrentMove();
			dispatchOnTurnEnd();
		}
    }

	/// <summary>
	/// For BattleForRobot the destination is the last hex of the grid's highest terrain gain,
	/// walkable list beside the target robot; any other type uses the move's own target coordinate.
	/// Both are then cut down to what this turn can reach.
	/// </summary>
	public AxCoord RetrieveAIMoveTargetCoord(AIMapMove aiMove)
	{
		if (aiMove.type == AIMapMoveType.BattleForRobot)
		{
			double cost = 999;
			AxCoord targetAdjacentCoord = aiMove.targetRobot.model.hexCoord;
			// The cost is returned by the grid call but not used further.
			List<HexData> gainedHexList = grid.model.RetrieveHighestTerrainGainAdjacentHexCanWalkTo(robotController, robotController.RetrieveRobotHexCostByMapAndHazard, robotController.model.hexCoord, targetAdjacentCoord, out cost);

			if (gainedHexList.Count > 0)
			{
				return RetrieveTargetCoordInThisTurn (gainedHexList.Last().hexCoord);
			}
			else
			{
				Debug.LogError("Couldn't find a hex adjacent to enemy for AI move, so returning null");
				return null;
			}
		}
		else
		{
			return RetrieveTargetCoordInThisTurn (aiMove.targetCoord);;
		}
	}

	/// <summary>
	/// Finds the walkable path to the target, then returns the path hex with the highest index that
	/// also appears in the robot's can-move-to list. Example: path [A, B, C, D] with reachable
	/// hexes {A, B, X} gives indices 0, 1 and -1, so B is returned. With no reachable hex on the
	/// path, index 0 is used; an empty path returns the robot's current hex.
	/// </summary>
	private AxCoord RetrieveTargetCoordInThisTurn(AxCoord targetCoord)
	{
		double cost = 999;
		HexData startHexData = grid.model.RetrieveHexData(robotController.model.hexCoord);
		HexData endHexData = grid.model.RetrieveHexData(targetCoord);

		// A start or end hex the grid cannot resolve makes the method return null, which the
		// caller treats as no valid target.
		if (startHexData == null || endHexData == null)
		{
			Debug.LogError("Returning null here as start hex or target hex are null. crash 18/5/17 when crashed during ai turn when ring of death was nearly done");
			return null;
		}

		List<HexData> canMoveToHexList = robotController.RetrieveCanMoveToHexList();
		List<HexData> path = PathFind.PathFind.FindPathHexDataCanWalkTo(startHexData, endHexData, robotController, out cost);

		if (path.Count == 0)
		{
			return robotController.model.hexCoord;
		}

		int maxIndexOfCanMoveTo = 0;

		foreach(HexData hex in canMoveToHexList)
		{
			int index = path.IndexOf(hex);
			if (index > maxIndexOfCanMoveTo)
			{
				maxIndexOfCanMoveTo = index;
			}
		}

		return path[maxIndexOfCanMoveTo].hexCoord;
	}

	/// <summary>
	/// Treats the first element's weight as the maximum and picks uniformly among all moves with
	/// exactly that weight. For example, weights [5, 5, 3] give each 5 a one-in-two chance. The
	/// list must be non-empty, and the picked move is removed so the next call moves on.
	/// </summary>
	private AIMapMove RetrieveNextAIMove(List<AIMapMove> moveList)
	{
		float maxWeight = moveList[0].weight;
		List<AIMapMove> allMovesWithMaxWeight = (from move in moveList where move.weight == maxWeight select move).ToList();
		int randomMove = Random.Range(0, allMovesWithMaxWeight.Count);
		AIMapMove returnItem = allMovesWithMaxWeight[randomMove];

		moveList.Remove(returnItem);

		return returnItem;
	}

    /// <summary>
    /// Replaces currentPath with a FindPathHexData path from the current hex and starts stepping
    /// from index 0; CheckForMove(true) marks the first step so move start is reported once.
    /// </summary>
    void Move( AxCoord targetHexCoord )
    {
		AxCoord currentHexCoord = robotController.model.hexCoord;

		HexData startHexData = grid.model.RetrieveHexData( currentHexCoord );
		HexData endHexData = grid.model.RetrieveHexData( targetHexCoord );
		
		double totalCost;
		currentPath = PathFind.PathFind.FindPathHexData(startHexData, endHexData, robotController, out totalCost);
		currentPathHexIndex = 0;
		
		CheckForMove (true);
    }

    /// <summary>
    /// A balloon move reuses the normal AI walk to the given hex.
    /// </summary>
    public override void BalloonTo(AxCoord coord)
    {
        Move( coord );
    }

    /// <summary>
    /// When both hexes are in fog, or both are off screen, the robot is placed on the hex at once
    /// and the next step follows immediately through EndCurrentMove. Otherwise the step is animated
    /// and resumed by onMoveEnd when robotController raises onReady.
    /// </summary>
    void MoveTo( HexData targetHexData, bool isFirstHex )
    {
        HexData currentHexData = grid.model.RetrieveHexData( robotController.model.hexCoord );

		Vector3 startHexWorldPosition = grid.model.HexToWorld(currentHexData.hexCoord);
		Vector3 endHexWorldPosition = grid.model.HexToWorld(targetHexData.hexCoord);

		bool checkStartOnScreen = scene.view.gameCamera.IsWorldPositionOnScreen(startHexWorldPosition);
		bool checkEndOnScreen = scene.view.gameCamera.IsWorldPositionOnScreen(endHexWorldPosition);

		bool areBothHexesInFog = currentHexData.hasFog && targetHexData.hasFog;
		bool hexIsCompletelyOffScreen = checkStartOnScreen == false && checkEndOnScreen == false;

		if (areBothHexesInFog == true || hexIsCompletelyOffScreen == true)
		{
			robotController.PutOnHex(targetHexData);
			robotController.CheckForHex(targetHexData);
			EndCurrentMove();
		}
		else
		{
			if (isFirstHex == true)
			{
				// Reports the whole path length once, on the first animated step only; a first
				// step that is snapped reports no move start.
				dispatchOnMoveStart(currentPath.Count);
			}

			robotController.MoveTo(targetHexData);
			
			robotController.onReady += onMoveEnd;
		}
    }

    /// <summary>
    /// Checked in order on every step: balloon if equipped, charged and no jet pack is in use;
    /// teleport if the move asks for it; another step while hexes remain and energy covers the next
    /// hex's Energy. If none applies, the walk is finished.
    /// </summary>
    void CheckForMove(bool isFirstMove)
    {
        AugmentModel augmentBalloon   = robotController.model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Balloon);
        
        if (augmentBalloon != null && augmentBalloon.IsCharged == true && robotController.isUsingJetPack == false)
        {
			Debug.Log("AI activating balloon");
            robotController.ActivateBalloon(augmentBalloon);
        }
        else if( currentAIMove.augmentIdToUse == AugmentId.Teleport )
        {
			Debug.Log("AI activating teleport");
            HexData targetHexData = grid.model.RetrieveHexData( currentAIMove.targetCoord );
            TeleportTo( targetHexData );
        }
        else if (currentPathHexIndex < currentPath.Count && robotController.model.Energy >= currentPath[currentPathHexIndex].Energy)
        {
            MoveTo(currentPath[currentPathHexIndex], isFirstMove);
        }
        else
        {
            // Move end is dispatched first; what follows depends on whether the robot stands on
            // this turn's target hex.
            DispatchOnMoveEnd();

            if (robotController.model.hexCoord == currentTargetHexCoord)
            {
                // A battle starts only when the move is BattleForRobot and the target robot is
                // adjacent now; in that case no turn-end event is dispatched here.
                if (currentAIMove.type == AIMapMoveType.BattleForRobot && grid.model.isAdjacent(robotController.model.hexCoord, currentAIMove.targetRobot.model.hexCoord))
                {
                    dispatchOnStartBattle(currentAIMove.targetRobot.model.user);
                }
                else
                {   
                    // A Shop move buys health only when the hex actually reached is a shop; the
                    // turn ends either way.
                    if (currentAIMove.type == AIMapMoveType.Shop)
                    {
                        HexData hexData = grid.model.RetrieveHexData(robotController.model.hexCoord);
                        if (hexData.IsShop == true)
                        {
                            BuyHealthInShop();
                        }
                    }

                    dispatchOnTurnEnd();
                }
            }
            else
            {
                dispatchOnTurnEnd();
            }
        }
    }

    /// <summary>
    /// Buys as many health points as the money covers, capped at the missing health, using integer
    /// division. Example with a cost of 10: max 100, health 70 and money 250 buy 25 points, leaving
    /// health 95 and money 0; with money 500 the buy is capped at 30, leaving health 100 and money
    /// 200.
    /// </summary>
    void BuyHealthInShop()
    {
        int missingHealth = robotController.model.user.Robot.maxHealth - robotController.model.user.Robot.Health;
        int unitsCanAfford = robotController.model.user.Robot.Money / RBGameProperties.HealthPointCost;
        unitsCanAfford = Mathf.Clamp(unitsCanAfford, 0, missingHealth);
        int totalCost = unitsCanAfford * RBGameProperties.HealthPointCost;
        robotController.model.user.Robot.Health += unitsCanAfford;
        robotController.model.user.Robot.Money -= totalCost;
    }

    /// <summary>
    /// Detaches from onReady before going on, because the next animated step in MoveTo attaches it
    /// again.
    /// </summary>
    void onMoveEnd()
    {
        robotController.onReady -= onMoveEnd;

        EndCurrentMove();
    }

    /// <summary>
    /// A dead robot only dispatches move end. A non-stealthed human robot next to this one
    /// interrupts the walk with a battle; otherwise the index advances and CheckForMove decides the
    /// next step.
    /// </summary>
    void EndCurrentMove()
    {
        if (robotController.model.user.Robot.isDead == true)
        {
            DispatchOnMoveEnd();
        }
        else
        {
            RMRobotController robotAdjacent = RetrieveAdjacentUserRobot();

            if (robotAdjacent != null && robotAdjacent.hasStealth == false )
            {
                dispatchOnStartBattle (robotAdjacent.model.user);
            }
            else
            {
                currentPathHexIndex ++;
                CheckForMove(false);
            }
        }
    }

    /// <summary>
    /// Returns the first non-AI robot the grid lists within radius 1, or null.
    /// </summary>
    RMRobotController RetrieveAdjacentUserRobot()
    {
        List<RMRobotController> adjacentRobotControllerList = grid.model.RetrieveRobotListInRadius (robotController.model.hexCoord, 1);

        foreach(RMRobotController currentRobot in adjacentRobotControllerList)
        {
            if (currentRobot.IsAI == false)
            {
                return currentRobot;
            }
        }

        return null;
    }

    /// <summary>
    /// When the teleport is allowed, the augment is used up and activated and the robot waits for
    /// onReady before replanning. Otherwise the move and the turn end at once.
    /// </summary>
    void TeleportTo( HexData hexData )
    {
        if( robotController.CanTeleport == true &&
            robotController.CanTeleportToHex( hexData ) == true )
        {
            AugmentModel augmentTeleport = robotController.model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Teleport);       
            augmentTeleport.UseUp();
            augmentTeleport.Activate();
            robotController.TeleportTo( hexData );
            
            robotController.onReady += HandleOnTeleportEnd;
        }
        else
        {
            Debug.Log("Robot " + robotController.model.user.Robot.RobotName + " can't teleport to target hex. robotController.CanTeleport = " + robotController.CanTeleport + ", robotController.CanTeleportToHex(hexData) = " + robotController.CanTeleportToHex(hexData));
            Debug.Log("Probably because it's dark.");
            robotController.EndCurrentMove();
            dispatchOnTurnEnd();
        }
    }

    /// <summary>
    /// A teleport does not end the turn: the path is cleared and a full planning pass runs again
    /// from the new hex.
    /// </summary>
    void HandleOnTeleportEnd()
    {
        Debug.Log("HandleOnTeleportEnd");

        robotController.onReady -= HandleOnTeleportEnd;

        currentPath.Clear();

        ExecuteNextMove();
    }

    /// <summary>
    /// The AI has no augment preparation to redo here.
    /// </summary>
    public override void CheckForAugments()
    {
    }

    /// <summary>
    /// The AI turn ends through its own dispatchOnTurnEnd calls, so nothing is cleaned up here.
    /// </summary>
    public override void EndTurn()
    {
    }

    /// <summary>
    /// Fleeing is not handled for the AI.
    /// </summary>
    public override void FleeTo(AxCoord moveToHex)
    {
    }

    /// <summary>
    /// No per-frame work is needed, because the turn is driven by coroutines on the proxy and by
    /// onReady callbacks.
    /// </summary>
    public override void Update(float deltaTime)
    {
    }
}
