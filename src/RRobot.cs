/*
 * Per-robot state for a match or tournament: character, AI flag, health, money, damage totals, map
 * position, augments and battle bonuses. Health and money go through setters that clamp the value
 * and raise a delta event and a new-value event. Money gains also feed earnedMoney and, for an
 * offline human tournament player, platform cash achievements. The constructor loads speech clips
 * and personality data from static databases by robot id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RRobot : IHasMoney<int> {

    public RRobot(string arenaRobotId, CharacterProperties character, bool isAI) {
        this.arenaRobotId = arenaRobotId;
        this.Character = character;
        this.isAI = isAI;
        augmentManager = new RBRobotAugmentManager();
        // Default cap, replaced through UpdateMaxEquippedAugments.
        maxEquippedAugments = 2;

        // Variant index 4 and Elite Sentry use their base robot's voice lines; every other robot
        // uses its own id.
        if (character.variantIndex == 4 || character.baseRobotId == CharacterId.EliteSentry) {
            casualClipList = SpeechDatabase.RetrieveSpeechDataListByRobotAndType(this.Character.baseRobotId, SpeechDatabase.Type.casual);
            aggressiveClipList = SpeechDatabase.RetrieveSpeechDataListByRobotAndType(this.Character.baseRobotId, SpeechDatabase.Type.aggressive);

        }
        else {
            casualClipList = SpeechDatabase.RetrieveSpeechDataListByRobotAndType(this.Character.robotId, SpeechDatabase.Type.casual);
            aggressiveClipList = SpeechDatabase.RetrieveSpeechDataListByRobotAndType(this.Character.robotId, SpeechDatabase.Type.aggressive);

        }
        // initialize personality data
        robotPersonalityData = RobotPersonalityDatabase.RetrieveRobotPersonalityData(Character.GetBaseID());
    }

    public Action<int> OnDeltaHealthChange;
    public Action<int> OnDeltaMoneyChange;


    public int receivedDamage { get; set; }
    public int inflictedOverkill { get; set; }
    public int earnedMoney { get; set; }

    public int lastBattleEarnedMoney { get; set; }
    public int lastBattleReceivedDamage { get; set; }

    public int maxEquippedAugments { get; private set; }




    public RBCardType nextBoostCardType { get; private set; }

    public bool forceNextBoostCardType;

    public string tournamentLastKilledBy;

    public string arenaRobotId { get; private set; }


    public string archEnemyId { get; private set; }
    public string hunterId { get; set; }

    public List<RobotSpeechData> casualClipList { get; private set; }
    public List<RobotSpeechData> aggressiveClipList { get; private set; }

    public RobotPersonalityData robotPersonalityData { get; private set; }
    //terrain gain by the bot each battle? terrainGain = {(opponent bonus) - (robot bonus)}. if negative, leave to 0.
    public int terrainGain;

    //Defence Bonus equal to at most 3, reducing opponent attack bonus by the respective value.
    public int defenceBonus;

    public CharacterProperties Character { get; private set; }

    public bool isAI { get; private set; }

    //Updated with current value each battle
    public int initialMapEnergy { get; set; }
    public int currentMapEnergy { get; set; }

    public AxCoord mapHexCoord { get; set; }
    public bool isDead { get; set; }
    public bool hasToRevive { get; set; }

    public RBRobotAugmentManager augmentManager;

    public event Action<int> OnChangeHealth;
    public event Action OnDie;

    public int Health {
        get {
            return health;
        }

        set {
            SetHealthValue(value);
        }
    }

    /// <summary>
    /// Must be set before health is assigned, since SetHealthValue caps at it. While it is 0, any
    /// positive health becomes 0.
    /// </summary>
    public int maxHealth;
    private int health = 10;

    public void SetHealthValue(int value, bool dispatchOnDeltaHealthChange = true) {
        var oldHealth = health;
        health = value;
        // Capped from above only; negative values pass through.
        if (health > maxHealth) {
            health = maxHealth;
        }

        // No delta is raised when coming back from 0 or below. Going from 0 to 10 reports nothing,
        // while 10 to 7 reports -3.
        if (oldHealth > 0) {
            var deltaHealthValue = health - oldHealth;
            if (dispatchOnDeltaHealthChange) {
                if (OnDeltaHealthChange != null) OnDeltaHealthChange(deltaHealthValue);
            }
        }

        // Raised on every set, with the capped value.
        if (OnChangeHealth != null) OnChangeHealth(health);
    }

    private int money;
    public int Money {
        get {
            return money;
        }

        set {
            SetMoneyValue(value);
        }
    }

    public void SetMoneyValue(int value, bool dispatchOnDeltaMoneyChange = true) {
        int oldMoney = money;
        money = value;
        // Floors at zero: -50 becomes 0, and any positive value passes, since it is its own upper
        // bound.
        money = Mathf.Clamp(money, 0, money);

        // For example, 100 set to 250 gives +150, which is added to earnedMoney below. A drop
        // gives a negative delta that earnedMoney ignores.
        int deltaMoneyValue = money - oldMoney;
        if (dispatchOnDeltaMoneyChange) {
            if (OnDeltaMoneyChange != null) OnDeltaMoneyChange(deltaMoneyValue);
        }

        if (deltaMoneyValue > 0) {
            earnedMoney += deltaMoneyValue;
            // Cash achievements and the "Cash" stat advance only for a human player in offline
            // tournament mode.
            if (!PersistentMonoSingleton<Main>.Instance.isOnline && PersistentMonoSingleton<Main>.Instance.currentGameMode == GameMode.Tournament && !isAI) {
                UpdateCashAchievementProgress(deltaMoneyValue);
            }
        }

        if (OnChangeMoney != null) OnChangeMoney(money);
    }

    private void UpdateCashAchievementProgress(int cashValue) {
        foreach (AchievementData achievementData in Achievements.GainedCashAchievementList) {
            PersistentMonoSingleton<PlatformManager>.Instance.UpdateAchievementProgress(achievementData, cashValue);
        }

        PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("Cash", cashValue, true);
    }

    public event Action<int> OnChangeMoney;

    public void UpdatePropertiesFromRBRobot(RBRobot rbRobot) {
        // Goes through the setter, so money events fire and any gain counts toward earnedMoney.
        Money = rbRobot.Money;
    }

    public void AddReceivedDamage(int value) {
        receivedDamage += value;
    }

    public void AddInflictedOverkill(int value) {
        inflictedOverkill += value;

        if (!isAI) {
            // The platform stat counts human robots only, in any game mode.
            PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("Overkill", value, true);
        }
    }

    public void UpdateMaxEquippedAugments(int value) {
        maxEquippedAugments = value;
    }

    public int FleePrice {
        // Fixed at 1000 for every robot.
        get { return 1000; }
    }

    public bool HasMaxHealth {
        get { return health == maxHealth; }
    }

    public string RobotName {
        get { return Character.Name; }
    }

    public void ResetState() {
        Health = maxHealth;
        // Goes through the setters, so health and money events fire; the drop of money to 0 is not
        // taken from earnedMoney.
        Money = 0;
        receivedDamage = 0;
    }

    public void ResetDamageAndMoneyValues() {
        lastBattleReceivedDamage = 0;
        lastBattleEarnedMoney = 0;
        // earnedMoney and inflictedOverkill are left as they are.
        receivedDamage = 0;
    }

    public void SetNextBoostCardType(string boostCardId) {
        var boostCardType = RBCardFactory.ParseBoostIdToCardType(boostCardId);
        // Sets both the forced type and the flag saying it should be used.
        forceNextBoostCardType = true;
        nextBoostCardType = boostCardType;
    }

    public void SetArchEnemy(RRobot archEnemy) {
        // Links both sides: this robot stores the target's id and the target stores this robot as
        // its hunter. An earlier target keeps its hunterId.
        archEnemyId = archEnemy.arenaRobotId;
        archEnemy.hunterId = arenaRobotId;
    }

    /// <summary>
    /// Calculate the base terrain gain value based on attack
    /// bonus difference between the robots themselves.
    /// </summary>
    public void CalculateTerrainGain(HexData robotHexData, HexData opponentHexData) {
        //terrainGain = {(opponent terrain bonus) - (robot terrain bonus)}
        //if negative, leave to 0.
        terrainGain = HexProperties.CalculateTerrainGain(robotHexData, opponentHexData);
    }

    /// <summary>
    /// Randomly lowers or raises the defence bonus by one.
    /// Output should be a value between {0,3}.
    /// </summary>
    public int UpdateDefenceBonus() {
        var chance = UnityEngine.Random.value;

        //55% chance to reduce defence bonus.
        if (chance > 0.45f) {
            defenceBonus--;

        //45% chance to increase defence bonus.
        } else {
            defenceBonus++;
        }
        // Steps past the ends are absorbed: 0 lowered stays 0, and 3 raised stays 3.
        defenceBonus = Mathf.Clamp(defenceBonus, 0, 3);
        return defenceBonus;
    }
    /// <summary>
    /// Reset Defense bonus.
    /// </summary>
    public int ResetDefenceBonus() {
        defenceBonus = 0;
        return defenceBonus;
    }
}
