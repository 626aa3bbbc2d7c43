/*
 * Runs the map hazards at the end of a round. RMCheckHazardState acts as a dispatcher: on the last
 * turn it walks Current, Earthquake, Meteor, Guards and Ring in that order. For each hazard that
 * the map has and that is ready, it switches to the matching hazard state. Each hazard state plays
 * its effect and then switches back to RMCheckHazardState unless the arena has ended. The
 * per-hazard flags are kept across these visits, so the walk resumes after the hazards already
 * handled. When none is left, the flags are cleared and control goes to RMCheckDeepCloneState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//============================================
public class RMCheckHazardState : RMState
{
	//============================================
	private bool hasCheckedCurrent;
	/// <summary>
	/// These flags persist between entries of the state and are cleared only in Init and after a
	/// full pass, so each hazard fires at most once per pass.
	/// </summary>
	private bool hasCheckedEarthquake;
	private bool hasCheckedMeteor;
	private bool hasCheckedRing;
	private bool hasCheckedGuards;
	
	//============================================
	public RMCheckHazardState()
	{
		
	}
	
	//============================================
	public override void Init ()
	{
		ResetHazardList ();
		
		base.Init ();
	}

	//============================================
	public override void Enter()
	{
		// On any turn but the last, hazards are skipped entirely and the flags are left untouched.
		if (context.scene.game.turnManager.IsLastTurn) 
		{
			Debug.Log ("RMCheckHazardState: CheckForHazard");
			CheckForHazard ();
		} 
		else 
		{
			Debug.Log ("ChangeState RMCheckDeepCloneState from after turn state");
			context.stateMachine.ChangeState ("RMCheckDeepCloneState");
		}

		base.Enter ();
	}
	
	//============================================
	private void CheckForHazard()
	{
		RMGridModel gridModel = context.scene.model.grid.model;

		if (gridModel.mapProperties.HasHazard ("Current") && !hasCheckedCurrent) 
		{
			Debug.Log ("RMCheckHazardState: Current");
			// The flag is set before the readiness test so that the recursive call below moves on
			// to the next hazard instead of retesting this one. For example, on a map with Current
			// and Ring where Current is not ready, the method recurses once and then enters
			// RMHazardRingState.
			hasCheckedCurrent = true;
            if (gridModel.currentModel.CheckIsReady()) 
			{
				context.scene.model.stateMachine.ChangeState ("RMHazardCurrentState");
			} 
			else 
			{
				CheckForHazard();
			}
		} 
		else if (gridModel.mapProperties.HasHazard ("Earthquake") && !hasCheckedEarthquake) 
		{
			Debug.Log ("RMCheckHazardState: Earthquake");
			hasCheckedEarthquake = true;
            if (gridModel.earthquakeModel.CheckIsReady()) 
			{
				context.scene.model.stateMachine.ChangeState ("RMHazardEarthquakeState");
			} 
			else 
			{
				CheckForHazard();
			}
		} 
		else if (gridModel.mapProperties.HasHazard ("Meteor") && !hasCheckedMeteor) 
		{
			Debug.Log ("RMCheckHazardState: Meteor");
			hasCheckedMeteor = true;
            if (gridModel.meteorModel.CheckIsReady())
			{
				context.scene.model.stateMachine.ChangeState ("RMHazardMeteorState");
			} 
			else 
			{
				CheckForHazard();
			}
		} 
		else if (gridModel.mapProperties.HasHazard ("Guards") && !hasCheckedGuards) 
		{
			Debug.Log ("RMCheckHazardState: Guards");
			hasCheckedGuards = true;
            if (gridModel.guardModel.CheckIsReady()) 
			{
				context.scene.model.stateMachine.ChangeState ("RMHazardGuardState");
			} 
			else 
			{
				CheckForHazard();
			}
		} 
		else if (gridModel.mapProperties.HasHazard ("Ring") && !hasCheckedRing) 
		{
			Debug.Log ("RMCheckHazardState: Ring");
			hasCheckedRing = true;
            if (gridModel.ringModel.CheckIsReady()) 
			{
				context.scene.model.stateMachine.ChangeState ("RMHazardRingState");
			} 
			else 
			{
				CheckForHazard();
			}
		} 
		else 
		{
			// Clearing here readies the flags for the next round's pass. If the arena has ended,
			// no state change is made from here.
			ResetHazardList ();

			if (!context.scene.model.HasArenaEnded) 
			{
				Debug.Log ("ChangeState RMCheckDeepCloneState from after hazard checks");
				context.stateMachine.ChangeState ("RMCheckDeepCloneState");
			}
		}
	}

	//============================================
	private void ResetHazardList()
	{
		hasCheckedCurrent = false;
		hasCheckedEarthquake = false;
		hasCheckedMeteor = false;
		hasCheckedRing = false;
		hasCheckedGuards = false;
	}
}
	

//============================================
public class RMHazardCurrentState : RMState
{
	//============================================
	private int endRobotCount;
	/// <summary>
	/// Robots alive at entry; the count of finished pushes is compared against this list's size.
	/// </summary>
	private List<RMRobot> robotList;
	
	//============================================
	public RMHazardCurrentState()
	{
		
	}

	//============================================
	public override void Enter()
	{
		endRobotCount = 0;

		// One random direction is drawn per entry and shared by every robot, so all of them are
		// pushed the same way.
		AxCoord nextCoord = HexMath.RandomAxDirection ();
		robotList = context.scene.model.retrieveAliveRobotList();
		List<AxCoord> nextCoordList = new List<AxCoord> ();

		MonoSingleton<AudioManager>.Instance.PlaySFX (MonoSingleton<MapAudioDatabase>.Instance.Current, MonoSingleton<MapAudioDatabase>.Instance.CurrentLevel);

		for (int i = 0; i < robotList.Count; i++) {
			RMRobotController robotController = robotList [i].controller;
			robotController.OnPushEnd += HandleOnRobotPushEnd;

			int distance = context.scene.model.grid.model.currentModel.distance;
			// nextCoordList holds the end coordinates of the robots already pushed in this loop
			// and is passed to each later PushTo call.
			AxCoord endCoord = robotController.PushTo (nextCoord, distance, nextCoordList);

			Transform fx = context.scene.model.poolManager.retrievePoolInstance ("CurrentFX").transform;
			fx.transform.position = context.scene.model.grid.model.RetrieveHexPosition (robotController.model.hexCoord);

			nextCoordList.Add (endCoord);	
		}

		context.scene.view.gameCamera.PlayCurrentWaveEffect ();

		base.Enter ();
	}

	//============================================
	public override void Exit ()
	{
		if (robotList != null) 
		{
			for (int i = 0; i < robotList.Count; i++) 
			{
				robotList [i].controller.OnPushEnd -= HandleOnRobotPushEnd;
			}
		}

		base.Exit ();
	}
	
	//============================================
	public override void Update (float deltaTime)
	{
		for (int i = 0; i < robotList.Count; i++) 
		{
			robotList [i].controller.Update (deltaTime);
		}

		base.Update (deltaTime);
	}

	//============================================
	private void HandleOnRobotPushEnd()
	{
		// Counts finished pushes. With three alive robots, the third OnPushEnd reaches the list
		// size, removes the handlers and returns to the dispatcher unless the arena has ended.
		endRobotCount++;

		if (endRobotCount >= robotList.Count) {
			for (int i = 0; i < robotList.Count; i++) 
			{
				robotList [i].controller.OnPushEnd -= HandleOnRobotPushEnd;
			}

			if (!context.scene.model.HasArenaEnded) {
				context.scene.model.stateMachine.ChangeState ("RMCheckHazardState");
			}
		}
	}
}

//============================================
public class RMHazardEarthquakeState : RMState
{
	private AxCoord seamCoord;

	//============================================
	public RMHazardEarthquakeState()
	{
		
	}
	
	//============================================
	public override void Enter()
	{
		// A random grid coordinate becomes the seam site. The camera first moves there, and only
		// its OnEndMove callback starts the earthquake animation.
		seamCoord = context.scene.model.grid.model.RetrieveRandomCoord (10);
		Vector3 pos = context.scene.model.grid.model.HexToWorld (seamCoord);

		context.scene.view.gameCamera.OnEndMove += HandleOnCameraMoveToEarthquake;
		context.scene.view.gameCamera.MoveTo (pos, 0.5f);
		
		base.Enter ();
	}
	
	//============================================
	public override void Exit ()
	{
		// Both camera handlers are removed because Exit can run while either one is still
		// subscribed.
		context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveBack;
		context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveToEarthquake;

		base.Exit ();
	}

	//============================================
	private IEnumerator AnimateEarthquake()
	{
		MonoSingleton<AudioManager>.Instance.PlaySFX (MonoSingleton<MapAudioDatabase>.Instance.Earthquake, MonoSingleton<MapAudioDatabase>.Instance.EarthquakeLevel);

		context.scene.view.gameCamera.Shake (0.5f, 1.0f);
		
		// After the sound and shake, the lava seam opens 1.25 s later. Half a second after that,
		// the camera heads back to the next robot to act, and its arrival ends the state.
		yield return new WaitForSeconds (1.25f);
		
		context.scene.model.grid.model.OpenLavaSeam (seamCoord);
		
		yield return new WaitForSeconds (0.5f);
		
		// If the arena ended during the quake, the camera does not move back and
		// HandleOnCameraMoveBack is never subscribed, so this state does not return to the
		// dispatcher.
		if (!context.scene.model.HasArenaEnded) 
		{
			AxCoord coord = context.scene.model.NextTurnRobot.model.hexCoord;
			Vector3 pos = context.scene.model.grid.model.HexToWorld (coord);
			
			context.scene.view.gameCamera.OnEndMove += HandleOnCameraMoveBack;
			context.scene.view.gameCamera.MoveTo (pos, 0.5f);
		}
		
		yield return new WaitForSeconds (0.5f);
	}

	//============================================
	private void HandleOnCameraMoveToEarthquake()
	{
		context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveToEarthquake;

		// The timed waits need a coroutine, which is run on the MonoBehaviourProxy instance.
		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (AnimateEarthquake ());
	}

	//============================================
	private void HandleOnCameraMoveBack()
	{
		context.scene.view.gameCamera.OnEndMove -= HandleOnCameraMoveBack;

		context.scene.model.stateMachine.ChangeState ("RMCheckHazardState");
	}
}

//============================================
public class RMHazardGuardState : RMState
{
	/// <summary>
	/// Counts finished guard moves, not the guard being moved, because MoveAllGuards starts every
	/// guard at once.
	/// </summary>
	private int guardIndex;

	//============================================
	public RMHazardGuardState()
	{
		
	}
	
	//============================================
	public override void Enter()
	{
		base.Enter ();
		
		guardIndex= 0;
		MoveAllGuards ();
	}

	//============================================
	public override void Exit ()
	{
		List<RMGuardController> guardControllerList = context.grid.model.guardController.guardControllerList;
		for (int i = 0; i < guardControllerList.Count; i++) 
		{
			RMGuardController guard = guardControllerList[i];
			guard.OnMoveEnd -= HandleOnMoveEnd;
		}

		base.Exit ();
	}

	//============================================
	private void MoveAllGuards()
	{
		// Every guard subscribes and starts moving in the same loop. The order in which they
		// finish does not matter, only the count.
		guardIndex = 0;

		List<RMGuardController> guardControllerList = context.grid.model.guardController.guardControllerList;
		for (int i = 0; i < guardControllerList.Count; i++) 
		{
			RMGuardController guard = guardControllerList[i];

			Debug.Log ("RMHazardGuardState move guard = " + (i+1) + " / " + guardControllerList.Count);

			guard.OnMoveEnd += HandleOnMoveEnd;
			guard.Move();
		}
	}
	
	//============================================
	private void MoveGuard()
	{
		List<RMGuardController> guardControllerList = context.grid.model.guardController.guardControllerList;
		RMGuardController guard = guardControllerList [guardIndex];
		guard.OnMoveEnd += HandleOnMoveEnd;
		guard.Move();
	}
	
	//============================================
	private void HandleOnMoveEnd()
	{
		// With four guards, the fourth OnMoveEnd brings guardIndex to 4, which removes the
		// handlers and returns to the dispatcher.
		guardIndex++;

		List<RMGuardController> guardControllerList = context.grid.model.guardController.guardControllerList;
		if (guardIndex >= guardControllerList.Count)
		{
			Debug.Log ("RMHazardGuardState all guards moved");


			
			for (int i = 0; i < guardControllerList.Count; i++) 
			{
				RMGuardController guard = guardControllerList[i];
				guard.OnMoveEnd -= HandleOnMoveEnd;
			}

			if (!context.scene.model.HasArenaEnded) {
				Debug.Log ("RMHazardGuardState return to RMCheckHazardState");

				context.scene.model.stateMachine.ChangeState ("RMCheckHazardState");
			}
		} 
	}
}

//============================================
public class RMHazardMeteorState : RMState
{
    /// <summary>
    /// Grid model cached on entry and used by the coroutine for meteor settings, effect positions
    /// and damage targets.
    /// </summary>
    private RMGridModel grid;

	//============================================
	public RMHazardMeteorState()
	{
		
	}
	
	//============================================
	public override void Enter()
	{
        grid = context.scene.model.grid.model;

		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (MeteorAnimation ());

		base.Enter ();
	}

	//============================================
	private IEnumerator MeteorAnimation()
	{
		yield return new WaitForSeconds (0.5f);

		MonoSingleton<AudioManager>.Instance.PlaySFX (MonoSingleton<MapAudioDatabase>.Instance.Meteor, MonoSingleton<MapAudioDatabase>.Instance.MeteorLevel);

        int numMeteors = grid.meteorModel.numMeteors;
        // 70 % of numMeteors plus a random share of the remaining 30 %, floored. With numMeteors
        // 10 this gives 7 when Random.value is 0, and 10 only when it returns exactly 1.
        int meteorToFallCount = Mathf.FloorToInt(numMeteors * 0.7f + Random.value * numMeteors * 0.3f);

        for (int i = 0; i < meteorToFallCount; i++)
        {
            List<RMRobotController> robotControllerList = InstantiateMeteor();
            // Damage lands 0.15 s after each meteor's effect appears. It hits the robots that were
            // within one hex of the impact when the meteor spawned.
            yield return new WaitForSeconds(0.15f);

            foreach (RMRobotController robot in robotControllerList)
            {
                robot.InflictMeteorDamage(grid.meteorModel.damage);
            }
        }
		
		if (!context.scene.model.HasArenaEnded) {
			context.scene.model.stateMachine.ChangeState ("RMCheckHazardState");
		}
	}

	//============================================
	private List<RMRobotController> InstantiateMeteor()
	{
        AxCoord randCoord = grid.RetrieveRandomCoord (3);
		HexData hexData = grid.RetrieveHexData (randCoord);
		
		Transform fx = context.scene.model.poolManager.retrievePoolInstance("MeteorFX").transform;
		fx.transform.position = grid.RetrieveHexPosition (randCoord);
		
        // Returns the robots within radius 1 of the impact coordinate; the caller applies the
        // damage after its delay.
        return grid.RetrieveRobotListInRadius(randCoord, 1);
	}
}

//============================================
public class RMHazardRingState : RMState
{
	//============================================
	public RMHazardRingState()
	{
		
	}
	
	//============================================
	public override void Enter()
	{
		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine (AnimateRing ());
		
		base.Enter ();
	}
	
	//============================================
	private IEnumerator AnimateRing()
	{
		// When the ring cannot contract, the coroutine has no wait before its state change, so it
		// returns to the dispatcher from within Enter.
		if (context.scene.model.grid.model.ringModel.CanBeContracted ()) 
		{
			yield return new WaitForSeconds (0.25f);
			
			context.scene.view.gameCamera.Shake (0.25f, 0.55f);
			
			MonoSingleton<AudioManager>.Instance.PlaySFX (MonoSingleton<MapAudioDatabase>.Instance.RingOfDeathContracts);
			
			context.scene.model.grid.model.ringModel.ContractRing ();
			
			yield return new WaitForSeconds (0.25f);
		}
		
		if (!context.scene.model.HasArenaEnded) 
		{
			context.scene.model.stateMachine.ChangeState ("RMCheckHazardState");
		}
	}
}
