using UnityEngine;

/// <summary>
/// None follows the three modes that are set, so its number is their count (3); SplitXP, added
/// after it, is never set.
/// </summary>
public enum GameMode {
    Tournament,
    QuickBattle,
    Tutorial,
    None,
    SplitXP
}

/// <summary>
/// None comes last and is used as the absence of a location.
/// </summary>
public enum LocationType { Grass, GrassAlt, Forest, Mountain, Water, Shop, Wall, Bridge, Fence, None}

/// <summary>
/// None comes last, after the six playable maps.
/// </summary>
public enum HexMapId
{
    Tutorial,
    Jungle,
    Ice,
    Desert,
    Lunar,
    UnderWater,
    None
}

public enum GradientType { Radial, Linear, Conical, Reflected }

public enum NarrativeType {
	Normal,
	Robot,
	Generic
}

/// <summary>
/// The kinds of reward or penalty a narrative choice can apply.
/// </summary>
public enum NarrativeTokenType {
	Money,
	Health,
	Energy,
	MissedTurn,
	Augment
}
