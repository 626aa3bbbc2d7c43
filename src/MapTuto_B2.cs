/*
 * Waits two seconds after the player's robot ends a move with no energy and no robot within one
 * hex, then points an arrow at the end-turn button. Loop runs the countdown. Clicking end turn
 * cancels it and hides the arrow, and starting a battle detaches the handlers.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapTuto_B2 : MapTuto {
    const float turnArrowTime = 2f;
    private bool hasToShowTurnArrow;
    private float timeCounter;

    public MapTuto_B2(RMScene mapScene, RMRobot robot) : base(mapScene, robot) {
        hasToShowTurnArrow = false;
        AddListeners();
    }

    public override void Kill() {
        RemoveListeners();
    }

    private void AddListeners() {
        robot.controller.unitController.OnMoveEnd += OnRobotEndMove;
        scene.view.sceneUIView.endTurnButton.button.OnClick += OnEndTurnButtonClick;
        robot.controller.unitController.onStartBattle += OnRobotStartBattle;
    }

    private void RemoveListeners() {
        robot.controller.unitController.OnMoveEnd -= OnRobotEndMove;
        scene.view.sceneUIView.endTurnButton.button.OnClick -= OnEndTurnButtonClick;
        robot.controller.unitController.onStartBattle -= OnRobotStartBattle;
    }

    public override void Loop(float deltaTime) {
        if (hasToShowTurnArrow) {
            timeCounter -= deltaTime;
            // timeCounter counts down from turnArrowTime by each frame's delta; at 0.5 seconds per
            // frame the arrow appears on the fourth frame.
            if (timeCounter <= 0) {
                hasToShowTurnArrow = false;
                ShowEndTurnArrow();
            }
        }
    }

    private void OnRobotEndMove() {
        if (robot.model.Energy == 0) {
            List<RMRobotController> robots = grid.RetrieveRobotListInRadius(robot.model.hexCoord, 1);

            if (robots.Count == 0) {
                timeCounter = turnArrowTime;
                hasToShowTurnArrow = true;
            }
        }
    }

    private void ShowEndTurnArrow() {
        // Placed 55 units above the button and passed as a screen position, so the view divides it
        // by the screen size.
        Vector3 position = (scene.view.sceneUIView.endTurnButton.transform.position) + (Vector3.up * 55f);
        scene.view.tutorialPopUpView.ShowContextArrow(position, true);
    }

    private void OnEndTurnButtonClick() {
        hasToShowTurnArrow = false;
        scene.view.tutorialPopUpView.HideContextArrow();
    }

    private void OnRobotStartBattle(RUser user) {
        RemoveListeners();
    }
}
