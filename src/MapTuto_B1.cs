/*
 * Runs the first map tutorial, leading the player from scrolling the map to find two sentries to
 * moving next to the first sentry. The constructor attaches camera, movement, battle and end-turn
 * handlers. It leaves the robot controller, pause and end-turn button off until a hint allows
 * them. Each human turn start, finished move and ended camera move calls CheckForMessage, which
 * picks the next hint from the flags and the robot's position and energy. Loop marks sentries as
 * seen while the search runs, and starting a battle detaches every handler and hides the hints.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapTuto_B1 : MapTuto {

    private bool hasShownMapScrollMessage;
    private bool hasShownClickHereMessage;

    /// <summary>
    /// True from the first CheckForMessage until a drag ends with both sentries seen; while it is
    /// set, Loop tests the sentries and drags check for them instead of picking a hint.
    /// </summary>
    private bool isLookingForSentries;
    private bool hasSeenSentry1;
    private bool hasSeenSentry2;

    public MapTuto_B1(RMScene mapScene, RMRobot robot) : base(mapScene, robot) {
        AddListeners();
        // AddListeners turns the scene on, so this call must come after it to leave the
        // controller, pause and end-turn button off.
        SetSceneActive(false);
        RMapMessageBus.OnTurnStart += OnTurnStart;
    }

    public override void Kill() {
        RemoveListeners();
    }

    public override void Loop(float deltaTime) {
        if (isLookingForSentries) {
            Vector3 sentry1ViewportPos = scene.view.gameCamera.cachedCamera.WorldToViewportPoint(sentry1.view.transform.position);
            Vector3 sentry2ViewportPos = scene.view.gameCamera.cachedCamera.WorldToViewportPoint(sentry2.view.transform.position);

            // A sentry counts as seen when its viewport position lies inside the central 70% of
            // the screen, 0.15 to 0.85 on both axes; a sentry at (0.5, 0.9) is still too close to
            // the top edge. The flags are never cleared, so each sentry needs to be seen only
            // once.
            if (sentry1ViewportPos.x > 0.15f && sentry1ViewportPos.x < 0.85f && sentry1ViewportPos.y > 0.15f && sentry1ViewportPos.y < 0.85f) {
                hasSeenSentry1 = true;
            }

            if (sentry2ViewportPos.x > 0.15f && sentry2ViewportPos.x < 0.85f && sentry2ViewportPos.y > 0.15f && sentry2ViewportPos.y < 0.85f) {
                hasSeenSentry2 = true;
            }
        }
    }

    private void AddListeners() {
        scene.view.gameCamera.OnStartDrag += HandleOnCameraStartDrag;
        scene.view.gameCamera.OnEndDrag += HandleOnCameraEndDrag;

        robot.controller.unitController.OnMoveStart += OnMoveStart;
        robot.controller.unitController.OnMoveEnd += OnRobotEndMove;
        robot.controller.unitController.onStartBattle += OnRobotStartBattle;

        SetSceneActive(true);
        scene.view.sceneUIView.endTurnButton.button.OnClick += OnEndTurnButtonClick;
    }

    private void RemoveListeners() {
        RMapMessageBus.OnTurnStart -= OnTurnStart;

        scene.view.gameCamera.OnStartDrag -= HandleOnCameraStartDrag;
        scene.view.gameCamera.OnEndDrag -= HandleOnCameraEndDrag;

        robot.controller.unitController.OnMoveStart -= OnMoveStart;
        robot.controller.unitController.OnMoveEnd -= OnRobotEndMove;
        robot.controller.unitController.onStartBattle -= OnRobotStartBattle;

        scene.view.sceneUIView.endTurnButton.button.OnClick -= OnEndTurnButtonClick;
    }

    private void SetSceneActive(bool isActive) {
        robot.controller.SetControllerActive(isActive);
        scene.view.sceneUIView.SetPauseActive(isActive);
        scene.view.sceneUIView.endTurnButton.SetEnabled(isActive);
    }

    private void HandleOnCameraStartDrag() {
        scene.view.tutorialPopUpView.HideContextMessage();
        scene.view.tutorialPopUpView.HideContextVignette();
    }

    private void HandleOnCameraEndDrag() {
        // While searching, a drag that ends with both sentries seen ends the search, locks the
        // controller and shows the found message; drags that end earlier do nothing.
        if (isLookingForSentries) {
            if (hasSeenSentry1 && hasSeenSentry2) {
                isLookingForSentries = false;
                robot.controller.SetControllerActive(false);
                ShowSentriesFoundMessage();
            }
        } else {
            CheckForMessage();
        }
    }

    private void OnTurnStart(RMRobot robot) {
        // AI turns are ignored, so hints are picked only on the player's turn.
        if (!robot.model.user.IsAI) {
            CheckForMessage();
        }
    }

    private void OnMoveStart(int hexCount) {
        // Drag handlers are off while the robot walks, so drags then neither hide nor pick hints;
        // OnRobotEndMove attaches them again.
        scene.view.gameCamera.OnStartDrag -= HandleOnCameraStartDrag;
        scene.view.gameCamera.OnEndDrag -= HandleOnCameraEndDrag;

        scene.view.tutorialPopUpView.HideContextMessage();
        scene.view.tutorialPopUpView.HideContextVignette();
    }

    private void OnRobotEndMove() {
        // After any finished move, CheckForMessage no longer offers the move-to hint.
        hasShownClickHereMessage = true;

        scene.view.gameCamera.OnStartDrag += HandleOnCameraStartDrag;
        scene.view.gameCamera.OnEndDrag += HandleOnCameraEndDrag;

        CheckForMessage();
    }

    private void OnRobotStartBattle(RUser user) {
        // Reaching a battle ends the tutorial: every handler is detached and the hints are hidden.
        RemoveListeners();

        scene.view.tutorialPopUpView.HideContextMessage();
        scene.view.tutorialPopUpView.HideContextVignette();
    }

    private void ShowMapScrollMessage1() {
        string message = LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_map_tutorial_1_map_scroll");
        scene.view.tutorialPopUpView.ShowMessage(message);
        scene.view.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnMapScrollMessage1End;
    }

    private void HandleOnMapScrollMessage1End() {
        scene.view.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnMapScrollMessage1End;

        // Control returns only after the player closes the message, together with the scroll
        // animation, which stays on until the sentries are found.
        robot.controller.SetControllerActive(true);
        scene.view.sceneUIView.SetMapScrollAnimationVisible(true);
    }

    private void ShowSentriesFoundMessage() {
        scene.view.sceneUIView.SetMapScrollAnimationVisible(false);

        string message = LocalizedTextDatabase.Instance.Get("rb_map_tutorial_1_map_scroll_2");
        scene.view.tutorialPopUpView.ShowMessage(message);
        scene.view.tutorialPopUpView.mainMessageBox.onMessageEnd += HandleOnSentriesFoundMessageEnd;
    }

    private void HandleOnSentriesFoundMessageEnd() {
        scene.view.tutorialPopUpView.mainMessageBox.onMessageEnd -= HandleOnSentriesFoundMessageEnd;

        // Energy was set to zero in CheckForMessage to stop movement during the search. Here it is
        // restored to its initial value and the move hexes are hidden before the camera returns to
        // the robot over half a second.
        robot.model.SetEnergy(robot.model.InitialEnergy);
        robot.controller.ShowMoveHexList(false);

        scene.view.sceneUIView.endTurnButton.SetEnabled(true);

        scene.view.gameCamera.MoveTo(robot.model.viewTransform.position, 0.5f);
        scene.view.gameCamera.OnEndMove += HandleOnCameraEndMove;
    }

    void HandleOnCameraEndMove() {
        scene.view.gameCamera.OnEndMove -= HandleOnCameraEndMove;
        // Once the camera is back on the robot, control returns and CheckForMessage picks the
        // attack, approach or move hint.
        robot.controller.SetControllerActive(true);
        CheckForMessage();
    }

    private void ShowMoveToActiveCellMessage(AxCoord moveToHexCoord) {
        Vector3 moveToHexPosition = grid.HexToWorld(moveToHexCoord);
        // The offset from the robot to the target hex sets both the vignette's position and its
        // angle. Its midpoint places the vignette between them, and its xz direction gives the
        // angle. With the robot at (0,0,0) and the hex at (4,0,2), the offset is (4,0,2) and the
        // vignette sits at (2,0,1). The angle is the one between (1,0) and (4,2), about 26.6
        // degrees.
        Vector3 moveToHexPosition2 = moveToHexPosition - robot.view.transform.position;
        Vector3 arrowPos = robot.view.transform.position + (moveToHexPosition2 * 0.5f);
        // The message sits a quarter hex toward negative z from the target, and all positions are
        // converted to screen positions for the pop-up.
        Vector3 position = moveToHexPosition.AddZ(grid.hexSize * -0.25f);
        Vector3 screenPosition = ScreenDimension.WorldToScreenPosition(scene.view.gameCamera.cachedCamera, position);

        Vector3 screenArrowPos = ScreenDimension.WorldToScreenPosition(scene.view.gameCamera.cachedCamera, arrowPos);
        float angle = CustomMath.SignedAngle(new Vector2(1f, 0f), new Vector2(moveToHexPosition2.x, moveToHexPosition2.z));

        List<string> messageList = new List<string>();
        messageList.Add(LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_map_tutorial_1_active_cell"));

        // The vignette is drawn 1.5 times as wide as it is tall and turned by the path angle.
        scene.view.tutorialPopUpView.ShowContextMessage(screenPosition, messageList, false, screenArrowPos, angle, 1.5f, 1f, PopUpArrowPosition.Right, ScreenDimension.screenSize);
    }

    private void ShowNoEnergyVignette() {
        // With no energy left, the hint highlights the end-turn button and makes it active.
        Vector3 position = scene.view.sceneUIView.endTurnButton.transform.position;
        Vector3 vignettePosition = position;
        scene.view.tutorialPopUpView.ShowContextVignette(vignettePosition, true);
        scene.view.sceneUIView.endTurnButton.button.SetButtonActive(true);
    }

    private void OnEndTurnButtonClick() {
        scene.view.tutorialPopUpView.HideContextMessage();
        scene.view.tutorialPopUpView.HideContextVignette();
    }

    private void ShowApproachSentryMessage(AxCoord attackHexCoord) {
        Vector3 attackHexPosition = grid.HexToWorld(attackHexCoord);
        Vector3 attackHexPosition2 = attackHexPosition - robot.view.transform.position;
        Vector3 arrowPos = robot.view.transform.position + (attackHexPosition2 * 0.5f);
        // By default the message sits a quarter hex left of the target with its arrow pointing
        // right.
        Vector3 position = attackHexPosition.AddX(grid.hexSize * -0.25f);

        PopUpArrowPosition arrowPosition = PopUpArrowPosition.Right;
        // When the target is less than 2 units from the robot on z, the message moves onto the z
        // axis instead. If the robot is in the upper half of the viewport, it goes a quarter hex
        // toward negative z with an up arrow; otherwise a quarter hex toward positive z with a
        // down arrow.
        if (Mathf.Abs(attackHexPosition2.z) < 2f) {
            bool isAttackHexUpwards = (scene.view.gameCamera.cachedCamera.WorldToViewportPoint(robot.view.transform.position).y > 0.5f);

            if (isAttackHexUpwards) {
                position = attackHexPosition.AddZ(grid.hexSize * -0.25f);
                arrowPosition = PopUpArrowPosition.Up;
            } else {
                position = attackHexPosition.AddZ(grid.hexSize * 0.25f);
                arrowPosition = PopUpArrowPosition.Down;
            }
        }

        Vector3 screenPosition = ScreenDimension.WorldToScreenPosition(scene.view.gameCamera.cachedCamera, position);
        Vector3 screenArrowPos = ScreenDimension.WorldToScreenPosition(scene.view.gameCamera.cachedCamera, arrowPos);
        float angle = CustomMath.SignedAngle(new Vector2(1f, 0f), new Vector2(attackHexPosition2.x, attackHexPosition2.z));

        List<string> messageList = new List<string>();
        messageList.Add(LocalizedTextDatabase.Instance.RetrieveTextForGamePad("rb_map_tutorial_1_approach_sentry"));

        scene.view.tutorialPopUpView.ShowContextMessage(screenPosition, messageList, false, screenArrowPos, angle, 1.5f, 1f, arrowPosition, ScreenDimension.screenSize);
    }

    private void ShowAttackSentryMessage(AxCoord sentryHexCoord) {
        Vector3 sentryHexPosition = grid.HexToWorld(sentryHexCoord);
        Vector3 vignettePosition = ScreenDimension.WorldToScreenPosition(scene.view.gameCamera.cachedCamera, sentryHexPosition);

        scene.view.tutorialPopUpView.ShowContextVignette(vignettePosition, false);
    }

    private void CheckForMessage() {
        // The first call starts the sentry search: energy is set to zero, and the controller and
        // end-turn button stay locked until the sentries are found.
        if (!hasShownMapScrollMessage) {
            robot.model.SetEnergy(0);
            robot.controller.ShowMoveHexList(false);
            robot.controller.SetControllerActive(false);
            scene.view.sceneUIView.endTurnButton.SetEnabled(false);
            isLookingForSentries = true;

            hasShownMapScrollMessage = true;
            ShowMapScrollMessage1();
        } else if (grid.isAdjacent(robot.model.hexCoord, sentry1.model.hexCoord)) {
            ShowAttackSentryMessage(sentry1.model.hexCoord);
        } else if (robot.model.Energy == 0) {
            ShowNoEnergyVignette();
        } else {
            AxCoord startHexCoord = robot.model.hexCoord;
            AxCoord endHexCoord = sentry1.model.hexCoord;

            double hexCost = 0;
            // The approach hint needs a non-empty path whose reported cost fits in the current
            // energy; a cost of 3 with 2 energy falls through to the move-to hint.
            List<HexData> walkPath = grid.RetrieveNearestAdjacentHexCanWalkTo(robot.controller, robot.controller.RetrieveRobotHexCostByMap, startHexCoord, endHexCoord, out hexCost);

            // Walkable path to sentry
            if (walkPath.Count > 0 && hexCost <= robot.model.Energy) {
                AxCoord lastMoveHexCoord = walkPath.Last().hexCoord;

                ShowApproachSentryMessage(lastMoveHexCoord);
            } else {
                // Show Click Here message.

                if (!hasShownClickHereMessage) {
                    // Find the reachable hex closest to the sentry.
                    int hexCost2 = 9999;
                    // Scans every hex within Energy steps of the robot and keeps the walkable one
                    // with the smallest axial distance to sentry 1. Ties keep the first one found,
                    // and the 9999 start lets the first walkable hex win. If no hex is walkable,
                    // the robot's own hex is used.
                    AxCoord activeHexCoord = robot.model.hexCoord;
                    List<HexData> hexes = grid.RetrieveHexDataListInRadius(robot.model.hexCoord, robot.model.Energy);

                    foreach (HexData hexData in hexes) {
                        if (robot.controller.CanWalkOnHex(hexData)) {
                            int distanceSqr = HexMath.AxDistance(hexData.hexCoord.V2, sentry1.model.hexCoord.V2);

                            if (distanceSqr < hexCost2) {
                                hexCost2 = distanceSqr;
                                activeHexCoord = hexData.hexCoord;
                            }
                        }
                    }

                    ShowMoveToActiveCellMessage(activeHexCoord);
                }

            }
        }
    }
}
