/// <summary>
/// Handles a lost run. Enter disables the scene menu, which Exit turns back on. If the first human
/// robot has a last killer and the tournament flags a new arch enemy, the flag is cleared, the
/// killer is stored, and a panel shows both characters. The panel's callback reruns the check,
/// which now finds the flag cleared and loads the title menu, as it does at once when there is no
/// new arch enemy.
/// </summary>
public class RMCheckLoseUnlockState : RMState
{
    NewArchEnemyUIView newArchEnemyUIView;

    #region State Methods
    public RMCheckLoseUnlockState()
    {

    }

    public override void Enter()
    {
        base.Enter();
        context.scene.view.sceneUIView.SetMenuActive(false);
        CheckForUnlockPopUp();
    }

    public override void Exit()
    {
        base.Exit();
        context.scene.view.sceneUIView.SetMenuActive(true);
    }

    void CheckForUnlockPopUp()
    {
        RRobot humanRobot = base.context.nonAIRobotList[0].model.user.Robot;

        string killRobotID = humanRobot.tournamentLastKilledBy;

        if (killRobotID != string.Empty && PersistentMonoSingleton<Main>.Instance.currentTournament.newArchEnemy == true)
        {
            PersistentMonoSingleton<Main>.Instance.currentTournament.newArchEnemy = false;
            ShowNewArchEnemyUI(killRobotID, humanRobot.Character.robotId);
            RobotDataManager.StoreRobotLastKilledBy(humanRobot.Character.robotId, killRobotID);
        }
        else
        {
            context.scene.game.LoadScene(GameStateId.TitleMenu);
        }
    }

    void ShowNewArchEnemyUI(string enemyRobotID, string playerRobotID)
    {
        //show ui on death, show the robot ID of who killed the player
        CharacterProperties enemyCharProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(enemyRobotID);
        CharacterProperties playerCharProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(playerRobotID);
        newArchEnemyUIView = UIMenu.IntantiateUIMenu<NewArchEnemyUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.newArchEnemyUIViewPrefab);
        newArchEnemyUIView.Show(enemyCharProperties, playerCharProperties, CheckForUnlockPopUp);
    }
    #endregion
}
