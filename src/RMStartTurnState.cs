/*
 * Begins the current robot's turn. When the turn passes between a human and an AI side, a
 * localized overlay is shown first and the turn starts when it ends; otherwise it starts at once.
 * StartTurn lets the grid prepare, sends dead robots to RMEndTurnState and tells the controller
 * whether it is intervening on a battle. It then moves the camera and notifies listeners.
 */
using UnityEngine;

public class RMStartTurnState : RMState {

    RMRobot previousRobot;
    RMRobot currentRobot;

    public RMStartTurnState() {
    }

    public override void Enter() {
        context.scene.view.sceneUIView.SetPauseActive(false);

        previousRobot = context.scene.model.PrevTurnRobot;
        currentRobot = context.scene.model.CurrentTurnRobot;

        // Compares the sides of the previous and current robots; for example, an AI turn after a
        // human turn shows the enemy turn message.
        if (previousRobot.model.user.IsAI != currentRobot.model.user.IsAI) {
            var localizationKey = currentRobot.model.user.IsAI ? "rb_enemy_turn" : "rb_player_turn"; 
            context.scene.view.turnOverlayMenuUIView.ShowMessage(MonoSingleton<LocalizedTextDatabase>.Instance.Get(localizationKey).ToUpper());
            context.scene.view.turnOverlayMenuUIView.OnEnd += OnTurnOverlayEnd;
        }
        else {
            StartTurn();
        }
        
        base.Enter();
    }

    public override void Exit() {
        base.Exit();
    }

    void OnTurnOverlayEnd() {
        context.scene.view.turnOverlayMenuUIView.OnEnd -= OnTurnOverlayEnd;
        context.scene.view.turnOverlayMenuUIView.Hide();
        
        // The turn is not started if the arena ended while the overlay played.
        if (!context.HasArenaEnded) {
            StartTurn();
        }
    }

    void StartTurn() {
        context.grid.model.StartTurn(currentRobot.controller);
        if (currentRobot.model.user.Robot.isDead) {
            context.stateMachine.ChangeState("RMEndTurnState");
        }
        else {
            context.stateMachine.ChangeState("RMPlanMoveState");
            
            // NOTE: Hacky, but otherwise TheSwapper Augment gets activated before the
            // other robot performs attack movement
            var isInterveningOnBattle = true;
            // The flag is false only when a battle config remains and its attacker is this robot's
            // user. The config is cleared right after, so it is read once per turn.
            if (context.scene.game.battleConfig != null) {
            		isInterveningOnBattle = context.scene.game.battleConfig.attacker != currentRobot.model.user;
            }
            context.scene.game.battleConfig = null;
            currentRobot.controller.StartTurn(isInterveningOnBattle);

            // The camera follows human robots always and AI robots only in the tournament's last
            // arena; the HUD is refreshed only for humans.
            if ( !currentRobot.model.user.IsAI || Main.Instance.currentTournament.tournamentData.IsLast ) {
                var robotPosition = context.scene.model.grid.model.HexToWorld(currentRobot.model.hexCoord);
                context.scene.view.gameCamera.MoveTo(robotPosition, 0.5f);

                if (!currentRobot.model.user.IsAI) {
                    context.scene.view.sceneUIView.UpdateRobot(currentRobot.controller);
                }
            }

            RMapMessageBus.dispatchOnTurnStart(currentRobot);
        }
    }
}
