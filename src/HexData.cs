/*
 * Holds the state of one map hex: its terrain properties, its content (treasure, narrative, death
 * hex, diversion, shop), the robot or guard on it, and the hazard and visibility flags that the
 * grid's hazard models set. Each mutator stores the new value and then raises a matching event, so
 * subscribed listeners stay in step. The visibility setters raise an event only when the value
 * really changes, while UpdateProperties re-sends all visibility state at once. Neighbours links
 * hexes for the PathFind interface, and FindNeighbours must fill it before any neighbour query
 * runs.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Linq;

using PathFind;

public class HexData : IHasNeighbours<HexData>
{
    /// <summary>
    /// The visibility events carry the new flag. The darkness and foggy-hex events also carry the
    /// power value, and the danger event carries the turns left before contraction.
    /// </summary>
    public event System.Action<bool> OnHasFogChanged;
    public event System.Action<bool> OnHasNightChanged;
    public event System.Action<bool, float> OnHasDarknessChanged;
    public event System.Action<bool, float> OnHasFoggyHexChanged;
    public event System.Action<bool, int> OnInDangerChanged;
    public event System.Action<bool> OnHasNightVisionChanged;

    public event System.Action OnHexPropertiesChanged;

    public event System.Action OnTreasureRemoved;
    public event System.Action OnDiversionRemoved;
    public event System.Action OnNarrativeRemoved;
    public event System.Action OnDeathHexRemoved;

    public event System.Action<bool> OnPulseNarrativeOrTreasure;

    /// <summary>
    /// Null means the hex holds no treasure; HasTreasure and DestroyHex rely on that.
    /// </summary>
    private TreasureData treasureData;
    public string narrativeId { get; private set; }
	public DeathHexData deathHexData { get; private set; }
    public bool hasDiversion { get; private set; }
    public bool inDanger { get; private set; }
    public int turnsRemainingTillContraction { get; private set; }
    public bool inGuardRadius { get; private set; }
    public bool underAcidCloud { get; private set; }
    public bool underStorm { get; private set; }
    public bool hasFog { get; private set; }
    public bool hasNight { get; private set; }
    public bool hasDarkness { get; private set; }
    public bool hasFoggyHex { get; private set; }
    public bool hasNightVision { get; private set; }
    public float darknessPower { get; private set; }
    public float fogPower { get; private set; }

    public HexProperties properties { get; private set; }

    public AxCoord hexCoord { get; private set; }
    public ShopData shopData { get; private set; }

    public RMRobotController robotController { get; private set; }
    public RMGuardController guardController { get; private set; }

    /// <summary>
    /// changeHexProperties runs before anything can subscribe, so its event has no listener here;
    /// fog, night and darkness start at their defaults of false and zero.
    /// </summary>
    public HexData(HexProperties properties, AxCoord hexCoord)
    {
        this.hexCoord = hexCoord;
        changeHexProperties(properties);

        inDanger = false;
        inGuardRadius = false;
        underAcidCloud = false;
        underStorm = false;
    }

    /// <summary>
    /// Re-raises every visibility event with the current values, whether or not anything changed,
    /// so listeners can redraw after the occupant or danger state changes. OnInDangerChanged is not
    /// part of this.
    /// </summary>
    public void UpdateProperties()
    {
        if (OnHasFogChanged != null)
        {
            OnHasFogChanged(hasFog);
        }

        if (OnHasNightChanged != null)
        {
            OnHasNightChanged(hasNight);
        }

        if (OnHasDarknessChanged != null)
        {
            OnHasDarknessChanged(hasDarkness, darknessPower);
        }

        if (OnHasFoggyHexChanged != null)
        {
            OnHasFoggyHexChanged(hasFoggyHex, fogPower);
        }

        if (OnHasNightVisionChanged != null)
        {
            OnHasNightVisionChanged(hasNightVision);
        }
    }

    /// <summary>
    /// Each flag setter stores and notifies only when the value differs, so repeated calls with the
    /// same flag raise nothing.
    /// </summary>
    public void SetHasFog(bool hasFog)
    {
        if (this.hasFog != hasFog)
        {
            this.hasFog = hasFog;

            if (OnHasFogChanged != null)
            {
                OnHasFogChanged(hasFog);
            }
        }
    }

    public void SetHasNight(bool hasNight)
    {
        if (this.hasNight != hasNight)
        {
            this.hasNight = hasNight;

            if (OnHasNightChanged != null)
            {
                OnHasNightChanged(hasNight);
            }
        }
    }

    /// <summary>
    /// The power is stored and sent only together with a flip of the flag, so a call with the same
    /// flag and a new power leaves darknessPower unchanged. SetHasFoggyHex treats fogPower the same
    /// way.
    /// </summary>
    public void SetHasDarkness(bool hasDarkness, float darknessPower)
    {
        if (this.hasDarkness != hasDarkness)
        {
            this.hasDarkness = hasDarkness;
            this.darknessPower = darknessPower;

            if (OnHasDarknessChanged != null)
            {
                OnHasDarknessChanged(hasDarkness, darknessPower);
            }
        }
    }

    public void SetHasNightVision(bool hasNightVision)
    {
        if (this.hasNightVision != hasNightVision)
        {
            this.hasNightVision = hasNightVision;

            if (OnHasNightVisionChanged != null)
            {
                OnHasNightVisionChanged(hasNightVision);
            }
        }
    }

    public void SetHasFoggyHex(bool hasFoggyHex, float fogPower)
    {
        if (this.hasFoggyHex != hasFoggyHex)
        {
            this.hasFoggyHex = hasFoggyHex;
            this.fogPower = fogPower;

            if (OnHasFoggyHexChanged != null)
            {
                OnHasFoggyHexChanged(hasFoggyHex, fogPower);
            }
        }
    }

    /// <summary>
    /// Placing a robot or guard re-broadcasts the visibility state so listeners refresh for the new
    /// occupant.
    /// </summary>
    public void PutRobotController(RMRobotController robotController)
    {
        this.robotController = robotController;
        UpdateProperties();
    }

	public void PutGuardController(RMGuardController guardController)
	{
		this.guardController = guardController;
        UpdateProperties();
	}

    /// <summary>
    /// Kill runs on the controller before the reference is cleared, and a hex without a guard is
    /// left alone. RemoveRobotController only drops its reference and raises nothing.
    /// </summary>
    public void RemoveGuardController()
    {
        if (guardController != null)
        {
            guardController.Kill();
            guardController = null;
        }
    }

    /// <summary>
    /// FindNeighbours sets this to a deferred LINQ query, so each enumeration goes back to the
    /// grid. Every member that reads it needs FindNeighbours to have run first.
    /// </summary>
    public IEnumerable<HexData> Neighbours { get; set; }
    /// <summary>
    /// Keeps the neighbours that have neither a robot nor a guard; the filter is evaluated anew on
    /// each enumeration.
    /// </summary>
    public IEnumerable<HexData> EmptyNeighbours { get { return Neighbours.Where(h => h.IsEmpty); } }

    public TreasureData.Type TreasureType { get { return treasureData.type; } }
    public bool IsTreasureRecursive { get { return treasureData.isRecursive; } }
    public bool IsEmpty { get { return !HasRobot && !HasGuard; } }
    public bool IsShop { get { return properties.type == LocationType.Shop; } }
    public bool IsNextToBridgeOrWall
    {
        get
        {
            // Copying runs the deferred Neighbours query once before the scan, and the loop stops
            // at the first bridge or wall neighbour.
            var list = new List<HexData>(this.Neighbours);
            for (var i = 0; i < list.Count; i++)
            {
                var hexData = list[i];
                if (hexData.properties.type == LocationType.Bridge ||
                    hexData.properties.type == LocationType.Wall)
                {
                    return true;
                }
            }

            return false;
        }
    }
    public bool IsFence { get { return properties.type == LocationType.Fence; } }

    /// <summary>
    /// A shop counts as content even when the hex has no treasure, narrative or diversion.
    /// </summary>
    public bool HasContent { get { return HasNarrative || HasTreasure || hasDiversion || IsShop; } }

    /// <summary>
    /// Maps each neighbouring coordinate the grid returns to its HexData. The query runs only when
    /// Neighbours is enumerated, so it sees the grid as it is at that time.
    /// </summary>
    public void FindNeighbours(RMGridModel grid)
    {
        Neighbours = grid.retrieveNeighbours(hexCoord).Select(h => grid.RetrieveHexData(h));
    }

    public void AddTreasureData(TreasureData treasureData)
    {
        this.treasureData = treasureData;
    }

    public void AddDiversion()
    {
        hasDiversion = true;
    }
    
    /// <summary>
    /// Unlike the visibility setters, this stores and notifies on every call: it first
    /// re-broadcasts the visibility state, then raises OnInDangerChanged with the flag and the turn
    /// count.
    /// </summary>
    public void SetInDanger(bool inDanger, int turnsRemaining)
    {
        this.inDanger = inDanger;
        turnsRemainingTillContraction = turnsRemaining;

        UpdateProperties();

        if(OnInDangerChanged != null)
        {
            OnInDangerChanged(inDanger, turnsRemaining);
        }
    }

    public void SetInGuardRadius(bool inGuardRadius)
    {
        this.inGuardRadius = inGuardRadius;
    }

    public void SetUnderAcidCloud(bool underAcidCloud)
    {
        this.underAcidCloud = underAcidCloud;
    }
    
    public void SetUnderStorm(bool underStorm)
    {
        this.underStorm = underStorm;
    }

    /// <summary>
    /// Resolves what the treasure yields, writes it back into the stored TreasureData and returns
    /// that same object. A cash treasure, or any treasure once the current tournament reports all
    /// special boosts unlocked, becomes cash; otherwise a special boost id is drawn.
    /// </summary>
    public TreasureData RetrieveTreasureData()
    {
		if(treasureData.type == TreasureData.Type.Cash ||
			PersistentMonoSingleton<Main>.Instance.currentTournament.HasUnlockedAllSBs())
		{
			treasureData.type = TreasureData.Type.Cash;
			// Integer Random.Range excludes the upper bound, so the multiplier is 1 to 6 and the
			// cash value is one of 50, 100, ... 300.
			treasureData.cashValue = Random.Range(1, 7) * 50;
		}
		else
		{
	        string boostId;
	        var specialBoostList = RBCardFactory.RetrieveSpecialBoostList();
	        // Draws ids from the factory's list at random without replacement, repeating while the
	        // drawn id is already in the tournament's special boost list, so the result is an id
	        // the tournament does not yet hold.
	        do
	        {
	            var randomIndex = Random.Range(0, specialBoostList.Count);
	            boostId = specialBoostList[randomIndex];
	            specialBoostList.RemoveAt(randomIndex);
	        } while(PersistentMonoSingleton<Main>.Instance.currentTournament.specialBoostIdList.Contains(boostId));
			treasureData.boostId = boostId;
		}

		return treasureData;
    }

    public void RemoveTreasure()
    {
        treasureData = null;
        if(OnTreasureRemoved != null)
        {
            OnTreasureRemoved();
        }
    }

    public void RemoveDiversion()
    {
        hasDiversion = false;
        if(OnDiversionRemoved != null)
        {
            OnDiversionRemoved();
        }
    }

    public void RemoveRobotController()
    {
        robotController = null;
    }

    public void AddNarrativeId(string narrativeId)
    {
        this.narrativeId = narrativeId;
    }

	public void AddDeathHexData(DeathHexData deathHexData)
	{
		this.deathHexData = deathHexData;
	}

    /// <summary>
    /// Storing the empty string is enough, because HasNarrative treats null and empty alike as no
    /// narrative.
    /// </summary>
    public void RemoveNarrative()
    {
        narrativeId = string.Empty;
        if(OnNarrativeRemoved != null)
        {
            OnNarrativeRemoved();
        }
    }

	public void RemoveDeathHex()
	{
		deathHexData = null;
		if(OnNarrativeRemoved != null)
		{
			OnNarrativeRemoved();
		}
	}

    /// <summary>
    /// Replaces the terrain properties wholesale and notifies listeners; IsShop, IsFence, Energy
    /// and TerrainGain all read from these properties.
    /// </summary>
    public void changeHexProperties(HexProperties properties)
    {
        this.properties = properties;
        if(OnHexPropertiesChanged != null)
        {
            OnHexPropertiesChanged();
        }
    }

    /// <summary>
    /// The shop data is stored first, so listeners of OnHexPropertiesChanged already see shopData
    /// when the hex takes the database's shop properties.
    /// </summary>
    public void AddShop(ShopData shopData)
    {
        this.shopData = shopData;

        changeHexProperties(MonoSingleton<RAssetDatabase>.Instance.hexPropertiesDatabase.shopHexProperties);
    }

    /// <summary>
    /// Removes each kind of content only when present, so removal events fire just for what the hex
    /// held. The shop, the occupants and the hazard flags are left as they are.
    /// </summary>
    public void DestroyHex()
    {
        if(HasTreasure)
        {
            RemoveTreasure();
        }

        if(hasDiversion)
        {
            RemoveDiversion();
        }

        if(HasNarrative)
        {
            RemoveNarrative();
        }

        if (HasDeathHex)
        {
            RemoveDeathHex();
        }
    }

    public void UpdateCoord(AxCoord newCoord)
    {
        hexCoord = newCoord;
    }

    public void PulseNarrativeOrTreasureIcon(bool isActive)
    {
        if(OnPulseNarrativeOrTreasure != null)
        {
            OnPulseNarrativeOrTreasure(isActive);
        }
    }

    /// <summary>
    /// IsNotNightOrFog is the negation of IsDark; IsSemiDark covers the partial darkness and
    /// foggy-hex states, which carry a power value.
    /// </summary>
    public bool IsNotNightOrFog { get { return !hasFog && !hasNight; } }
    public int Energy { get { return properties.energy; } }
    public bool IsDark { get { return hasFog || hasNight; } }
    public bool IsSemiDark { get { return hasDarkness || hasFoggyHex; } }
    public bool HasRobot { get { return robotController != null; } }
    /// <summary>
    /// Reads the robot's model to tell whether its user is AI; the result is false when no robot is
    /// here.
    /// </summary>
    public bool HasAIRobot { get { return robotController != null && robotController.model.user.IsAI; } }
    public bool HasGuard { get { return guardController != null; } }
    public bool HasTreasure { get { return treasureData != null; } }
    public bool HasNarrative { get { return !string.IsNullOrEmpty(narrativeId); } }
	public bool HasDeathHex { get { return deathHexData != null; } }

    /// <summary>
    /// For example, a Forest hex yields 2, and a Wall hex, which no case matches, falls through to
    /// 0.
    /// </summary>
    public int TerrainGain
    {
        get
        {
            switch(properties.type)
            {
                case LocationType.Mountain:
                    return 3;
                case LocationType.Forest:
                    return 2;
                case LocationType.Grass:
                case LocationType.GrassAlt:
                case LocationType.Shop:
                case LocationType.Bridge:
                    return 1;
            }

            return 0;
        }
    }
}
