/*
 * Title-menu step where the player picks a robot for a quick battle against an AI robot described
 * by quickBattleData. Enter refreshes DLC state and opens the selection view. Back returns to
 * quick battle selection. Select builds both users with health and augments taken from
 * quickBattleData and hands them to CreateBattleConfig. quickBattleData has to be set before a
 * robot is selected, since LoadQuickBattle reads it.
 */
using System.Collections.Generic;

public class RT1PLocalSelectQuickBattleRobotState : RTState
{
    #region Variables
    private QuickBattleSelectRobotUIView quickBattleSelectRobotUIView;
    private string p1RobotId;
    #endregion

    #region Properties
    /// <summary>
    /// Assigned from outside; read only in LoadQuickBattle for the AI robot id, both health values
    /// and the augment count.
    /// </summary>
    public QuickBattleData quickBattleData;
    #endregion

    #region State Machine
    public override void Enter()
    {
        base.Enter();

        PersistentMonoSingleton<Main>.Instance.CheckDLC();

        ShowMultiplayerSelectRobotUI();
    }

    public override void Exit()
    {
        if (quickBattleSelectRobotUIView != null)
        {
            quickBattleSelectRobotUIView.OnBack -= HandleOnBack;
            quickBattleSelectRobotUIView.OnSelect -= HandleOnSelect;
            UnityEngine.Object.Destroy(quickBattleSelectRobotUIView.gameObject);
            quickBattleSelectRobotUIView = null;
        }

        base.Exit();
    }

    private void ShowMultiplayerSelectRobotUI()
    {
        quickBattleSelectRobotUIView = UIMenu.IntantiateUIMenu<QuickBattleSelectRobotUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.quickBattleSelectRobotUIPrefab);
        quickBattleSelectRobotUIView.Init();
        quickBattleSelectRobotUIView.OnBack += HandleOnBack;
        quickBattleSelectRobotUIView.OnSelect += HandleOnSelect;
    }

    private void HandleOnBack()
    {
        quickBattleSelectRobotUIView.OnBack -= HandleOnBack;
        quickBattleSelectRobotUIView.OnSelect -= HandleOnSelect;
        UnityEngine.Object.Destroy(quickBattleSelectRobotUIView.gameObject);

        context.stateMachine.ChangeState("RT1PLocalSelectQuickBattleState");
    }

    private void HandleOnSelect()
    {
        quickBattleSelectRobotUIView.OnBack -= HandleOnBack;
        quickBattleSelectRobotUIView.OnSelect -= HandleOnSelect;

        // Read before Destroy, since the panel belongs to the view being destroyed.
        string _playerSelectedRobotId = quickBattleSelectRobotUIView.p1Panel.CurrentRobotId;

        UnityEngine.Object.Destroy(quickBattleSelectRobotUIView.gameObject);

        LoadQuickBattle(_playerSelectedRobotId);
    }

    private void LoadQuickBattle(string robotID)
    {
        RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState("RTitleMenuState");
        // Makes the title menu reopen on quick battle selection when it is next entered.
        titleMenuState.startFromMenuId = MenuId.QuickBattleSelectMenu;

        List<RUser> _users = new List<RUser>();
        string p1Name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_player");
        string p2Name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_enemy");

        CharacterProperties _p1Character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotID);
        CharacterProperties _p2Character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(quickBattleData.aiRobotId);

        // The two users differ only in name, character, health and the eighth argument, which is
        // false for the player and true for the enemy.
        RUser _p1User = RUser.CreateUser(p1Name, _p1Character.robotId, _p1Character, quickBattleData.userRobotHealth, AxCoord.zero, 0, 0, false, 0, -1);
        RUser _p2User = RUser.CreateUser(p2Name, _p2Character.robotId, _p2Character, quickBattleData.aiRobotHealth, AxCoord.zero, 0, 0, true, 0, -1);

        _users.Add(_p1User);
        _users.Add(_p2User);

        List<string> _p1AugmentIdList = new List<string>();
        // The player gets quickBattleData.numAugments random Battle augments from the shared
        // quick-battle pool and no heart augment.
        List<string> _p1QuickBattlePoolAugmentIdList = AugmentDatabase.RetrieveAugmentListForQuickBattleUser();
        AugmentDatabase.EquipRandomAugmentListFromPool(_p1User.Robot, AugmentData.Type.Battle, _p1QuickBattlePoolAugmentIdList, quickBattleData.numAugments);

        // An AI heart augment of type Battle takes one of the numAugments slots, so with
        // numAugments 3 it gets the heart plus 2 random ones.
        int _numAIRobotAdditionalAugments = quickBattleData.numAugments;
        string _aiHeartAugmentId = AugmentDatabase.RetrieveHeartAugment(_p2User.Robot.Character.robotId);
        AugmentData _aiHeartAugmentData = AugmentDatabase.RetrieveAugmentDataById(_aiHeartAugmentId);

        if(_aiHeartAugmentData != null && _aiHeartAugmentData.type == AugmentData.Type.Battle)
        {
            _p2User.Robot.augmentManager.OwnAndEquipAugment(_aiHeartAugmentData.id);
            _numAIRobotAdditionalAugments -= 1;
        }

        // The AI's pool depends on its character's base id, and it fills whatever slots the heart
        // augment left.
        List<string> _p2QuickBattlePoolAugmentIdList = AugmentDatabase.RetrieveRobotQuickBattlePoolAugmentIdList(_p2User.Robot.Character.GetBaseID());
        AugmentDatabase.EquipRandomAugmentListFromPool(_p2User.Robot, AugmentData.Type.Battle, _p2QuickBattlePoolAugmentIdList, _numAIRobotAdditionalAugments);

        CreateBattleConfig(_users, isHost: true);
    }
    #endregion
}
