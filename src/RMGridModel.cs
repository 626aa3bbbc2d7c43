/*
 * Builds and keeps a hex grid in a dictionary keyed by hex id. The grid comes from a fixed
 * tutorial layout, from the shape and hex generators, or from saved state, and shops, treasures,
 * narratives and diversions are then placed on randomly drawn hexes that qualify. Hazard models
 * are created from the map properties' hazard names, and the same names drive save and restore.
 * Fog and night shading are recomputed around a non-AI robot after turn starts, moves, ring
 * contraction and lava seams. View code follows changes through the events, which are raised as
 * hexes are added, removed, shifted or marked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RMGridModel : MVCModelBase
{
	//
	//
	// SIZE
	public readonly float hexSize = 1.11f;
	/// <summary>
	/// Pointy-top layout, used with hexSize in both HexToWorld and worldToHex so the two
	/// conversions stay inverse to each other.
	/// </summary>
	HexMath.HexTypes hexType = HexMath.HexTypes.PointyTop;

	//
	//
	// HEX POSITION (only 2 axis)
	const float hexOffsetY = 0.25f;

	//
	//
	// SIZE, HEX PROPERTIES BOUNDARIES
	public float boundMinX{ get; private set;	}
	/// <summary>
	/// The four bounds hold only the X and Z extents of hex world positions; CalculateBounds
	/// rewrites them after each rebuild or seam.
	/// </summary>
	public float boundMaxX{ get; private set; }
	public float boundMinZ{ get; private set; }
	public float boundMaxZ{ get; private set; }
	/// <summary>
	/// Midpoint of the X/Z bounds, with y fixed at 0.
	/// </summary>
	public Vector3 boundCenter{ get; private set; }
	/// <summary>
	/// Starts at the default zero vector and is lowered by InitHex only when a new hex's world y is
	/// below the stored y.
	/// </summary>
	public Vector3 lowestPosition{ get; private set; }

	/// <summary>
	/// Keyed by MapShapeGenerator.CreateHexId of the hex coordinate; OpenLavaSeam re-keys entries
	/// as hexes shift, so the key follows each hex's current coordinate.
	/// </summary>
	public Dictionary<string, HexData> hexList{ get; private set; }

	
	/// <summary>
	/// Both move lists are swapped as whole references by UpdateMoveRadius; enemyCoordList stays
	/// null until the first call.
	/// </summary>
	public List<HexMoveData> hexMoveDataList{ get; private set; }
	public List<AxCoord> enemyCoordList{ get; private set; }
	/// <summary>
	/// Hazard flags are read with HasHazard and toggled with UpdateHasHazard; RetrieveStateData
	/// persists them.
	/// </summary>
	public MapProperties mapProperties{ get; private set; }

	/// <summary>
	/// Each hazard model stays null unless InitHazards (or UpdateHasAcidCloud, for the cloud)
	/// created it, so code here checks the matching map flag before using one.
	/// </summary>
	public RMGridRingModel ringModel{ get; private set; }
	public RMGridCloudModel cloudModel{ get; private set; }
	public RMGridStormModel stormModel { get; private set; }
	public RMGridGuardModel guardModel{ get; private set; }
	public RMGridEarthquakeModel earthquakeModel { get; private set; }
	public RMGridCurrentModel currentModel { get; private set; }
	public RMGridMeteorModel meteorModel { get; private set; }

	/// <summary>
	/// Only cloud, storm and guards get a controller alongside their model.
	/// </summary>
	public RMGridCloudController cloudController{ get; private set; }
	public RMGridStormController stormController { get; private set; }
	public RMGridGuardController guardController{ get; private set; }

	//
	//
	// SPAWN POINTS
	public List<AxCoord> spawnCoordList{ get; private set; }

	//
	//
	// SHOPS
	public Dictionary<string, ShopData> shopDictionary { get; private set; }	// KEY - SHOP ID

	/// <summary>
	/// Shop stock pool, drawn without replacement by RetrieveRandomAugmentIdList.
	/// </summary>
	List<string> unassignedAugmentIdList;
	/// <summary>
	/// Robot-specific pool; an id drawn from either pool is removed from both, so no augment is
	/// stocked twice.
	/// </summary>
	List<string> unassignedRobotPoolAugmentIdList;
	HashSet<string> hexIdHash;

	//
	//
	// TOURNAMENT
	public Game game { get; private set; }

	/// <summary>
	/// Set by StartTurn to the robot whose turn is running.
	/// </summary>
	public RMRobotController currentRobotController;

	//
	//
	// OBJECT LIST
	public RMScene scene{ get; private set; }
	/// <summary>
	/// InstantiateHex adds Water hexes here and RemoveHex takes them out; fence hexes from
	/// CreateEdgeFence bypass this list.
	/// </summary>
	public List<HexData> waterHexList{ get; private set; }
	/// <summary>
	/// Null until AddTreasureList or CreateHexDataFromStateData creates it, so
	/// AddTreasureDataOnRandomHex needs one of those to have run.
	/// </summary>
	public List<HexData> treasureHexList{ get; private set; }
	/// <summary>
	/// Created by AddDiversionHexList or CreateHexDataFromStateData.
	/// </summary>
	public List<HexData> diversionHexList{ get; private set; }
	/// <summary>
	/// Hexes holding a shop, treasure or narrative; DispatchOnShowBeaconHexList reports only the
	/// dark ones.
	/// </summary>
	List<HexData> beaconHexDataList;

	//UI
	public event Action onUpdateHexMoveDataList;
	/// <summary>
	/// Both coordinate-list events carry only hexes whose IsDark is true.
	/// </summary>
	public event Action<List<AxCoord>> OnShowBeaconHexCoordList;
	public event Action<List<AxCoord>> OnShowRadarHexCoordList;
	public event Action<AxCoord> OnShowAttackHex;
	public event Action<DeathHexData> OnAddDeathHex;
	public event Action<AxCoord, bool> OnAddNarrativeHex;
	public event Action<AxCoord> OnAddTreasureHex;
	public event Action<HexData> OnRemoveHex;
	public event Action<HexData> OnAddHex;
	/// <summary>
	/// Raised by OpenLavaSeam with the hexes it is about to shift, before their coordinates change.
	/// </summary>
	public event Action<List<HexData>> OnUpdateHexListPosition;
	public event Action OnBoundsUpdated;
	public event Action<RMRobot, List<RMRobot>, bool> OnEndTurn;
	public event Action OnRingContracted;
	public event Action OnUpdateMapProperties;


	/// <summary>
	/// Augment pools are read from Main.Instance.currentTournament, so a tournament must be current
	/// before construction. Treasure and diversion lists are not created here.
	/// </summary>
	public RMGridModel(Game game, MapProperties mapProperties)
	{
		this.game = game;
		this.mapProperties = mapProperties;
		this.unassignedAugmentIdList = AugmentDatabase.RetrieveAugmentIdListByTournamentArenaAndDrawnTokens (Main.Instance.currentTournament.tournamentData, mapProperties);
		this.unassignedRobotPoolAugmentIdList = AugmentDatabase.RetrieveRobotPoolAugmentIdListByArenaAndDrawnTokens (Main.Instance.currentTournament.selectedRobotId, mapProperties);

		this.beaconHexDataList = new List<HexData>();
		this.hexMoveDataList = new List<HexMoveData>();
		this.waterHexList = new List<HexData>();
		this.hexList = new Dictionary<string, HexData>();
		this.shopDictionary = new Dictionary<string, ShopData>();
	}


	/// <summary>
	/// When InitHazards has already built the ring model, it refreshes its hex list now that the
	/// scene exists.
	/// </summary>
	public void Init(RMScene scene)
	{
		this.scene = scene;

		if (ringModel != null) {
			ringModel.UpdateHexList ();
		}
	}


	/// <summary>
	/// For each AI robot whose hex is flagged inDanger, the game picks a position among all current
	/// hexes using the enemy validity check, and the robot is moved there. A fresh copy of the hex
	/// collection is taken for each such robot.
	/// </summary>
	public void RepositionRobotsInDanger(List<RMRobot> aiRobotList)
	{
		for (int i = 0; i < aiRobotList.Count; i++) {

			RMRobot aiRobot = aiRobotList [i];
			HexData aiRobotHex = aiRobot.model.RetrieveHexData ();

			if (aiRobotHex.inDanger) {
				
				List<HexData> hexDataList = new List<HexData> (this.hexList.Values);
				AxCoord coord = this.game.RetrieveValidPosition (hexDataList, this.game.CheckIsValidPosition_FuncEnemy);
				HexData hexData = this.RetrieveHexData(coord);
				aiRobot.controller.PutOnHex (hexData);
			}
		}
	}

	
	public void DispatchOnEndTurn(RMRobot currentRobot, List<RMRobot> aliveNonAIRobots, bool isLastTurn)
	{
		if (OnEndTurn != null) {
			OnEndTurn (currentRobot, aliveNonAIRobots, isLastTurn);
		}
	}


	/// <summary>
	/// Rechecks paths and refreshes fog and night from the first non-AI robot before listeners hear
	/// of the contraction; at least one non-AI robot must exist.
	/// </summary>
	public void DispatchOnRingContracted()
	{
		this.game.CheckForPath();
		this.UpdateFogAndNight(scene.model.nonAIRobotList[0].controller);
		if (OnRingContracted != null) {
			OnRingContracted ();
		}
	}


	/// <summary>
	/// One model per hazard name present in the map properties. Fog and Night get no model here;
	/// they are handled by the visibility code further down.
	/// </summary>
	public void InitHazards()
	{
		if (this.mapProperties.HasHazard ("Ring")) {
			this.ringModel = new RMGridRingModel (this);
		}
		if (this.mapProperties.HasHazard ("Cloud")) {
			this.cloudModel = new RMGridCloudModel (this.game, this);			
			this.cloudController = new RMGridCloudController (cloudModel);
		}
		if (this.mapProperties.HasHazard ("Storm")) {
			this.stormModel = new RMGridStormModel (this);
			this.stormController = new RMGridStormController (stormModel);
		}
		if (this.mapProperties.HasHazard ("Guards")) {
			this.guardModel = new RMGridGuardModel (game, this);
			this.guardController = new RMGridGuardController (guardModel);
		}
		if (this.mapProperties.HasHazard ("Earthquake")) {
			this.earthquakeModel = new RMGridEarthquakeModel (this);
		}
		if (this.mapProperties.HasHazard ("Current")) {
			this.currentModel = new RMGridCurrentModel (this);
		}
		if (this.mapProperties.HasHazard ("Meteor")) {
			this.meteorModel = new RMGridMeteorModel (this);
		}

	}


	/// <summary>
	/// The named hazard must have a model, since the lookup result is used without a null check.
	/// The flag is cleared after removal, but the model field itself is kept.
	/// </summary>
	public void RemoveHazard(string hazardId)
	{
		IHazard hazard = this.RetrieveHazardModel (hazardId);
		hazard.Remove ();

		mapProperties.UpdateHasHazard (hazardId, false);
	}


	/// <summary>
	/// Maps a hazard name to its model; unknown names and hazards whose model was never created
	/// give null.
	/// </summary>
	IHazard RetrieveHazardModel(string hazardId)
	{
		switch (hazardId) {
		case "Ring":
			return ringModel as IHazard;
		case "Cloud":
			return cloudModel as IHazard;
		case "Storm":
			return stormModel as IHazard;
		case "Guards":
			return guardModel as IHazard;
		case "Earthquake":
			return earthquakeModel as IHazard;
		case "Current":
			return currentModel as IHazard;
		case "Meteor":
			return meteorModel as IHazard;
		}
		return null;
	}


	/// <summary>
	/// Restores per-hazard state from saved data, keyed on the saved flags, so the matching models
	/// must already exist. Guard positions are turned from serializable vectors into a Vector2 list
	/// before being handed over.
	/// </summary>
	public void UpdateHazardsByMapGameStateData(MapGameStateData mapGameStateData)
	{
		if (mapGameStateData.gridStateData.mapProperties.hasRing) {
			this.ringModel.turnCountdown = mapGameStateData.gridStateData.ringCurrentTurn;
		}

		if (mapGameStateData.gridStateData.mapProperties.hasCloud) {
			this.cloudModel.UpdateHexCoord (new AxCoord(mapGameStateData.gridStateData.cloudCurrentHexCoord.V2));
		}

		if (mapGameStateData.gridStateData.mapProperties.hasStorm) {
			this.stormModel.currentHexCoord = new AxCoord(mapGameStateData.gridStateData.stormCurrentHexCoord.V2);
			this.stormModel.SetReady(mapGameStateData.gridStateData.stormIsReady);
		}
		if (mapGameStateData.gridStateData.mapProperties.hasGuards) {
			List<Vector2> currentHexCoordList = new List<Vector2> ();
			for (int i = 0; i < mapGameStateData.gridStateData.guardPositionList.Count; i++) {
				Vector2 c = mapGameStateData.gridStateData.guardPositionList [i].V2;
				currentHexCoordList.Add (c);
			}
			this.guardModel.UpdateGuardPositionList (currentHexCoordList);
		}
	}


	/// <summary>
	/// Visibility is refreshed before the hazard check, and the check runs with damage on, so
	/// standing under the acid cloud at turn start hurts.
	/// </summary>
	public void StartTurn(RMRobotController robotController)
	{
		this.currentRobotController = robotController;
		this.UpdateFogAndNight(robotController);
		Debug.Log ("Check hazards at start of turn");
		this.CheckForHazards (robotController, true);
	}


	/// <summary>
	/// Resets the hex to grass properties; the coordinate must be on the grid, since
	/// RetrieveHexData returns null otherwise.
	/// </summary>
	public void UpdateHexData(AxCoord hexCoord)
	{
		HexData hex = this.RetrieveHexData(hexCoord);
		hex.changeHexProperties(RAssetDatabase.Instance.hexPropertiesDatabase.grassHexProperties);
	}


	/// <summary>
	/// The tutorial path uses the fixed coordinate list and leaves hexIdHash and spawnCoordList
	/// unset. Otherwise the shape generator (island maps use the tournament's map complexity)
	/// supplies coordinates, spawn points and bridges. The maze or normal generator then gives each
	/// hex id a value, and that value picks the hex properties.
	/// </summary>
	public void CreateHexData()
	{
		List<AxCoord> coordList;
		Dictionary<string, RandomMapHexData> randomMap = new Dictionary<string, RandomMapHexData> ();

		if (Main.Instance.useTutorial) {
			coordList = this.RetrieveTutorialHexList ();
		} else {
			MapShapeData mapShapeData;
			if (this.mapProperties.isIsland) {
				int mapComplexity = Main.Instance.currentTournament.tournamentData.mapComplexity;
				mapShapeData = MapIslandShapeGenerator.CreateMap (mapComplexity);
			} else {
				mapShapeData = MapShapeGenerator.CreateMap (this.mapProperties);
			}
			coordList = mapShapeData.coordList;
			this.hexIdHash = mapShapeData.hexIdHash;
			this.spawnCoordList = mapShapeData.spawnCoordList;
			if (this.mapProperties.isMaze) {
				MapMazeHexGenerator mazeHexGenerator = new MapMazeHexGenerator ();
				randomMap = mazeHexGenerator.Create (this, coordList);
			} else {
				MapHexGenerator mapHexGenerator = new MapHexGenerator ();
				randomMap = mapHexGenerator.Create (this, coordList);
			}

			foreach (AxCoord bridgeCoord in mapShapeData.bridgeList) {
				string bridgeHexId = MapShapeGenerator.CreateHexId (bridgeCoord);
				// Bridge values are overwritten before any properties are looked up; each bridge
				// id must be a key in randomMap, or the dictionary indexer throws.
				randomMap [bridgeHexId].value = 6;
			}
		}
		foreach (AxCoord coord in coordList) {

			HexProperties hexProperties = this.RetrieveHexPropertiesByHexCoord (randomMap, coord, Main.Instance.useTutorial);
			this.InstantiateHex (coord, hexProperties);
		}

		// Bounds are computed from the bare terrain, before PopulateGrid adds any edge fence.
		this.CalculateBounds ();
		this.PopulateGrid ();
	}


	/// <summary>
	/// Neighbours are linked once so CreateEdgeFence can find edge hexes by neighbour count, then
	/// linked again so the new fence hexes and their neighbours are connected. Maps with a ring
	/// hazard get no fence.
	/// </summary>
	void PopulateGrid()
	{
		if (!Main.Instance.useTutorial) {
			this.AddShopList ();
			this.AddTreasureList ();
			this.AddNarrativeList ();
			this.AddDiversionHexList ();
		}
		this.UpdateNeighbourList ();
		if (!this.mapProperties.HasHazard ("Ring")) {
			this.CreateEdgeFence ();	
		} 
		this.UpdateNeighbourList ();
	}


	/// <summary>
	/// Each coordinate one step from an edge hex that is not yet on the grid is collected once.
	/// Example: an edge hex with 4 grid neighbours adds up to 2 coordinates, fewer if another edge
	/// hex already added them. Fences go in through InitHex, so they never enter waterHexList.
	/// </summary>
	void CreateEdgeFence()
	{
		List<AxCoord> hexCoordListToUpdate = new List<AxCoord> ();
		
		List<HexData> hexDataListInEdge = this.RetrieveHexDataListInEdge ();

		foreach (HexData hexData in hexDataListInEdge) {
			List<AxCoord>ringCoord = HexMath.AxRing(hexData.hexCoord.V2, 1);
			foreach (AxCoord coord in ringCoord) {
				// Membership is tested against the grid as it stood before any fence was added,
				// and Contains keeps shared gaps from being filled twice.
				if (!this.isCoordOnBounds (coord) && !hexCoordListToUpdate.Contains(coord)) {
					hexCoordListToUpdate.Add (coord);
				}
			}
		}

		foreach (AxCoord hexCoord in hexCoordListToUpdate) {
			HexData hexData = new HexData (RAssetDatabase.Instance.hexPropertiesDatabase.edgeFenceHexProperties, hexCoord);
			this.InitHex (hexCoord, hexData);
		}
	}


	public void UpdateNeighbourList()
	{
		foreach(HexData hexData in this.hexList.Values) {
			hexData.FindNeighbours (this);
		}
	}


	/// <summary>
	/// Draws distinct random hexes until one has energy of at most 3, is empty and has no content.
	/// If none qualifies, the draw ends up indexing an empty list and throws.
	/// </summary>
	void AddShop(string shopId)
	{
		int randIndex;
		HexData hexData;
		List<HexData> availableList = new List<HexData> (this.hexList.Values);

		do {
			randIndex = UnityEngine.Random.Range (0, availableList.Count);
			hexData = availableList [randIndex];
			availableList.Remove (hexData);
		} while (hexData.Energy > 3 || !hexData.IsEmpty || hexData.HasContent);

		// Asking for 4 yields 3 ids from the general pool plus 1 from the robot's pool.
		ShopData shopData = new ShopData (shopId, hexData, this.RetrieveRandomAugmentIdList (4), false);
		this.AddShopToHex (hexData, shopData);
	}


	/// <summary>
	/// Shop ids must be unique, since Dictionary.Add throws on a repeated key.
	/// </summary>
	void AddShopToHex(HexData hexData, ShopData shopData)
	{
		hexData.AddShop(shopData);
		this.beaconHexDataList.Add (hexData);
		this.shopDictionary.Add(shopData.id, shopData);
	}


	/// <summary>
	/// The loop runs numAugments - 1 times over the general pool, and one more id comes from the
	/// robot's pool. When a pool is empty, an error is logged and that slot is skipped, so the list
	/// can come back shorter than numAugments.
	/// </summary>
	List<string> RetrieveRandomAugmentIdList(int numAugments)
	{
		List<string> augmentIdList = new List<string> ();

		for (int i = 0; i < numAugments - 1; i++) {


			if (this.unassignedAugmentIdList.Count == 0) {
				Debug.LogError ("No more augments available.");
			} else {
				// retrieve random item from the list, then remove it from the list
				int index = UnityEngine.Random.Range (0, this.unassignedAugmentIdList.Count);
				string augmentId = this.unassignedAugmentIdList [index];
				augmentIdList.Add (augmentId);
				this.unassignedAugmentIdList.RemoveAt(index);
				Debug.Log ("Adding augment to shop: " + augmentId);

				if (this.unassignedRobotPoolAugmentIdList.Contains (augmentId)) {
					this.unassignedRobotPoolAugmentIdList.Remove (augmentId);
				}
			}
		}

		if (this.unassignedRobotPoolAugmentIdList.Count == 0) {
			Debug.LogError ("No more augments available from the robot's pool.");
		} else {
			int index2 = UnityEngine.Random.Range(0, this.unassignedRobotPoolAugmentIdList.Count);
			string asymAugmentId = this.unassignedRobotPoolAugmentIdList[index2];
			augmentIdList.Add(asymAugmentId);
			this.unassignedRobotPoolAugmentIdList.RemoveAt(index2);
			if (this.unassignedAugmentIdList.Contains(asymAugmentId)) {
				this.unassignedAugmentIdList.Remove(asymAugmentId);
			}
		}
		return augmentIdList;
	}


	/// <summary>
	/// Special boosts spawn only if the tournament has them, at least 3 boosts have been drawn
	/// according to the save data, and not all are unlocked.
	/// </summary>
	void AddTreasureList()
	{
		treasureHexList = new List<HexData> ();
		RMTournamentModel tournament = Main.Instance.currentTournament;
		int numDrawnBoosts = GameSaveManager.RetrieveIntValue(GameSaveDataId.numDrawnBoosts);
		bool shouldSpawnSB = tournament.tournamentData.hasSpecialBoosts && numDrawnBoosts >= 3 && !tournament.HasUnlockedAllSBs();
		// Example: 2 cash and 1 boost on a non-Normal difficulty with special boosts due gives 4
		// treasures. Slots 0 and 1 are cash, and slots 2 and 3 are boosts while the special-boost
		// list is below RBCardFactory.SpecialBoostCount. When special boosts are not due, all 3
		// slots are cash.
		int numTreasures = tournament.tournamentData.numTreasureCash + tournament.tournamentData.numTreasureBoost;

		// Outside Normal difficulty one more treasure is added to carry the special boost.
		if (shouldSpawnSB && Main.Instance.GetDifficultyLevel() != Main.DifficultyLevel.Normal)
		{
			++numTreasures;
		}

		for (int i = 0; i < numTreasures; i++) {

			if (i >= tournament.tournamentData.numTreasureCash && shouldSpawnSB && tournament.specialBoostIdList.Count < RBCardFactory.SpecialBoostCount)
			{
				Debug.Log("adding boost treasure");
				this.AddTreasureDataOnRandomHex (TreasureData.Type.Boost, true);
			}
			else
			{
				this.AddTreasureDataOnRandomHex (TreasureData.Type.Cash, true);
			}
		}
	}


	/// <summary>
	/// Uses a stricter energy cap of 1 than shops and diversions, and the same occupancy rules. The
	/// hex is registered as both beacon and treasure, listeners are told, and its coordinate is
	/// returned.
	/// </summary>
	public AxCoord AddTreasureDataOnRandomHex(TreasureData.Type type, bool isRecursive)
	{
		// create treasure map coords randomly
		int randIndex;
		HexData hexData;
		List<HexData> availableList = new List<HexData> (this.hexList.Values);

		do {
			randIndex = UnityEngine.Random.Range (0, availableList.Count);
			hexData = availableList [randIndex];
			availableList.Remove (hexData);
		} while (hexData.Energy > 1 || !hexData.IsEmpty || hexData.HasContent);

		TreasureData treasureData = new TreasureData (type, isRecursive, hexData);			
		hexData.AddTreasureData(treasureData);

		if (OnAddTreasureHex != null) {
			OnAddTreasureHex (hexData.hexCoord);
		}

		this.beaconHexDataList.Add (hexData);
		this.treasureHexList.Add (hexData);
		return hexData.hexCoord;
	}


	/// <summary>
	/// The treasure data is read before RemoveTreasure clears it from the hex, so the caller still
	/// gets it back.
	/// </summary>
	public TreasureData RemoveTreasureFromHex(HexData hexData, RRobot robot)
	{
		this.beaconHexDataList.Remove (hexData);
		TreasureData treasureData = hexData.RetrieveTreasureData ();
		this.treasureHexList.Remove (hexData);

		hexData.RemoveTreasure();
		return treasureData;
	}


	void AddDiversionHexList()
	{
		diversionHexList = new List<HexData> ();
		RMTournamentModel tournament = Main.Instance.currentTournament;
		for (int i = 0; i < tournament.tournamentData.numDiversion; i++) {
			this.AddDiversionOnRandomHex ();
		}
	}


	/// <summary>
	/// Same hex rules as shops (energy of at most 3, empty, no content); diversions are not added
	/// to the beacon list.
	/// </summary>
	public AxCoord AddDiversionOnRandomHex()
	{
		int randIndex;
		HexData hexData;
		List<HexData> availableList = new List<HexData> (this.hexList.Values);

		do {
			randIndex = UnityEngine.Random.Range (0, availableList.Count);
			hexData = availableList [randIndex];
			availableList.Remove (hexData);
		} while (hexData.Energy > 3 || !hexData.IsEmpty || hexData.HasContent);

		hexData.AddDiversion ();
		diversionHexList.Add (hexData);
		return hexData.hexCoord;
	}


	public void RemoveDiversionFromHex(HexData hexData, RRobot robot)
	{
		hexData.RemoveDiversion();
		this.diversionHexList.Remove (hexData);
	}


	//
	//
	// SHOP
	void AddShopList()
	{
		// Ids take the form Shop_<arena index>_<tournament index>_<n> with n counting from 1; for
		// example, arena 2, tournament index 5 and three shops give Shop_2_5_1 to Shop_2_5_3.
		TournamentData tournamentData = Main.Instance.currentTournament.tournamentData;
		string additionalInfo = Main.Instance.currentTournament.currentArenaIndex + "_" + tournamentData.index;
		for (int i = 0; i < tournamentData.numShop; i++) {
			int rndNum = i + 1;
			string shopId = "Shop_" + additionalInfo + "_" + rndNum;
			this.AddShop (shopId);
		}
	}


	//
	//
	// NARRATIVE
	void AddNarrativeList()
	{
		// Each slot becomes a real narrative about 27% of the time, or always while a debug
		// narrative id is set. Real narratives are drawn without replacement from the active list;
		// the debug id is reused and never removed. Slots that fail the roll, or that find the
		// list empty, get a generic narrative with no distance or location constraint.
		string tournamentId = Main.Instance.currentTournament.tournamentData.id;
		int numNarratives = Main.Instance.currentTournament.tournamentData.numNarratives;
			
		List<string> availableNarrativeIdList = new List<string>(NarrativeDatabase.RetrieveActiveNarrativeIdListByMapProperties(this.mapProperties));
		for (int i = 0; i < numNarratives; i++) {
			float rndFloat = UnityEngine.Random.Range(0, 1.0f);
			bool showNarrative = rndFloat < 0.27f || Main.Instance.debugNarrativeId != string.Empty;
			if (showNarrative && availableNarrativeIdList.Count > 0) {
				string narrativeId;
				if(Main.Instance.debugNarrativeId == string.Empty) {
					int rndIndex = UnityEngine.Random.Range(0, availableNarrativeIdList.Count);
					narrativeId = availableNarrativeIdList[rndIndex];
					availableNarrativeIdList.RemoveAt(rndIndex);
				} else {
					narrativeId = Main.Instance.debugNarrativeId;
				}
				NarrativeData narrativeData = NarrativeDatabase.RetrieveNarrativeData(narrativeId);
				// The origin coordinate serves as parent, so a positive distanceFromParent limits
				// the hex to that radius around the origin.
				this.AddNarrativeToRandomHex(AxCoord.zero, narrativeData);
			} else {
				this.AddNarrativeToRandomHex(AxCoord.zero, "genericNarrative", 0, LocationType.None, false);
			}
		}		
	}


	public AxCoord AddNarrativeToRandomHex(AxCoord parentNarrativeHexCoord, NarrativeData narrativeData)
	{
		return this.AddNarrativeToRandomHex(parentNarrativeHexCoord, narrativeData.id, narrativeData.distanceFromParent, narrativeData.locationType, narrativeData.HasToBeUnlocked);
	}


	/// <summary>
	/// Candidates are the hexes within distanceFromParent of the parent when that is positive,
	/// otherwise the whole grid. Hexes with treasure, a narrative or a shop are rejected. When
	/// candidates run out, the warning is logged and the last hex drawn is used even if occupied;
	/// with a single candidate this happens on the first draw.
	/// </summary>
	public AxCoord AddNarrativeToRandomHex(AxCoord parentNarrativeHexCoord, string id, int distanceFromParent, LocationType locationType, bool hasToBeUnlocked)
	{
		HexData hexData;
		List<HexData> availableList;
		if (distanceFromParent > 0) {
			availableList = new List<HexData>(this.RetrieveHexDataListInRadius(parentNarrativeHexCoord, distanceFromParent));
			Debug.Log("Adding hex with distanceFromParent = " + distanceFromParent + ", found " + availableList.Count + " hexes in range");
		} else {
			availableList = new List<HexData> (this.hexList.Values);
		}			
		do {
			AxCoord hexCoord;
			if (locationType == LocationType.None) {
				// Without a location type, the draw asks for an empty hex with energy of at most
				// 1.
				hexCoord = this.RetrieveRandomCoord (availableList, 1);
			} else {
				hexCoord = this.RetrieveRandomCoord (availableList, locationType);
			}
				
			hexData = this.RetrieveHexData (hexCoord);
			availableList.Remove (hexData);
			if (availableList.Count == 0) {
				Debug.LogWarning ("CAN'T FIND A HEX FOR NARRATIVE: " + id);
				break;
			}
		} while (hexData.HasTreasure || hexData.HasNarrative || hexData.IsShop);

		this.AddNarrativeToHex (hexData, id, hasToBeUnlocked);

		return hexData.hexCoord;
	}


	/// <summary>
	/// The flag is passed through to listeners as given, and the hex joins the beacon list.
	/// </summary>
	void AddNarrativeToHex(HexData hexData, string id, bool hasBeenUnlocked)
	{
		hexData.AddNarrativeId (id);
		if (OnAddNarrativeHex != null) {
			OnAddNarrativeHex (hexData.hexCoord, hasBeenUnlocked);
		}
		this.beaconHexDataList.Add (hexData);
	}


	public void RemoveNarrativeFromHex(HexData hexData)
	{
		this.beaconHexDataList.Remove (hexData);
		hexData.RemoveNarrative();
	}


	/// <summary>
	/// Draws from every hex on the grid.
	/// </summary>
	public AxCoord RetrieveRandomCoord(int maxEnergy)
	{
		List<HexData> availableList = new List<HexData> (this.hexList.Values);
		return this.RetrieveRandomCoord(availableList, maxEnergy);
	}


	/// <summary>
	/// Draws distinct random hexes until one is empty with energy at most maxEnergy. After 1000
	/// draws it logs an error and returns the last hex drawn, which may not qualify; when the list
	/// runs out first it returns its last hex drawn, which may not qualify either. An empty list
	/// fails on the index.
	/// </summary>
	public AxCoord RetrieveRandomCoord(List<HexData> hexDataList, int maxEnergy)
	{
		List<HexData> availableList = new List<HexData>(hexDataList); 
		int randIndex;
		HexData hexData;
		int count = 0;
		do {
			randIndex = UnityEngine.Random.Range(0, availableList.Count);
			hexData = availableList[randIndex];
			count++;
			availableList.Remove(hexData);
			if (hexData.Energy <= maxEnergy && hexData.IsEmpty) {
				break;
			}

		} while (count < 1000 && availableList.Count > 0);

		if (count == 1000) {
			Debug.LogError ("CAN'T FIND RANDOM COORD");
		}
		return hexData.hexCoord;
	}


	/// <summary>
	/// Matches the location type and emptiness only; energy is not checked.
	/// </summary>
	public AxCoord RetrieveRandomCoord(List<HexData> hexDataList, LocationType locationType)
	{
		List<HexData> availableList = new List<HexData>(hexDataList); 
		int randIndex;
		HexData hexData;
		do {
			// Draws distinct hexes until a matching empty hex of the location type is found; when
			// the list runs out first it returns its last hex drawn, which may not qualify.
			randIndex = UnityEngine.Random.Range(0, availableList.Count);
			hexData = availableList[randIndex];
			availableList.Remove(hexData);
		} while ((hexData.properties.type != locationType || !hexData.IsEmpty) && availableList.Count > 0);
		return hexData.hexCoord;
	}


	/// <summary>
	/// The radius-1 area includes the centre, which is filtered out, and any cell off the grid is
	/// dropped, so at most six coordinates come back.
	/// </summary>
	public List<AxCoord> retrieveNeighbours(AxCoord hexCoord)
	{
		List<AxCoord> list = new List<AxCoord>();
		List<AxCoord> neighboursCoordList = HexMath.AxRadius(hexCoord.V2, 1);
		for (int i = 0; i < neighboursCoordList.Count; i++) {
			if(hexCoord != neighboursCoordList[i] && this.isCoordOnBounds(neighboursCoordList[i])) {
				list.Add(neighboursCoordList[i]);
			}
		}
		return list;
	}


	/// <summary>
	/// Checks membership in hexList rather than a geometric boundary, so fence hexes count and
	/// removed or seam-vacated coordinates do not.
	/// </summary>
	public bool isCoordOnBounds(AxCoord hexCoord)
	{
		string hexId = MapShapeGenerator.CreateHexId (hexCoord);
		return this.hexList.ContainsKey (hexId);
	}


	/// <summary>
	/// Registers the hex, which throws on a coordinate already present, and tracks it as water when
	/// its type is Water.
	/// </summary>
	HexData InstantiateHex(AxCoord hexCoord, HexProperties hexProperties)
	{
		HexData hexData = new HexData (hexProperties, hexCoord);
		this.InitHex (hexCoord, hexData);
		if (hexData.properties.type == LocationType.Water) {
			this.waterHexList.Add (hexData);
		}
		return hexData;
	}


	/// <summary>
	/// Tutorial hexes are grass with 75% chance and alternate grass otherwise. Other hexes take the
	/// generator value stored under their id.
	/// </summary>
	HexProperties RetrieveHexPropertiesByHexCoord(Dictionary<string, RandomMapHexData> randomMap, AxCoord hexCoord, bool isTutorial)
	{
		if (isTutorial) {
			float rndFloat = UnityEngine.Random.Range (0, 1.0f);
			if (rndFloat < 0.75f) {
				return RAssetDatabase.Instance.hexPropertiesDatabase.grassHexProperties;
			} else {
				return RAssetDatabase.Instance.hexPropertiesDatabase.grassAltHexProperties;
			}
		}
		int value = randomMap [MapShapeGenerator.CreateHexId(hexCoord)].value;
		return RAssetDatabase.Instance.hexPropertiesDatabase.retrieveHexPropertiesFromValue (value);
	}


	/// <summary>
	/// Night and fog exclude each other, so enabling night turns fog off first; the mutual calls
	/// stop there because each side calls the other only when enabling. When disabling, the night
	/// hexes are still recomputed and then wiped by ClearNight. The move highlight is redrawn and
	/// listeners are notified.
	/// </summary>
	public void UpdateHasNight(RMRobotController robotController, bool hasNight)
	{
		if (hasNight && this.mapProperties.HasHazard ("Fog")) {
			this.UpdateHasFog (robotController, false);
		}
		this.mapProperties.UpdateHasHazard("Night", hasNight);
		this.UpdateNightHexes (robotController.model);
		if(!hasNight) {
			this.ClearNight();
		}

		robotController.ShowMoveHexList (true);
		if(OnUpdateMapProperties != null) {
			OnUpdateMapProperties ();
		}
	}


	/// <summary>
	/// The model and controller are created or removed only when the requested state differs from
	/// the current flag.
	/// </summary>
	public void UpdateHasAcidCloud(RMRobotController robotController, bool hasCloud)
	{
		if (hasCloud && !this.mapProperties.HasHazard ("Cloud")) {
			this.cloudModel = new RMGridCloudModel (this.game, this);
			this.cloudController = new RMGridCloudController (cloudModel);
		} else if(!hasCloud && this.mapProperties.HasHazard ("Cloud")) {
			this.cloudModel.Remove();
			this.cloudModel = null;
			this.cloudController = null;
		}
		mapProperties.UpdateHasHazard("Cloud", hasCloud);
		if(OnUpdateMapProperties != null) {
			OnUpdateMapProperties ();
		}
	}


	/// <summary>
	/// Enabling fogs every hex and then clears the area around the robot. Disabling runs the same
	/// update and then ClearFog wipes all fog and edge shading.
	/// </summary>
	public void UpdateHasFog(RMRobotController robotController, bool hasFog)
	{
		if (hasFog && this.mapProperties.HasHazard ("Night")) {
			this.UpdateHasNight (robotController, false);
		}
		mapProperties.UpdateHasHazard("Fog", hasFog);
		if(hasFog) {
			foreach (HexData hexData in this.hexList.Values) {
				hexData.SetHasFog(true);
			}
		}
		this.UpdateFog (robotController.model.hexCoord, robotController.model.RetrieveFogOfWarRadius(true));
		
		if(!hasFog) {
			this.ClearFog();
		}

		robotController.ShowMoveHexList (true);
		if(OnUpdateMapProperties != null) {
			OnUpdateMapProperties();
		}
	}


	/// <summary>
	/// The world position is computed first to track lowestPosition. New hexes take fog and night
	/// from the current flags and start with no darkness or foggy-edge shading.
	/// </summary>
	void InitHex(AxCoord hexCoord, HexData hexData)
	{
		Vector3 pos = this.HexToWorld (hexCoord);
		if (pos.y < lowestPosition.y) {
			lowestPosition = pos;
		}
		this.hexList.Add(MapShapeGenerator.CreateHexId(hexCoord), hexData);
		
		hexData.SetHasFog (mapProperties.HasHazard("Fog"));
		hexData.SetHasNight (mapProperties.HasHazard("Night"));
		hexData.SetHasDarkness(false, 0);
		hexData.SetHasFoggyHex (false, 0);
	}


	/// <summary>
	/// Adjacent means an axial distance of exactly 1, so a coordinate is not adjacent to itself.
	/// </summary>
	public bool isAdjacent (AxCoord hexCoord1, AxCoord hexCoord2)
	{
		return HexMath.AxDistance (hexCoord1.V2, hexCoord2.V2) == 1;
	}


	/// <summary>
	/// Returns null for coordinates not on the grid; callers that dereference the result rely on
	/// the coordinate being present.
	/// </summary>
	public HexData RetrieveHexData(AxCoord hexCoord) {
		if (this.isCoordOnBounds (hexCoord)) {	
			string hexId = MapShapeGenerator.CreateHexId(hexCoord);
			return this.hexList[hexId];
		}
		return null;
	}


	/// <summary>
	/// The old hex may be missing (null) and is then skipped, but the target must exist. The gas
	/// mask check always runs, while acid damage applies only when applyHazards is true. Only
	/// non-AI robots refresh visibility.
	/// </summary>
	public void PutRobotOnHex(RMRobotController robotController, AxCoord hexCoord, bool applyHazards)
	{
		HexData fromHex = this.RetrieveHexData(robotController.model.hexCoord);
		HexData toHex = this.RetrieveHexData(hexCoord);

		if (fromHex != null) {			
			fromHex.RemoveRobotController ();
		}

		toHex.PutRobotController (robotController);
		robotController.model.hexCoord = hexCoord;
		Debug.Log ("Check hazards at newly arrived hex");
		this.CheckForHazards (robotController, applyHazards);
		if (!robotController.model.user.IsAI) {
			this.UpdateFogAndNight (robotController);
		}
	}


	/// <summary>
	/// Activation is tried before the damage check, which looks for a gas mask in use rather than a
	/// charged one.
	/// </summary>
	public void CheckForHazards(RMRobotController robotController, bool inflictDamage) {

		this.CheckHasToActivateGasMask (robotController);
		if (inflictDamage) {
			Debug.Log ("CheckForAcidCloud");
			this.CheckForAcidCloud (robotController);		
		}
	}


	void CheckHasToActivateGasMask(RMRobotController robotController) {
		HexData hexData = this.RetrieveHexData (robotController.model.hexCoord);
		if (hexData.underAcidCloud) {
			AugmentModel augment = robotController.model.user.Robot.augmentManager.RetrieveAugmentIsChargedByCategory (AugmentCategory.GasMask);
			if (augment != null) {
				robotController.ActivateGasMask (augment);
			}
		}
	}


	void CheckForAcidCloud(RMRobotController robotController)
	{
		Debug.Log ("CheckForAcidCloud: " + robotController.model.user.Robot.RobotName);
		HexData hexData = this.RetrieveHexData (robotController.model.hexCoord);
		if (hexData.underAcidCloud) {
			AugmentModel augment = robotController.model.user.Robot.augmentManager.RetrieveAugmentInUseByCategory (AugmentCategory.GasMask);
			string characterId = robotController.model.user.Robot.Character.robotId;
			// Damage needs both no gas mask in use and a robot that can be hurt by acid; the
			// amount comes from cloudModel, which must exist whenever hexes are under the cloud.
			if (augment == null && robotController.CanBeDamagedByAcid) {
				AudioManager.Instance.PlaySFX (MapAudioDatabase.Instance.AcidCloudDamage, MapAudioDatabase.Instance.AcidCloudDamageLevel, false);
				Debug.Log("InflictDamage from acid cloud");
				robotController.InflictDamage (this.cloudModel.damage, true);
			}
		}
	}


	public void PutGuardOnHex(RMGuardController guardController)
	{
		HexData forwardHexData = this.RetrieveHexData(guardController.guardModel.hexCoord);
		forwardHexData.PutGuardController (guardController);
	}

	
	/// <summary>
	/// Visibility is always computed from a non-AI robot's view; AI robots leave it unchanged.
	/// </summary>
	public void UpdateFogAndNight(RMRobotController robotController)
	{
		if (!robotController.model.user.IsAI) {
			if (this.mapProperties.HasHazard ("Night")) {
				this.UpdateNightHexes (robotController.model);
			}
			if (this.mapProperties.HasHazard ("Fog")) {
				this.UpdateFog (robotController.model.hexCoord, robotController.model.RetrieveFogOfWarRadius(true));
			}
		}
	}


	/// <summary>
	/// Fog is only ever lifted here, so hexes once revealed stay clear until fog is enabled again.
	/// Example: radius 1 on a fully fogged map clears 7 hexes. The 6 ring hexes become inner edge
	/// (0.5) and their fogged neighbours at distance 2 become outer edge (0.75).
	/// </summary>
	void UpdateFog(AxCoord hexCoord, int radius)
	{
		List<AxCoord> innerCoords = HexMath.AxRadius (hexCoord.V2, radius);
		foreach (AxCoord coord in innerCoords) {
			if (this.isCoordOnBounds (coord)) {
				HexData hexData = this.RetrieveHexData (coord);
				hexData.SetHasFog(false);
			}
		}

		// Edge shading is reset on every hex first, so shading left over from an earlier position
		// does not remain.
		foreach (KeyValuePair<string, HexData> kvp in this.hexList) {
			kvp.Value.SetHasFoggyHex (false, 0);
		}
		List<HexData> fogInnerEdgeList = this.RetrieveFogInnerEdgeHexList ();
		
		foreach (HexData hexData in fogInnerEdgeList) {
			hexData.SetHasFoggyHex (true, 0.5f);
		}
		List<HexData> fogOuterEdgeList = this.RetrieveFogOuterEdgeHexList (fogInnerEdgeList);

		foreach (HexData hexData in fogOuterEdgeList) {
			hexData.SetHasFoggyHex (true, 0.75f);
		}

		if (this.guardController != null) {
			this.guardController.CheckIsHidden ();
		}
	}


	void ClearFog()
	{
		foreach (KeyValuePair<string, HexData> kvp in this.hexList) {
			kvp.Value.SetHasFog (false);
			kvp.Value.SetHasFoggyHex (false, 0);
		}
	}


	/// <summary>
	/// Clear hexes with at least one fogged neighbour; the break keeps each hex from being added
	/// twice.
	/// </summary>
	List<HexData> RetrieveFogInnerEdgeHexList()
	{
		List<HexData> list = new List<HexData> ();
		foreach (KeyValuePair<string, HexData> kvp in this.hexList) {
			HexData hexData = kvp.Value;
			if (!hexData.hasFog) {
				List<HexData> neighbours = new List<HexData>(hexData.Neighbours);
				for(int i = 0; i < neighbours.Count; i++) {
					HexData neighbour = neighbours[i];
					if(neighbour.hasFog) {
						list.Add(hexData);
						break;
					}
				}
			}
		}
		return list;
	}


	/// <summary>
	/// Fogged neighbours of the inner edge, each listed once.
	/// </summary>
	List<HexData> RetrieveFogOuterEdgeHexList(List<HexData> fogHexList)
	{
		List<HexData> list = new List<HexData> ();
		foreach (HexData hexData in fogHexList) {
			List<HexData> neighbours = new List<HexData>(hexData.Neighbours);
			for(int i = 0; i < neighbours.Count; i++) {
				HexData neighbour = neighbours[i];
				if(neighbour.hasFog) {
					if(!list.Contains(neighbour)) {
						list.Add(neighbour);
					}
				}
			}
		}
		return list;
	}


	/// <summary>
	/// Every hex is reset to full night first. Example with torch radius 2: hexes at distances 0 to
	/// 2 are lit and get the night-vision flag, those at distance 2 also get 0.5 darkness, those at
	/// distance 3 stay night with 0.75 darkness, and farther hexes are plain night.
	/// </summary>
	void UpdateNightHexes(RMRobotModel robot)
	{
		bool robotHasNightVision = false;
		// Inner hexes, lit
		int torchRadius = robot.RetrieveTorchRadius(true, out robotHasNightVision);
		foreach (KeyValuePair<string, HexData> kvp in this.hexList) {
			kvp.Value.SetHasNight(true);
			kvp.Value.SetHasDarkness (false, 0);
			kvp.Value.SetHasNightVision (false);
		}
		List<AxCoord> innerCoords = HexMath.AxRadius (robot.hexCoord.V2, torchRadius);
		foreach (AxCoord coord in innerCoords) {
			if (this.isCoordOnBounds (coord)) {
				HexData hexData = this.RetrieveHexData (coord);
				hexData.SetHasNight (false);
				hexData.SetHasNightVision (robotHasNightVision);
			}
		}

		List<AxCoord> midCoords = HexMath.AxRing (robot.hexCoord.V2, torchRadius);

		foreach (AxCoord coord in midCoords) {
			if (this.isCoordOnBounds (coord)) {
				HexData hexData = this.RetrieveHexData (coord);
				hexData.SetHasDarkness (true, 0.5f);
			}							
		}
		
		// outer hexes, outside lighting radius
		List<AxCoord> outerCoords = HexMath.AxRing (robot.hexCoord.V2, torchRadius + 1);
		foreach (AxCoord coord in outerCoords) {
			if (this.isCoordOnBounds (coord)) {
				HexData hexData = this.RetrieveHexData (coord);
				hexData.SetHasDarkness (true, 0.75f);
			}			
		}

		if (this.guardController != null) {
			this.guardController.CheckIsHidden ();
		}
	}


	void ClearNight()
	{
		foreach (KeyValuePair<string, HexData> kvp in this.hexList) {
			kvp.Value.SetHasNight(false);
			kvp.Value.SetHasDarkness (false, 0);
		}
	}


	/// <summary>
	/// The centre hex is excluded, and only occupied hexes on the grid contribute their robot
	/// controller.
	/// </summary>
	public List<RMRobotController> RetrieveRobotListInRadius(AxCoord hexCoord, int radius)
	{
		List<AxCoord>coordList = HexMath.AxRadius (hexCoord.V2, radius);
		return coordList.Where(c => c != hexCoord && this.isCoordOnBounds(c)).Select(c => this.RetrieveHexData(c)).Where(h => h.HasRobot).Select(h => h.robotController).ToList();
	}


	/// <summary>
	/// Unlike RetrieveRobotListInRadius, this includes the centre hex.
	/// </summary>
	public List<HexData> RetrieveHexDataListInRadius(AxCoord hexCoord, int radius)
	{
		List<HexData> hexList = new List<HexData> ();
		List<AxCoord>coordList = HexMath.AxRadius (hexCoord.V2, radius);
		foreach (AxCoord coord in coordList) {
			if (this.isCoordOnBounds (coord)) {
				hexList.Add (this.RetrieveHexData (coord));
			}
		}
		return hexList;
	}


	public List<HexData> RetrieveHexDataListFromCoordList(List<AxCoord> coordList)
	{
		List<HexData> hexList = new List<HexData> ();
		foreach (AxCoord coord in coordList) {
			if (this.isCoordOnBounds (coord)) {
				hexList.Add (this.RetrieveHexData (coord));
			}
		}
		return hexList;
	}


	/// <summary>
	/// Edge hexes are those with fewer than six neighbours as last linked by UpdateNeighbourList,
	/// so the result is only as current as that call.
	/// </summary>
	public List<HexData> RetrieveHexDataListInEdge()
	{
		List<HexData> hexDataList = new List<HexData> ();
		foreach (KeyValuePair<string, HexData> kvp in this.hexList) {
			if (kvp.Value.Neighbours.Count() < 6) {
				hexDataList.Add (kvp.Value);
			}
		}
		return hexDataList;
	}


	/// <summary>
	/// A robot on the hex is killed and a guard detached before the hex leaves the dictionary and
	/// every tracking list. The hex is destroyed before listeners are told.
	/// </summary>
	public void RemoveHex(HexData hexData)
	{
		if (hexData.HasRobot) {
			hexData.robotController.Kill (true);
		}
		if (hexData.HasGuard) {
			hexData.RemoveGuardController();
		}
		string hexId = MapShapeGenerator.CreateHexId (hexData.hexCoord);
		if (this.hexList.ContainsKey (hexId)) {
			this.hexList.Remove (hexId);
		}

		if (hexData.properties.type == LocationType.Water) {
			waterHexList.Remove (hexData);
		}

		if (hexData.HasTreasure) {
			this.treasureHexList.Remove (hexData);
		}

		if (hexData.hasDiversion) {
			this.diversionHexList.Remove (hexData);
		}

		if (this.beaconHexDataList.Contains (hexData)) {
			this.beaconHexDataList.Remove (hexData);
		}

		hexData.DestroyHex ();
		if (OnRemoveHex != null) {
			OnRemoveHex (hexData);
		}
	}


	//Transform to Unity world
	public Vector3 HexToWorld(AxCoord hexCoord)
	{	
		// Only x and z are used for bounds; RetrieveHexPosition replaces y with the row height.
		return HexMath.hexToWorld(this.hexType, hexCoord.V2, hexSize);
	}

	
	//Transform to Axial coordinates
	public AxCoord worldToHex(Vector3 position)
	{
		// Inverse of HexToWorld with the same layout and size.
		Vector2 point = HexMath.worldToHex(this.hexType, position, hexSize);
		// The fractional axial result is rounded to the hex that holds it.
		return HexMath.RoundAx (point.x, point.y);
	}


	/// <summary>
	/// Stores the caller's lists by reference, without copying.
	/// </summary>
	public void UpdateMoveRadius(List<HexMoveData> hexMoveDataList, List<AxCoord> enemyCoordList)
	{
		this.hexMoveDataList = hexMoveDataList;
		this.enemyCoordList = enemyCoordList;

		if (this.onUpdateHexMoveDataList != null) {
			this.onUpdateHexMoveDataList ();
		}
	}


	public void ShowAttackHex(AxCoord axCoord)
	{
		if (OnShowAttackHex != null) {
			OnShowAttackHex (axCoord);
		}
	}


	public void AddDeathHex(HexData hexData, DeathHexData deathHexData)
	{
		hexData.AddDeathHexData (deathHexData);
		if (OnAddDeathHex != null) {
			OnAddDeathHex (deathHexData);
		}
	}


	/// <summary>
	/// Forty-five fixed coordinates, built as a new list on each call.
	/// </summary>
	List<AxCoord> RetrieveTutorialHexList()
	{
		List<AxCoord> allowedCoords = new List<AxCoord> {

			new AxCoord(-8, 0),
			new AxCoord(-7, 0),
			new AxCoord(-6, 0),

			new AxCoord(-7, -1),
			new AxCoord(-6, -1),
			new AxCoord(-5, -1),

			new AxCoord(-6, -2),
			new AxCoord(-5, -2),
			new AxCoord(-4, -2),

			new AxCoord(-5, -3),
			new AxCoord(-4, -3),
			new AxCoord(-3, -3),

			new AxCoord(-4, -4),
			new AxCoord(-3, -4),
			new AxCoord(-2, -4),

			new AxCoord(-3, -5),
			new AxCoord(-2, -5),
			new AxCoord(-1, -5),
			new AxCoord(2, -5),
			new AxCoord(3, -5),
			new AxCoord(4, -5),
			new AxCoord(8, -5),

			new AxCoord(-2, -6),
			new AxCoord(-1, -6),
			new AxCoord(0, -6),
			new AxCoord(1, -6),
			new AxCoord(2, -6),
			new AxCoord(3, -6),
			new AxCoord(4, -6),
			new AxCoord(5, -6),
			new AxCoord(6, -6),
			new AxCoord(7, -6),
			new AxCoord(8, -6),
			new AxCoord(9, -6),

			new AxCoord(-1, -7),
			new AxCoord(2, -7),
			new AxCoord(3, -7),
			new AxCoord(4, -7),
			new AxCoord(5, -7),
			new AxCoord(6, -7),
			new AxCoord(8, -7),
			new AxCoord(9, -7),
			new AxCoord(10, -7),

			new AxCoord(9, -8),
			new AxCoord(10, -8)
		};

		return allowedCoords;
	}


	void CalculateBounds()
	{
		// Sentinels of ±9999 make the first hex set every bound. On an empty grid they remain, and
		// the centre works out to 0.
		float boundMinMaxValue = 9999;
		this.boundMinZ = boundMinMaxValue = 9999;
		this.boundMinX = boundMinMaxValue = 9999;
		boundMinMaxValue = -9999;
		this.boundMaxZ = boundMinMaxValue = -9999;
		this.boundMaxX = boundMinMaxValue = -9999;

		foreach(KeyValuePair<string, HexData> kvp in this.hexList)
		{
			Vector3 pos = this.HexToWorld(kvp.Value.hexCoord);
			if(pos.x < this.boundMinX) {
				this.boundMinX = pos.x;
			}
			if(pos.x > this.boundMaxX) {
				this.boundMaxX = pos.x;
			}
			if(pos.z < this.boundMinZ) {
				this.boundMinZ = pos.z;
			}
			if(pos.z > this.boundMaxZ) {
				this.boundMaxZ = pos.z;
			}
		}

		// Example: x from -3 to 5 gives centerX = -3 + 8 / 2 = 1.
		float centerX = this.boundMinX + ((this.boundMaxX - this.boundMinX) / 2);
		float centerZ = this.boundMinZ + ((this.boundMaxZ - this.boundMinZ) / 2);

		this.boundCenter = new Vector3(centerX, 0, centerZ);
		if (this.OnBoundsUpdated != null) {
			this.OnBoundsUpdated ();
		}
	}


	/// <summary>
	/// Height grows by 0.25 per unit of r; for example, r = -4 gives y = -1.
	/// </summary>
	public float CalculatePosY(AxCoord hexCoord)
	{
		return hexCoord.r * RMGridModel.hexOffsetY;
	}


	public Vector3 RetrieveHexPosition(AxCoord hexCoord)
	{
		Vector3 position = this.HexToWorld(hexCoord);
		position = position.SetY(CalculatePosY(hexCoord));

		return position;
	}


	/// <summary>
	/// Paths may only step onto empty neighbours.
	/// </summary>
	public List<HexData> RetrieveNearestAdjacentHex(Func<HexData, int> costFunc, AxCoord startHexCoord, AxCoord targetHexCoord, out double cost)
	{
		Func<HexData, List<HexData>> neighboursFunc = (HexData node) => {
			return node.EmptyNeighbours.ToList();
		};
		return RetrieveNearestAdjacentHex(neighboursFunc, costFunc, startHexCoord, targetHexCoord, out cost);
	}


	/// <summary>
	/// Also limits steps to hexes the robot can walk on.
	/// </summary>
	public List<HexData> RetrieveNearestAdjacentHexCanWalkTo(RMRobotController robotController, Func<HexData, int> costFunc, AxCoord startHexCoord, AxCoord targetHexCoord, out double cost)
	{
		Func<HexData, List<HexData>> neighboursFunc = (HexData node) => {
			return node.EmptyNeighbours.Where(hex => robotController.CanWalkOnHex(hex)).ToList();
		};
		return RetrieveNearestAdjacentHex(neighboursFunc, costFunc, startHexCoord, targetHexCoord, out cost);
	}


	public List<HexData> RetrieveHighestTerrainGainAdjacentHexCanWalkTo(RMRobotController robotController, Func<HexData, int> costFunc, AxCoord startHexCoord, AxCoord targetHexCoord, out double cost)
	{
		Func<HexData, List<HexData>> neighboursFunc = (HexData node) => {
			return node.EmptyNeighbours.Where(hex => robotController.CanWalkOnHex(hex)).ToList();
		};
		return RetrieveHighestTerrainGainAdjacentHex(neighboursFunc, costFunc, startHexCoord, targetHexCoord, out cost);
	}


	/// <summary>
	/// Tries each empty on-grid neighbour of the target and keeps the cheapest non-empty path. With
	/// no reachable neighbour it returns an empty list and a cost of 99999.
	/// </summary>
	public List<HexData> RetrieveNearestAdjacentHex(Func<HexData, List<HexData>> neighboursFunc, Func<HexData, int> costFunc, AxCoord startHexCoord, AxCoord targetHexCoord, out double cost)
	{
		double nearestDistance = 99999;
		List<HexData> nearestPathCoordList = new List<HexData>();
		HexData startHexData = this.RetrieveHexData (startHexCoord);

		List<AxCoord> neighboursCoordList = this.retrieveNeighbours (targetHexCoord);
		for(int i = 0; i < neighboursCoordList.Count; i++) {
			HexData neighbourHexData = this.RetrieveHexData(neighboursCoordList[i]);
			if (neighbourHexData.IsEmpty) {
				double tmpCost = 0;
				List<HexData> pathCoordList = PathFind.PathFind.FindPathHexData (startHexData, neighbourHexData, costFunc, neighboursFunc, out tmpCost);
				if (pathCoordList.Count > 0 && tmpCost < nearestDistance) {
					nearestDistance = tmpCost;
					nearestPathCoordList = pathCoordList;
				}
			}
		}
		cost = nearestDistance;
		return nearestPathCoordList;
	}


	/// <summary>
	/// Among reachable empty neighbours of the target, keeps the one with the greatest terrain gain
	/// against the target; on ties the first stays. The cost returned is that path's cost, not the
	/// cheapest one. Example: gains 1 at cost 4 and 3 at cost 9 return the cost-9 path.
	/// </summary>
	public List<HexData> RetrieveHighestTerrainGainAdjacentHex(Func<HexData, List<HexData>> neighboursFunc, Func<HexData, int> costFunc, AxCoord startHexCoord, AxCoord targetHexCoord, out double cost)
	{
		double nearestDistance = 99999;
		int terrainGain = -999;
		List<HexData> pathCoordList = new List<HexData>();
		HexData startHexData = this.RetrieveHexData (startHexCoord);
		HexData targetHexData = this.RetrieveHexData (targetHexCoord);
		List<AxCoord> neighboursCoordList = this.retrieveNeighbours (targetHexCoord);
		for(int i = 0; i < neighboursCoordList.Count; i++) {
			HexData neighbourHexData = this.RetrieveHexData(neighboursCoordList[i]);
			if (neighbourHexData.IsEmpty) {
				double tmpCost = 0;
				List<HexData> neighbourPath = PathFind.PathFind.FindPathHexData (startHexData, neighbourHexData, costFunc, neighboursFunc, out tmpCost);
				if (neighbourPath.Count > 0) {
					int neighbourTerrainGain = HexProperties.CalculateTerrainGain (neighbourHexData, targetHexData);
					if (neighbourTerrainGain > terrainGain) {
						nearestDistance = tmpCost;
						terrainGain = neighbourTerrainGain;
						pathCoordList = neighbourPath;
					}			
				}
			}
		}
		cost = nearestDistance;
		return pathCoordList;
	}


	public void DispatchOnShowBeaconHexList()
	{
		List<AxCoord> axCoordList = this.beaconHexDataList.Where(d => d.IsDark).Select(d => d.hexCoord).ToList();
		if (this.OnShowBeaconHexCoordList != null) {
			this.OnShowBeaconHexCoordList (axCoordList);
		}
	}


	/// <summary>
	/// Reports alive robots, and guards when that hazard is on, that stand on dark hexes.
	/// </summary>
	public void DispatchOnShowRadarHexList()
	{
		List<AxCoord> axCoordList = new List<AxCoord>();
		List<RMRobot> robotList = this.scene.model.retrieveAliveRobotList ();
		foreach (RMRobot robot in robotList) {
			HexData hexData = this.RetrieveHexData (robot.model.hexCoord);
			if (hexData.IsDark) {
				axCoordList.Add (hexData.hexCoord);
			}
		}

		if (this.mapProperties.HasHazard ("Guards")) {
			foreach (RMGuardModel guardModel in this.guardModel.guardModelList) {
				HexData hexData = this.RetrieveHexData (guardModel.hexCoord);
				if (hexData.IsDark) {
					axCoordList.Add (hexData.hexCoord);
				}
			}
		}

		if (this.OnShowRadarHexCoordList != null) {
			this.OnShowRadarHexCoordList (axCoordList);
		}		
	}


	/// <summary>
	/// Takes the item off the shop's sold-out list; null or unknown shop ids are ignored.
	/// </summary>
	public void ReturnItemToShop(string shopId, string itemId)
	{
		if (shopId != null && this.shopDictionary.ContainsKey (shopId)) {
			this.shopDictionary [shopId].soldOutAgumentList.Remove (itemId);
		}
	}


	/// <summary>
	/// A seam path grows in both directions from the start. Every on-grid hex at offsets (0, 0) to
	/// (0, 49) from a seam coordinate is then shifted one step by (0, 1). New hexes fill the
	/// vacated seam cells, and bounds, neighbours, paths and visibility are refreshed.
	/// </summary>
	public void OpenLavaSeam(AxCoord startCoord)
	{
		// Generate Hex List containing the column
		List<AxCoord> seamCoordList = new List<AxCoord> () {
			startCoord
		};

		// The two calls walk in opposite first-component directions, with opposite ranges for the
		// random second component.
		this.PropagateSeam (startCoord, 1, -1, 0, seamCoordList);
		this.PropagateSeam (startCoord, -1, 0, 1, seamCoordList);

		List<HexData> updatedHexDataList = new List<HexData> ();
		foreach (AxCoord seamCoord in seamCoordList) {
			for (int i = 0; i < 50; i++) {
				AxCoord adjustedCoord = seamCoord + new AxCoord (0, i);
				if (this.isCoordOnBounds (adjustedCoord)) {
					HexData hexData = this.RetrieveHexData (adjustedCoord);
					updatedHexDataList.Add (hexData);
				}
			}
		}
		// Listeners receive the hexes while they still carry their old coordinates.
		if (this.OnUpdateHexListPosition != null) {
			this.OnUpdateHexListPosition (updatedHexDataList);
		}

		// Each collected hex is re-keyed one row further along r. The list is walked from its end,
		// against the increasing offset, so each hex's old key still holds it when its robot is
		// moved; writing to an existing key overwrites an entry whose hex has already moved on.
		for (int i = updatedHexDataList.Count - 1; i >= 0; i--) {
			HexData hexData = updatedHexDataList[i];
			AxCoord fromHexCoord = hexData.hexCoord;
			AxCoord toHexCoord = hexData.hexCoord + new AxCoord (0, 1);
			string toHexId = MapShapeGenerator.CreateHexId (toHexCoord);
			if (this.hexList.ContainsKey (toHexId)) {
				this.hexList [toHexId] = hexData;
			} else {
				this.hexList.Add (toHexId, hexData);
			}
			// The robot is moved with hazards off, and its view is snapped to the new hex
			// position.
			if (hexData.HasRobot) {
				this.PutRobotOnHex (hexData.robotController, toHexCoord, false);
				hexData.robotController.model.viewTransform.position = this.RetrieveHexPosition (toHexCoord);		
			}
			hexData.UpdateCoord(toHexCoord);
		}

		// Each seam key now holds a hex that has moved on, so the entry is dropped.
		foreach (AxCoord seamCoord in seamCoordList) {
			string hexId = MapShapeGenerator.CreateHexId (seamCoord);
			if (this.hexList.ContainsKey (hexId)) {
				this.hexList.Remove (hexId);
			}
		}

		// A new hex is created at a seam coordinate only when the hex one row back along r exists.
		// It is a fence if that hex is a fence, otherwise grass.
		foreach (AxCoord seamCoord in seamCoordList) {
			AxCoord neighbourCoord = seamCoord - new AxCoord (0, 1);	
			HexData neighbourData = this.RetrieveHexData (neighbourCoord);
			if (neighbourData != null) {
				LocationType type = neighbourData.IsFence ? LocationType.Fence : LocationType.Grass;
				HexProperties hexProperties = RAssetDatabase.Instance.hexPropertiesDatabase.RetrieveHexPropertiesByLocationType(type);
				HexData hexData = this.InstantiateHex (seamCoord, hexProperties);
				if (OnAddHex != null) {
					OnAddHex (hexData);
				}
			}
		}

		// Neighbours must be relinked after the shift, since hex positions changed.
		this.CalculateBounds();
		this.UpdateNeighbourList ();
		this.game.CheckForPath();
		this.UpdateFogAndNight(scene.model.nonAIRobotList[0].controller);
	}


	/// <summary>
	/// Path cost equals the hex's energy.
	/// </summary>
	public int RetrieveDefaultHexCost(HexData hexData)
	{
		return hexData.Energy;
	}


	/// <summary>
	/// From the centre, each step adds (coordR, a random value in minQ..maxQ) and appends the
	/// result while it is on the grid. The walk ends at the first off-grid step, when
	/// keepPropagating turns true. Because the first component changes by coordR each step, the
	/// walk always moves.
	/// </summary>
	void PropagateSeam(AxCoord center, int coordR, int minQ, int maxQ, List<AxCoord> seamCoordList)
	{
		AxCoord nextCoord = center;
		bool keepPropagating = false;
		while (!keepPropagating) {
			int rVal = coordR;
			int qVal = UnityEngine.Random.Range (minQ, maxQ + 1);
			AxCoord newCoord = nextCoord + new AxCoord (rVal, qVal);
			if (newCoord != nextCoord) {
				if (this.isCoordOnBounds (newCoord)) {
					nextCoord = newCoord;
					seamCoordList.Add (newCoord);
				} else {
					keepPropagating = true;
				}
			}


		}
	}


	/// <summary>
	/// Hazard-specific values are written only when the hazard flag is set. Each hex saves its type
	/// name, fog, diversion, and copies of any shop, treasure, narrative and death data. Night
	/// shading is not saved and is rebuilt from the flags.
	/// </summary>
	public GridStateData RetrieveStateData()
	{
		GridStateData gridStateData = new GridStateData();
		gridStateData.hexList = new List<GridHexStateData>();
		gridStateData.guardPositionList = new List<SerializableVector2> ();

		gridStateData.mapProperties = new MapPropertiesStateData();
		gridStateData.mapProperties.arenaId = this.mapProperties.mapId.ToString();
		gridStateData.mapProperties.hasCloud = this.mapProperties.HasHazard ("Cloud");
		gridStateData.mapProperties.hasFog = this.mapProperties.HasHazard ("Fog");
		gridStateData.mapProperties.hasNight = this.mapProperties.HasHazard ("Night");
		gridStateData.mapProperties.hasRing = this.mapProperties.HasHazard ("Ring");
		gridStateData.mapProperties.hasStorm = this.mapProperties.HasHazard ("Storm");
		gridStateData.mapProperties.hasGuards = this.mapProperties.HasHazard ("Guards");
		gridStateData.mapProperties.hasEarthquake = this.mapProperties.HasHazard ("Earthquake");
		gridStateData.mapProperties.hasCurrent = this.mapProperties.HasHazard ("Current");
		gridStateData.mapProperties.hasMeteor = this.mapProperties.HasHazard ("Meteor");
		gridStateData.mapProperties.reward = this.mapProperties.reward;
		if (this.mapProperties.HasHazard ("Ring")) {
			gridStateData.ringCurrentTurn = this.ringModel.turnCountdown;
		}
		if (this.mapProperties.HasHazard ("Cloud")) {
			gridStateData.cloudCurrentHexCoord = new SerializableVector2 (cloudModel.currentHexCoord.V2);
		}
		if (this.mapProperties.HasHazard ("Storm")) {
			gridStateData.stormIsReady = stormModel.isReady;
			gridStateData.stormCurrentHexCoord = new SerializableVector2 (stormModel.currentHexCoord.V2);
		}
		if (this.mapProperties.HasHazard ("Guards")) {
			
			for(int i = 0; i < this.guardModel.guardModelList.Count; i++) {
				RMGuardModel guardModel = this.guardModel.guardModelList [i];
				SerializableVector2 pos = new SerializableVector2 (guardModel.hexCoord.V2);
				gridStateData.guardPositionList.Add (pos);
			}
		}

		foreach (KeyValuePair<string, HexData> kvp in this.hexList) {
			GridHexStateData hexStateData = new GridHexStateData ();
			hexStateData.axCoord = new SerializableVector2 (kvp.Value.hexCoord.V2);
			hexStateData.locationType = kvp.Value.properties.type.ToString ();
			hexStateData.hasFog = kvp.Value.hasFog;
			hexStateData.hasDiversion = kvp.Value.hasDiversion;

			if (kvp.Value.IsShop) {
				hexStateData.shopData = new GridHexShopStateData();
				hexStateData.shopData.id = kvp.Value.shopData.id;
				hexStateData.shopData.augmentIdList = new List<string> (kvp.Value.shopData.augmentIdList);
				hexStateData.shopData.soldOutAgumentList = new List<string> (kvp.Value.shopData.soldOutAgumentList); 
				hexStateData.shopData.healthPrice = kvp.Value.shopData.healthPrice;
				hexStateData.shopData.buyPricePercentage = kvp.Value.shopData.buyPricePercentage; 
				hexStateData.shopData.sellPricePercentage = kvp.Value.shopData.sellPricePercentage;
				hexStateData.shopData.upgradePricePercentage = kvp.Value.shopData.upgradePricePercentage;
			}
			if (kvp.Value.HasTreasure) {
				hexStateData.treasureData = new GridHexTreasureStateData();
				hexStateData.treasureData.type = kvp.Value.TreasureType.ToString ();
				hexStateData.treasureData.isRecursive = kvp.Value.IsTreasureRecursive;
			}
			if (kvp.Value.HasNarrative) {
				hexStateData.narrativeId = kvp.Value.narrativeId;
			}
			if (kvp.Value.HasDeathHex) {
				hexStateData.deathHexData = new GridDeathHexStateData();
				hexStateData.deathHexData.hexCoord = new SerializableVector2(kvp.Value.hexCoord.V2);
				hexStateData.deathHexData.robotId = kvp.Value.deathHexData.robotId;
			}
			gridStateData.hexList.Add (hexStateData);
		}
		return gridStateData;
	}


	/// <summary>
	/// Type names go through Enum.Parse, which throws on names it does not know. Content is
	/// attached through the same helpers used during generation, so beacon, treasure and diversion
	/// lists are rebuilt. The saved fog state overrides the default that InitHex applied.
	/// </summary>
	public void CreateHexDataFromStateData(GridStateData gridStateData)
	{
		List<AxCoord> coordList = new List<AxCoord>();
		this.treasureHexList = new List<HexData>();
		this.diversionHexList = new List<HexData> ();
		foreach (GridHexStateData stateData in gridStateData.hexList) {
			LocationType locationType = (LocationType)Enum.Parse (typeof(LocationType), stateData.locationType);
			AxCoord coord = new AxCoord(stateData.axCoord.V2);
			HexProperties hexProperties = RAssetDatabase.Instance.hexPropertiesDatabase.RetrieveHexPropertiesByLocationType(locationType);

			coordList.Add (coord);
			HexData hexData = this.InstantiateHex (coord, hexProperties);

			if (stateData.HasShop) {
				GridHexShopStateData shopState = stateData.shopData;
				ShopData shopData = new ShopData(shopState.id, hexData, shopState.augmentIdList, shopState.soldOutAgumentList, shopState.healthPrice, shopState.buyPricePercentage, shopState.sellPricePercentage, shopState.upgradePricePercentage);
				this.AddShopToHex (hexData, shopData);
			} 
			if (stateData.HasTreasure) {
				TreasureData.Type type = (TreasureData.Type)Enum.Parse (typeof(TreasureData.Type), stateData.treasureData.type);
				TreasureData treasureData = new TreasureData(type, stateData.treasureData.isRecursive, hexData);
				hexData.AddTreasureData(treasureData);
				this.beaconHexDataList.Add (hexData);
				this.treasureHexList.Add (hexData);
			}

			if (stateData.hasDiversion) {
				hexData.AddDiversion ();
				this.diversionHexList.Add (hexData);
			}

			if (stateData.HasNarrative) {
				NarrativeData narrativeData = NarrativeDatabase.RetrieveNarrativeData(stateData.narrativeId);
				this.AddNarrativeToHex(hexData, narrativeData.id, narrativeData.HasToBeUnlocked);
			}
			if (stateData.HasDeathHex) {
				CharacterProperties robot = CharacterManager.Instance.RetrieveCharacter(stateData.deathHexData.robotId);
				DeathHexData deathHexData = new DeathHexData(hexData.hexCoord, robot.robotId);
				this.AddDeathHex(hexData, deathHexData);
			}

			hexData.SetHasFog (stateData.hasFog);
		}
		// No PopulateGrid here, so no content or fence is generated beyond what the saved hexes
		// hold.
		this.CalculateBounds ();
		this.UpdateNeighbourList ();
	}


	/// <summary>
	/// Rebuilds map properties from the saved state, constructs the model (which reads augment
	/// pools from the current tournament) and recreates the hexes. Hazard models are not created by
	/// this call.
	/// </summary>
	public static RMGridModel InstantiateGridFromStateData(Game game, TournamentData tournamentData, GridStateData gridStateData)
	{
		MapProperties mapProperties = MapProperties.CreateMapPropertiesFromStateData (tournamentData, gridStateData.mapProperties);
		RMGridModel model = new RMGridModel(game, mapProperties);
		model.CreateHexDataFromStateData (gridStateData);
		return model;
	}
}
