/*
 * Holds one narrative event and its options, as loaded or built by NarrativeDatabase, and decides
 * whether a narrative fits a given map. Each text getter returns random characters of the same
 * length while Main.Instance.isScrambled is set; the stored text itself is left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class NarrativeData
{
	public string id;
	public NarrativeType type;
	public string arenaId;
	public string robotId;
	public string parentId;
	public string imageId;
	private string _title;
	private string _introduction;
	public bool isActive;
	public int distanceFromParent;
	public LocationType locationType;

	public List<NarrativeOptionData> optionDataList;

	public string title
	{
		get
		{
			if (Main.Instance.isScrambled)
			{
				return StringX.RandomCharacters(this._title.Length);
			}
			else
			{
				return this._title;
			}
		}
		set
		{
			this._title = value;
		}
	}

	public string introduction
	{
		get
		{
			if (Main.Instance.isScrambled)
			{
				return StringX.RandomCharacters(this._introduction.Length);
			}
			else
			{
				return this._introduction;
			}
		}
		set
		{
			this._introduction = value;
		}
	}

	/// <summary>
	/// True whenever a parentId is set; NarrativeDatabase leaves such narratives out of the map
	/// pool.
	/// </summary>
	public bool HasToBeUnlocked
	{
		get
		{
			return !StringX.IsNullOrEmpty(this.parentId);
		}
	}

	public bool CanBeShown(MapProperties mapProperties)
	{
		return CanBeShownInArena(mapProperties.mapId) && CanBeShownInHazard(mapProperties);
	}

	/// <summary>
	/// The enum name is lowercased before comparing, so mapId cells must be written in lower case
	/// to match. A blank arenaId matches every map.
	/// </summary>
	private bool CanBeShownInArena(HexMapId id)
	{
		string hexMapId = id.ToString().ToLower();
		return StringX.IsNullOrEmpty(arenaId) || arenaId == hexMapId;
	}

	/// <summary>
	/// On a map with Night, narratives whose options can turn Night on are hidden, and the same
	/// holds for Fog. A map with both hazards requires both checks to pass.
	/// </summary>
	private bool CanBeShownInHazard(MapProperties properties)
	{
		bool canBeShown = true;

		if (properties.HasHazard("Night"))
		{
			canBeShown = canBeShown && CanBeShownInNight();
		}

		if (properties.HasHazard("Fog"))
		{
			canBeShown = canBeShown && CanBeShownInFog();
		}

		return canBeShown;
	}

	private bool CanBeShownInNight()
	{
		return !CanOriginateHazard("Night");
	}

	private bool CanBeShownInFog()
	{
		return !CanOriginateHazard("Fog");
	}

	/// <summary>
	/// Scans every option's hazardOnId; an empty option list gives false.
	/// </summary>
	private bool CanOriginateHazard(string hazardId)
	{
		foreach (NarrativeOptionData optionData in optionDataList)
		{
			if (optionData.hazardOnId == hazardId)
			{
				return true;
			}
		}

		return false;
	}
}

public class NarrativeOptionData
{
	public string id;
	private string _text;
	public int money;
	public int health;
	public string augment;
	private string _outcomeText;
	public string outcomeUnlockId;
	public int outcomeMoney;
	public int outcomeHealth;
	public bool extraTurn;
	public string outcomeAugmentIdGain;
	public int outcomeNumAugmentLoss;
	public string hazardOnId;
	public string hazardOffId;
	public int numTurnsMissed;
	public bool flee;

	public bool treasureCash;

	public NarrativeOptionData(string optionId)
	{
		id = optionId;
	}

	public string text
	{
		get
		{
			if (Main.Instance.isScrambled)
			{
				return StringX.RandomCharacters(this._text.Length);
			}
			else
			{
				return this._text;
			}
		}
		set
		{
			this._text = value;
		}
	}

	public string outcomeText
	{
		get
		{
			if (Main.Instance.isScrambled)
			{
				return StringX.RandomCharacters(this._outcomeText.Length);
			}
			else
			{
				return this._outcomeText;
			}
		}
		set
		{
			this._outcomeText = value;
		}
	}
}
