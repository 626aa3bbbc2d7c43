/*
 * Fronts the tutorial pop-ups: a paged main message box, a positioned context message box, a
 * standalone vignette and a context arrow. The ShowContextMessage overloads fill in defaults and
 * funnel into two calls on the context box, one without a vignette and one with it. They use
 * ScreenDimension.screenSize unless a size is given. Every message call hides the context arrow
 * first, and the standalone vignette and arrow are placed by local position.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapTutorialPopUpView : UIMenu {
    public MapTutorialPopUpMainMessageBox mainMessageBox;
    public MapTutorialPopUpContextMessageBox contextMessageBox;
    public GameObject vignette;
    public GameObject contextArrow;

    /// <summary>
    /// Hides all four parts so nothing shows until a Show call.
    /// </summary>
    public void Init() {
        mainMessageBox.gameObject.SetActive(false);
        contextMessageBox.gameObject.SetActive(false);
        vignette.SetActive(false);
        contextArrow.SetActive(false);
    }

    public void ShowMessage(string message) {
        ShowMessage(new List<string>() { message });
    }

    public void ShowMessage(List<string> messageList) {
        contextArrow.SetActive(false);

        mainMessageBox.gameObject.SetActive(true);
        mainMessageBox.showMessage(messageList);
    }

    public void ShowContextMessage(Vector3 position, string message, bool showButton, PopUpArrowPosition arrowPosition) {
        ShowContextMessage(position, message, showButton, arrowPosition, ScreenDimension.screenSize);
    }

    public void ShowContextMessage(Vector3 position, string message, bool showButton, PopUpArrowPosition arrowPosition, float screenSize) {
        contextArrow.SetActive(false);

        List<string> messageList = new List<string>() { message };

        contextMessageBox.gameObject.SetActive(true);
        // This form turns the box's own vignette off and gives it the origin, angle 0 and unit
        // scale.
        contextMessageBox.showMessage(messageList, showButton, false, Vector3.zero, 0f, 1f, 1f, position, arrowPosition, screenSize);
    }

    public void ShowContextMessage(Vector3 position, string message, bool showButton, Vector3 vignettePosition, PopUpArrowPosition arrowPosition) {
        ShowContextMessage(position, message, showButton, vignettePosition, arrowPosition, ScreenDimension.screenSize);
    }

    public void ShowContextMessage(Vector3 position, string message, bool showButton, Vector3 vignettePosition, PopUpArrowPosition arrowPosition, float screenSize) {
        List<string> messageList = new List<string>() { message };
        // Single-message forms wrap the text in a list and use no rotation and unit vignette
        // scale.
        ShowContextMessage(position, messageList, showButton, vignettePosition, 0f, 1f, 1f, arrowPosition, screenSize);
    }

    public void ShowContextMessage(Vector3 position, List<string> messageList, bool showButton, Vector3 vignettePosition, PopUpArrowPosition arrowPosition) {
        ShowContextMessage(position, messageList, showButton, vignettePosition, 0f, 1f, 1f, arrowPosition, ScreenDimension.screenSize);
    }

    public void ShowContextMessage(Vector3 position, List<string> messageList, bool showButton, Vector3 vignettePosition, float vignetteAngle, float vignetteScaleX, float vignetteScaleY, PopUpArrowPosition arrowPosition, float screenSize) {
        contextArrow.SetActive(false);

        contextMessageBox.gameObject.SetActive(true);
        contextMessageBox.showMessage(messageList, showButton, true, vignettePosition, vignetteAngle, vignetteScaleX, vignetteScaleY, position, arrowPosition, screenSize);
    }

    public void ShowContextArrow(Vector3 position) {
        ShowContextArrow(position, false);
    }

    public void ShowContextArrow(Vector3 position, bool isScreenPosition) {
        Vector3 pos = position;
        if (isScreenPosition) {
            // Screen positions are divided by the screen size to get a local position; with a
            // screen size of 2, (400,300) becomes (200,150).
            pos /= ScreenDimension.screenSize;
        }

        contextArrow.gameObject.SetActive(true);
        contextArrow.transform.localPosition = pos;
    }

    /// <summary>
    /// This vignette is a separate object from the one inside the context box.
    /// </summary>
    public void ShowContextVignette(Vector3 position, bool isScreenPosition) {
        Vector3 pos = position;
        if (isScreenPosition) {
            pos /= ScreenDimension.screenSize;
        }

        vignette.SetActive(true);
        vignette.transform.localPosition = pos;
    }

    public void HideMessage() {
        mainMessageBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only deactivates the box; its onClick listeners stay attached until the next showMessage
    /// clears them.
    /// </summary>
    public void HideContextMessage() {
        contextMessageBox.gameObject.SetActive(false);
    }

    public void HideContextArrow() {
        contextArrow.gameObject.SetActive(false);
    }

    public void HideContextVignette() {
        vignette.SetActive(false);
    }
}
