/*
 * Builds lookup tables of robot definitions and their generated variants, then answers ID lookups,
 * random picks and unlock queries. Init first keys each entry of characters by lowercased robotId
 * and clones its variants into characterVariants. It then groups those clones by base ID and
 * indexes them by full ID. The second step reads the list the first one fills, so the two calls
 * cannot be swapped.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoSingleton<CharacterManager>
{
	public List<CharacterProperties> characters;

	public List<CharacterProperties> characterVariants;

	public GameObject sparkVSPrefab;

	private Dictionary<string, CharacterProperties> charactersDictionary;

	private Dictionary<string, List<CharacterProperties>> characterVariantsDictionary;

	private Dictionary<string, CharacterProperties> characterVariantsFullDictionary;

	/// <summary>
	/// Maps a base robotId to the "_ver" suffix each generated clone receives, by clone position:
	/// for balfazar the first clone is named _ver3 and the fourth _ver4. Keys are matched against
	/// the robotId without lowercasing, and numberOfVariants must not exceed a list's length or
	/// CreateVariants throws.
	/// </summary>
	private Dictionary<string, List<int>> characterVariantsReindex = new Dictionary<string, List<int>>
	{
		{
			"balfazar",
			new List<int>
			{
				3,
				2,
				1,
				4
			}
		},
		{
			"bobo",
			new List<int>
			{
				3,
				2,
				1,
				4
			}
		},
		{
			"castor",
			new List<int>
			{
				3,
				2,
				1,
				4
			}
		},
		{
			"eastwood",
			new List<int>
			{
				2,
				1,
				3,
				4
			}
		},
		{
			"franklin",
			new List<int>
			{
				1,
				3,
				2,
				4
			}
		},
		{
			"kittyy",
			new List<int>
			{
				1,
				3,
				2,
				4
			}
		},
		{
			"mackenzie",
			new List<int>
			{
				1,
				2,
				3,
				4
			}
		},
		{
			"monty",
			new List<int>
			{
				1,
				2,
				3,
				4
			}
		},
		{
			"eliteSentry",
			new List<int>
			{
				1,
				2,
				3
			}
		}
	};

	private Dictionary<string, CharacterProperties> Characters
	{
		get
		{
			if (charactersDictionary == null)
			{
				CreateCharacterDictionary();
			}
			return charactersDictionary;
		}
	}

	private Dictionary<string, List<CharacterProperties>> CharacterVariants
	{
		get
		{
			if (characterVariantsDictionary == null)
			{
				CreateCharacterVariantsDictionary();
			}
			return characterVariantsDictionary;
		}
	}

	public override void Init()
	{
		CreateCharacterDictionary();
		CreateCharacterVariantsDictionary();
	}

	/// <summary>
	/// Adds 8 + 3 = 11, so positions 0-10 are never returned: index 0 gives position 11
	/// (Kittyy_V1), 34 gives 45 (Castor_V4), and anything above 34 throws.
	/// </summary>
	public string VariantIDByIndex(int index)
	{
		index += CharacterId.mode1PCharacterIdList.Count + 3;
		return CharacterId.mode2PCharacterIdList[index];
	}

	/// <summary>
	/// Lowercases the ID, so a null ID throws. Base robots are tried before variants, and a miss
	/// logs and returns null. The variant table is read directly rather than through a lazy getter,
	/// so it stays null until Init has run.
	/// </summary>
	public CharacterProperties RetrieveCharacter(string characterId)
	{
		string key = characterId.ToLower();
		if (Characters.ContainsKey(key))
		{
			return Characters[key];
		}
		if (characterVariantsFullDictionary.ContainsKey(key))
		{
			return characterVariantsFullDictionary[key];
		}
		Debug.LogError("A character with the ID '" + characterId + "' could not be found.");
		return null;
	}

	public CharacterProperties RetrieveRandomCharacterVariantFromBase(string baseId, int maxVariantIndex = -1)
	{
		string key = baseId.ToLower();
		if (CharacterVariants.ContainsKey(key))
		{
			List<CharacterProperties> list = CharacterVariants[key];
			int variantIndex = 0;
			// Variant lists are in creation order, so index 0 is the clone with variantIndex 1 and
			// healthMultiplier 1.0, and each weight list puts most of its weight on the lower
			// tiers. Values other than 1-4 defer to AutoWeightedIndex over the whole list.
			switch (maxVariantIndex)
			{
			case 1:
				variantIndex = 0;
				break;
			case 2:
				variantIndex = RandomX.WeightedIndex(new List<float> { 0.9f, 0.1f });
				break;
			case 3:
				variantIndex = RandomX.WeightedIndex(new List<float>
				{
					0.7f,
					0.2f,
					0.1f
				});
				break;
			case 4:
				variantIndex = RandomX.WeightedIndex(new List<float>
				{
					0.65f,
					0.2f,
					0.1f,
					0.05f
				});
				break;
			default:
				variantIndex = RandomX.AutoWeightedIndex(list.Count);
				break;
			}
			// Clamps draws past the end: a base with three variants that draws index 3 under the
			// four-weight case gets index 2.
			if (variantIndex >= list.Count)
			{
				variantIndex = list.Count - 1;
			}
			return list[variantIndex];
		}
		Debug.LogError("A character with the base ID '" + baseId + "' could not be found. Returning base character.");
		return RetrieveCharacter(key);
	}

	public GameObject RetrieveCharacterDialoguePrefab(string characterId)
	{
		// Spark is served from its own prefab because it is not in the character tables. Any other
		// unknown ID makes RetrieveCharacter return null, and reading dialoguePrefab then throws.
		if (characterId == CharacterId.Spark)
		{
			return sparkVSPrefab;
		}
		CharacterProperties characterProperties = RetrieveCharacter(characterId);
		return characterProperties.dialoguePrefab;
	}

	public CharacterProperties RetrieveRandomCharacter()
	{
		int index = Random.Range(0, CharacterId.mode1PCharacterIdList.Count);
		return RetrieveCharacter(CharacterId.mode1PCharacterIdList[index]);
	}

	/// <summary>
	/// Replaces characterVariants with a new list, so inspector contents are discarded and a repeat
	/// call recreates every clone. A duplicate ID, compared in lowercase, is logged and skipped
	/// together with its variants.
	/// </summary>
	private void CreateCharacterDictionary()
	{
		charactersDictionary = new Dictionary<string, CharacterProperties>();
		characterVariants = new List<CharacterProperties>();
		for (int i = 0; i < characters.Count; i++)
		{
			CharacterProperties characterProperties = characters[i];
			if (charactersDictionary.ContainsKey(characterProperties.robotId.ToLower()))
			{
				Debug.LogError("The character ID '" + characterProperties.robotId + "' was already added to the dictionary.");
				continue;
			}
			charactersDictionary.Add(characterProperties.robotId.ToLower(), characterProperties);
			if (characterProperties.numberOfVariants > 0)
			{
				CreateVariants(characterProperties);
			}
		}
	}

	private void CreateVariants(CharacterProperties character)
	{
		List<int> reindex = null;
		characterVariantsReindex.TryGetValue(character.robotId, out reindex);
		for (int i = 0; i < character.numberOfVariants; i++)
		{
			int variantIndex;
			if (reindex != null)
			{
				variantIndex = reindex[i] - 1;
			}
			else
			{
				variantIndex = i;
			}
			// Tier i gets healthMultiplier 1 + 0.2i and i extra augments; for i = 3 that is 1.6
			// and 3, with variantIndex 4, while the name suffix comes from the reindex table.
			CharacterProperties characterProperties = Object.Instantiate(character);
			characterProperties.baseRobotId = character.robotId;
			characterProperties.robotId = characterProperties.robotId + "_ver" + (variantIndex + 1);
			characterProperties.healthMultiplier = 1f + 2f * (float)i / 10f;
			characterProperties.extraAugments = i;
			characterProperties.variantIndex = i + 1;
			characterVariants.Add(characterProperties);
		}
	}

	private void CreateCharacterVariantsDictionary()
	{
		characterVariantsDictionary = new Dictionary<string, List<CharacterProperties>>();
		characterVariantsFullDictionary = new Dictionary<string, CharacterProperties>();
		for (int i = 0; i < characterVariants.Count; i++)
		{
			// Clones of one base end up in one list in creation order. When a full ID repeats, the
			// first clone keeps the full-ID entry.
			string key = characterVariants[i].GetBaseID().ToString().ToLower();
			if (!characterVariantsDictionary.ContainsKey(key))
			{
				characterVariantsDictionary.Add(key, new List<CharacterProperties>());
			}
			characterVariantsDictionary[key].Add(characterVariants[i]);
			string key2 = characterVariants[i].robotId.ToLower();
			if (characterVariantsFullDictionary.ContainsKey(key2))
			{
				Debug.LogError("Duplicate character variant ID: " + key2);
			}
			else
			{
				characterVariantsFullDictionary.Add(key2, characterVariants[i]);
			}
		}
	}

	/// <summary>
	/// Matches exactly: 3 returns EliteSentry_V1, while 2 returns null.
	/// </summary>
	public string GetRobotUnlockForFriendsCount(int friendsCount)
	{
		for (int i = 0; i < CharacterId.unlockOnPlayWithFriendCounts.Count; i++)
		{
			if (CharacterId.unlockOnPlayWithFriendCounts[i] == friendsCount)
			{
				return CharacterId.unlockOnPlayWithFriends[i];
			}
		}
		return null;
	}

	public int GetFriendsCountForRobot(string robotID)
	{
		for (int i = 0; i < CharacterId.unlockOnPlayWithFriends.Count; i++)
		{
			if (CharacterId.unlockOnPlayWithFriends[i] == robotID)
			{
				return CharacterId.unlockOnPlayWithFriendCounts[i];
			}
		}
		return -1;
	}

	/// <summary>
	/// Requires all 22 IDs across the bases, Kernel, Sentry, the four EliteSentry entries and the
	/// eight _ver4 IDs, returning false at the first missing one; DLC variants are not checked.
	/// </summary>
	public bool CheckHasUnlockedAllNonDLCRobots(List<string> ownedMPRobotList)
	{
		for (int i = 0; i < CharacterId.mode1PCharacterIdList.Count; i++)
		{
			if (!ownedMPRobotList.Contains(CharacterId.mode1PCharacterIdList[i]))
			{
				return false;
			}
		}
		for (int j = 0; j < CharacterId.unlockOnTournamentsComplete.Count; j++)
		{
			if (!ownedMPRobotList.Contains(CharacterId.unlockOnTournamentsComplete[j]))
			{
				return false;
			}
		}
		for (int k = 0; k < CharacterId.unlockOnQBsComplete.Count; k++)
		{
			if (!ownedMPRobotList.Contains(CharacterId.unlockOnQBsComplete[k]))
			{
				return false;
			}
		}
		for (int l = 0; l < CharacterId.unlockOnPlayWithFriends.Count; l++)
		{
			if (!ownedMPRobotList.Contains(CharacterId.unlockOnPlayWithFriends[l]))
			{
				return false;
			}
		}
		for (int m = 0; m < CharacterId.online2PRankUnlockedCharacterIdList.Count; m++)
		{
			if (!ownedMPRobotList.Contains(CharacterId.online2PRankUnlockedCharacterIdList[m]))
			{
				return false;
			}
		}
		return true;
	}
}
