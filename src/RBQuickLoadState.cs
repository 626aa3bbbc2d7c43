/*
 * Rebuilds a saved battle from battleGameStateData, then jumps straight to the play state. Each
 * saved robot is matched to a player by index. It restores the user, refills the hand from card
 * type names and fuel, sets fuel on filled circuit slots and refills the boost slot. The round and
 * turn indices are then restored, and both saved objects are cleared.
 */
using CardGame;
using System;
using UnityEngine;

public class RBQuickLoadState : RBState
{
    public override void Enter()
    {
        // robotStateDataList[i] pairs with Players[i], so the saved list can be no longer than the
        // player list.
        for (int i = 0; i < context.scene.game.battleGameStateData.robotStateDataList.Count; i++)
        {
            RBRobot player = context.playerManager.Players[i];
            BattleRobotStateData robotStateData = context.scene.game.battleGameStateData.robotStateDataList[i];

            player.InstantiateUserFromStateData(robotStateData);

            for (int j = 0; j < robotStateData.cardList.Count; j++)
            {
                BattleCardStateData cardStateData = robotStateData.cardList[j];
                // Card types are stored as enum names; Enum.Parse throws ArgumentException for a
                // name RBCardType lacks.
                RBCardType cardType = (RBCardType)Enum.Parse(typeof(RBCardType), cardStateData.cardType);
                RBActionCard actionCard = RBCardFactory.RetrieveCardByCardTypeAndFuel(cardType, cardStateData.cardFuel);
                // Each saved card is rebuilt from its type and fuel through the factory, not
                // copied from save data.
                player.Controller.AddActionCardToHand(actionCard, 0);
            }

            UpdateSlotState(player.attackCircuit.topSlot, robotStateData.attackTopSlot);
            UpdateSlotState(player.attackCircuit.bottomSlot, robotStateData.attackBottomSlot);

            UpdateSlotState(player.defenceCircuit.topSlot, robotStateData.defenceTopSlot);
            UpdateSlotState(player.defenceCircuit.bottomSlot, robotStateData.defenceBottomSlot);

            if (robotStateData.boostSlot.isFilled)
            {
                RBCardType cardType = (RBCardType)Enum.Parse(typeof(RBCardType), robotStateData.boostSlot.cardType);
                RBActionCard actionCard = RBCardFactory.RetrieveCardByCardTypeAndFuel(cardType, robotStateData.boostSlot.slotFuel);
                player.boostSlot.FillWith(actionCard);
            }
        }

        // The round index is written before StartNewRound, and the turn index after it but before
        // StartNewTurn.
        context.turnManager.currentRound.RoundIndex = context.scene.game.battleGameStateData.battleStateData.currentRoundIndex;
        context.turnManager.StartNewRound();
        context.turnManager.currentRound.TurnIndex = context.scene.game.battleGameStateData.battleStateData.currentTurnIndex;
        context.turnManager.currentRound.StartNewTurn();

        // With battleGameStateData null again, RBPreSceneState takes the versus path next time
        // instead of quick load.
        context.scene.game.mapGameStateData = null;
        context.scene.game.battleGameStateData = null;

        context.scene.view.view.dock.Show();

        // The next turn owner is passed as the player robot and the current owner as the active
        // one when setting slot visibility.
        RBRobot playerRobot = (RBRobot)context.turnManager.currentRound.NextTurnOwner;
        RBRobot activeRobot = (RBRobot)context.turnManager.currentRound.CurrentTurnOwner;

        RBSlotManager.UpdateVisibility(activeRobot, playerRobot);

        context.StateMachine.ChangeState("RBPlayState");

        base.Enter();
    }

    public override void Reason()
    {
        base.Reason();
    }

    private void UpdateSlotState(RBCircuitLayoutSlot slot, BattleSlotStateData slotStateData)
    {
        // Empty saved slots are left unchanged.
        if (slotStateData.isFilled)
        {
            slot.UpdateFuelValue(slotStateData.slotFuel);
        }
    }
}
