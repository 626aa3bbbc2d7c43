/*
 * Describes one playable robot as an asset: its ids, prefabs, sprites and stats, plus helpers that
 * spawn display objects. A robot is a variant when its base id differs from its own id. Spawned
 * objects can have their sprites swapped, matched by name, for sprites loaded from Resources under
 * the robot's own id: scoreboards only for variants, VS objects always. The name-to-sprite lookup
 * is built lazily and cached; if nothing is found at the path it stays null and swaps are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterProperties : ScriptableObject
{
    public int numberOfVariants = 4;
    public string robotId;
    // baseRobotId for the variants and empty for the original
    public string baseRobotId;
    public int variantIndex;
    public bool isMPOnly;
    public GameObject mapPrefab;
    
    public RBRobotView battlePrefab;
    public GameObject vsPrefab;
    public GameObject dialoguePrefab;
    
    public Sprite quickBattleButtonSprite;
    public Sprite headSprite;
    public Sprite deadSprite;
    
    public GameObject mapScoreboardPrefab;

    public CharacterFistProperties fistProperties;

    public bool canBeAttackedByGuards;

    private Dictionary<string, Sprite> robotSprites;

    
    public int extraAugments;

    public float healthMultiplier = 1f;


    #region Utilities
    /// <summary>
    /// Picks the sheet path robot_&lt;id&gt;_normal for an original or robot_&lt;id&gt; for a
    /// variant, and first loads one sprite there as an existence check. If none is found the field
    /// stays null, so GetRobotSprites tries again on each later call.
    /// </summary>
    void CreateSpriteDictionary()
    {
        string resurcesPath = "Robots/" + "robot_" + robotId + "_normal";

        if (isVariant)
        {
            resurcesPath = "Robots/" + "robot_" + robotId;
        }

        Sprite testSprite = Resources.Load<Sprite>(resurcesPath);

        if(testSprite == null)
        {
            return;
        }

        robotSprites = new Dictionary<string, Sprite>();

        Sprite[] spritesToAdd = Resources.LoadAll<Sprite>(resurcesPath);

        for (int i = 0; i < spritesToAdd.Length; i++)
        {
            // Dictionary.Add throws if two sprites in the sheet share a name.
            robotSprites.Add(spritesToAdd[i].name, spritesToAdd[i]);
        }
    }

    /// <summary>
    /// Builds the lookup on first use and caches it; a null result tells both replace methods to
    /// leave the object unchanged.
    /// </summary>
    Dictionary<string, Sprite> GetRobotSprites()
    {
        if(robotSprites == null)
        {
            CreateSpriteDictionary();
        }

        return robotSprites;
    }

    #endregion

    #region Getter

    public string Name
    {
        // The localised name is looked up on every read, with the key rb_robot_name_ followed by
        // robotId.
        get { return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_robot_name_" + robotId); }
    }

    /// <summary>
    /// Returns baseRobotId unless it equals string.Empty; a null baseRobotId does not equal
    /// string.Empty, so it is returned as is.
    /// </summary>
    public string GetBaseID()
    {
        if(baseRobotId != string.Empty)
        {
            return baseRobotId;
        }

        return robotId;
    }

    // Returns True or False if Robot is a Variant.
    public bool isVariant
    {
        // For an original with an empty baseRobotId, GetBaseID returns robotId, so this is false.
        get { return GetBaseID() != robotId; }
    }

    /// <summary>
    /// Each call instantiates a new copy, which the caller owns.
    /// </summary>
    public GameObject GetMapScoreBoard()
    {
        GameObject scoreboard = Instantiate<GameObject>(mapScoreboardPrefab);
        if (isVariant)
        {
            ReplaceImages(scoreboard);
        }

        return scoreboard;
    }

    /// <summary>
    /// Unlike the scoreboard, the VS object goes through the sprite swap for originals too, using
    /// the _normal sheet.
    /// </summary>
    public GameObject GetVsRobot()
    {
        // Instantiate VS Prefab
        GameObject vsRobot = Instantiate<GameObject>(vsPrefab);
        // Replace SpriteAnimator
        ReplaceSprites(vsRobot);

        return vsRobot;
    }

    /// <summary>
    /// Originals get deadSprite. Variants search the sheet map_&lt;robotId&gt; under MapRobots for
    /// a sprite named map_&lt;baseRobotId&gt;_dead, and fall back to deadSprite when the sheet or
    /// the name is missing.
    /// </summary>
    public Sprite GetDeadHead()
    {
        if (!isVariant)
        {
            return deadSprite;
        }
        string resurcesPath = "MapRobots/" + "map_" + robotId;
        Sprite[] testSprite = Resources.LoadAll<Sprite>(resurcesPath);

        foreach (Sprite item in testSprite)
        {
            if(item.name == ("map_" + baseRobotId + "_dead"))
            {
                return item;
            }
        }
        return deadSprite;
    }

    /// <summary>
    /// Swaps the sprite of every UI Image, inactive children included, for the lookup sprite of the
    /// same name; images with no sprite or no match keep theirs.
    /// </summary>
    void ReplaceImages(GameObject obj)
    {
        // Get replacable sprites set
        Dictionary<string, Sprite> sprites = GetRobotSprites();
        if (sprites == null)
        {
            return;
        }
        // Get all images
        Image[] spriteRendererArray = obj.transform.GetComponentsInChildren<Image>(true);

        for (int i = 0; i < spriteRendererArray.Length; i++)
        {
            if (spriteRendererArray[i].sprite == null)
            {
                continue;
            }

            string spriteName = spriteRendererArray[i].sprite.name;

            if (sprites.ContainsKey(spriteName))
            {
                // Placeholder to get rid of Image.sprite NULLREF bug in UGUI ...
                spriteRendererArray[i].sprite = null;
                spriteRendererArray[i].sprite = sprites[spriteName];
            }
        }
    }

    /// <summary>
    /// The same name-matched swap as ReplaceImages, but for SpriteRenderers and without clearing
    /// the sprite first.
    /// </summary>
    void ReplaceSprites(GameObject obj)
    {
        // Get replacable sprites set
        var sprites = GetRobotSprites();
        if (sprites == null)
        {
            return;
        }

        // Get all renders
        SpriteRenderer[] spriteRendererArray = obj.GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < spriteRendererArray.Length; i++)
        {
            if (spriteRendererArray[i].sprite == null)
            {
                continue;
            }

            string spriteName = spriteRendererArray[i].sprite.name;

            if (sprites.ContainsKey(spriteName))
            {
                spriteRendererArray[i].sprite = sprites[spriteName];
            }
        }
    }

    #endregion
}
