/*
 * Builds the lists of on-screen targets the gamepad cursor may visit for each kind of card. Each
 * method walks a fixed set of views: the battlefield robot slots, their circuit slots, their boost
 * slot, or the dock's action cards. A view is kept only when the matching RBMoveManager validity
 * call, always given true as its last argument, returns a move for it. Two helpers supply raw
 * slots: the two-argument RetrieveUpgradeSlotList gives the four attack and defence slots of the
 * player's robots, and RetrieveModSlotList gives the moddable slots that the hack, glitch, swap
 * and lock filters start from. Every method returns a new list, which is empty when nothing
 * qualifies.
 */
using System.Collections.Generic;

public static class RBCursorHelper
{
    /// <summary>
    /// A slot qualifies when either an upgrade or a re-upgrade move is valid there; a slot that
    /// allows both is still added only once.
    /// </summary>
    public static List<ICursorInteractable> RetrieveUpgradeSlotList(RBStandardView view, RBPlayerController robotController, RBUpgradeCard upgradeCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();

        List<RBCircuitLayoutSlotView> slotViewlist = RetrieveUpgradeSlotList(view, robotController);

        foreach (RBCircuitLayoutSlotView slotView in slotViewlist)
        {
            RBUpgradeCardMove upgradeMove = RBMoveManager.RetrieveValidUpgradeMove(robotController, slotView.model, upgradeCard, true);
            RBReUpgradeCardMove reupgradeMove = RBMoveManager.RetrieveValidReupgradeMove(robotController, slotView.model, upgradeCard, true);

            if (upgradeMove != null || reupgradeMove != null)
            {
                interactableList.Add(slotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Only robots whose Controller equals robotController contribute. Each adds exactly four
    /// slots, in the order attack top, attack bottom, defence top, defence bottom, so two such
    /// robots give eight entries.
    /// </summary>
    public static List<RBCircuitLayoutSlotView> RetrieveUpgradeSlotList(RBStandardView view, RBPlayerController robotController)
    {
        List<RBCircuitLayoutSlotView> slotViewlist = new List<RBCircuitLayoutSlotView>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            if (robotSlotView.model.Controller == robotController)
            {
                slotViewlist.Add(robotSlotView.UI.circuitView.attackCircuit.topSlot);
                slotViewlist.Add(robotSlotView.UI.circuitView.attackCircuit.bottomSlot);
                slotViewlist.Add(robotSlotView.UI.circuitView.defenceCircuit.topSlot);
                slotViewlist.Add(robotSlotView.UI.circuitView.defenceCircuit.bottomSlot);
            }
        }


        return slotViewlist;
    }

    /// <summary>
    /// robotController is not used here. Slots from every robot, the player's own and the others,
    /// are included whenever CanBeModded is true, and the per-card move check in the callers
    /// decides which ones stay.
    /// </summary>
    public static List<RBCircuitLayoutSlotView> RetrieveModSlotList(RBStandardView view, RBPlayerController robotController)
    {
        List<RBCircuitLayoutSlotView> slotViewlist = new List<RBCircuitLayoutSlotView>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            foreach(RBCircuitLayoutSlotView circuitSlotView in robotSlotView.UI.circuitView.slots)
            {
                if(circuitSlotView.model.CanBeModded)
                {
                    slotViewlist.Add(circuitSlotView);
                }
            }
        }


        return slotViewlist;
    }

    /// <summary>
    /// Hack targets are the moddable slots on all robots for which RetrieveValidHackMove returns a
    /// move.
    /// </summary>
    public static List<ICursorInteractable> RetrieveHackSlotList(RBStandardView view, RBPlayerController robotController, RBHackCard hackCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();

        List<RBCircuitLayoutSlotView> slotViewlist = RetrieveModSlotList(view, robotController);

        foreach (RBCircuitLayoutSlotView slotView in slotViewlist)
        {
            RBInitiateHackMove hackMove = RBMoveManager.RetrieveValidHackMove(robotController, slotView.model, hackCard, true);

            if (hackMove != null)
            {
                interactableList.Add(slotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Glitch targets are filtered from the same moddable-slot list, but with the glitch validity
    /// check.
    /// </summary>
    public static List<ICursorInteractable> RetrieveGlitchSlotList(RBStandardView view, RBPlayerController robotController, RBGlitchCard glitchCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();

        List<RBCircuitLayoutSlotView> slotViewlist = RetrieveModSlotList(view, robotController);

        foreach (RBCircuitLayoutSlotView slotView in slotViewlist)
        {
            RBInitiateGlitchMove glitchMove = RBMoveManager.RetrieveValidGlitchMove(robotController, slotView.model, glitchCard, true);

            if (glitchMove != null)
            {
                interactableList.Add(slotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Swap targets are moddable slots on any robot that pass the swap check; RBSwapCursorState
    /// uses this list.
    /// </summary>
    public static List<ICursorInteractable> RetrieveSwapSlotList(RBStandardView view, RBPlayerController robotController, RBSwapCard swapCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();

        List<RBCircuitLayoutSlotView> slotViewlist = RetrieveModSlotList(view, robotController);

        foreach (RBCircuitLayoutSlotView slotView in slotViewlist)
        {
            RBInitiateSwapMove swapMove = RBMoveManager.RetrieveValidSwapMove(robotController, slotView.model, swapCard, true);

            if (swapMove != null)
            {
                interactableList.Add(slotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Lock targets are moddable slots on any robot that pass the lock check; RBLockCursorState
    /// uses this list.
    /// </summary>
    public static List<ICursorInteractable> RetrieveLockSlotList(RBStandardView view, RBPlayerController robotController, RBLockCard lockCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();

        List<RBCircuitLayoutSlotView> slotViewlist = RetrieveModSlotList(view, robotController);

        foreach (RBCircuitLayoutSlotView slotView in slotViewlist)
        {
            RBInitiateLockMove lockMove = RBMoveManager.RetrieveValidLockMove(robotController, slotView.model, lockCard, true);

            if (lockMove != null)
            {
                interactableList.Add(slotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Uber cards target whole robot slot views. Every robot, including the player's own, is
    /// offered to the move check, with no filter by controller.
    /// </summary>
    public static List<ICursorInteractable> RetrieveUberHackInteractableList(RBStandardView view, RBPlayerController robotController, RBUberHackCard uberHackCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            RBInitiateUberHackMove uberHackMove = RBMoveManager.RetrieveValidUberHackMove(robotController, robotSlotView.model, uberHackCard, true);

            if (uberHackMove != null)
            {
                interactableList.Add(robotSlotView);
            }
        }

        return interactableList;
    }

    /// <summary>
    /// Same robot-level walk as the uber hack list, using the uber glitch check.
    /// </summary>
    public static List<ICursorInteractable> RetrieveUberGlitchInteractableList(RBStandardView view, RBPlayerController robotController, RBUberGlitchCard uberGlitchCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            RBInitiateUberGlitchMove uberGlitchMove = RBMoveManager.RetrieveValidUberGlitchMove(robotController, robotSlotView.model, uberGlitchCard, true);

            if (uberGlitchMove != null)
            {
                interactableList.Add(robotSlotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Same robot-level walk, using the uber lock check.
    /// </summary>
    public static List<ICursorInteractable> RetrieveUberLockInteractableList(RBStandardView view, RBPlayerController robotController, RBUberLockCard uberLockCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            RBInitiateUberLockMove uberLockMove = RBMoveManager.RetrieveValidUberLockMove(robotController, robotSlotView.model, uberLockCard, true);

            if (uberLockMove != null)
            {
                interactableList.Add(robotSlotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Same robot-level walk, using the uber swap check.
    /// </summary>
    public static List<ICursorInteractable> RetrieveUberSwapInteractableList(RBStandardView view, RBPlayerController robotController, RBUberSwapCard uberSwapCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            RBInitiateUberSwapMove uberSwapMove = RBMoveManager.RetrieveValidUberSwapMove(robotController, robotSlotView.model, uberSwapCard, true);

            if (uberSwapMove != null)
            {
                interactableList.Add(robotSlotView);
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Energy moves consider only robots controlled by robotController; the move check then decides
    /// which of those remain.
    /// </summary>
    public static List<ICursorInteractable> RetrieveEnergyInteractableList(RBStandardView view, RBPlayerController robotController, RBEnergyCard energyCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach(RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            if(robotSlotView.model.Controller == robotController)
            {
                RBInitiateEnergyMove energyMove = RBMoveManager.RetrieveValidEnergyMove(robotController, robotSlotView.model, energyCard, true);

                if(energyMove != null)
                {
                    interactableList.Add(robotSlotView);
                }
            }
        }


        return interactableList;
    }

    /// <summary>
    /// Damage is the reverse filter: only robots whose Controller differs from robotController are
    /// checked.
    /// </summary>
    public static List<ICursorInteractable> RetrieveDamageInteractableList(RBStandardView view, RBPlayerController robotController, RBDamageCard damageCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            if (robotSlotView.model.Controller != robotController)
            {
                RBInitiateDamageMove damageMove = RBMoveManager.RetrieveValidDamageMove(robotController, robotSlotView.model, damageCard, true);

                if (damageMove != null)
                {
                    interactableList.Add(robotSlotView);
                }
            }
        }

        return interactableList;
    }

    /// <summary>
    /// Cash moves, like energy moves, consider only the player's own robots.
    /// </summary>
    public static List<ICursorInteractable> RetrieveCashInteractableList(RBStandardView view, RBPlayerController robotController, RBCashCard cashCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            if (robotSlotView.model.Controller == robotController)
            {
                RBInitiateCashMove cashMove = RBMoveManager.RetrieveValidCashMove(robotController, robotSlotView.model, cashCard, true);

                if (cashMove != null)
                {
                    interactableList.Add(robotSlotView);
                }
            }
        }

        return interactableList;
    }

    /// <summary>
    /// The target is each own robot's single boost slot view rather than the robot slot, so there
    /// is at most one entry per owned robot. The card is typed as a plain RBActionCard.
    /// </summary>
    public static List<ICursorInteractable> RetrieveBoostInteractableList(RBStandardView view, RBPlayerController robotController, RBActionCard boostCard)
    {
        List<ICursorInteractable> interactableList = new List<ICursorInteractable>();


        foreach (RBRobotSlotView robotSlotView in view.battlefield.robots.robotSlots)
        {
            if (robotSlotView.model.Controller == robotController)
            {
                RBBoostSlotView boostSlotView = robotSlotView.UI.boostSlot;

                RBBoostMove boostMove = RBMoveManager.RetrieveValidBoostMove(robotController, boostSlotView.model, boostCard, true);

                if(boostMove != null)
                {
                    interactableList.Add(boostSlotView);
                }
            }
        }

        return interactableList;
    }

    /// <summary>
    /// Every action card in the dock is tested against comboCard. The dock list is not filtered for
    /// comboCard itself, so whether a card can pair with itself is left to RetrieveValidComboMove.
    /// </summary>
    public static List<RBCardView> RetrieveComboCardViewList(RBStandardView view, RBPlayerController robotController, RBCard comboCard)
    {
        List<RBCardView> comboCardViewList = new List<RBCardView>();

        List<RBCardView> cardViewList = view.dock.cards.actionCards.RetrieveCardViewList();

        foreach (RBCardView cardView in cardViewList)
        {
            RBComboMove comboMove = RBMoveManager.RetrieveValidComboMove(robotController, comboCard, cardView.Card, true);

            if (comboMove != null)
            {
                comboCardViewList.Add(cardView);
            }
        }


        return comboCardViewList;
    }
}
