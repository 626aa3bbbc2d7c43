/*
 * Runs one robot on the hex map during a match. The constructor picks a human, AI or tutorial unit
 * controller, init places the robot on its hex, and Update forwards each frame to that controller
 * and to a MoveController built over the grid model and the robot's view transform. A turn runs
 * PreTurn to charge augments, then StartTurn to apply defence, beacon, radar and heal effects and
 * hook the controller's battle and turn-end events. Moves, pushes, teleports and flees all end in
 * PutOnHex, and most then reach CheckForHex, which either hands off to a treasure or narrative
 * state or raises onReady. EndTurn settles augments, clears energy and onReady, and raises
 * onTurnEnd; equipped augments decide hex costs, walkability, stealth and damage, and visible
 * effects go out only through the public events.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathFind;

public class RMRobotController : MVCControllerBase<RMRobotModel>
{
	private RMScene scene;
	private RMGrid grid;
	/// <summary>
	/// Created in init, not the constructor, so init must run before Update, MoveTo, PushTo or
	/// PutOnHex use it.
	/// </summary>
	private MoveController moveController;

	/// <summary>
	/// Energy saved just before a jet pack or balloon overrides it; EndCurrentMove restores it once
	/// that move finishes.
	/// </summary>
	private int prevEnergy;

	private BooleanPool hasToSpeakRandom;

	/// <summary>
	/// The controller chosen here depends only on whether the user is AI and, for AI users, on the
	/// global tutorial flag. Its OnMoveStart is hooked once here and is never unhooked.
	/// </summary>
	public RMRobotController(RMScene scene, RMGrid grid, RUser user, RMRobotModel model)
	{
		this.scene = scene;
		this.grid = grid;

		if(user.IsAI)
		{
			if(PersistentMonoSingleton<Main>.Instance.useTutorial)
			{
				unitController = new RMRobotTutorialUserController(scene, grid, this);
			}
			else
			{
				unitController = new RMRobotAIUserController(scene, grid, model, this);
			}
		}
		else
		{
			unitController = new RMRobotHumanUserController(scene, grid, this);
		}

		unitController.OnMoveStart += OnMoveStart;
	}

	/// <summary>
	/// Raised by the unit controller as a move begins. Jet pack and balloon views are only told to
	/// start here, and are told to stop in EndCurrentMove.
	/// </summary>
	private void OnMoveStart(int hexCount)
	{
		if(isUsingJetPack)
		{
			if(!IsAI)
				PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.IronMan, null);
			if(OnJetPack != null) OnJetPack(hexCount, true);
		}
		if(isUsingBalloon)
		{
			if(OnBalloon != null) OnBalloon(true);
		}
	}

	public event Action onReady;
	public event Action OnCurrentMoveEnd;
	
	public event Action onTurnEnd;
	public event Action onIdle;
	public event Action onJump;
	public event Action<bool> onFlip;
	public event Action onFight;

	public event Action OnRadar;
	public event Action OnBeacon;
	public event Action<bool> OnTeleport;
	public event Action OnDeepClone;
	public event Action OnRevive;
	public event Action OnSpeak;
	public event Action OnCancelSpeak;
	public event Action<bool> OnHide;
	public event Action<RMRobotController> OnDead;

	public event Action<int, bool> OnJetPack;
	public event Action<bool> OnBalloon;

	public event Action<bool> OnSetStealth;
	public event Action<bool> OnGasMaskActive;

	public event Action OnPushEnd;
	public event Action<int> OnDamage;
	public event Action OnFleeEnd;

	/// <summary>
	/// Set once in the constructor; it receives input or AI decisions and calls back into this
	/// class through its events.
	/// </summary>
	public RMRobotUserController  unitController	{ get; private set; }

	public bool isHidden	{ get; private set; }
	public bool hasStealth	{ get; private set; }

	public bool isUsingJetPack			{ get; private set; }
	public bool isUsingBalloon			{ get; private set; }

	public void SetControllerActive(bool isActive)
	{
		unitController.SetActive(isActive);
	}

	/// <summary>
	/// Second stage of setup, kept apart from the constructor; a robot already dead is killed again
	/// instead of being put on its hex. A cloaking augment still in use from earlier is reapplied,
	/// which forces stealth on.
	/// </summary>
	public void init()
	{
		hasToSpeakRandom = new BooleanPool(false, true, 4f);

		moveController = new MoveController(grid.model, model.viewTransform);

		if(model.user.Robot.isDead)
			Kill();
		else
			grid.model.PutRobotOnHex(this, model.hexCoord, false);

		AugmentModel augment = model.user.Robot.augmentManager.RetrieveAugmentInUseByCategory(AugmentCategory.Cloaking);
		if(augment != null)
			ActivateCloaking(augment);
	}

	/// <summary>
	/// The unit controller is updated before the move controller, so a move it starts this frame
	/// also gets a frame of motion.
	/// </summary>
	public void Update(float deltaTime)
	{
		unitController.Update(deltaTime);

		moveController.Update(deltaTime);
	}

	/// <summary>
	/// Adds one charge to each equipped augment that both can charge for this robot and is marked
	/// as needing charge.
	/// </summary>
	public void PreTurn()
	{
		foreach(AugmentModel augment in model.user.Robot.augmentManager.equippedAugmentList)
		{
			if(augment.CanCharge(model) && augment.augmentData.hasToCharge)
				augment.AddCharge(1);
		}
	}

	/// <summary>
	/// hasToReset tells a fresh turn from a resumed one: only then is energy reset, and for a human
	/// outside the tutorial the defence bonus is updated instead of reset. Camouflage is checked
	/// first so stealth is right before any UI or AI runs.
	/// </summary>
	public void StartTurn(bool hasToReset)
	{
		CheckForCamouflage();

		scene.view.sceneUIView.ShowDefenceBonus(0, true);
		int defenceBonus;

		if(!IsAI)
		{
			scene.view.sceneUIView.endTurnButton.SetEnabled(true);
			// Removing the handler before adding it keeps one subscription even when StartTurn
			// runs again without an EndTurn in between.
			scene.view.sceneUIView.endTurnButton.button.OnClick	-= onSceneUIViewEndTurnButtonClick;
			scene.view.sceneUIView.endTurnButton.button.OnClick	+= onSceneUIViewEndTurnButtonClick;

			if(!hasToReset || PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial)
			{
				defenceBonus = model.user.Robot.ResetDefenceBonus();
			}
			else
			{
				defenceBonus = model.user.Robot.UpdateDefenceBonus();
			}

			scene.view.sceneUIView.ShowDefenceBonus(defenceBonus, PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial);


			// One robot within this robot's fog-of-war radius is picked at random and speaks only
			// if its own HasToSpeak draw succeeds, so at most one line is spoken per turn start.
			List<RMRobotController> robotListInRadius = grid.model.RetrieveRobotListInRadius(model.hexCoord, model.RetrieveFogOfWarRadius(false));
			if(robotListInRadius.Count > 0)
			{
				int randomIndex = UnityEngine.Random.Range(0, robotListInRadius.Count);
				RMRobotController randomRobot = robotListInRadius[randomIndex];
				if(randomRobot.HasToSpeak())
					randomRobot.DispatchOnSpeak();
			}

			// Beacon and radar only work on maps that allow them and only for human users; each
			// raises its event, asks the grid to show its hex list, then activates the augment.
			if(grid.model.mapProperties.CanUseBeaconOrRadar)
			{
				if(model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Beacon))
				{
					if(OnBeacon != null) OnBeacon();

					grid.model.DispatchOnShowBeaconHexList();

					AugmentModel beaconAugment = model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Beacon);
					beaconAugment.Activate();
				}
				if(model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Radar))
				{
					if(OnRadar != null) OnRadar();

					grid.model.DispatchOnShowRadarHexList();

					AugmentModel radarAugment = model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Radar);
					radarAugment.Activate();
				}
			}
		}
		else
		{
			defenceBonus = model.user.Robot.ResetDefenceBonus();
			scene.view.sceneUIView.ShowDefenceBonus(defenceBonus, true);
		}

		if(model.user.Robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.Heal))
		{
			// Heal needs a charged heal augment and missing health; otherwise the charge is kept
			// for a later turn. Example: health 6 of 10 with value 3 adds 3, then UseUp spends the
			// charge.
			AugmentModel healAugment = model.user.Robot.augmentManager.RetrieveAugmentIsChargedByCategory(AugmentCategory.Heal);
			if(healAugment != null)
			{
				if(model.user.Robot.Health < model.user.Robot.maxHealth)
				{
					int healAmount = healAugment.augmentData.value;
					model.user.Robot.Health += healAmount;
				
					healAugment.UseUp();
					healAugment.Activate();
				}
			}
		}


		if(hasToReset)
			model.ResetEnergy();
		model.StartTurn();
		
		// Same unhook-then-hook pattern as the end-turn button; onControllerStartBattle also
		// unhooks both when a battle starts.
		unitController.onStartBattle -= onControllerStartBattle;
		unitController.onTurnEnd -= onControllerTurnEnd;
		
		unitController.onStartBattle += onControllerStartBattle;
		unitController.onTurnEnd += onControllerTurnEnd;
		
		unitController.StartTurn();
	}

	public void UpdateAugments()
	{
		CheckForCamouflage();
		grid.model.UpdateFogAndNight(this);
		unitController.CheckForAugments();
	}

	/// <summary>
	/// Cloaking overrides camouflage, so nothing changes while cloaking is in use. Camouflage
	/// grants stealth only while the robot stands on a Forest hex and is turned off on any other
	/// hex.
	/// </summary>
	private void CheckForCamouflage()
	{
		if(IsUsingCloaking)
			return;

		AugmentModel augment = model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Camouflage);
		if(augment != null)
		{
			HexData hexData = grid.model.RetrieveHexData(model.hexCoord);
			if(hexData.properties.type == LocationType.Forest)
			{
				SetStealth(true);
				augment.Activate(true);

				if(!IsAI)
					PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.NowYouSeeMe, null);
			}
			else
			{
				SetStealth(false);
				augment.Deactivate();
			}
		}
		else
		{
			// No camouflage augment means stealth is cleared; SetStealth still ignores this while
			// cloaking is in use.
			SetStealth(false);
		}
	}

	/// <summary>
	/// Starts a walk to hexData: the scene enters its move state, the shop button is hidden when
	/// leaving a shop hex, and leaving fog for a clear hex unhides the robot before the move
	/// begins.
	/// </summary>
	public void MoveTo(HexData hexData)
	{
		scene.model.stateMachine.ChangeState("RMRobotMoveState");
		if(!IsAI)
			scene.view.sceneUIView.SetMenuActive(false);

		if(model.RetrieveHexData().IsShop)
			scene.view.HideShopButton();

		HexData currentHexData = grid.model.RetrieveHexData(model.hexCoord);
		if(currentHexData.hasFog && !hexData.hasFog)
			DispatchOnHide(false);

		// Activates whatever augment governs this move: jet pack, balloon or a terrain augment for
		// the target hex.
		AugmentModel augment = RetrieveAugmentForHex(hexData);
		if(augment != null)
			augment.Activate();

		// Jet pack and balloon moves are passed to MoveTo as infinite energy and skip the jump
		// animation.
		bool hasInfinteEnergy = isUsingJetPack || isUsingBalloon;

		// One-shot hook: onControllerMoveEnd removes itself, so each MoveTo adds exactly one
		// subscription.
		moveController.onMoveEnd += onControllerMoveEnd;
		moveController.MoveTo(hexData.hexCoord, model.MoveTime, hasInfinteEnergy);

		
		// Read after MoveTo so the move controller has already set its facing for this move.
		if(onFlip != null) onFlip(moveController.isFliped);

		if(!hasInfinteEnergy)
			if(onJump != null) onJump();
	}

	/// <summary>
	/// Teleport runs as a timed coroutine on the MonoBehaviourProxy singleton; OnTeleport(true)
	/// starts the effect and UpdateTeleport later sends false.
	/// </summary>
	public void TeleportTo(HexData hexData)
	{
		scene.model.stateMachine.ChangeState("RMRobotTeleportState");

		if(!IsAI)
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.TimeSaver, null);

		if(OnTeleport != null) OnTeleport(true);

		MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateTeleport(hexData));
	}

	/// <summary>
	/// Pushes the robot up to distance hexes along direction and returns where it ends up. Heavy
	/// boots cancel the push, leaving the robot in place.
	/// </summary>
	public AxCoord PushTo(AxCoord direction, int distance, List<AxCoord> unavailableCoordList)
	{
		AxCoord furthestAvailableCoord = model.hexCoord;
		int furthestDistance = 0;

		AugmentModel heavyBoots = model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.HeavyBoots);
		if(heavyBoots != null)
		{
			heavyBoots.Activate();
		}
		else
		{
			// Blocked hexes are skipped, not treated as walls, so the last passing step wins.
			// Example: distance 3 with step 2 occupied and steps 1 and 3 free lands on step 3,
			// with furthestDistance 3.
			for(int i=1; i<=distance; i++)
			{
				AxCoord currentHexCoord = model.hexCoord + direction * i;

				//check if coordList contains this hex coord
				if(!grid.model.isCoordOnBounds(currentHexCoord) || unavailableCoordList.Contains(currentHexCoord))
					continue;
			
				HexData hexData = grid.model.RetrieveHexData(currentHexCoord);
				if(!hexData.IsEmpty) 				continue;
				if(hexData.inDanger)				continue;
				if(hexData.HasNarrative)			continue;
				if(hexData.HasTreasure)				continue;
				if(!CanWalkOnHex(hexData))			continue;
				// The landing hex must also be reachable by normal pathing from the current hex.
				if(!model.IsTherePathTo(currentHexCoord))	continue;
			
				furthestAvailableCoord = currentHexCoord;
				furthestDistance = i;
			}
		}

		if(furthestAvailableCoord != model.hexCoord && furthestAvailableCoord != null)
		{
			// Move time grows with steps pushed: three steps take three times MoveTime.
			float time = furthestDistance * model.MoveTime;
			moveController.onMoveEnd += HandleOnPushMoveEnd;
			moveController.MoveTo(furthestAvailableCoord, time, false);
		}
		else
		{
			// When nothing moved, OnPushEnd fires at once, so callers always get exactly one
			// OnPushEnd per push.
			if(OnPushEnd != null) OnPushEnd();
		}
		return furthestAvailableCoord;
	}

	/// <summary>
	/// One-shot handler for a push: it unhooks itself, commits the landing hex and signals the end.
	/// Unlike a normal move it does not run CheckForHex.
	/// </summary>
	void HandleOnPushMoveEnd (AxCoord coord)
	{
		moveController.onMoveEnd -= HandleOnPushMoveEnd;
		HexData hexData = grid.model.RetrieveHexData(coord);
		PutOnHex(hexData);
		if(OnPushEnd != null) OnPushEnd();
	}


	/// <summary>
	/// Highlights are hidden, then after one second the robot is placed; one more second passes
	/// before CheckForHex, so ready or a hex event comes about two seconds after TeleportTo.
	/// </summary>
	private IEnumerator UpdateTeleport(HexData hexData)
	{
		hideMoveHexList();
		yield return new UnityEngine.WaitForSeconds(1f);

		PutOnHex(hexData);

		if(OnTeleport != null) OnTeleport(false);

		yield return new UnityEngine.WaitForSeconds(1f);
		CheckForHex(hexData);
	}

	/// <summary>
	/// The grid model is updated before camouflage is checked, because the check reads the hex at
	/// the robot's new coordinate; the view is snapped last.
	/// </summary>
	public void PutOnHex(HexData hexData)
	{
		grid.model.PutRobotOnHex(this, hexData.hexCoord, true);

		CheckForCamouflage();

		moveController.putOnHex(hexData.hexCoord);
	}

	public void ShowMoveHexList(bool showEndTurnIsReady)
	{
		grid.controller.ShowHighlightedHexes(model.hexCoord, this, showEndTurnIsReady);
	}

	public void hideMoveHexList()
	{
		grid.controller.HideHighlightedHexes();
	}

	/// <summary>
	/// Hides, then reshows the highlights from the current hex, with the end-turn-ready flag always
	/// true.
	/// </summary>
	public void RecalculateMoveHexList()
	{
		grid.controller.HideHighlightedHexes();
		grid.controller.ShowHighlightedHexes(model.hexCoord, this, true);
	}

	/// <summary>
	/// Lists the hexes this robot may move to with its current energy. Candidates come from the
	/// radius equal to energy, then occupied hexes are dropped and pathing prunes the rest.
	/// </summary>
	public List<HexData> RetrieveCanMoveToHexList()
	{
		HexData fromHexData = model.RetrieveHexData();

		List<HexData> hexDataList = new List<HexData>();
		List<HexData> inRangeHexDataList = grid.model.RetrieveHexDataListInRadius(model.hexCoord, model.Energy);
		
		for(int i=0; i<inRangeHexDataList.Count; i++)
		{
			HexData toHexData = inRangeHexDataList[i];

			if(!toHexData.IsEmpty)
				continue;
			
			// A hex this robot cannot walk on is only offered while the jet pack is on, for humans
			// only when it is not night or fog; the path check is never run for it.
			if(!CanWalkOnHex(toHexData))
			{
				if(isUsingJetPack)
				{
					if(model.user.IsAI)
					{
						hexDataList.Add(toHexData);
					}
					else
					{
						if(toHexData.IsNotNightOrFog)
						{
							hexDataList.Add(toHexData);
						}
					}
				}
				continue;
			}

			double pathCost = 0;
			// Path cost uses this controller's own hex costs; an empty path means unreachable, and
			// a cost above current energy is out of range.
			List<HexData> pathList = PathFind.PathFind.FindPathHexData(fromHexData, toHexData, this, out pathCost);
			if(pathList.Count == 0)
				continue;
			if(pathCost > model.Energy)
				continue;

			// AI robots see every reachable hex; humans are only offered hexes not under night or
			// fog.
			if(model.user.IsAI)
			{
				hexDataList.Add(toHexData);
			}
			else
			{
				if(toHexData.IsNotNightOrFog)
				{
					hexDataList.Add(toHexData);
				}
			}
		}
		return hexDataList;
	}

	public void flip(bool isFliped)
	{
		if(onFlip != null) onFlip(isFliped);
	}
	
	public void idle()
	{
		if(onIdle != null) onIdle();
	}
	
	public void StartBattleAnimation()
	{
		if(onFight != null)	onFight();
	}
	
	/// <summary>
	/// Health is forced to 0 in both branches. A charged deep clone turns death into a pending
	/// revive: the robot is moved to a valid hex first when its own hex is about to be destroyed,
	/// hasToRevive is set and the turn ends. Without one the model is killed and OnDead fires.
	/// </summary>
	public void Kill(bool hexIsToBeDestroyed = false)
	{
		if(model.user.Robot.Health > 0)
			model.user.Robot.Health = 0;

		AugmentModel deepCloneAugment = model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.DeepClone);
		if (deepCloneAugment != null && deepCloneAugment.IsCharged)
		{
			if(hexIsToBeDestroyed)
			{
				List<HexData> hexDataList = new List<HexData>(scene.model.grid.model.hexList.Values);
				AxCoord validCoord = scene.game.RetrieveValidPosition(hexDataList, scene.game.CheckIsValidPosition_FuncAfterClone);
				HexData validHexData = scene.model.grid.model.RetrieveHexData(validCoord);
				PutOnHex(validHexData);
			}

			Debug.Log("Robot has to revive: " + model.user.Robot.RobotName);
			model.user.Robot.hasToRevive = true;
			Debug.Log("About to EndTurn: " + model.user.Robot.RobotName);
			EndTurn();
		}
		else
		{
			model.kill();
			if(OnDead != null) OnDead(this);
		}
	}

	/// <summary>
	/// One-shot handler for MoveTo. The acid-cloud check reads the hex the robot is leaving, so it
	/// must run before PutOnHex moves it; it needs exactly 1 health and a clear target hex.
	/// </summary>
	private void onControllerMoveEnd(AxCoord hexCoord)
	{
		moveController.onMoveEnd -= onControllerMoveEnd;

		HexData hexData = grid.model.RetrieveHexData(hexCoord);

		HexData currentHexData = model.RetrieveHexData();
		if(currentHexData.underAcidCloud && !hexData.underAcidCloud && model.user.Robot.Health == 1)
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.CloudAndClear, null);
			
		PutOnHex(hexData);
		CheckForHex(hexData);
	}

	/// <summary>
	/// Handles whatever lies on the hex just reached. hasReachedDestination stays true unless a
	/// treasure or narrative state takes over, and only then is onReady left to that state.
	/// </summary>
	public void CheckForHex(HexData hexData)
	{
		Debug.Log("CheckForHex " + hexData.hexCoord + ", unitController.onFlee = " + unitController.onFlee + ", isDead = " + model.user.Robot.isDead);

		bool hasReachedDestination = true;
		// Dead, reviving or fleeing robots skip every hex effect and only report ready.
		if(!model.user.Robot.isDead && !model.user.Robot.hasToRevive && !unitController.onFlee)
		{
			if(hexData.HasTreasure)
			{
				if(!model.user.IsAI)
				{
					hasReachedDestination = false;

					if(isUsingBalloon)
						PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.LuckyBreeze, null);
				
					TreasureData treasureData = grid.model.RemoveTreasureFromHex(hexData, model.user.Robot);
					scene.model.ChangeToTreasureState(treasureData);
				}
				else
				{
					// AI robots only take treasure whose type equals the enum default; other
					// treasure is left on the hex and the robot reports ready.
					if(hexData.TreasureType == default(TreasureData.Type))
					{
						hasReachedDestination = false;
						TreasureData treasureData = grid.model.RemoveTreasureFromHex(hexData, model.user.Robot);
						scene.model.ChangeToTreasureState(treasureData);
					}
				}
			}
			else if(hexData.HasNarrative)
			{
				if(!model.user.IsAI)
				{
					hasReachedDestination = false;
					
					AnalyticsEventManager.SendEvent(EventId.FindStory, EventParameterId.StoryID, hexData.narrativeId);

					scene.model.ChangeToNarrativeState(hexData.narrativeId, hexData.hexCoord, NarrativeType.Normal);
					grid.model.RemoveNarrativeFromHex(hexData);
				}
			}
			else if(hexData.hasDiversion)
			{
				// Diversions are removed only by AI robots; a human on such a hex gets no effect
				// and reports ready.
				if(model.user.IsAI)
				{
					grid.model.RemoveDiversionFromHex(hexData, model.user.Robot);
				}
			}
		}

		if(hasReachedDestination)
		{
			DispatchOnReady();
		}
	}

	public void DispatchOnReady()
	{
		if(onReady != null)
			onReady();
	}

	/// <summary>
	/// Ends the current move, not the turn. Energy is zeroed first, then, for a living robot not
	/// pending revive, a jet pack or balloon move restores prevEnergy. Example: energy 3 before the
	/// jet pack, 7 during, 3 after.
	/// </summary>
	public void EndCurrentMove()
	{
		model.SetEnergy(0);

		RecalculateMoveHexList();

		if(!IsAI)
			scene.view.sceneUIView.SetMenuActive(true);

		// A dead or reviving robot ends its turn here; OnCurrentMoveEnd below still fires after
		// that EndTurn.
		if(model.user.Robot.isDead || model.user.Robot.hasToRevive)
		{
			EndTurn();
		}
		else
		{
			if(isUsingJetPack)
			{
				isUsingJetPack = false;
				if(OnJetPack != null) OnJetPack(0, false);

				model.SetEnergy(prevEnergy);

				RecalculateMoveHexList();
			}
			if(isUsingBalloon)
			{
				isUsingBalloon = false;
				if(OnBalloon != null) OnBalloon(false);

				model.SetEnergy(prevEnergy);

				RecalculateMoveHexList();
			}
		}

		
		if(OnCurrentMoveEnd != null) OnCurrentMoveEnd();
	}
	
	/// <summary>
	/// A battle ends this turn flow, so both controller hooks are dropped before the scene gets
	/// this robot's user and the opponent.
	/// </summary>
	private void onControllerStartBattle(RUser user)
	{
		unitController.onStartBattle -= onControllerStartBattle;
		unitController.onTurnEnd -= onControllerTurnEnd;
		
		List<RUser> battleUserList = new List<RUser>();
		battleUserList.Add(model.user);
		battleUserList.Add(user);
		
		scene.model.StartBattle(battleUserList);
	}

	private void onControllerTurnEnd()
	{
		EndTurn();
	}
	
	private void onSceneUIViewEndTurnButtonClick()
	{
		EndTurn();
	}

	/// <summary>
	/// Order matters: augments are settled, energy zeroed and the controller stopped before
	/// onTurnEnd, so listeners see a finished robot. Setting onReady to null drops every ready
	/// subscriber, so each turn must subscribe again.
	/// </summary>
	public void EndTurn()
	{
		Debug.Log("EndTurn");
		if(!IsAI)
		{
			MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.EndTurn, MonoSingleton<MapAudioDatabase>.Instance.EndTurnLevel, false);
			scene.view.sceneUIView.endTurnButton.button.OnClick	-= onSceneUIViewEndTurnButtonClick;
			scene.view.sceneUIView.endTurnButton.SetEnabled(false);
		}

		UpdateChargedAugments();

		onReady = null;
		model.SetEnergy(0);
		
		unitController.Stop();
		unitController.EndTurn();
		
		unitController.onStartBattle -= onControllerStartBattle;
		unitController.onTurnEnd -= onControllerTurnEnd;

		hideMoveHexList();

		Debug.Log("issue onTurnEnd");
		if(onTurnEnd != null)
			onTurnEnd();
	}

	/// <summary>
	/// Every augment in use gets its end-of-turn step first; if a gas mask is equipped but none is
	/// in use after that, OnGasMaskActive(false) tells listeners it has run out.
	/// </summary>
	private void UpdateChargedAugments()
	{
		for (int i = 0; i < model.user.Robot.augmentManager.equippedAugmentList.Count; i++)
		{
			AugmentModel augment = model.user.Robot.augmentManager.equippedAugmentList[i];
			if (augment.InUse)
				augment.EndTurn();
		}
		bool hasGasMaskAugment = model.user.Robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.GasMask);
		AugmentModel gasMaskAugment = model.user.Robot.augmentManager.RetrieveAugmentInUseByCategory(AugmentCategory.GasMask);
		bool gasMaskAugmentInUse = gasMaskAugment != null;

		if(hasGasMaskAugment && !gasMaskAugmentInUse)
		{
			if(OnGasMaskActive != null)
				OnGasMaskActive(false);
		}
	}

	public void DispatchOnSpeak()
	{
		if(OnSpeak != null) OnSpeak();
	}

	public void DispatchOnCancelSpeak()
	{
		if(OnCancelSpeak != null) OnCancelSpeak();
	}
	
	public Vector3 screenPosition
	{
		get
		{
			// A point 2.5 world units forward of the hex centre is projected through the game
			// camera.
			Vector3 worldPosition = grid.model.HexToWorld(model.hexCoord) + Vector3.forward * 2.5f;			
			Vector3 screenPosition = ScreenDimension.WorldToScreenPosition(scene.view.gameCamera.cachedCamera, worldPosition);
			return screenPosition;
		}
	}

	/// <summary>
	/// The flag is stored before the event, so listeners reading isHidden see the new value.
	/// </summary>
	public void DispatchOnHide(bool isHidden)
	{
		this.isHidden = isHidden;
		if(OnHide != null) OnHide(isHidden);
	}
	#region IDamagableUnit implementation

	/// <summary>
	/// Positive values heal and negative values go through InflictDamage with the sign flipped;
	/// zero does nothing. forceRiser shows a 0 riser when healing left Health unchanged.
	/// </summary>
	public void AddHealth(int deltaHealth, bool forceRiser, bool panCamera = true)
	{
		if(deltaHealth > 0)
		{
			int prevHealth = model.user.Robot.Health;
			model.user.Robot.Health += deltaHealth;

			if(forceRiser && prevHealth == model.user.Robot.Health)
				scene.view.sceneUIView.ShowHealthRiser(0);
		}
		else if(deltaHealth < 0)
		{
			InflictDamage(-deltaHealth, panCamera);
		}
	}

	/// <summary>
	/// Robots at 0 health or less take no damage. A human robot below 10 health loses at most half
	/// its health, rounded down, but at least 1. Example: health 7 and damage 5 gives
	/// max(floor(3.5), 1) = 3, leaving 4; at health 1 the cap is 1, which kills it.
	/// </summary>
	public void InflictDamage(int damage, bool panCamera = true)
	{
		Debug.Log("InflictDamage " + damage + " damage to " + model.user.Robot.RobotName + " with health " + model.user.Robot.Health);
		if(model.user.Robot.Health > 0)
		{
			int reducedDamage = damage;
			if(!model.user.IsAI && model.user.Robot.Health<10)
			{
				int maxDamage = Math.Max(Mathf.FloorToInt((float)model.user.Robot.Health/2), 1);
				reducedDamage = Math.Min(maxDamage, damage);
				Debug.Log("Reducing " + model.user.Robot.RobotName + " damage to " + reducedDamage);
				
			}

			// OnDamage gets the reduced amount and fires before health is lowered.
			if(OnDamage != null) OnDamage(reducedDamage);

			model.user.Robot.Health -= reducedDamage;
			
			if(model.user.Robot.Health <= 0)
			{
				Debug.Log("Kill " + model.user.Robot.RobotName);
				Kill();
			}

			// The camera pans to a human robot even when this damage killed it.
			if(!IsAI && panCamera)
			{
				Vector3 sceneRobotWorldPosition = grid.model.HexToWorld(model.hexCoord);
				scene.view.gameCamera.MoveTo(sceneRobotWorldPosition, 0.25f);
			}
		}
	}

	/// <summary>
	/// A hard hat absorbs the whole meteor hit; without it the full damage goes through
	/// InflictDamage.
	/// </summary>
	public void InflictMeteorDamage(int damage)
	{
		AugmentModel hardHat  = model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.HardHat);
		if(hardHat != null)
		{
			hardHat.Activate();
		}
		else
		{
			InflictDamage(damage);
		}
	}

	#endregion

	/// <summary>
	/// Danger, treasure and narrative hexes cost 150 when fleeing, so a flee path crosses them only
	/// with energy of 150 or more; other hexes use the normal map cost.
	/// </summary>
	public int RetrieveHexCostOnFlee(HexData hexData)
	{
		if(hexData.inDanger || hexData.HasTreasure || hexData.HasNarrative)
			return 150;
		return RetrieveRobotHexCostByMap(hexData);
	}

	/// <summary>
	/// Picks, among empty walkable hexes reachable within the given energy using flee costs, the
	/// one farthest from fleeFromHexCoord. Strict &gt; keeps the first hex found on ties, and with
	/// no candidate the robot flees to its own hex.
	/// </summary>
	public void Flee(int energy, AxCoord fleeFromHexCoord)
	{
		Debug.Log("RMRobotController: Flee " + model.user.Robot.RobotName);
		hideMoveHexList();
	
		AxCoord fleeHexCoord = model.hexCoord;
		int furthestDistance = 0;

		HexData rootHexData = grid.model.RetrieveHexData(model.hexCoord);
		List<HexData> inRangeHexDataList = grid.model.RetrieveHexDataListInRadius(model.hexCoord, energy);
		
		for(int i=0; i<inRangeHexDataList.Count; i++)
		{
			HexData currentHexData = inRangeHexDataList[i];
			if(!currentHexData.IsEmpty)
				continue;

			if(!CanWalkOnHex(currentHexData))
				continue;

			double pathCost = 0;
			List<HexData> pathList = PathFind.PathFind.FindPathHexData(rootHexData, 
			                                                           currentHexData, 
			                                                           RetrieveHexCostOnFlee, 
			                                                           out pathCost);

			if(pathList.Count == 0)
				continue;
			if(pathCost > energy)
				continue;

			int distance = HexMath.AxDistance(fleeFromHexCoord.V2, currentHexData.hexCoord.V2);
			if(distance > furthestDistance)
			{
				furthestDistance = distance;
				fleeHexCoord = currentHexData.hexCoord;
			}
		}

		// One-shot hook that OnMoveFromFleeEnd removes before raising OnFleeEnd.
		unitController.OnMoveEnd += OnMoveFromFleeEnd;
		unitController.FleeTo(fleeHexCoord);
	}

	private void OnMoveFromFleeEnd()
	{
		Debug.Log("RMRobotController: OnMoveFromFleeEnd");
		unitController.OnMoveEnd -= OnMoveFromFleeEnd;
		if(OnFleeEnd != null) OnFleeEnd();
	}
	
	public void SetStealth(bool hasStealth)
	{
		SetStealth(hasStealth, false);
	}

	/// <summary>
	/// While cloaking is in use only a forced call changes stealth; ActivateCloaking forces it on,
	/// and camouflage's unforced calls are ignored.
	/// </summary>
	public void SetStealth(bool hasStealth, bool forceStealth)
	{
		if(IsUsingCloaking && !forceStealth)
			return;

		this.hasStealth = hasStealth;
		if(OnSetStealth != null)
			OnSetStealth(hasStealth);
	}

	/// <summary>
	/// Leaves a death hex with this robot's id at its current coordinate before raising
	/// OnDeepClone.
	/// </summary>
	public void DeepClone()
	{
		scene.model.PlayShockWaveAnimation(model);

		HexData hexData = scene.model.grid.model.RetrieveHexData(model.hexCoord);
		DeathHexData deatHexData = new DeathHexData(model.hexCoord,	model.user.Robot.Character.robotId);
      	scene.model.grid.model.AddDeathHex(hexData, deatHexData);

		if(OnDeepClone != null) OnDeepClone();
	}

	public void Revive()
	{
		if(OnRevive != null) OnRevive();


	}

	public bool HasToSpeak()
	{
		return hasToSpeakRandom.Next();
	}

	public bool IsUsingCloaking
	{
		get{
			AugmentModel cloakingAugment = model.user.Robot.augmentManager.RetrieveAugmentInUseByCategory(AugmentCategory.Cloaking); 
			if(cloakingAugment != null)
				return true;
			return false;
		}
	}

	/// <summary>
	/// The global mapRobotsVisible flag makes every robot visible. Hidden always hides; stealth
	/// hides only AI robots, and only when no non-AI robot has an AntiCloaking augment equipped.
	/// </summary>
	public bool CheckIsInvisible()
	{
		if(PersistentMonoSingleton<Main>.Instance.mapRobotsVisible)
			return false;
		bool stealth			= hasStealth && model.user.IsAI;
		bool hidden 			= isHidden;
		bool hasAntiCloaking	= false;
		if(model.user.IsAI)
		{
			foreach(RMRobot nonAIRobot in scene.model.nonAIRobotList)
			{
				if(nonAIRobot.model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.AntiCloaking))
					hasAntiCloaking = true;
			}
		}
		return hidden || (stealth && !hasAntiCloaking);
	}

	public bool CanMoveAndAttackRobotOnHex(HexData hexData)
	{
		List<HexData> pathList;
		return CanMoveAndAttackRobotOnHex(hexData, out pathList);
	}

	/// <summary>
	/// Paths to the nearest hex next to hexData using map costs; attack is possible only if such a
	/// path exists and costs no more than current energy.
	/// </summary>
	public bool CanMoveAndAttackRobotOnHex(HexData hexData, out List<HexData> path)
	{
		double pathCost = 0;

		AxCoord fromHexCoord = model.hexCoord;
		AxCoord toHexCoord = hexData.hexCoord;


		path = grid.model.RetrieveNearestAdjacentHex(RetrieveRobotHexCostByMap,
		                                      		fromHexCoord,
		                                      		toHexCoord, 
		                                      		out pathCost);
		return path.Count > 0 && pathCost <= model.Energy;
	}

	public bool IsAI
	{
		get { return model.user.IsAI; }
	}

	/// <summary>
	/// True only with a Teleport augment both equipped and charged.
	/// </summary>
	public bool CanTeleport
	{
		get
		{
			AugmentModel teleportAugment = model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Teleport);
			return teleportAugment != null && teleportAugment.IsCharged;
		}
	}

	public bool CanBeAttackedByGuards
	{ 
		get{ return model.user.Robot.Character.canBeAttackedByGuards;}
	}

	public bool CanBeDamagedByAcid
	{ 
		get{ return model.user.Robot.Character.canBeAttackedByGuards;}
	}

	/// <summary>
	/// prevEnergy is saved before energy is set to 7, so EndCurrentMove can restore the real value;
	/// the charge is spent at once, and human highlights are rebuilt for the new range.
	/// </summary>
	public void ActivateJetPack(AugmentModel augment)
	{
		Debug.Log("Activating jet pack");
		if(!augment.InUse)
			augment.Use();
		augment.Activate();

		prevEnergy = model.Energy;
		isUsingJetPack = true;

		model.SetEnergy(7);
		if(!IsAI) RecalculateMoveHexList();

		augment.UseUp();
	}

	/// <summary>
	/// Like the jet pack but with energy 6, and the target is random among
	/// RetrieveCanMoveToHexList. The index is drawn before the empty check and used only when the
	/// list has entries; an empty list ends the turn instead.
	/// </summary>
	public void ActivateBalloon(AugmentModel augment)
	{
		if(!augment.InUse)
			augment.Use();
		augment.Activate();
		
		prevEnergy = model.Energy;
		isUsingBalloon = true;

		model.SetEnergy(6);
		if(!IsAI) RecalculateMoveHexList();

		//retrieve move hexList
		List<HexData> hexDataList = RetrieveCanMoveToHexList();

		int hexDataIndex = UnityEngine.Random.Range(0, hexDataList.Count);


		
		
		augment.UseUp();
			
		if(hexDataList.Count == 0)
		{
			Debug.LogError("Using balloon but no hexDataList: hexDataList.Count = " + hexDataList.Count + ", index = " + hexDataIndex);
			EndTurn();
			return;
		}
		unitController.BalloonTo(hexDataList[hexDataIndex].hexCoord);
	}

	public void ActivateGasMask(AugmentModel augment)
	{
		if(!augment.InUse)
			augment.Use();
		augment.Activate();

		if(!IsAI)
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.FreshAir, null);

		if(OnGasMaskActive != null)
			OnGasMaskActive(true);
	}
	
	/// <summary>
	/// Spends the charge, spawns the whirlwind effect on this robot's hex, then deals the augment's
	/// value as damage to each robot the grid returns within radius 2.
	/// </summary>
	public void ActivateWhirlwind(AugmentModel augment)
	{
		if(!augment.InUse)
			augment.Use();
		augment.Activate();

		augment.UseUp();

		GameObject whirlwind = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.whirlwindFX) as GameObject;
		whirlwind.transform.position = grid.model.HexToWorld(model.hexCoord);

		int robotsInRadius = 0;

		List<RMRobotController> robotListInRadius = grid.model.RetrieveRobotListInRadius(model.hexCoord, 2);
		foreach(RMRobotController robot in robotListInRadius)
		{
			robot.InflictDamage(augment.augmentData.value);
			// robotsInRadius counts only robots left at 0 health or less, and that count is
			// compared with the achievement's value.
			if(robot.model.Health <= 0)
				robotsInRadius ++;
		}

		if(!IsAI)
		{
			if(robotsInRadius >= Achievements.WindUp.value)
				PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.WindUp, null);
		}
	}

	public void ActivateCloaking(AugmentModel augment)
	{
		if(!augment.InUse)
			augment.Use();
		augment.Activate();

		SetStealth(true, true);
	}

	/// <summary>
	/// Any augment tied to this hex, including an active jet pack or balloon, replaces the hex's
	/// own energy cost with the augment's value.
	/// </summary>
	public int RetrieveRobotHexCostByMap(HexData hexData)
	{
		AugmentModel augment = RetrieveAugmentForHex(hexData);
		if(augment != null)
			return augment.augmentData.value;

		return hexData.Energy;
	}

	/// <summary>
	/// Adds 10 per hazard to the map cost. Example: a hex costing 2 under acid and storm, with no
	/// charged gas mask or lightning conductor, costs 22. Danger counts only when contraction is
	/// one turn away or less.
	/// </summary>
	public int RetrieveRobotHexCostByMapAndHazard(HexData hexData)
	{
		int robotHexCost = RetrieveRobotHexCostByMap(hexData);

		bool hasEquippedGasMask = model.user.Robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.GasMask);
		AugmentModel gasMaskAugment = model.user.Robot.augmentManager.RetrieveAugmentIsChargedByCategory(AugmentCategory.GasMask);
		bool gasMaskAugmentInUse = hasEquippedGasMask && gasMaskAugment != null;

		bool hasEquippedLightningConductor = model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.LightningConductor);
		AugmentModel lightningConductorAugment = model.user.Robot.augmentManager.RetrieveAugmentIsChargedByID(AugmentId.LightningConductor);
		bool lightningConductorAugmentInUse = hasEquippedLightningConductor && lightningConductorAugment != null;


		if(hexData.inDanger && hexData.turnsRemainingTillContraction <= 1)
			robotHexCost += 10;

		if(hexData.inGuardRadius && !hasStealth)
			robotHexCost += 10;

		if(hexData.underAcidCloud && !gasMaskAugmentInUse)
			robotHexCost += 10;

		if(hexData.underStorm && !lightningConductorAugmentInUse)
			robotHexCost += 10;
		
		return robotHexCost;
	}

	/// <summary>
	/// A hex is walkable when its cost is below 10; a terrain augment's value replaces the hex
	/// cost. Jet pack and balloon do not count here, so RetrieveCanMoveToHexList handles the jet
	/// pack apart.
	/// </summary>
	public bool CanWalkOnHex(HexData hexData)
	{
		int energy = hexData.Energy;

		AugmentModel augment = RetrieveMoveAugmentForHex(hexData);
		if(augment != null)
			energy = augment.augmentData.value;
	
		return energy<10;
	}

	public bool CanTeleportToHex(HexData hexData)
	{
		return hexData.IsEmpty && !hexData.IsDark && CanWalkOnHex(hexData);
	}

	/// <summary>
	/// Priority is jet pack, then balloon, then the terrain augment for the hex.
	/// </summary>
	public AugmentModel RetrieveAugmentForHex(HexData hexData)
	{
		if(isUsingJetPack)
			return model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.JetPack);

		else if(isUsingBalloon)
			return model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Balloon);

		else return RetrieveMoveAugmentForHex(hexData);
	}

	/// <summary>
	/// Mountain and forest augments are checked on every map before the water augment for this map
	/// id; maps other than Jungle, Ice and Desert have no water augment.
	/// </summary>
	public AugmentModel RetrieveMoveAugmentForHex(HexData hexData)
	{
		AugmentModel augment = RetrieveNonMapDependantMoveAugmentForHex(hexData);
		if(augment != null)
			return augment;

		if(grid.model.mapProperties.mapId == HexMapId.Jungle)
			return RetrieveAugmentForHexOnJungle(hexData);

		else if(grid.model.mapProperties.mapId == HexMapId.Ice)
			return RetrieveAugmentForHexOnIce(hexData);

		else if(grid.model.mapProperties.mapId == HexMapId.Desert)
			return RetrieveAugmentForHexOnDesert(hexData);

		return null;
	}

	public AugmentModel RetrieveNonMapDependantMoveAugmentForHex(HexData hexData)
	{
		if(hexData.properties.type == LocationType.Mountain &&
		   model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Mountaineer))
			return model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Mountaineer);

		else if(hexData.properties.type == LocationType.Forest &&
		        model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Axe))
			return model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Axe);

		return null;
	}

	public AugmentModel RetrieveAugmentForHexOnJungle(HexData hexData)
	{
		if(hexData.properties.type == LocationType.Water && 
		   model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Float))
			return model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Float);

		return null;
	}
	
	public AugmentModel RetrieveAugmentForHexOnIce(HexData hexData)
	{
		if(hexData.properties.type == LocationType.Water &&
		   model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.IceSkates))
			return model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.IceSkates);
		
		return null;
	}

	public AugmentModel RetrieveAugmentForHexOnDesert(HexData hexData)
	{
		if(hexData.properties.type == LocationType.Water &&
		   model.user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Rope))
			return model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.Rope);
		
		return null;
	}

}
