/*
 * Turns a human player's mouse or gamepad hex choices into movement, teleports and battles for one
 * robot. Picking a hex holding another robot starts a battle, either at once or after walking next
 * to it. Picking a highlighted standard move hex walks there if the path's cost fits the energy.
 * Any other hex is a teleport target when the augment allows, or plays an invalid-click sound.
 * Cursor input is attached in StartTurn, detached while a move or teleport runs, and attached
 * again when it ends; each walking step resumes from robotController.onReady through
 * OnControllerReady. Every frame, Update places and validates the teleport preview hex under the
 * cursor.
 */
using UnityEngine;
using System.Collections.Generic;

public class RMRobotHumanUserController : RMRobotUserController
{
	/// <summary>
	/// Set by StartMovePath; when the path completes, OnControllerReady starts a battle with
	/// startBattleOnCurrentMoveUser if it is true.
	/// </summary>
	private bool startBattleOnCurrentMoveEnd;
    private RUser startBattleOnCurrentMoveUser;
    /// <summary>
    /// Preview marker for a teleport target; it exists only while the robot can teleport and is
    /// hidden when not over a candidate hex.
    /// </summary>
    private TeleportHex hexTeleport;
    /// <summary>
    /// When set, the next completed path resets energy and recalculates the move hexes, then the
    /// flag clears.
    /// </summary>
    public bool extraTurn;

    public RMRobotHumanUserController(RMScene scene, RMGrid grid, RMRobotController robotController) : base(scene, grid, robotController)
	{
	}

    /// <summary>
    /// Gamepad input is ignored while the controller is inactive, the same as mouse input.
    /// </summary>
    void HandleOnGamePadCursorAccept (AxCoord axCoord)
    {
        if (isActive == false)
        {
            return;
        }

        MoveTo( axCoord );
    }
    
    /// <summary>
    /// The gamepad battle button goes straight to the battle check for the hex under the cursor.
    /// </summary>
    void HandleOnGamePadCursorBattle (AxCoord axCoord)
    {
        if (isActive == false)
        {
            return;
        }

        HexData hexData = grid.model.RetrieveHexData(axCoord);
        if (hexData != null)
        {
            CheckForBattle( hexData );
        }
    }

    /// <summary>
    /// Converts the mouse position to world space through the game camera and then to a hex.
    /// </summary>
    void OnCursorUp()
	{
        if (isActive == false)
        {
            return;
        }

		Vector3 position = scene.view.gameCamera.cachedCamera.ScreenToWorldPoint(Input.mousePosition);
		AxCoord axCoord = grid.model.worldToHex( position );
        MoveTo( axCoord );
	}

	/// <summary>
	/// Off-grid coordinates are ignored.
	/// </summary>
	public void MoveTo( AxCoord axCoord )
	{
        Debug.Log("MoveTo: " + axCoord.ToString());

		if (grid.model.isCoordOnBounds(axCoord))
		{
			HexData entranceHexData = grid.model.RetrieveHexData( axCoord );
			if (entranceHexData.HasAIRobot == true)
			{
                // A hex holding this robot's own controller does not start a battle.
                if (robotController != entranceHexData.robotController)
                {
				    CheckForBattle(entranceHexData);
                }
			}
			else 
			{
				List<AxCoord> highlightedHexList = new List<AxCoord>();
				
				// Only Standard move data counts as a walk target; any other hex falls through to
				// the teleport branch.
				foreach(HexMoveData moveData in grid.model.hexMoveDataList)
				{
					if (moveData.type == HexMoveData.Types.Standard)
					{
						highlightedHexList.Add(moveData.hexCoord);
					}
				}
				
				if (highlightedHexList.Contains(axCoord)) 
				{
					// Calculo el costo y el path necesario la proxima vez para moverme.
					HexData startHexData = grid.model.RetrieveHexData( robotController.model.hexCoord );
					HexData endHexData = grid.model.RetrieveHexData( axCoord );
					
					double totalCost = 0;
					currentPath = PathFind.PathFind.FindPathHexData(startHexData, endHexData, robotController, out totalCost);
					
					// Nothing happens when the path is empty or costs more than the current
					// energy.
					if (currentPath.Count > 0 && totalCost <= robotController.model.Energy)
					{
						StartMovePath (axCoord, false, false);
					}
				}
				else
				{
                    bool movedUsingTeleport = false;
					
					if( robotController.CanTeleport )
					{
						AugmentModel augmentTeleport = robotController.model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Teleport);
						
						if( augmentTeleport.IsCharged == true &&
						    robotController.CanTeleportToHex(entranceHexData) == true )
						{
							// Input is cut before the teleport starts so no further click lands
							// during it; OnTeleportEnd restores it.
							scene.model.mouseCursor.OnCursorUp -= OnCursorUp;
							scene.model.gamePadCursorController.SetCursorActive(false);
							
                            movedUsingTeleport = true;

                            if (hexTeleport != null)
                            {
                                hexTeleport.gameObject.SetActive(false);
                            }
							
							augmentTeleport.UseUp();
							augmentTeleport.Activate();
							
							robotController.TeleportTo( entranceHexData );
							robotController.onReady += OnTeleportEnd;
						}
					}

                    // Also reached when the robot can teleport but the augment is not charged or
                    // the hex is not allowed.
                    if (movedUsingTeleport == false)
                    {
                        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.ClickMapInvalid, MonoSingleton<MapAudioDatabase>.Instance.ClickMapInvalidLevel);  
                    }
				}
			}
		}
	}

	/// <summary>
	/// An adjacent robot is fought immediately. Otherwise CanMoveAndAttackRobotOnHex fills
	/// currentPath, and the robot walks to that path's last hex and starts the battle on arrival.
	/// </summary>
	private void CheckForBattle(HexData hexData)
	{
        if (grid.model.isAdjacent(robotController.model.hexCoord, hexData.hexCoord))
        {
            dispatchOnStartBattle ( hexData.robotController.model.user );
        }
        else
        {
            if (robotController.CanMoveAndAttackRobotOnHex(hexData, out currentPath))
            {
                grid.controller.ShowAttackHex(hexData.hexCoord);
                // Battle!
                startBattleOnCurrentMoveUser = hexData.robotController.model.user;
                StartMovePath(ListX.Last<HexData>(currentPath).hexCoord, true, false);
            }
        }
	}

    /// <summary>
    /// Fleeing walks the full path with no energy check; an empty path just ends the move.
    /// </summary>
    public override void FleeTo(AxCoord moveToHex)
    {
        Debug.Log("RMRobotHumanUserController: " + robotController.model.user.Robot.RobotName + " will fleeTo " + moveToHex.ToString());

        HexData startHexData = grid.model.RetrieveHexData(robotController.model.hexCoord);
        HexData endHexData = grid.model.RetrieveHexData(moveToHex);

        double totalCost = 0;
        currentPath = PathFind.PathFind.FindPathHexData(startHexData, endHexData, robotController, out totalCost);

        if (currentPath.Count > 0)
        {
            StartMovePath(moveToHex, false, true);
        }
        else
        {
            DispatchOnMoveEnd();
        }
    }

    /// <summary>
    /// currentPath must hold at least one hex here, since the first step is taken at once and the
    /// rest follow from OnControllerReady.
    /// </summary>
    void StartMovePath( AxCoord endHexCoord, bool startBattleOnMoveEnd, bool isFleeing )
    {
        Debug.Log("RMRobotHumanUserController: StartMovePath for " + robotController.model.user.Robot.RobotName + " isFleeing = " + isFleeing);


		scene.model.mouseCursor.OnCursorUp -= OnCursorUp;
		scene.model.gamePadCursorController.SetCursorActive(false);

        currentPathHexIndex = 0;
        startBattleOnCurrentMoveEnd = startBattleOnMoveEnd;

        onFlee = isFleeing;

		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.RobotStep, MonoSingleton<MapAudioDatabase>.Instance.RobotStepLevel);
        
        // Removing before adding keeps exactly one OnControllerReady subscription even if a path
        // starts while another is still attached.
        robotController.onReady -= OnControllerReady;
        robotController.onReady += OnControllerReady;
        robotController.MoveTo(currentPath[currentPathHexIndex]);
        // Oculto el hexagono clickeado
        robotController.hideMoveHexList();

        // Calculo del job para mover la camara
        int numberofSteps = HexMath.AxDistance(endHexCoord.V2, robotController.model.hexCoord.V2);
        // The camera gets 0.2 s per hex of straight-line distance; for example, a target 4 hexes
        // away gives a 0.8 s camera move.
        float moveCameraTime = numberofSteps * 0.2f;
        Vector3 destination = grid.model.HexToWorld(endHexCoord);
        scene.view.gameCamera.MoveTo(destination, moveCameraTime);
		
		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.ClickMapValid, MonoSingleton<MapAudioDatabase>.Instance.ClickMapValidLevel);

        dispatchOnMoveStart(currentPath.Count);
    }

    /// <summary>
    /// Prepares the teleport preview, shows the move hexes, plays the activation sound only when
    /// energy is above 0, and attaches gamepad and mouse input.
    /// </summary>
    public override void StartTurn()
    {
        CheckHasToCreateTeleportHex();

		robotController.ShowMoveHexList(true);

        if(robotController.model.Energy > 0)
        {
			MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.HexActivate, MonoSingleton<MapAudioDatabase>.Instance.HexActivateLevel);
        }

        scene.model.gamePadCursorController.OnAccept += HandleOnGamePadCursorAccept;
        scene.model.gamePadCursorController.OnBattle += HandleOnGamePadCursorBattle;
        scene.model.gamePadCursorController.Show(robotController);

		scene.model.mouseCursor.OnCursorUp += OnCursorUp;
        scene.model.gamePadCursorController.SetCursorActive(true);
    }

    /// <summary>
    /// Destroys the preview and detaches all input attached in StartTurn.
    /// </summary>
    public override void EndTurn()
    {
        if (hexTeleport != null)
        {
            GameObject.Destroy(hexTeleport.gameObject);
        }

        scene.model.gamePadCursorController.OnAccept -= HandleOnGamePadCursorAccept;
        scene.model.gamePadCursorController.OnBattle -= HandleOnGamePadCursorBattle;

        scene.model.mouseCursor.OnCursorUp -= OnCursorUp;
        scene.model.gamePadCursorController.SetCursorActive(false);
    }

    /// <summary>
    /// Creates the hidden preview under the grid view when teleport becomes possible, and destroys
    /// it when it no longer is.
    /// </summary>
    void CheckHasToCreateTeleportHex()
    {
        if( robotController.CanTeleport )
        {
            if (hexTeleport == null)
            {
                hexTeleport = GameObject.Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hex_Teleport).GetComponent<TeleportHex>();
                hexTeleport.transform.SetParent(grid.view.transform);
                hexTeleport.gameObject.SetActive(false);
            }
        }
        else
        {
            if (hexTeleport != null)
            {
                GameObject.Destroy(hexTeleport.gameObject);
            }
        }
    }

    /// <summary>
    /// A balloon landing goes through the same click rules as a player-chosen hex.
    /// </summary>
    public override void BalloonTo(AxCoord coord)
    {
        MoveTo( coord );
    }

    /// <summary>
    /// Called when augments change so the teleport preview matches the current teleport ability.
    /// </summary>
    public override void CheckForAugments()
    {
        CheckHasToCreateTeleportHex();
    }

    /// <summary>
    /// Advances one hex per onReady until the path is done. At the end, a flee only ends the move,
    /// a pending battle starts instead of giving input back, and otherwise move hexes and input are
    /// restored before move end is dispatched; extraTurn is applied in every case.
    /// </summary>
    private void OnControllerReady()
    {
        Debug.Log("OnControllerReady");
        currentPathHexIndex ++;
        if (currentPathHexIndex < currentPath.Count)
        {
            Debug.Log("OnControllerReady still walking currentPathHexIndex = " + currentPathHexIndex + " (" + robotController.model.user.Robot.RobotName + ")");
            robotController.MoveTo(currentPath[currentPathHexIndex]);
        }
        else
        {
            Debug.Log("OnControllerReady path completed");

            robotController.onReady -= OnControllerReady;
            
			if(onFlee == true)
			{
                DispatchOnMoveEnd();
			}
            else if (startBattleOnCurrentMoveEnd == true)
            {
                dispatchOnStartBattle( startBattleOnCurrentMoveUser );
            }
            else
            {
                robotController.ShowMoveHexList(true);
				
                scene.model.mouseCursor.OnCursorUp += OnCursorUp;
                scene.model.gamePadCursorController.SetCursorActive(true);

                DispatchOnMoveEnd();
            }

            if (extraTurn)
            {
                extraTurn = false;
                robotController.model.ResetEnergy();
                robotController.RecalculateMoveHexList();
            }
        }
    }

    /// <summary>
    /// Restores the input that MoveTo detached before teleporting, then ends the move.
    /// </summary>
    void OnTeleportEnd()
    {
        robotController.onReady -= OnTeleportEnd;

		scene.model.mouseCursor.OnCursorUp += OnCursorUp;
		scene.model.gamePadCursorController.SetCursorActive(true);

		robotController.ShowMoveHexList(true);

        DispatchOnMoveEnd();
    }

    /// <summary>
    /// Keeps the gamepad cursor in step with the controller's active state.
    /// </summary>
    public override void SetActive(bool isActive)
    {
        base.SetActive (isActive);

        scene.model.gamePadCursorController.SetCursorActive(isActive);
    }

    /// <summary>
    /// Runs only while the robot can teleport. The cursor hex comes from the gamepad cursor in
    /// gamepad mode and from the mouse otherwise. The preview is shown only on an on-grid hex that
    /// is not dark and not in the move data list, and is marked valid or invalid by
    /// CanTeleportToHex.
    /// </summary>
    public override void Update (float deltaTime)
    {
        if( robotController.CanTeleport )
        {
            AxCoord gridCoord;
			if ( PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode ) {
				gridCoord = scene.model.gamePadCursorController.hexData.hexCoord;
			} else {
				Vector3 position = scene.view.gameCamera.cachedCamera.ScreenToWorldPoint(Input.mousePosition);
            	gridCoord = grid.model.worldToHex( position );
			}
              
            List<AxCoord> moveDataCoordList = new List<AxCoord>();
            foreach(HexMoveData moveData in grid.model.hexMoveDataList)
            {                
                moveDataCoordList.Add(moveData.hexCoord);
            }

            if (hexTeleport != null)
            {
                if (grid.model.isCoordOnBounds(gridCoord) && moveDataCoordList.Contains(gridCoord) == false )
                {
                    HexData entranceHexData = grid.model.RetrieveHexData( gridCoord );

                    if ( entranceHexData.IsDark == false ) {
                        hexTeleport.gameObject.SetActive(true);
                        hexTeleport.transform.localPosition = grid.model.RetrieveHexPosition(gridCoord);
                        hexTeleport.SetValid( robotController.CanTeleportToHex(entranceHexData) );
                    }
                    else
                    {
                        hexTeleport.gameObject.SetActive(false);
                    }
                }
                else
                {
                    hexTeleport.gameObject.SetActive(false);
                }
            }
        }
    }
}
