/*
 * Map-side model of one robot. It reads and writes its state through the user's RRobot, so energy,
 * health and hex position live there rather than in this class. The constructor sets the move time
 * and, for human users, the pad colour of the current map. The other methods derive movement
 * energy, visibility radii and terrain checks from equipped augments and grid hex data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using BRIRIZA.CDS;

public class RMRobotModel : MVCModelBase {

    /// <summary>
    /// Seconds per move: 0.2 for AI robots and 0.25 for the others.
    /// </summary>
    public readonly float MoveTime;

    public Transform viewTransform;

    public RMRobotModel(RUser user, Transform viewTransform, RMGrid grid, AxCoord hexCoord) {
        if (user.IsAI) {
            MoveTime = 0.2f;
        } else {
            MoveTime = 0.25f;
        }

        this.user = user;
        this.grid = grid;
        this.viewTransform = viewTransform;
        this.hexCoord = hexCoord;

        if (!user.IsAI) {
            PersistentMonoSingleton<PadColourManager>.Instance.SetPadColour(0, MonoSingleton<MapPadColourDatabase>.Instance.GetColourForMapId(grid.model.mapProperties.mapId));
        }
    }

    public RMGrid grid { get; private set; }

    public RUser user { get; private set; }

    public int Energy {
        get {
            return user.Robot.currentMapEnergy;
        }
        private set {
            user.Robot.currentMapEnergy = value;
            user.Robot.currentMapEnergy = Mathf.Clamp(Energy, 0, Energy);
        }
    }

    public int Health {
        get {
            return user.Robot.Health;
        }
    }

    public int extraEnergy { get; private set; }

    /// <summary>
    /// Base map energy plus the total value of MoveEnergy augments. For example, 5 base and
    /// augments worth 2 give 7.
    /// </summary>
    public int InitialEnergy {
        get {
            int augmentBaseMoveValue = 0;
            
            augmentBaseMoveValue = user.Robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.MoveEnergy);

            return user.Robot.initialMapEnergy + augmentBaseMoveValue;
        }
    }

    /// <summary>
    /// Refills energy to InitialEnergy, then activates the MoveEnergy augments.
    /// </summary>
    public void ResetEnergy() {
        Energy = InitialEnergy;
        user.Robot.augmentManager.ActivateAugmentsByCategory(AugmentCategory.MoveEnergy);
    }

    public void SetEnergy(int value) {
        Energy = value;
    }

    public void StartTurn() {

    }

    /// <summary>
    /// Sets both Health to 0 and isDead, so Health-based alive lists and isDead-based win and lose
    /// checks agree for this robot.
    /// </summary>
    public void kill() {
        user.Robot.Health = 0;
        user.Robot.isDead = true;
    }

    public HexData RetrieveHexData() {
        return grid.model.RetrieveHexData(hexCoord);
    }


    /// <summary>
    /// Asks the grid for the nearest path, using each hex's own energy as its cost. The path is
    /// rejected if any hex on it has energy of exactly 10; an empty path counts as reachable.
    /// </summary>
    public bool IsTherePathTo(AxCoord coord) {
        double totalEnergyCost;

        Func<HexData, int> withTargetEnergy = (HexData hex) => {
            int energy = hex.Energy;
            return energy;
        };

        List<HexData> nearestHexPath = grid.model.RetrieveNearestAdjacentHex(withTargetEnergy, hexCoord, coord, out totalEnergyCost);

        foreach(HexData hex in nearestHexPath) {
            if(hex.Energy == 10) {
                return false;
            }
        }

        return true;
    }

    public bool IsRobotArchEnemy(RMRobot robot) {
        return user.Robot.archEnemyId == robot.model.user.Robot.arenaRobotId;
    }

    /// <summary>
    /// Water hexes never allow charging, forest hexes allow it only with the Camouflage augment
    /// equipped, and any other terrain always allows it.
    /// </summary>
    public bool CanChargeHealAugment() {
        HexData hex = grid.model.RetrieveHexData(hexCoord);
        if(hex.properties.type == LocationType.Water) {
            return false;
        } else if(hex.properties.type == LocationType.Forest) {
            return user.Robot.augmentManager.HasEquippedAugmentById(AugmentId.Camouflage);
        }

        return true;
    }

    public AxCoord hexCoord {
        get {
            return user.Robot.mapHexCoord;
        }

        set {
            user.Robot.mapHexCoord = value;
        }
    }

    /// <summary>
    /// Base radius is 2, plus the FogOfWar augment total when one is equipped. The augments are
    /// activated only when asked and when the map has the Fog hazard.
    /// </summary>
    public int RetrieveFogOfWarRadius(bool hasToActivate) {
        bool isFogAugmentEquipped = user.Robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.FogOfWar);
        if (isFogAugmentEquipped) {
            if (hasToActivate && grid.model.mapProperties.HasHazard("Fog")) {
                user.Robot.augmentManager.ActivateAugmentsByCategory(AugmentCategory.FogOfWar);
            }
            int fogRadiusModifier = user.Robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.FogOfWar);
            return 2 + fogRadiusModifier;
        } else {
            return 2;
        }
    }

    public int RetrieveTorchRadius(bool hasToActivate) {
        bool isNightVisionUsed = false;
        return RetrieveTorchRadius(hasToActivate, out isNightVisionUsed);
    }

    /// <summary>
    /// Base radius is 3. An equipped NightVision augment takes precedence, adds its own value and
    /// sets isNightVision. Otherwise Torch augments add their total; for example, a modifier of 2
    /// gives 5. Activation again needs hasToActivate and the Night hazard.
    /// </summary>
    public int RetrieveTorchRadius(bool hasToActivate, out bool isNightVision) {
        int torchRadius = 3;
        bool isTorchAugmentPresent = user.Robot.augmentManager.HasEquippedAugmentByCategory(AugmentCategory.Torch);
        AugmentModel nightVisionAugment = user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.NightVision);

        if (nightVisionAugment != null) {
            if (hasToActivate && grid.model.mapProperties.HasHazard("Night")) {
                nightVisionAugment.Activate();
            }
            torchRadius = 3 + nightVisionAugment.augmentData.value;
            isNightVision = true;

        } else if (isTorchAugmentPresent) {
            int torchRadiusModifier        = user.Robot.augmentManager.AugmentTotalValueByCategory(AugmentCategory.Torch);

            if (hasToActivate && grid.model.mapProperties.HasHazard("Night")) {
                user.Robot.augmentManager.ActivateAugmentsByCategory(AugmentCategory.Torch);
            }
            torchRadius = 3 + torchRadiusModifier;
            isNightVision = false;
        } else {
            torchRadius = 3;
            isNightVision = false;
        }

        return torchRadius;
    }

}
