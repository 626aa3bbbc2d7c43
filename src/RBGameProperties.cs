/*
 * Holds the game's tuning numbers in one static class: energy costs of card plays and moves, caps
 * on energy and fuel, money rates, AI move timings, map radii, arena rewards, unlock indices, shop
 * and augment limits, and difficulty multipliers. Most entries are const and are copied into
 * calling code at compile time. The static fields, lists and properties are read at runtime, and
 * three of the properties pick their value from the live Main singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Json;

public static class RBGameProperties {
  /// <summary>
  /// Like every const here, a new value reaches only code compiled against it.
  /// </summary>
  public const int frameRate = 60;

  public const string UnityEditorTestPhotonPlatformGroup = "group3";

  /// <summary>
  /// Static and writable rather than const, so it can be assigned at runtime; it starts at 0.
  /// </summary>
  public static uint STEAM_APP_ID = 0U;

  // Card Costs

  public static int FirstTurnNumEnergy {
    // These two are properties that return fixed numbers, so they are evaluated on each read.
    get { return 1; }
  }

  public static int FirstTurnFreeCards {
    get { return 3; }
  }

  /// <summary>
  /// A plain static field, so any code can change the hand limit while the game runs, and every
  /// reader sees the change.
  /// </summary>
  public static int MaxNumActionCardsInHand = 7;

  /// <summary>
  /// Energy costs: most plays cost 1, the Uber cards and damage cards cost 2, energy cards cost
  /// nothing, and an attack costs 3.
  /// </summary>
  public const int drawFuelCardEnergyCost = 1;
  public const int drawActionCardEnergyCost = 1;
  public const int fuelActionCardEnergyCost = 1;
  public const int refuelActionCardEnergyCost = 1;

  public const int PlayModCardEnergyCost = 1;

  public const int PlayUberHackCardEnergyCost = 2;
  public const int PlayUberGlitchCardEnergyCost = 2;
  public const int PlayUberLockCardEnergyCost = 2;
  public const int PlayUberSwapCardEnergyCost = 2;

  public const int playUpgradeCardEnergyCost = 1;

  public const int playCashCardEnergyCost = 1;
  public const int playEnergyCardEnergyCost = 0;
  public const int playDamageCardEnergyCost = 2;
  public const int playBoostCardEnergyCost = 1;

  public const int comboEnergyCost = 1;
  public const int attackEnergyCost = 3;

  // Abilities

  public const int ExtraModEnergyCostWithShortCircuit = 0;
  /// <summary>
  /// Extra costs under the short-circuit and harmony abilities. The zero entries add nothing, while
  /// upgrades under short circuit and mods under harmony each carry 1 extra.
  /// </summary>
  public const int ExtraUpgradeEnergyCostWithShortCircuit = 1;
  public const int ExtraAttackEnergyCostWithShortCircuit = 0;

  public const int UberCostWithReducedUber = 0;

  public const int ExtraModCostWithHarmony = 1;
  public const int ExtraAttackCostWithHarmony = 0;

  // Max Stats

  public const int MaxEnergyValue = 8;
  public const int MaxTurnEnergyValue = 6;
  /// <summary>
  /// RBHackManager.CalculateHackValue clamps to this upper bound, so hacked slot fuel stays within
  /// 0 to 5.
  /// </summary>
  public const int MaxFuelValue = 5;
  public const int MaxCardEnergyValueFromCombo = 5;
  public const int MaxCardDamageValueFromCombo = 5;

  /// <summary>
  /// readonly only stops the field being reassigned; any caller can still change the list's
  /// contents. This list holds five values, three 1s and two 2s.
  /// </summary>
  public static readonly List<int> EnergyCardValueList = new List<int>{ 1, 1, 1, 2, 2 };

  public static readonly List<int> DamageCardValueList = new List<int>{ 1, 1, 1, 2, 2 };
  /// <summary>
  /// The later damage list has raised entries: 1, 1, 2, 2, 3.
  /// </summary>
  public static readonly List<int> DamageCardValueList_Later = new List<int>{ 1, 1, 2, 2, 3 };

  // Currency

  public const bool FuelCostIsCardFuel = false;

  /// <summary>
  /// Damage converts to money at 100 once the opponent is dead, against 10 while it is alive.
  /// </summary>
  public const int damageToMoneyRateWhenOpponentAlive = 10;
  public const int damageToMoneyRateWhenOpponentDead = 100;
  public const int fuelToMoneyRate = 50;
  public const int chainLengthToMoneyRate = 200;

  public const int TreasureMultiplierValue = 50;
  public const int TreasureMaxRandomValue = 6;
  public const int MaxTerrainCostForTreasure = 1;
  public const int MaxTerrainCostForNarrative = 1;

  // Turn Dynamics

  public const int P2ExtraEnergyTurns = 4;

  public const int MaxDefenceBonus = 3;
  /// <summary>
  /// RBGlitchManager multiplies this by the card's fuel value and an offset in -1 to 1. At fuel 5
  /// one candidate's weight moves by up to 0.125 from its base of 0.2, giving a range of 0.075 to
  /// 0.325.
  /// </summary>
  public const double GlitchProbabilityDifferential = 0.025f;

  public const int turnToIncreaseDamageTokenValues = 18;

  // AI

  public const float VisibleHandAIMoveWaitTime = 0.8f;
  /// <summary>
  /// AI delays in seconds. The hidden-hand pair is shorter in both cases: 0.45 and 0.35 against 0.8
  /// and 0.45.
  /// </summary>
  public const float VisibleHandAIMovePerformTime = 0.45f;
  public const float HiddenHandAIMoveWaitTime = 0.45f;
  public const float HiddenHandAIMovePerformTime = 0.35f;
  public static float AIMoveWaitTime {
    // Chosen on each read from Main.IsAIHandHidden: 0.45 seconds when the hand is hidden,
    // otherwise 0.8.
    get {
      if (PersistentMonoSingleton<Main>.Instance.IsAIHandHidden)
        return HiddenHandAIMoveWaitTime;
      else
        return VisibleHandAIMoveWaitTime;
    }
  }
  public static float AIMovePerformTime {
    // The same switch for the perform time: 0.35 when hidden, 0.45 when visible.
    get {
      if (PersistentMonoSingleton<Main>.Instance.IsAIHandHidden)
        return HiddenHandAIMovePerformTime;
      else
        return VisibleHandAIMovePerformTime;
      
    }
  }

  // Map

  public const int FogOfWarRadius = 2;
  public const int TorchRadius = 3;
  public const int MinEnemyInitialPositionDistance = 3;
  public const int MinAcidCloudInitialPositionDistance = 5;

  // View InfoTokens

  public const int FleeCost = 1000;
  public const int ArchEnemyCashBonus = 1500;

  public const int AICanAttackBattleIndex = 2;

  public static int HealthPointCost {
    get {
      // Read from Main on each access: Normal gives 200, Hard 220 and Deadly 250, and any other
      // difficulty level falls back to 200.
      Main.DifficultyLevel difficulty = PersistentMonoSingleton<Main>.Instance.GetDifficultyLevel();
      switch(difficulty) {
      case Main.DifficultyLevel.Normal:
        return 200;
      case Main.DifficultyLevel.Hard:
        return 220;
      case Main.DifficultyLevel.Deadly:
        return 250;
      
      default:
        return 200;
      }
    }
  }

  // End Battle Screen

  public const int FleeEnergy = 9;

  // Multiplayer

  public const int NumSpecialBoostInMultiplayer = 3;
  public const int NumDrawnBoostsBeforeSpecialBoosts = 3;

  // Menu Taunts

  public const int battleTauntRatio = 5;
  public const int mapTauntRatio = 4;

  /// <summary>
  /// Fog and night arenas have fixed rewards, while the other arena entries are named as
  /// multipliers.
  /// </summary>
  public const int FogArenaReward = 300;
  public const int NightArenaReward = 500;
  public const int RingArenaRewardMultiplier = 120;
  public const int CloudArenaRewardMultiplier = 160;
  public const int StormArenaRewardMultiplier = 100;
  public const int GuardsArenaRewardMultiplier = 100;
  public const int EarthquakeArenaRewardMultiplier = 80;
  public const int CurrentArenaRewardMultiplier = 80;
  public const int MeteorArenaRewardMultiplier = 160;
  public const int AILevelArenaRewardMultiplier = 1000;
  public const float ArenaRewardRandomisePercentage = 0.15f;
  public const float DefenceBonusIncreaseProb = 0.45f;

  public const float MinTimeForComboPopUp = 0.1f;

  // Tutorial/Combo

  /// <summary>
  /// Amount of time to leave info pop-up texts on the screen in 'Demo Mode'.
  /// </summary>
  public const float TutorialInfoPopUpTimer = 2.0f;

  public const float NarratedMessageTimePerCharacter = 0.0005f;

  /// <summary>
  /// The point at which the first tutorial pop-up for combos will show (in turns).
  /// </summary>
  public const int ShowComboMessageOnRound = 3;

  /// <summary>
  /// The repeat combo tutorial uses later thresholds than the first: battle index 12 against 6 and
  /// a combo count of 8 against 4.
  /// </summary>
  public const int MaxComboCountForComboTutorial = 4;
  public const int ComboTutorialMinBattleIndex = 6;
  public const int ComboTutorialAgainMinBattleIndex = 12;
  public const int MaxComboCountForComboTutorialAgain = 8;

  public const int MaxNumHazardsInOneArena = 4;

  // Multiplayer

  public const float MPTurnTime = 60.0f;
  /// <summary>
  /// Multiplayer timers in seconds: a normal turn is 60 and the fast variant 30.
  /// </summary>
  public const float MPFastNFuriousTurnTime = 30.0f;
  public const float MPPenaltyTurnTime = 22.0f;
  public const float MPTurnCountdownTime = 15.0f;
  public const float MPMenuCountdownTime = 20.0f;

  // QuickBattles

  public const float QuickBattle3StarInitialHealthPercentageValue = 0.71f;
  public const float QuickBattle3StarHealthPercentageReductionPerBattle = 0.0732f;

  /// <summary>
  /// Quick-battle three-star values: an overkill value of 8 with 0.33 taken off per battle, after a
  /// health fraction of 0.71 reduced by 0.0732 per battle.
  /// </summary>
  public const int QuickBattle3StarInitialOverkillValue = 8;
  public const float QuickBattle3StarOverkillValueReductionPerBattle = 0.33f;

  public const int QuickBattleHandHiddenBattleIndex = 2;

  // Tournaments

  public const int Tournament3StarCashIncreasePerTournament = 0;
  public const float Tournament3StarOverkillPerArenaPerEnemy = 5.25f;
  /// <summary>
  /// Indexed by arena position. It has nine entries with 0 at index 0, and the values do not rise
  /// steadily: index 6 holds 9000 after 20000 at index 5.
  /// </summary>
  public static readonly List<int> Tournament3StarCashPerArena = new List<int>() { 0, 2750, 7000, 10000, 15000, 20000, 9000, 25000, 32500 };

  // Unlock Conditions

  public const int UnlockQuickBattleModeTournamentIndex = 1;

  /// <summary>
  /// Unlock thresholds are expressed as tournament, quick-battle and battle indices.
  /// </summary>
  public const int Unlock2PModeTournamentIndex = 0;
  public const int Unlock2PModeQuickBattleIndex = 1;

  public const int UnlockDeadlyModeBattleIndex = 8;

  // Misc

  public const int WhirlWindRadius = 2;

  public const int JetPackExtraEnergy = 7;

  public const int BalloonExtraEnergy = 6;

  public const float DeepCloneMaxHealthPercentage = 0.5f;

  public const int MapAIFogAndNightVisionRadius = 3;

  /// <summary>
  /// Crown thresholds fall from gold to bronze: 60, 40 and 30.
  /// </summary>
  public const int GoldCrownRank = 60;
  public const int SilverCrownRank = 40;
  public const int BronzeCrownRank = 30;

  public const int MapUserRobotInitialEnergy = 4;
  public const int MapAIRobotInitialEnergy = 4;

  // Tutorial

  public const int TutorialUserHealth = 15;
  public const int TutorialSentryHealth = 3;

  // Island Map

  public const float IslandMapGridSizeMultiplier = 0.6f;

  public const float VSUIActiveTime = 1.75f;
  public const float modUIActiveTime = 0.6f;
  public const float blockedUIActiveTime = 0.9f;
  public const float modShakeIntensity = 0.1f;
  public const float modShakeTime = 0.2f;
  public const float modSlotAnimWaitTime = 0.15f;
  public const float modUIPauseTime = 0.25f;
  public const float modUberStepPauseTime = 0.45f;
  public const float postModAIPauseTime = 0.75f;

  public const float attackTimescale = 1.2f;
  public const float attackFFTimescaleIncrease = 1.5f;

  // Loading Screen

  public const float LoadingScreenTime = 6f;

  /// <summary>
  /// A count of loading screens, unlike the times around it.
  /// </summary>
  public const int loadScreenCountToTriggerFastLoad = 35;

  public const float KioskModeInactiveTime = 90f;

  // Trial Mode

  public const int maxTournamentInTrialMode = 3;
  public const int maxQBInTrialMode = 3;

  // Arena Cut Scenes for demo mode

  public const int maxTournamentWithCutScene = 2;

  // Pop-ups

  public const float popUpPressedTime = 0.4f;
  public const float popUpHoverTime = 0.5f;
  public const float popUpDragDelta = 0.01f;

  public const float GamePadInfoPopUpCursorTimeBattleToken = 1f;
  public const float GamePadInfoPopUpCursorTimeMapHex = 1.5f;

  // Narrative

  public const float NarrativeCashVariation = 0.15f;
  public const float RobotNarrativeProbability = 0.075f;
  public const float NonGenericNarrativeProbability = 0.27f;
  public const int NarrativePointValue = 170;


  // Shop & Augments

  public const int augmentTierPrice = 200;

  /// <summary>
  /// The augment limits nest: 2 equipped at the start, at most 8 equipped and at most 12 owned.
  /// </summary>
  public const int MaxNumOwnedAugments = 12;
  public const int InitialMaxNumEquippedAugments = 2;
  public const int MaxEquippedAugments = 8;

  public const int NoAugmentPerShop = 4;

  /// <summary>
  /// The shop randomisation values all lie between 0 and 1.
  /// </summary>
  public const float ShopHealthBuyPriceRandomisePercentage = 0.12f;
  public const float ShopAugmentBuyPriceRandomisePercentage = 0.2f;
  public const float ShopAugmentSellPriceMaxPointsBelowBuyPrice = 0.25f;
  public const float ShopUpgradeBuyPriceRandomisePercentage = 0.2f;

  // Config Settings

  public const float TournamentAIRobotBattleAugmentProb = 0.65f;

  public const int UserRoboInitialMaxHealth = 10;
  public const int KernelMaxHealth = 100;
  public const int AIRobotInitialMoney = 100;

  // Mods

  public const int ModToUberModRatio_2P = 11;

  public const int UberGlitchFuelValue = 4;
  public const int UberHackMinFuelValue = 1;
  public const int UberHackMaxFuelValue = 3;

  // Boosts

  public const float SpecialBoostRatio_2P = 1.5f;

  // Hardmode/Deadly Mode

  public const float HardModeAIHealthMultiplier = 1.25f;
  /// <summary>
  /// AI health multipliers by difficulty: 1.25 for hard and 1.5 for deadly.
  /// </summary>
  public const float DeadlyModeAIHealthMultiplier = 1.5f;
}
