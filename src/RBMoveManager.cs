/*
 * Finds, among the moves a player controller holds, the one that matches a chosen card and target.
 * Every lookup goes through RetrieveValidMoveList, which can drop moves the robot can't afford. It
 * then scans the result in order and returns the first match, or null. Slot-based lookups check
 * the slot first: upgrades need an empty slot, while reupgrade, hack, glitch, swap and lock need a
 * filled one. Robot-targeted lookups only require a non-null target.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RBMoveManager
{
    /// <summary>
    /// With checkEnergy false, every move of type T is returned. With it true, only moves costing
    /// at most the robot's energy are kept; e.g. energy 3 keeps costs 2 and 3 and drops 4. A null
    /// move array yields an empty list, and each call builds a fresh list.
    /// </summary>
    public static List<T> RetrieveValidMoveList<T>(RBPlayerController robotController, bool checkEnergy) where T : RBMove
    {
        List<T> validMoveList = new List<T>();
        // Moves come from the controller's moveManager; this method only filters them.
        T[] moves = robotController.moveManager.GetMoves<T>();
        if (moves != null)
        {
            for (int i = 0; i < moves.Length; i++)
            {
                T move = moves[i];
                // The cost test is inclusive: a move costing exactly the remaining energy stays
                // valid.
                if (!checkEnergy || (move.energyCost <= robotController.model.Energy))
                {
                    validMoveList.Add(move);
                }
            }
        }
        return validMoveList;
    }
    public static RBUpgradeCardMove RetrieveValidUpgradeMove(RBPlayerController robotController, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard, bool checkEnergy)
    {
        // An upgrade goes only into an empty slot; a null or filled slot returns null without
        // scanning moves.
        if (slot != null && !slot.Filled)
        {
            List<RBUpgradeCardMove> slotMoveList = RetrieveValidMoveList<RBUpgradeCardMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBUpgradeCardMove move = slotMoveList[i];
                // Both slot and card must match, so a move for the same card in another slot is
                // skipped.
                if (move.slot == slot && move.upgradeCard == upgradeCard)
                {
                    // Returns on the first match; any later move for the same slot and card is
                    // never reached.
                    return move;
                }
            }
        }
        return null;
    }
    public static RBReUpgradeCardMove RetrieveValidReupgradeMove(RBPlayerController robotController, RBCircuitLayoutSlot slot, RBUpgradeCard upgradeCard, bool checkEnergy)
    {
        // Reupgrading is the filled-slot counterpart of the upgrade lookup above and matches the
        // same way.
        if (slot != null && slot.Filled)
        {
            List<RBReUpgradeCardMove> slotMoveList = RetrieveValidMoveList<RBReUpgradeCardMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBReUpgradeCardMove move = slotMoveList[i];
                if (move.slot == slot && move.upgradeCard == upgradeCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBComboMove RetrieveValidComboMoveByFromCard(RBPlayerController robotController, RBCard fromCard)
    {
        // Matches on the source card alone and always ignores energy, so the first combo from that
        // card is returned whatever its target or cost.
        if (fromCard != null)
        {
            List<RBComboMove> slotMoveList = RetrieveValidMoveList<RBComboMove>(robotController, false);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBComboMove move = slotMoveList[i];
                if (move.fromCard == fromCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBComboMove RetrieveValidComboMove(RBPlayerController robotController, RBCard fromCard, RBCard toCard, bool checkEnergy)
    {
        // Needs both cards, and unlike the lookup by source card it honours checkEnergy.
        if (fromCard != null && toCard != null)
        {
            List<RBComboMove> slotMoveList = RetrieveValidMoveList<RBComboMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBComboMove move = slotMoveList[i];
                if (move.fromCard == fromCard && move.toCard == toCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateHackMove RetrieveValidHackMove(RBPlayerController robotController, RBCircuitLayoutSlot slot, RBHackCard hackCard, bool checkEnergy)
    {
        // A hack needs a filled slot, and matching uses the move's targetSlot.
        if (slot != null && slot.Filled)
        {
            List<RBInitiateHackMove> slotMoveList = RetrieveValidMoveList<RBInitiateHackMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateHackMove move = slotMoveList[i];
                if (move.targetSlot == slot && move.hackCard == hackCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateGlitchMove RetrieveValidGlitchMove(RBPlayerController robotController, RBCircuitLayoutSlot slot, RBGlitchCard glitchCard, bool checkEnergy)
    {
        // Same rule as hack: a filled slot, then targetSlot and card.
        if (slot != null && slot.Filled)
        {
            List<RBInitiateGlitchMove> slotMoveList = RetrieveValidMoveList<RBInitiateGlitchMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateGlitchMove move = slotMoveList[i];
                if (move.targetSlot == slot && move.glitchCard == glitchCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateSwapMove RetrieveValidSwapMove(RBPlayerController robotController, RBCircuitLayoutSlot slot, RBSwapCard swapCard, bool checkEnergy)
    {
        // For swaps, the chosen slot is compared with the move's fromSlot rather than a target
        // slot.
        if (slot != null && slot.Filled)
        {
            List<RBInitiateSwapMove> slotMoveList = RetrieveValidMoveList<RBInitiateSwapMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateSwapMove move = slotMoveList[i];
                if (move.fromSlot == slot && move.swapCard == swapCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateLockMove RetrieveValidLockMove(RBPlayerController robotController, RBCircuitLayoutSlot slot, RBLockCard lockCard, bool checkEnergy)
    {
        if (slot != null && slot.Filled)
        {
            List<RBInitiateLockMove> slotMoveList = RetrieveValidMoveList<RBInitiateLockMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateLockMove move = slotMoveList[i];
                // CanBeLocked is evaluated for every listed move before the slot test, so a move
                // is returned only if its slot is currently lockable for this robot's model.
                bool canBeLocked = move.targetSlot.CanBeLocked(robotController.model);
                if (canBeLocked && move.targetSlot == slot && move.lockCard == lockCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateUberHackMove RetrieveValidUberHackMove(RBPlayerController robotController, RBRobot targetRobot, RBUberHackCard uberHackCard, bool checkEnergy)
    {
        // Uber mod lookups target a robot rather than a slot and compare the card against the
        // move's uberModCard field. The glitch, lock and swap versions below follow the same
        // pattern, so which move is picked depends on robot and card alone.
        if (targetRobot != null)
        {
            List<RBInitiateUberHackMove> slotMoveList = RetrieveValidMoveList<RBInitiateUberHackMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateUberHackMove move = slotMoveList[i];
                if (move.targetRobot == targetRobot && move.uberModCard == uberHackCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateUberGlitchMove RetrieveValidUberGlitchMove(RBPlayerController robotController, RBRobot targetRobot, RBUberGlitchCard uberGlitchCard, bool checkEnergy)
    {
        if (targetRobot != null)
        {
            List<RBInitiateUberGlitchMove> slotMoveList = RetrieveValidMoveList<RBInitiateUberGlitchMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateUberGlitchMove move = slotMoveList[i];
                if (move.targetRobot == targetRobot && move.uberModCard == uberGlitchCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateUberLockMove RetrieveValidUberLockMove(RBPlayerController robotController, RBRobot targetRobot, RBUberLockCard uberLockCard, bool checkEnergy)
    {
        if (targetRobot != null)
        {
            List<RBInitiateUberLockMove> slotMoveList = RetrieveValidMoveList<RBInitiateUberLockMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateUberLockMove move = slotMoveList[i];
                if (move.targetRobot == targetRobot && move.uberModCard == uberLockCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateUberSwapMove RetrieveValidUberSwapMove(RBPlayerController robotController, RBRobot targetRobot, RBUberSwapCard uberSwapCard, bool checkEnergy)
    {
        if (targetRobot != null)
        {
            List<RBInitiateUberSwapMove> slotMoveList = RetrieveValidMoveList<RBInitiateUberSwapMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateUberSwapMove move = slotMoveList[i];
                if (move.targetRobot == targetRobot && move.uberModCard == uberSwapCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateEnergyMove RetrieveValidEnergyMove(RBPlayerController robotController, RBRobot targetRobot, RBEnergyCard energyCard, bool checkEnergy)
    {
        // Energy, damage and cash lookups match on the target robot and the move's own card field.
        // Whether the target is this robot or an opponent is left to the moves themselves.
        if (targetRobot != null)
        {
            List<RBInitiateEnergyMove> slotMoveList = RetrieveValidMoveList<RBInitiateEnergyMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateEnergyMove move = slotMoveList[i];
                if (move.targetRobot == targetRobot && move.energyCard == energyCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateDamageMove RetrieveValidDamageMove(RBPlayerController robotController, RBRobot targetRobot, RBDamageCard damageCard, bool checkEnergy)
    {
        if (targetRobot != null)
        {
            List<RBInitiateDamageMove> slotMoveList = RetrieveValidMoveList<RBInitiateDamageMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateDamageMove move = slotMoveList[i];
                if (move.targetRobot == targetRobot && move.damageCard == damageCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBInitiateCashMove RetrieveValidCashMove(RBPlayerController robotController, RBRobot targetRobot, RBCashCard cashCard, bool checkEnergy)
    {
        if (targetRobot != null)
        {
            List<RBInitiateCashMove> slotMoveList = RetrieveValidMoveList<RBInitiateCashMove>(robotController, checkEnergy);
            for (int i = 0; i < slotMoveList.Count; i++)
            {
                RBInitiateCashMove move = slotMoveList[i];
                if (move.targetRobot == targetRobot && move.cashCard == cashCard)
                {
                    return move;
                }
            }
        }
        return null;
    }
    public static RBBoostMove RetrieveValidBoostMove(RBPlayerController robotController, RBBoostSlot slot, RBActionCard boostCard, bool checkEnergy)
    {
        // Unlike the others, there is no null check here. A null slot or card is compared as is,
        // matching only moves whose field is also null.
        List<RBBoostMove> slotMoveList = RetrieveValidMoveList<RBBoostMove>(robotController, checkEnergy);
        for (int i = 0; i < slotMoveList.Count; i++)
        {
            RBBoostMove move = slotMoveList[i];
            if (move.slot == slot && move.boostCard == boostCard)
            {
                return move;
            }
        }
        return null;
    }
    public static RBInitiateAttackMove RetrieveValidAttackMove(RBPlayerController robotController, bool checkEnergy)
    {
        // Returns null unless the model reports an attack ready. The list is not matched against
        // any card.
        if (robotController.model.HasAttackReady)
        {
            List<RBInitiateAttackMove> attackMoveList = RetrieveValidMoveList<RBInitiateAttackMove>(robotController, checkEnergy);
            if (attackMoveList.Count > 0)
            {
                // When several attack moves exist, the order in which moveManager returns them
                // decides which one is used.
                return attackMoveList[0];
            }
        }
        return null;
    }
}
