/*
 * Help mode. On entry it hides the battle cursor and shows the help overlay and background fade.
 * It creates a mouse cursor and a gamepad cursor, both wired to show or hide a robot info pop-up
 * and to close the mode. Update drives whichever cursor matches the input mode, or closes on
 * Escape. Every close path here runs a coroutine that switches the scene model's machine to
 * RBPlayState after 0.05 s. Exit removes the subscriptions, hides the pop-up and overlay, and
 * destroys the gamepad cursor.
 */
using System.Collections;

using UnityEngine;

public class RBHelpModeState : RBState
{
    private RBHelpModeCursor helpModeCursor;
    
    private RBHelpModeGamePadCursor helpModeGamePadCursor;

    public override void Enter()
    {
        base.Enter();
        
        context.scene.controller.cursor.SetActive(false);
        context.scene.view.view.gameHUDView.helpMode.gameObject.SetActive(true);
        context.scene.view.view.battlefield.SetBackgroundFadeVisible(true);
        context.scene.view.view.dock.SetComboTagActive(false, false);

        // Both cursors are created anew on each entry, so handlers from a previous entry are not
        // attached to them.
        helpModeCursor = new RBHelpModeCursor(Camera.main);
        helpModeGamePadCursor = new RBHelpModeGamePadCursor(context.scene);
        
        //Help Mode Cursor.
        helpModeCursor.OnShowRobotInfo -= HandleOnShowRobotInfo;
        // Each handler is removed before it is added, so it ends up subscribed once.
        helpModeCursor.OnHideRobotInfo -= HandleOnHideRobotInfo;
        helpModeCursor.OnCancel -= HandleOnCursorCancel;
        
        helpModeCursor.OnShowRobotInfo += HandleOnShowRobotInfo;
        helpModeCursor.OnHideRobotInfo += HandleOnHideRobotInfo;
        helpModeCursor.OnCancel += HandleOnCursorCancel;
        
        //Help Mode GamePad Cursor.
        helpModeGamePadCursor.OnShowRobotInfo -= HandleOnShowRobotInfo;
        helpModeGamePadCursor.OnHideRobotInfo -= HandleOnHideRobotInfo;
        // The gamepad cursor's cancel goes to HandleOnEnd while the mouse cursor's goes to
        // HandleOnCursorCancel; both lead to CloseHelpMode.
        helpModeGamePadCursor.OnCancel -= HandleOnEnd;
        
        helpModeGamePadCursor.OnShowRobotInfo += HandleOnShowRobotInfo;
        helpModeGamePadCursor.OnHideRobotInfo += HandleOnHideRobotInfo;
        helpModeGamePadCursor.OnCancel += HandleOnEnd;
        
        // Applying the current input mode once before subscribing sets up the gamepad cursor and
        // the flee and taunt buttons without waiting for a change.
        HandleOnInputModeChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputModeChange;
    }
    
    public override void Exit()
    {
        base.Exit();

        context.scene.view.view.battlefield.SetBackgroundFadeVisible(false);
        
        // Turns off the flee and taunt button interaction that HandleOnInputModeChange switched
        // on.
        context.scene.view.view.battlefield.SetFleeButtonInteractableActive(false);
        context.scene.view.view.battlefield.SetTauntButtonInteractableActive(false);
        
        //Help Mode Cursor.
        helpModeCursor.OnShowRobotInfo -= HandleOnShowRobotInfo;
        helpModeCursor.OnHideRobotInfo -= HandleOnHideRobotInfo;
        helpModeCursor.OnCancel -= HandleOnCursorCancel;
        
        //Help Mode GamePad Cursor.
        helpModeGamePadCursor.OnShowRobotInfo -= HandleOnShowRobotInfo;
        helpModeGamePadCursor.OnHideRobotInfo -= HandleOnHideRobotInfo;
        helpModeGamePadCursor.OnCancel -= HandleOnEnd;
        
        // Unsubscribing here stops input-mode changes from touching the battlefield buttons after
        // help mode has closed.
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputModeChange;
        
        context.scene.view.view.uiPanels.infoPopUpView.HideHelpModeRobotInfo();
        context.scene.view.view.gameHUDView.helpMode.SetOff();
        
        // The gamepad cursor is destroyed only after its handlers have been removed.
        helpModeGamePadCursor.Destroy();
    }
    
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Escape takes priority over cursor updates in the frame it is pressed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ExitHelpModeState());
        }
        else if(PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode)
        {
            helpModeGamePadCursor.UpdateCursor();
        }
        else
        {
            helpModeCursor.UpdateCursor();
        }
    }
    
    private void HandleOnInputModeChange(InputMode inputMode)
    {
        // Init runs each time gamepad mode is applied; in other modes only the buttons are set.
        if(inputMode == InputMode.Gamepad)
        {
            helpModeGamePadCursor.Init();
        }

        // Flee is always made interactive, while taunt follows the HUD's showTauntButton flag.
        bool showTauntButton = context.scene.view.view.gameHUDView.showTauntButton;
        context.scene.view.view.battlefield.SetFleeButtonInteractableActive(true);
        context.scene.view.view.battlefield.SetTauntButtonInteractableActive(showTauntButton);
    }
    
    private void HandleOnShowRobotInfo(RBRobotSlotView robotSlotView)
    {
        Camera camera = context.scene.view.view.camerasManager.battleCamera;
        // The pop-up is placed at the slot's world position projected to screen space through the
        // battle camera.
        Vector3 point = ScreenDimension.WorldToScreenPosition(camera, robotSlotView.transform.position);
        context.scene.view.view.uiPanels.infoPopUpView.ShowHelpModeRobotInfo(robotSlotView, point);
    }
    
    private void HandleOnHideRobotInfo()
    {
        context.scene.view.view.uiPanels.infoPopUpView.HideHelpModeRobotInfo();
    }
    
    private void HandleOnCursorCancel()
    {
        CloseHelpMode();
    }
    
    private void HandleOnEnd()
    {
        CloseHelpMode();
    }
    
    private void CloseHelpMode()
    {
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ExitHelpModeState());
    }
    
    private IEnumerator ExitHelpModeState()
    {
        // The state change happens 0.05 s after the request, on the scene model's machine.
        yield return new WaitForSeconds(0.05f);
        context.scene.model.StateMachine.ChangeState("RBPlayState");
    }
}
