/*
 * Maps augment id strings to Inspector-assigned sprites for display: a full-size augment image, a
 * smaller icon for some augments, and a frame outline chosen by augment type. Both id-keyed tables
 * are built lazily on the first lookup that needs them and then reused for the life of the
 * component. Each table stores the references the fields held at build time, so reassigning a
 * field afterwards does not change what a lookup returns. Lookups that miss log an error and
 * return null, while an unknown augment type falls back to the map outline.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The header groups below only arrange the Inspector and have no effect on lookup. Renaming a
/// public sprite field drops its serialized Inspector assignment, which leaves a null stored under
/// that field's id.
/// </summary>
public class AugmentViewDatabase : MonoBehaviour
{
    /// <summary>
    /// Icon table keyed by AugmentId string; stays null until RetrieveAugmentIcon first calls
    /// CreateIconDictionary.
    /// </summary>
    private Dictionary<string,Sprite> iconDictionary;
    /// <summary>
    /// Main augment sprite table keyed by AugmentId string; stays null until RetrieveAugmentById
    /// first calls CreateSpriteDictionary.
    /// </summary>
    private Dictionary<string,Sprite> augmentSpriteDictionary;
    
    [Header("NONE")]
    public Sprite noneAug;

    [Header("MAP")]
    public Sprite axeAug;
    public Sprite ropeAug;
    public Sprite radarAug;
    public Sprite floatAug;
    public Sprite beaconAug;
    public Sprite balloon;
    public Sprite jetPack;
    public Sprite teleport;

    /// <summary>
    /// Numbered variants such as _1 to _3 are separate sprites, each registered under its own
    /// AugmentId; no level arithmetic chooses between them.
    /// </summary>
    public Sprite healAug_1;
    public Sprite healAug_2;
    public Sprite healAug_3;

    public Sprite fogOfWarAug_1;
    public Sprite fogOfWarAug_2;
    public Sprite fogOfWarAug_3;

    public Sprite iceSkatesAug;
    public Sprite mountainerAug;

    public Sprite moveEnergyAug_1;
    public Sprite moveEnergyAug_2;

    public Sprite cashMultiplier_2;
    public Sprite cashMultiplier_3;
    public Sprite cashMultiplier_4;

    public Sprite heavyBoots;
    public Sprite hardHat;

    public Sprite gasMask_1;
    public Sprite gasMask_2;
    public Sprite gasMask_3;
    public Sprite gasMask_4;

    public Sprite whirlwind_1;
    public Sprite whirlwind_2;
    public Sprite whirlwind_3;

    public Sprite camouflage;
    public Sprite antiCloaking;

    public Sprite cloaking_1;
    public Sprite cloaking_2;
    public Sprite cloaking_3;
    public Sprite cloaking_4;

    public Sprite torch_1;
    public Sprite torch_2;
    public Sprite nightVision;

    public Sprite lightningConductor;
    public Sprite deepClone;

    [Header("BATTLE")]
    public Sprite harmonyAug;
    public Sprite disharmonyAug;
    public Sprite attackHarmonyAug;
    public Sprite defenceHarmonyAug;

    public Sprite vampireAug_1;
    public Sprite vampireAug_2;
    public Sprite vampireAug_3;

    public Sprite freeHackAug;
    public Sprite freeSwapAug;
    public Sprite freeGlitchAug;
    public Sprite freeLockAug;
    public Sprite freeBoostAug;
    public Sprite freeCashAug;

    public Sprite luckyAttack;
    public Sprite luckyDefence;
    public Sprite luckyHack;
    public Sprite luckySwap;
    public Sprite luckyGlitch;
    public Sprite luckyLock;
    public Sprite luckyCash;
    public Sprite luckyEnergy;
    public Sprite luckyDamage;
    public Sprite luckyBoost;
    public Sprite luckyUberMod;

    public Sprite reducedUpgradeAug;
    public Sprite reducedAttackUpgradeAug;
    public Sprite reducedDefenceUpgradeAug;
    public Sprite reducedUberModAug;

    public Sprite strengthAttack_1;
    public Sprite strengthAttack_2;
    public Sprite strengthAttack_3;
    public Sprite strengthDefence_1;
    public Sprite strengthDefence_2;
    public Sprite strengthDefence_3;
    public Sprite strengthBoost_1;
    public Sprite strengthBoost_2;
    public Sprite strengthBoost_3;
    public Sprite strengthHack_1;
    public Sprite strengthHack_2;
    public Sprite strengthHack_3;
    public Sprite strengthGlitch_1;
    public Sprite strengthGlitch_2;
    public Sprite strengthGlitch_3;
    public Sprite strengthCash_1;
    public Sprite strengthCash_2;
    public Sprite strengthCash_3;

    public Sprite energyEachTurn_1;
    public Sprite energyEachTurn_2;

    public Sprite stealthAttack;
    public Sprite stealthDefence;
    public Sprite augmentStealth;
    public Sprite antiStealth; 
        
    public Sprite attackShortCircuit_1;
    public Sprite attackShortCircuit_2;
    public Sprite attackShortCircuit_3;
    public Sprite defenceShortCircuit_1;
    public Sprite defenceShortCircuit_2;
    public Sprite defenceShortCircuit_3;
    
    /// <summary>
    /// Icons exist only for the heal, cloaking, gas mask, jetpack, teleport, balloon, lightning
    /// conductor, deep clone and whirlwind ids; every other id has no entry in the icon table.
    /// </summary>
    [Header("ICONS")]
    public Sprite iconHeal_1;
    public Sprite iconHeal_2;
    public Sprite iconHeal_3;
        
    public Sprite iconCloaking_1;
    public Sprite iconCloaking_2;
    public Sprite iconCloaking_3;
    public Sprite iconCloaking_4;
    
    public Sprite iconGasMask_1;
    public Sprite iconGasMask_2;
    public Sprite iconGasMask_3;
    public Sprite iconGasMask_4;
    
    public Sprite iconJetpack;
    public Sprite iconTeleport;
    public Sprite iconBalloon;


    public Sprite iconLightningConductor;
    public Sprite iconDeepClone;

    public Sprite iconWhirlwind_1;
    public Sprite iconWhirlwind_2;
    public Sprite iconWhirlwind_3;
        
    [Header("PREFABS")]
    public GameObject chargedAugmentViewPrefab;


    /// <summary>
    /// Returned by RetrieveAugmentOutlineByType; mapOutline is also the fallback for any unmatched
    /// type.
    /// </summary>
    [Header("OUTLINES")]
    public Sprite mapOutline;
    public Sprite battleOutline;
    
    [Header("BACKGROUND")]
    public Sprite mapBackground;
    public Sprite battleBackground;
        
    /// <summary>
    /// Returns the full augment sprite for an id, building the table on first use. A null augmentId
    /// throws from ContainsKey instead of reaching the error log. An id that is in the table but
    /// whose field was left unassigned returns a null sprite with no error logged, so a null result
    /// does not always mean a missing key.
    /// </summary>
    public Sprite RetrieveAugmentById(string augmentId)
    {
        // The first caller pays for filling the table; later calls go straight to the lookup.
        if (augmentSpriteDictionary == null)
        {
            CreateSpriteDictionary();
        }

        // Checking first keeps a missing id from throwing KeyNotFoundException; for example
        // AugmentId.Axe returns axeAug, while an id never added falls through to the log below.
        if (augmentSpriteDictionary.ContainsKey(augmentId))
        {
            return augmentSpriteDictionary[augmentId];
        }
        
        // No placeholder is substituted, so callers receive null here and must handle it.
        Debug.LogError($"COULDN'T FIND SPRITE FOR AUGMENT: {augmentId}");
        return null;
    }

    /// <summary>
    /// Returns the small icon for an id from a separate table, which holds fewer ids than the
    /// sprite table. AugmentId.Heal_2 yields iconHeal_2, whereas AugmentId.Axe, present only in the
    /// sprite table, logs an error and returns null.
    /// </summary>
    public Sprite RetrieveAugmentIcon(string augmentId)
    {
        // Built independently of the sprite table, so calling only this method never fills
        // augmentSpriteDictionary.
        if (iconDictionary == null)
        {
            CreateIconDictionary();
        }

        if (iconDictionary.ContainsKey(augmentId))
        {
            return iconDictionary[augmentId];
        }
        
        Debug.LogError($"COULDN'T FIND ICON SPRITE FOR AUGMENT: {augmentId}");
        return null;
    }

    /// <summary>
    /// Chooses the frame by augment category rather than by id. Map gives mapOutline and Battle
    /// gives battleOutline; any other Type value logs an error but still returns mapOutline, so a
    /// null here comes only from an unassigned outline field.
    /// </summary>
    public Sprite RetrieveAugmentOutlineByType(AugmentData.Type augmentType)
    {
        if (augmentType == AugmentData.Type.Map)
        {
            return mapOutline;
        }else if (augmentType == AugmentData.Type.Battle)
        {
            return battleOutline;
        }
        
        Debug.LogError($"COULDN'T FIND OUTLINE FOR AUGMENT TYPE: {augmentType}");
        return mapOutline;
    }
    
    /// <summary>
    /// Fills the sprite table from the Inspector fields. Keys come from AugmentId, not from field
    /// names, so the two can differ in spelling and word order. Dictionary.Add throws
    /// ArgumentException on a duplicate key, so an entry whose AugmentId string equals an existing
    /// one stops the build partway.
    /// </summary>
    private void CreateSpriteDictionary()
    {
        // Assigned before any Add, so a build that throws partway leaves a non-null, partial table
        // that later lookups use without rebuilding.
        augmentSpriteDictionary = new Dictionary<string, Sprite>();

        augmentSpriteDictionary.Add(AugmentId.Harmony,harmonyAug);
        augmentSpriteDictionary.Add(AugmentId.Disharmony,disharmonyAug);
        augmentSpriteDictionary.Add(AugmentId.AttackHarmony,attackHarmonyAug);
        augmentSpriteDictionary.Add(AugmentId.DefenceHarmony,defenceHarmonyAug);
        
        augmentSpriteDictionary.Add(AugmentId.Vampire_1,vampireAug_1);
        augmentSpriteDictionary.Add(AugmentId.Vampire_2,vampireAug_2);
        augmentSpriteDictionary.Add(AugmentId.Vampire_3,vampireAug_3);

        augmentSpriteDictionary.Add(AugmentId.ReducedUpgrade,reducedUpgradeAug);
        augmentSpriteDictionary.Add(AugmentId.ReducedAttackUpgrade,reducedAttackUpgradeAug);
        augmentSpriteDictionary.Add(AugmentId.ReducedDefenceUpgrade,reducedDefenceUpgradeAug);
        augmentSpriteDictionary.Add(AugmentId.ReducedUberMod,reducedUberModAug);

        augmentSpriteDictionary.Add(AugmentId.FreeHack,freeHackAug);
        augmentSpriteDictionary.Add(AugmentId.FreeSwap,freeSwapAug);
        augmentSpriteDictionary.Add(AugmentId.FreeGlitch,freeGlitchAug);
        augmentSpriteDictionary.Add(AugmentId.FreeLock,freeLockAug);
        augmentSpriteDictionary.Add(AugmentId.FreeBoost,freeBoostAug);
        augmentSpriteDictionary.Add(AugmentId.FreeCash,freeCashAug);
        
        augmentSpriteDictionary.Add(AugmentId.LuckyAttack,luckyAttack);
        augmentSpriteDictionary.Add(AugmentId.LuckyDefence,luckyDefence);
        augmentSpriteDictionary.Add(AugmentId.LuckyHack,luckyHack);
        augmentSpriteDictionary.Add(AugmentId.LuckySwap,luckySwap);
        augmentSpriteDictionary.Add(AugmentId.LuckyGlitch,luckyGlitch);
        augmentSpriteDictionary.Add(AugmentId.LuckyLock,luckyLock);
        augmentSpriteDictionary.Add(AugmentId.LuckyCash,luckyCash);
        augmentSpriteDictionary.Add(AugmentId.LuckyEnergy,luckyEnergy);
        augmentSpriteDictionary.Add(AugmentId.LuckyDamage,luckyDamage);
        augmentSpriteDictionary.Add(AugmentId.LuckyBoost,luckyBoost);
        augmentSpriteDictionary.Add(AugmentId.LuckyUberMod,luckyUberMod);

        augmentSpriteDictionary.Add(AugmentId.StrengthAttack_1,strengthAttack_1);
        augmentSpriteDictionary.Add(AugmentId.StrengthAttack_2,strengthAttack_2);
        augmentSpriteDictionary.Add(AugmentId.StrengthAttack_3,strengthAttack_3);
        augmentSpriteDictionary.Add(AugmentId.StrengthDefence_1,strengthDefence_1);
        augmentSpriteDictionary.Add(AugmentId.StrengthDefence_2,strengthDefence_2);
        augmentSpriteDictionary.Add(AugmentId.StrengthDefence_3,strengthDefence_3);
        augmentSpriteDictionary.Add(AugmentId.StrengthBoost_1,strengthBoost_1);
        augmentSpriteDictionary.Add(AugmentId.StrengthBoost_2,strengthBoost_2);
        augmentSpriteDictionary.Add(AugmentId.StrengthBoost_3,strengthBoost_3);
        augmentSpriteDictionary.Add(AugmentId.StrengthHack_1,strengthHack_1);
        augmentSpriteDictionary.Add(AugmentId.StrengthHack_2,strengthHack_2);
        augmentSpriteDictionary.Add(AugmentId.StrengthHack_3,strengthHack_3);
        augmentSpriteDictionary.Add(AugmentId.StrengthGlitch_1,strengthGlitch_1);
        augmentSpriteDictionary.Add(AugmentId.StrengthGlitch_2,strengthGlitch_2);
        augmentSpriteDictionary.Add(AugmentId.StrengthGlitch_3,strengthGlitch_3);
        augmentSpriteDictionary.Add(AugmentId.StrengthCash_1,strengthCash_1);
        augmentSpriteDictionary.Add(AugmentId.StrengthCash_2,strengthCash_2);
        augmentSpriteDictionary.Add(AugmentId.StrengthCash_3,strengthCash_3);
        
        augmentSpriteDictionary.Add(AugmentId.EnergyEachTurn_1,energyEachTurn_1);
        augmentSpriteDictionary.Add(AugmentId.EnergyEachTurn_2,energyEachTurn_2);
        
        augmentSpriteDictionary.Add(AugmentId.Heal_1,healAug_1);
        augmentSpriteDictionary.Add(AugmentId.Heal_2,healAug_2);
        augmentSpriteDictionary.Add(AugmentId.Heal_3,healAug_3);

        augmentSpriteDictionary.Add(AugmentId.Axe,axeAug);
        augmentSpriteDictionary.Add(AugmentId.Rope,ropeAug);
        augmentSpriteDictionary.Add(AugmentId.Radar,radarAug);
        augmentSpriteDictionary.Add(AugmentId.Float,floatAug);
        augmentSpriteDictionary.Add(AugmentId.Beacon,beaconAug);
        augmentSpriteDictionary.Add(AugmentId.Balloon,balloon);
        augmentSpriteDictionary.Add(AugmentId.JetPack,jetPack);
        augmentSpriteDictionary.Add(AugmentId.Teleport,teleport);
        
        augmentSpriteDictionary.Add(AugmentId.FogOfWar_1,fogOfWarAug_1);
        augmentSpriteDictionary.Add(AugmentId.FogOfWar_2,fogOfWarAug_2);
        augmentSpriteDictionary.Add(AugmentId.FogOfWar_3,fogOfWarAug_3);
        
        augmentSpriteDictionary.Add(AugmentId.IceSkates,iceSkatesAug);
        // The key is AugmentId.Mountaineer while the field is spelled mountainerAug; match new
        // entries by the id, not the field name.
        augmentSpriteDictionary.Add(AugmentId.Mountaineer,mountainerAug);
        
        augmentSpriteDictionary.Add(AugmentId.MoveEnergy_1,moveEnergyAug_1);
        augmentSpriteDictionary.Add(AugmentId.MoveEnergy_2,moveEnergyAug_2);
        
        augmentSpriteDictionary.Add(AugmentId.CashMultiplier_2,cashMultiplier_2);
        augmentSpriteDictionary.Add(AugmentId.CashMultiplier_3,cashMultiplier_3);
        augmentSpriteDictionary.Add(AugmentId.CashMultiplier_4,cashMultiplier_4);
        
        augmentSpriteDictionary.Add(AugmentId.HeavyBoots,heavyBoots);
        augmentSpriteDictionary.Add(AugmentId.HardHat,hardHat);
        
        augmentSpriteDictionary.Add(AugmentId.GasMask_1,gasMask_1);
        augmentSpriteDictionary.Add(AugmentId.GasMask_2,gasMask_2);
        augmentSpriteDictionary.Add(AugmentId.GasMask_3,gasMask_3);
        augmentSpriteDictionary.Add(AugmentId.GasMask_4,gasMask_4);
        
        augmentSpriteDictionary.Add(AugmentId.Whirlwind_1,whirlwind_1);
        augmentSpriteDictionary.Add(AugmentId.Whirlwind_2,whirlwind_2);
        augmentSpriteDictionary.Add(AugmentId.Whirlwind_3,whirlwind_3);
        
        augmentSpriteDictionary.Add(AugmentId.Camouflage,camouflage);
        augmentSpriteDictionary.Add(AugmentId.AntiCloaking,antiCloaking);
        augmentSpriteDictionary.Add(AugmentId.Cloaking_1,cloaking_1);
        augmentSpriteDictionary.Add(AugmentId.Cloaking_2,cloaking_2);
        augmentSpriteDictionary.Add(AugmentId.Cloaking_3,cloaking_3);
        augmentSpriteDictionary.Add(AugmentId.Cloaking_4,cloaking_4);
        
        // Field names put the category first (stealthAttack) while the ids put it last
        // (AttackStealth).
        augmentSpriteDictionary.Add(AugmentId.AttackStealth,stealthAttack);
        augmentSpriteDictionary.Add(AugmentId.DefenceStealth,stealthDefence);
        augmentSpriteDictionary.Add(AugmentId.AugmentStealth,augmentStealth);
        augmentSpriteDictionary.Add(AugmentId.AntiStealth,antiStealth);
        
        augmentSpriteDictionary.Add(AugmentId.Torch_1,torch_1);
        augmentSpriteDictionary.Add(AugmentId.Torch_2,torch_2);
        augmentSpriteDictionary.Add(AugmentId.NightVision,nightVision);
        
        
        augmentSpriteDictionary.Add(AugmentId.AttackShortCircuit_1,attackShortCircuit_1);
        augmentSpriteDictionary.Add(AugmentId.AttackShortCircuit_2,attackShortCircuit_2);
        augmentSpriteDictionary.Add(AugmentId.AttackShortCircuit_3,attackShortCircuit_3);
        augmentSpriteDictionary.Add(AugmentId.DefenceShortCircuit_1,defenceShortCircuit_1);
        augmentSpriteDictionary.Add(AugmentId.DefenceShortCircuit_2,defenceShortCircuit_2);
        augmentSpriteDictionary.Add(AugmentId.DefenceShortCircuit_3,defenceShortCircuit_3);
        
        augmentSpriteDictionary.Add(AugmentId.LightningConductor,lightningConductor);
        augmentSpriteDictionary.Add(AugmentId.DeepClone,deepClone);

    }

    /// <summary>
    /// Fills the icon table with the subset of ids that have icons. Every key added here is also
    /// added in CreateSpriteDictionary, so an id that has an icon also has a full sprite entry.
    /// </summary>
    private void CreateIconDictionary()
    {
        iconDictionary = new Dictionary<string, Sprite>();
        
        iconDictionary.Add(AugmentId.Heal_1,iconHeal_1);
        iconDictionary.Add(AugmentId.Heal_2,iconHeal_2);
        iconDictionary.Add(AugmentId.Heal_3,iconHeal_3);
        
        iconDictionary.Add(AugmentId.Cloaking_1,iconCloaking_1);
        iconDictionary.Add(AugmentId.Cloaking_2,iconCloaking_2);
        iconDictionary.Add(AugmentId.Cloaking_3,iconCloaking_3);
        iconDictionary.Add(AugmentId.Cloaking_4,iconCloaking_4);
        
        iconDictionary.Add(AugmentId.GasMask_1,iconGasMask_1);
        iconDictionary.Add(AugmentId.GasMask_2,iconGasMask_2);
        iconDictionary.Add(AugmentId.GasMask_3,iconGasMask_3);
        iconDictionary.Add(AugmentId.GasMask_4,iconGasMask_4);
        
        iconDictionary.Add(AugmentId.JetPack,iconJetpack);
        iconDictionary.Add(AugmentId.Teleport,iconTeleport);
        iconDictionary.Add(AugmentId.Balloon,iconBalloon);
        
        iconDictionary.Add(AugmentId.LightningConductor,iconLightningConductor);
        iconDictionary.Add(AugmentId.DeepClone,iconDeepClone);
        
        iconDictionary.Add(AugmentId.Whirlwind_1,iconWhirlwind_1);
        iconDictionary.Add(AugmentId.Whirlwind_2,iconWhirlwind_2);
        iconDictionary.Add(AugmentId.Whirlwind_3,iconWhirlwind_3);
    }
}
