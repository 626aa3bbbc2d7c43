/*
 * Opens a narrative pop-up for the current-turn robot at narrativeCoord, choosing between the
 * narrative named by narrativeId and the robot's own narrative. When the pop-up closes it is
 * destroyed. The chosen option and the unlocked coordinate are then placed on the outcome-check
 * state, and control moves there.
 */
using UnityEngine;

public class RMNarrativeState : RMState {

    public string narrativeId;
    public AxCoord narrativeCoord;
    public NarrativeType type;

    RMRobotController robotController;
    MapNarrativeUIView narrativePopUpView;

    public RMNarrativeState() {}

    public override void Enter() {
        base.Enter();

        ShowNarrativePopUp();
    }

    public void ShowNarrativePopUp() {
        narrativePopUpView = UIMenu.IntantiateUIMenu<MapNarrativeUIView>(MonoSingleton<RMAssetDatabase>.Instance.mapPanelDatabase.narrativePopUpUIViewPrefab);
        narrativePopUpView.Init();

        robotController = context.scene.model.CurrentTurnRobot.controller;

        // For a robot-type narrative the robot id comes from Main.debugNarrativeExtraInfo;
        // otherwise it comes from the current robot's character.
        string robotId = "";
        if(type == NarrativeType.Robot) {
            robotId = PersistentMonoSingleton<Main>.Instance.debugNarrativeExtraInfo;
        } else {
            robotId = robotController.model.user.Robot.Character.robotId;
        }

        NarrativeData robotNarrativeData = NarrativeDatabase.RetrieveRobotNarrativeByRobotId(robotId);
        NarrativeData narrativeData = NarrativeDatabase.RetrieveNarrativeData(narrativeId);

        float chance = Random.Range(0f, 1f);
        bool canHaveChoices = (narrativeData.parentId != null && narrativeData.parentId != string.Empty);
        // A narrative with a non-empty parentId is never swapped. Otherwise the robot narrative is
        // used for the robot type, or when the roll is below 0.075: a roll of 0.05 swaps it, 0.3
        // does not.
        bool isRobotNarrative = (chance < 0.075f || type == NarrativeType.Robot) && !canHaveChoices;

        Debug.Log("ShowNarrativePopUp: isRobotNarrative = " + isRobotNarrative + ", type = " + type + ", narrativeId = " + narrativeId);
        // If the robot has no narrative the original one stays. When it is swapped, a seen flag
        // keyed by HasSeenRobotNarrative, "_" and the id is saved.
        if (isRobotNarrative && robotNarrativeData != null) {
            narrativeData = robotNarrativeData;

            string hasSeenDataId = GameSaveDataId.HasSeenRobotNarrative + "_" + narrativeData.id;
            GameSaveManager.StoreBoolValue(hasSeenDataId, true);
        }

        HexMapId hexMapId = context.scene.model.grid.model.mapProperties.mapId;
        narrativePopUpView.Show(hexMapId, narrativeCoord, narrativeData, robotController, OnHideNarrativePopUp);
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<MapAudioDatabase>.Instance.OpenNarrative, MonoSingleton<MapAudioDatabase>.Instance.OpenNarrativeLevel, false);

    }

    void OnHideNarrativePopUp(NarrativeOptionData optionData, AxCoord unlockedNarrativeCoord) {
        Object.Destroy(narrativePopUpView.gameObject);

        // Results are passed by setting fields on the registered state object before switching to
        // it.
        RMCheckNarrativeOutcomeState checkNarrativeOutcomeState = (RMCheckNarrativeOutcomeState)context.stateMachine.GetState("RMCheckNarrativeOutcomeState");
        checkNarrativeOutcomeState.optionData = optionData;
        checkNarrativeOutcomeState.unlockedNarrativeCoord = unlockedNarrativeCoord;

        context.stateMachine.ChangeState("RMCheckNarrativeOutcomeState");
    }
}
