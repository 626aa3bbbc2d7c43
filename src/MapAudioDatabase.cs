/*
 * Holds the map, UI, augment and hazard sound clips, plus 0 to 1 playback levels for some of them,
 * as a scene instance reached through MonoSingleton. Augment-category clips, and levels for some
 * categories, are also looked up by string category through two dictionaries. Both dictionaries
 * are filled together on the first lookup by either retrieve method, and later lookups only read
 * them. A category with a clip but no level entry returns -1 from the level lookup. An unknown
 * category returns null from the clip lookup and -1 from the level lookup.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class MapAudioDatabase : MonoSingleton<MapAudioDatabase>
{

    [Header( "MAP" )]
    public AudioClip StartAttack;

    public AudioClip EndTurn;
    public AudioClip ClickMapValid;
    public AudioClip ClickMapInvalid;
    public AudioClip HexActivate;
    public AudioClip RobotStep;
    public AudioClip RobotExplode;
    public AudioClip OpenShop;
    public AudioClip OpenNarrative;
    public AudioClip OpenTreasure;

    [Header( "UI" )]
    public AudioClip Purchase;

    [Header( "AUGMENTS" )]
    public AudioClip JetPack;
   
    public AudioClip Teleport;
    
    [Header( "AUGMENT CATEGORIES" )]
    public AudioClip Axe;

    public AudioClip Heal;
    public AudioClip Vampire;
    public AudioClip Radar;
    public AudioClip Float;
    public AudioClip Beacon;
    public AudioClip Balloon;
    public AudioClip IceSkates;
    public AudioClip Mountaineer;
    public AudioClip Rope;
    public AudioClip GasMask;
    public AudioClip Camouflage;
    public AudioClip Cloaking;
    public AudioClip AntiCloaking;
    public AudioClip Torch;
    public AudioClip NightVision;
    public AudioClip Whirlwind;
    public AudioClip LightningConductor;

    [Header( "HAZARDS" )]
    public AudioClip ElectricStormStarts;

    public AudioClip ElectricStormStrikes;
    public AudioClip GuardActivated;
    public AudioClip GuardDamage;
    public AudioClip RingOfDeathContracts;
    public AudioClip AcidCloudMoves;
    public AudioClip AcidCloudDamage;
    public AudioClip Meteor;
    public AudioClip Earthquake;
    public AudioClip Current;

    /// <summary>
    /// Keyed by AugmentCategory strings. It stays empty until the first retrieve call fills it.
    /// </summary>
    Dictionary<string, AudioClip> moveAugmentAudioDictionary = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Holds levels for only eight of the eighteen clip categories: Axe, Vampire, Float, Balloon,
    /// IceSkates, Mountaineer, Rope and Whirlwind.
    /// </summary>
    Dictionary<string, float> moveAugmentAudioLevelDictionary = new Dictionary<string, float>();

    /// <summary>
    /// Range limits only the inspector slider; a level set from code is not clamped.
    /// </summary>
    [Range(0f,1f)]
    public float StartAttackLevel       = 1f;

    [Range(0f,1f)]
    public float EndTurnLevel           = 1f;

    [Range(0f,1f)]
    public float ClickMapValidLevel     = 1f;

    [Range( 0f, 1f ) ]
    public float ClickMapInvalidLevel   = 1f;
    [Range(0f,1f)]
    public float HexActivateLevel       = 1f;

    [Range(0f,1f)]
    public float RobotStepLevel         = 1f;

    [Range( 0f, 1f ) ]
    public float RobotExplodeLevel      = 1f;

    [Range(0f,1f)]
    public float OpenShopLevel          = 1f;

    [Range(0f,1f)]
    public float OpenNarrativeLevel     = 1f;

    [Range(0f,1f)]
    public float OpenTreasureLevel      = 1f;

    [Range(0f,1f)]
    public float PurchaseLevel          = 1f;

    [Range(0f,1f)]
    public float AxeLevel               = 1f;

    [Range(0f,1f)]
    public float VampireLevel           = 1f;

    [Range(0f,1f)]
    public float FloatLevel             = 1f;

    [Range(0f,1f)]
    public float BalloonLevel           = 1f;

    [Range(0f,1f)]
    public float IceSkatesLevel         = 1f;

    [Range(0f,1f)]
    public float MountaineerLevel       = 1f;

    [Range(0f,1f)]
    public float RopeLevel              = 1f;

    [Range(0f,1f)]
    public float WhirlwindLevel         = 1f;

    [Range(0f,1f)]
    public float AcidCloudDamageLevel   = 1f;

    [Range(0f,1f)]
    public float MeteorLevel            = 1f;

    [Range(0f,1f)]
    public float EarthquakeLevel        = 1f;

    [Range(0f,1f)]
    public float CurrentLevel           = 1f;

    /// <summary>
    /// Copies the current clip references and level values into the dictionaries. Floats are copied
    /// by value, and clip fields reassigned later are not re-read, so changes made after the first
    /// lookup do not reach either dictionary. Dictionary.Add throws on a repeated key, so this must
    /// run only while both dictionaries are empty.
    /// </summary>
    void CreateMoveAugmentAudioDictionary()
    {
        moveAugmentAudioDictionary.Add(AugmentCategory.Axe,               Axe);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.Axe,          AxeLevel);

        moveAugmentAudioDictionary.Add( AugmentCategory.Heal,             Heal);
        moveAugmentAudioDictionary.Add(AugmentCategory.Vampire,           Vampire);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.Vampire,      VampireLevel);

        moveAugmentAudioDictionary.Add( AugmentCategory.Radar,            Radar);
        moveAugmentAudioDictionary.Add(AugmentCategory.Float,             Float);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.Float,        FloatLevel);

        moveAugmentAudioDictionary.Add( AugmentCategory.Beacon,           Beacon);
        moveAugmentAudioDictionary.Add(AugmentCategory.Balloon,           Balloon);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.Balloon,      BalloonLevel);
        moveAugmentAudioDictionary.Add(AugmentCategory.IceSkates,         IceSkates);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.IceSkates,    IceSkatesLevel);
        moveAugmentAudioDictionary.Add(AugmentCategory.Mountaineer,       Mountaineer);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.Mountaineer,  MountaineerLevel);
        moveAugmentAudioDictionary.Add(AugmentCategory.Rope,              Rope);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.Rope,         RopeLevel);
        moveAugmentAudioDictionary.Add(AugmentCategory.GasMask,           GasMask);

        moveAugmentAudioDictionary.Add( AugmentCategory.Camouflage,       Camouflage);
        moveAugmentAudioDictionary.Add(AugmentCategory.Cloaking,          Cloaking);
        moveAugmentAudioDictionary.Add(AugmentCategory.AntiCloaking,      AntiCloaking);

        moveAugmentAudioDictionary.Add( AugmentCategory.Torch,            Torch);
        moveAugmentAudioDictionary.Add(AugmentCategory.NightVision,       NightVision);

        moveAugmentAudioDictionary.Add( AugmentCategory.Whirlwind,        Whirlwind);
        moveAugmentAudioLevelDictionary.Add(AugmentCategory.Whirlwind,    WhirlwindLevel);

        moveAugmentAudioDictionary.Add(AugmentCategory.LightningConductor, LightningConductor);
    }

    public AudioClip RetrieveAudioByCategory(string category)
    {
        // Builds both dictionaries in this one call on first use. The level lookup checks its own
        // dictionary, which is filled at the same time.
        if ( moveAugmentAudioDictionary.Count == 0 )
        {
            CreateMoveAugmentAudioDictionary();
        }

        if (moveAugmentAudioDictionary.ContainsKey(category))
        {
            return moveAugmentAudioDictionary[ category ];
        }

        // Returns null both for an unknown category and for a known one whose clip field was left
        // unassigned.
        return null;
    }

    public float RetrieveAudioLevelByCategory( string category )
    {
        if (moveAugmentAudioLevelDictionary.Count == 0)
        {
            CreateMoveAugmentAudioDictionary();
        }

        if (moveAugmentAudioLevelDictionary.ContainsKey( category ) )
        {
            return moveAugmentAudioLevelDictionary[ category ];
        }

        // -1 marks a category with no level entry, including Heal, Radar and other clip-only
        // categories. Callers need to check for it before using the result as a volume.
        return -1f;
    }

}
