/*
 * Hosts the battle's info pop-ups (basic, map robot, combo, help-mode robot) and a timed error
 * box. Most public methods simply forward to the matching sub-view's Show or Hide. Init hides
 * every element. The error box keeps its own countdown, which Update runs down each frame.
 */
using System;
using TMPro;
using UnityEngine;

public class RBInfoAndErrorUIView : UIMenu
{
    /// <summary>
    /// Seconds an error stays visible when it is not clicked away.
    /// </summary>
    private const float ErrorShowTime = 2.5f;

    // Properties ------------------------

    public GameObject errorMessageBox;
    public TextMeshProUGUI errorMessageLabel;

    public RBBasicInfoPopUpView basicPopUp;
    public RBComboInfoPopUpView comboPopUp;
    public RBHelpModeRobotInfo helpModeRobotInfo;
    public RBRobotInfoPopUpView robotPopUp;

    /// <summary>
    /// The flag and the remaining time together drive the per-frame countdown in Update.
    /// </summary>
    private bool isErrorPopUpVisible;
    private float errorPopUpTime;

    // Unity Methods ---------------------
    private void Update()
    {
        if (isErrorPopUpVisible) {
            errorPopUpTime -= Time.deltaTime;
            // The error hides either when its time runs out or on any left mouse press, whichever
            // comes first.
            if (errorPopUpTime <= 0 || Input.GetMouseButtonDown(0)) {
                HideError();
            }
        }
    }

    // Callable Methods ------------------
    public void Init()
    {
        HideBasicPopUp();
        HideMapRobotPopUp();
        HideComboPopUp();
        HideHelpModeRobotInfo();
        HideError();
    }

    // Public Methods [Basic PopUp] ------
    public void ShowBasicPopUp(IInfoPopUpInteractable infoPopUpInteractable, Vector3 messageBoxPosition)
    {
        basicPopUp.Show(infoPopUpInteractable, messageBoxPosition);
    }

    // Public Methods [Robot PopUp] ------
    public void ShowMapRobotPopUp(IInfoPopUpInteractable infoPopUpInteractable, Vector3 messageBoxPosition)
    {
        robotPopUp.Show(infoPopUpInteractable, messageBoxPosition);
    }

    // Public Methods [Combo PopUp] ------
    public void ShowComboPopUp(ComboPopUpData comboPopUpData, Vector3 screenPosition)
    {
        comboPopUp.Show(comboPopUpData, screenPosition);
    }

    // Public Methods [Hide] -------------
    public void HideBasicPopUp()
    {
        basicPopUp.Hide();
    }

    public void HideMapRobotPopUp()
    {
        robotPopUp.Hide();
    }

    public void HideComboPopUp()
    {
        comboPopUp.Hide();
    }

    // Public Methods [Help Mode Robot Info] ------
    public void ShowHelpModeRobotInfo(RBRobotSlotView robotSlotView, Vector3 screenPosition)
    {
        // The help-mode panel receives the slot view's model, not the slot view itself.
        helpModeRobotInfo.Show(robotSlotView.model, screenPosition);
    }

    public void HideHelpModeRobotInfo()
    {
        helpModeRobotInfo.Hide();
    }

    // Public Methods [Error] ------------
    public void ShowError(string errorMessage)
    {
        errorMessageLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(errorMessage);
        // Showing a new error restarts the full 2.5 s countdown, even if an earlier error was
        // still showing.
        errorPopUpTime = ErrorShowTime;
        isErrorPopUpVisible = true;
        errorMessageBox.SetActive(true);
    }

    public void HideError()
    {
        isErrorPopUpVisible = false;
        errorMessageBox.SetActive(false);
    }
}
