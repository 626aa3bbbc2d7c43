/*
 * Base for battle states that react to moves executed by whichever player is active. On Enter it
 * attaches HandleOnExecuteMove to the active player's move manager and follows active-player
 * changes, moving the handler from the old player to the new. Exit detaches both. It also has
 * helpers that copy battle results into each robot and return to the title menu.
 */
using CardGame;
using UnityEngine;

public abstract class RBState : StateRBModel
{
    public override void Enter()
    {
        // With no active player nothing is attached, and Exit checks the same condition before
        // detaching.
        if (context.playerManager.ActivePlayer != null)
        {
            // A null last player attaches to the current one without trying to detach from anyone.
            HandleOnChangeActivePlayer(null, context.playerManager.ActivePlayer);
            context.playerManager.OnChangeActivePlayer += HandleOnChangeActivePlayer;
        }

        base.Enter();
    }

    protected virtual void HandleOnChangeActivePlayer(ICardGamePlayer lastActivePlayer, ICardGamePlayer newActivePlayer)
    {
        if (lastActivePlayer != null)
        {
            RBRobot lastRBPlayer = (RBRobot)lastActivePlayer;
            lastRBPlayer.Controller.moveManager.OnExecuteMove -= HandleOnExecuteMove;
        }

        RBRobot activeRBPlayer = (RBRobot)newActivePlayer;
        activeRBPlayer.Controller.moveManager.OnExecuteMove += HandleOnExecuteMove;
    }

    /// <summary>
    /// Empty by default; subclasses override it to react to each executed move.
    /// </summary>
    protected virtual void HandleOnExecuteMove(RBMove currentMove)
    {

    }

    public override void Exit()
    {
        if (context.playerManager.ActivePlayer != null)
        {
            context.playerManager.ActivePlayer.Controller.moveManager.OnExecuteMove -= HandleOnExecuteMove;
            context.playerManager.OnChangeActivePlayer -= HandleOnChangeActivePlayer;
        }
        base.Exit();
    }

    protected void UpdateRobotPropertiesFromBattle()
    {
        for (int i = 0; i < context.playerManager.players.Count; i++)
        {
            RBRobot player = (RBRobot)context.playerManager.players[i];
            player.robot.UpdatePropertiesFromRBRobot(player);
        }
    }

    protected void LoadMainMenu()
    {
        if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial)
        {
            int totalClears = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex);

            // Clearing the tutorial raises the saved tournament index to 1 but never lowers a
            // higher value.
            if (totalClears < 1)
            {
                GameSaveManager.StoreIntValue(GameSaveDataId.currentTournamentIndex, 1);
            }
        }

        PersistentMonoSingleton<Main>.Instance.networkManager.Disconnect();

        context.scene.game.LoadScene(GameStateId.TitleMenu);
    }
}
