/*
 * Pairs a player's name, mission stars and crown id with an RRobot that holds the gameplay state.
 * CreateUser builds a fresh user at full health and energy. RetrieveStateData flattens the user,
 * robot and owned augments into a RobotUserStateData record, and InstantiateUserFromStateData
 * rebuilds a user from such a record, resolving the character and augment definitions by id. Stars
 * and crownID are not written to the record.
 */
using System.Collections.Generic;
using DG.Tweening;

public class RUser : INameable
{
    #region INameable
    public string Name { get; set; }
    #endregion

    public int stars { get; private set; } // of the mission. Can be off in quickmatch games
    public int crownID { get; private set; }

    public RRobot Robot { get; private set; }

    /// <summary>
    /// Health starts at maxHealth and current map energy at its initial value; stars default to 0
    /// and crownID to -1.
    /// </summary>
    public static RUser CreateUser(string userName,
                                   string arenaRobotId,
                                   CharacterProperties characterProperties,
                                   int maxHealth,
                                   AxCoord mapHexCoord,
                                   int initialMapEnergy,
                                   int money,
                                   bool isAI,
                                   int stars = 0,
                                   int crownID = -1
                                   )
    {
        RUser rUser = new RUser();
        // The robot is built first, filled in below, and then attached to the user.
        RRobot rRobot = new RRobot(arenaRobotId, characterProperties, isAI);

        rUser.Name = userName;

        rUser.stars = stars;
        rUser.crownID = crownID;

        rRobot.Money = money;
        rRobot.maxHealth = maxHealth;
        rRobot.Health = maxHealth;
        rRobot.mapHexCoord = mapHexCoord;
        rRobot.initialMapEnergy = initialMapEnergy;
        rRobot.currentMapEnergy = initialMapEnergy;

        rUser.Robot = rRobot;

        return rUser;
    }

    /// <summary>
    /// Copies scalar values into a fresh record; the hex map position is stored as a serialisable
    /// 2D vector.
    /// </summary>
    public RobotUserStateData RetrieveStateData()
    {
        RobotUserStateData robotUserStateData = new RobotUserStateData();

        robotUserStateData.isAI = IsAI;
        robotUserStateData.name = Name;
        robotUserStateData.arenaRobotId = Robot.arenaRobotId;
        robotUserStateData.characterId = Robot.Character.robotId;
        robotUserStateData.mapPosition = new SerializableVector2(Robot.mapHexCoord.V2);
        robotUserStateData.health = Robot.Health;
        robotUserStateData.maxHealth = Robot.maxHealth;
        robotUserStateData.money = Robot.Money;
        robotUserStateData.inflictedOverkill = Robot.inflictedOverkill;
        robotUserStateData.receivedDamage = Robot.receivedDamage;
        robotUserStateData.earnedMoney = Robot.earnedMoney;
        robotUserStateData.archEnemyId = Robot.archEnemyId;
        robotUserStateData.initialMapEnergy = Robot.initialMapEnergy;
        robotUserStateData.currentMapEnergy = Robot.currentMapEnergy;
        robotUserStateData.maxEquippedAugments = Robot.maxEquippedAugments;

        robotUserStateData.augmentStateDataList = new List<RobotAugmentStateData>();

        // Every owned augment is written, and isEquipped records whether it is also equipped, so
        // equipped augments are a subset of this list.
        foreach (AugmentModel augment in Robot.augmentManager.ownedAugmentList)
        {
            bool isEquipped = Robot.augmentManager.HasEquippedAugment(augment);

            RobotAugmentStateData robotAugmentStateData = new RobotAugmentStateData();
            robotAugmentStateData.id = augment.augmentData.id;
            robotAugmentStateData.chargeValue = augment.chargedValue;
            robotAugmentStateData.usedValue = augment.usedValue;
            robotAugmentStateData.isEquipped = isEquipped;
            robotAugmentStateData.shopId = augment.shopId;

            robotUserStateData.augmentStateDataList.Add(robotAugmentStateData);
        }

        return robotUserStateData;
    }

    public static RUser InstantiateUserFromStateData(RobotUserStateData robotUserStateData)
    {
        // The record holds only the character id; the asset is fetched from CharacterManager.
        CharacterProperties characterProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotUserStateData.characterId);

        RUser rUser = new RUser();

        rUser.Robot = new RRobot(robotUserStateData.arenaRobotId, characterProperties, robotUserStateData.isAI);
        rUser.Name = robotUserStateData.name;
        rUser.Robot.mapHexCoord = new AxCoord(robotUserStateData.mapPosition.V2);
        rUser.Robot.maxHealth = robotUserStateData.maxHealth;
        rUser.Robot.Health = robotUserStateData.health;
        rUser.Robot.Money = robotUserStateData.money;
        rUser.Robot.inflictedOverkill = robotUserStateData.inflictedOverkill;
        rUser.Robot.receivedDamage = robotUserStateData.receivedDamage;
        rUser.Robot.earnedMoney = robotUserStateData.earnedMoney;
        rUser.Robot.initialMapEnergy = robotUserStateData.initialMapEnergy;
        rUser.Robot.currentMapEnergy = robotUserStateData.currentMapEnergy;
        // Set before the augment loop, so the restored limit is in place when augments are
        // equipped.
        rUser.Robot.UpdateMaxEquippedAugments(robotUserStateData.maxEquippedAugments);

        // Only the first owned augment whose id matches the character's heart augment is flagged;
        // later copies of that id load as ordinary augments.
        string heartAugmentId = AugmentDatabase.RetrieveHeartAugment(rUser.Robot.Character.robotId);
        bool heartAugmentPresent = false;

        foreach (RobotAugmentStateData augmentState in robotUserStateData.augmentStateDataList)
        {
            AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(augmentState.id);
            AugmentModel augmentModel = new AugmentModel(augmentData);

            if (!heartAugmentPresent && augmentModel.augmentData.id == heartAugmentId)
            {
                augmentModel.isHeartAugment = true;
                heartAugmentPresent = true;
            }
            augmentModel.shopId = augmentState.shopId;
            augmentModel.SetCharge(augmentState.chargeValue);
            augmentModel.SetUsedValue(augmentState.usedValue);
            // Each augment is added to the owned list before being equipped, and only when the
            // record says it was equipped.
            rUser.Robot.augmentManager.AddAugmentToOwned(augmentModel, false);

            if (augmentState.isEquipped)
            {
                rUser.Robot.augmentManager.Equip(augmentModel);
            }
        }

        // The dead flag is not stored; any saved health of 0 or less marks the robot dead again.
        if (rUser.Robot.Health <= 0)
        {
            rUser.Robot.isDead = true;
        }

        return rUser;
    }

    /// <summary>
    /// Reads from Robot, so it needs Robot to be set, which CreateUser and
    /// InstantiateUserFromStateData both do.
    /// </summary>
    public bool IsAI
    {
        get
        {
            return Robot.isAI;
        }
    }
}
