/*
 * Holds inspector-assigned references to the battle screen's views, pop-up prefabs, card and item
 * prefabs and sprites, grouped under Header attributes. It keeps no other state. Four lookup
 * methods turn a string id into one of these references through a switch. An unrecognised id logs
 * an error and returns a fixed fallback field instead of null, so a bad id shows up in the log.
 * The card sprite lookup matches raw string literals, while the two special boost icon lookups
 * match CardId constants, so both sets of keys must agree with the values in CardId.
 */
using UnityEngine;
public class BattlePanelDatabase : UnityEngine.MonoBehaviour
{
    public RBUIPanelsView UIPanels;
    public RBBattleIntroVSUIView battleIntroVSUIViewPrefab;
    public RBAttackScreenUIView attackScreenUIViewPrefab;
    public RBAttackScreenView attackScreen;

    /// <summary>
    /// Header only starts a labelled group in the Unity inspector. Every field after it shows under
    /// that label until the next Header, and it has no effect at runtime.
    /// </summary>
    [UnityEngine.Header("OVERLAYS")]
    public RBBattleModAnnouncePanel modAnnouncePanel;
    public RBBattleModAnnouncePanel damageAnnouncePanel;
    public RBBattleBoostUIOverlay boostAnnouncePanel;

    [UnityEngine.Header("POP UPS")]
    public YesNoPopUpUIView yesNoPopUpUIViewPrefab;
    public ThreeOptionPopUpUIView threeOptionPopUpUIViewPrefab;
    public OKPopUpUIView okPopUpUIViewPrefab;
    public NoButtonPopUpUIView noButtonPopUpUIViewPrefab;

    [UnityEngine.Header("BATTLE")]
    public NewCardMessageOverlay newCardMessageOverlayPrefab;
    public RBBattleMulliganUIView battleMulliganUIView;
    public RBMessageFadeUIView messageFadeUIPrefab;
    public PassDeviceOverlay passDeviceOverlayPrefab;
    public RBInfoAndErrorUIView infoPopUpUIViewPrefab;
    public MapTutorialPopUpView mapTutorialPopUpUIViewPrefab;
	public GameHUDView gameHUDView;
    public PauseMenuUIView pauseMenuUIView;
    public RBTauntUIView tauntUIView;
    public RLoadingUIView loadingMenuUIView;
    public TurnOverlayMenuUIView turnOverlayMenuUIView;
    public BattleResultUIView battleResultUIViewPrefab;
    public BattleResultDrawUIView battleResultDrawUIViewPrefab;
    public RBVersusBattleEndUIView versusBattleEndUIViewPrefab;
    public RBRankUpUIView rankUpUIVIewPrefab;
    public GameObject pickAndDropAugmentPrefab;

    /// <summary>
    /// RetrieveItemIconById can return only the refill and revive prefabs in this group. The
    /// augment and upgrade item prefabs are reached only through their fields.
    /// </summary>
    [UnityEngine.Header("ITEM ICONS")] 
    public GameObject augmentItemPrefab;		
    public GameObject upgradeItemPrefab;
    public GameObject augmentUpgradeItemPrefab;
    public GameObject itemRefillPrefab;
    public GameObject itemRevivePrefab;

    /// <summary>
    /// None of the lookup methods in this class return these new-card panel prefabs, nor the
    /// special boost prefabs below. They are read only through the fields themselves.
    /// </summary>
    [UnityEngine.Header("ACTION CARDS")]
    public GameObject newCardPanelCardHackPrefab;
    public GameObject newCardPanelCardGlitchPrefab;
    public GameObject newCardPanelCardSwapPrefab;
    public GameObject newCardPanelCardLockPrefab;
    public GameObject newCardPanelCardEnergyPrefab;
    public GameObject newCardPanelCardBoostPrefab;
    public GameObject newCardPanelCardCashPrefab;
    public GameObject newCardPanelCardBountyPrefab;
    public GameObject newCardPanelCardUpgradeEitherPrefab;
    public GameObject newCardPanelCardBackPrefab;

    [UnityEngine.Header("SPECIAL BOOST CARDS")]
    public GameObject newCardPanelBoobyTrapBoostPrefab;
    public GameObject newCardPanelBoostKillerPrefab;
    public GameObject newCardPanelDiversionBoostPrefab;
    public GameObject newCardPanelBoostX2Prefab;
    public GameObject newCardPanelDeflectorBoostPrefab;
    public GameObject newCardPanelInverterBoostPrefab;
    public GameObject newCardPanelRewireBoostPrefab;

    /// <summary>
    /// RetrieveCardSpriteById draws on this group and on the upgrade, uber and special boost card
    /// sprite groups below.
    /// </summary>
    [UnityEngine.Header("ACTION CARDS SPRITES")]
    public Sprite hackCardSprite;
    public Sprite glitchCardSprite;
    public Sprite swapCardSprite;
    public Sprite lockCardSprite;
    public Sprite energyCardSprite;
    public Sprite damageCardSprite;
    public Sprite standardBoostCardSprite;
    public Sprite cashCardSprite;

    [UnityEngine.Header("UPGRADE TOKENS")]
    public Sprite upgradeAttackCardSprite;
    public Sprite upgradeDefenceCardSprite;
    public Sprite upgradeEitherCardSprite;

    [UnityEngine.Header("UBER MOD TOKENS")]
    public Sprite uberHackCardSprite;
    public Sprite uberGlitchCardSprite;
    public Sprite uberSwapCardSprite;
    public Sprite uberLockCardSprite;

    /// <summary>
    /// Because Header marks only where a group begins, this field appears in the inspector under
    /// the uber mod heading. RetrieveCardSpriteById returns it for "back".
    /// </summary>
    public Sprite cardBackSprite;

    [UnityEngine.Header("SPECIAL BOOST CARDS SPRITES")]
    public Sprite boobyTrapBoostCardSprite; 
    public Sprite boostKillerCardSprite;
    public Sprite diversionBoostCardSprite;
    public Sprite boostX2CardSprite;
    public Sprite deflectorBoostCardSprite;
    public Sprite inverterBoostCardSprite;
    public Sprite rewireBoostCardSprite;

    /// <summary>
    /// The small and large icon groups cover the same seven special boosts. Each has its own lookup
    /// method, keyed on the same CardId constants.
    /// </summary>
    [UnityEngine.Header("SPECIAL BOOST ICON SPRITES")]
    public Sprite boobyTrapBoostIconSprite; 
    public Sprite boostKillerIconSprite;
    public Sprite diversionBoostIconSprite;
    public Sprite boostX2IconSprite;
    public Sprite deflectorBoostIconSprite;
    public Sprite inverterBoostIconSprite;
    public Sprite rewireBoostIconSprite;
    [UnityEngine.Header("SPECIAL BOOST ICON SPRITES (large)")]
    public Sprite boobyTrapBoostIconSpriteLarge;
    public Sprite boostKillerIconSpriteLarge;
    public Sprite diversionBoostIconSpriteLarge;
    public Sprite boostX2IconSpriteLarge;
    public Sprite deflectorBoostIconSpriteLarge;
    public Sprite inverterBoostIconSpriteLarge;
    public Sprite rewireBoostIconSpriteLarge;

    /// <summary>
    /// Only "itemRefill" and "itemRevive" are recognised. Matching is exact and case-sensitive, so
    /// "ItemRefill" goes to the fallback below.
    /// </summary>
    public GameObject RetrieveItemIconById(string id)
    {
        switch(id)
        {
            case "itemRefill":
            {
                return itemRefillPrefab;
            }
            case "itemRevive":
            {
                return itemRevivePrefab;
            }
        }

        // Any other id, null included (it concatenates as empty text), logs an error and returns
        // the refill prefab. For example, "itemX" logs and gives itemRefillPrefab.
        UnityEngine.Debug.LogError("COULDN'T FIND ICON PREFAB FOR ITEM '" + id + "'.");
        return itemRefillPrefab;
    }

    /// <summary>
    /// Maps a card id to its face sprite. The case labels are literals that repeat the CardId
    /// values, and matching is ordinal and case-sensitive: "hack" returns hackCardSprite, while
    /// "Hack" falls through to the error path. The four uber ids are whole keys of their own, each
    /// with its own sprite field.
    /// </summary>
    public UnityEngine.Sprite RetrieveCardSpriteById(string cardId)
    {
        switch(cardId)
        {
            case "hack":
            {
                return hackCardSprite;
            }
            case "glitch":
            {
                return glitchCardSprite;
            }
            case "swap":
            {
                return swapCardSprite;
            }
            case "lock":
            {
                return lockCardSprite;
            }
            case "uberhack":
            {
                return uberHackCardSprite;
            }
            case "uberglitch":
            {
                return uberGlitchCardSprite;
            }
            case "uberswap":
            {
                return uberSwapCardSprite;
            }
            case "uberlock":
            {
                return uberLockCardSprite;
            }
            case "energy":
            {
                return energyCardSprite;
            }
            case "damage":
            {
                return damageCardSprite;
            }
            case "standardBoost":
            {
                return standardBoostCardSprite;
            }
            case "cash":
            {
                return cashCardSprite;
            }
            case "upgradeAttack":
            {
                return upgradeAttackCardSprite;
            }
            case "upgradeDefence":
            {
                return upgradeDefenceCardSprite;
            }
            case "upgradeEither":
            {
                return upgradeEitherCardSprite;
            }
            case "back":
            {
                return cardBackSprite;
            }
            case "boobyTrapBoost":
            {
                return boobyTrapBoostCardSprite;
            }
            case "boostKiller":
            {
                return boostKillerCardSprite;
            }
            case "diversionBoost":
            {
                return diversionBoostCardSprite;
            }
            case "boostX2":
            {
                return boostX2CardSprite;
            }
            case "deflectorBoost":
            {
                return deflectorBoostCardSprite;
            }
            case "inverterBoost":
            {
                return inverterBoostCardSprite;
            }
            case "rewireBoost":
            {
                return rewireBoostCardSprite;
            }

        }

        // An unknown or null id logs an error and returns the upgrade-either sprite instead of
        // null. For example, "uberHack" with a capital H ends here rather than at
        // uberHackCardSprite.
        UnityEngine.Debug.LogError("COULDN'T FIND CARD '" + cardId + "' IMAGE IN DATABASE.");
        return upgradeEitherCardSprite;
    }

    /// <summary>
    /// Returns the small icon for one of the seven special boosts. The case labels are CardId
    /// constants, so a changed value in CardId moves these cases with it, unlike the literals in
    /// RetrieveCardSpriteById.
    /// </summary>
    public UnityEngine.Sprite RetrieveSpecialBoostIconById(string specialBoostId)
    {
        switch(specialBoostId)
        {
            case CardId.BoobyTrapBoost:                
            {
                return boobyTrapBoostIconSprite;
            }
            case CardId.BoostKiller:
            {
                return boostKillerIconSprite;
            } 
            case CardId.BoostX2:   
            {
                return boostX2IconSprite;
            } 
            case CardId.DeflectorBoost: 
            {
                return deflectorBoostIconSprite;
            } 
            case CardId.DiversionBoost: 
            {
                return diversionBoostIconSprite;
            } 
            case CardId.InverterBoost:  
            {
                return inverterBoostIconSprite;
            } 
            case CardId.RewireBoost:  
            {
                return rewireBoostIconSprite;
            } 
        }

        // Any id that is not a special boost, such as "hack" or "standardBoost", logs an error and
        // returns the booby trap icon.
        UnityEngine.Debug.LogError("COULDN'T FIND ICON FOR SPECIAL BOOST '" + specialBoostId + "'.");
        return boobyTrapBoostIconSprite;
    }

    /// <summary>
    /// Large-icon counterpart of RetrieveSpecialBoostIconById, switching on the same seven
    /// constants. A boost added to one switch needs the matching case in the other.
    /// </summary>
    public UnityEngine.Sprite RetrieveSpecialBoostLargeIconById(string specialBoostId)
    {
        switch(specialBoostId)
        {
            case CardId.BoobyTrapBoost:                
            {
                return boobyTrapBoostIconSpriteLarge;
            }
            case CardId.BoostKiller:
            {
                return boostKillerIconSpriteLarge;
            } 
            case CardId.BoostX2:   
            {
                return boostX2IconSpriteLarge;
            } 
            case CardId.DeflectorBoost: 
            {
                return deflectorBoostIconSpriteLarge;
            } 
            case CardId.DiversionBoost: 
            {
                return diversionBoostIconSpriteLarge;
            } 
            case CardId.InverterBoost:  
            {
                return inverterBoostIconSpriteLarge;
            } 
            case CardId.RewireBoost:  
            {
                return rewireBoostIconSpriteLarge;
            } 
        }

        UnityEngine.Debug.LogError("COULDN'T FIND ICON FOR SPECIAL BOOST '" + specialBoostId + "'.");
        return boobyTrapBoostIconSprite;
    }
}
