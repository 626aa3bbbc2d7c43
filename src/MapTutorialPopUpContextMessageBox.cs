/*
 * Shows a positioned hint box that pages through a list of messages, with an optional vignette and
 * an arrow placed at an anchor chosen by PopUpArrowPosition. showMessage lays everything out and
 * plays the intro. With a button, each click shows the next page and the last click plays the
 * outro. DoEnd hides the box and raises onClick.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections.Generic;
using CustomUI;
public class MapTutorialPopUpContextMessageBox : UIPopUp {
    public event Action onClick;

    public TextMeshProUGUI noButtonMessageLabel;
    public TextMeshProUGUI messageLabel;
    public GameObject arrow;
    public Transform[] arrowPositions;
    public Transform[] pivotPositions;
    public UIButton[] buttonPositions;
    public GameObject vignette;

    private List<string> messageList;
    private int currentMessageIndex;

    public void showMessage(List<string> messageList, bool showButton, bool showVignette, Vector3 vignettePosition, float vignetteAngle, float vignetteScaleX, float vignetteScaleY, Vector3 messagePosition, PopUpArrowPosition position, float screenSize) {
        // Incoming positions are scaled by screenSize before use; messageList needs at least one
        // entry, because the first page is read at once.
        messagePosition *= screenSize;
        vignettePosition *= screenSize;

        // Clears listeners left over from the previous hint, so callers must subscribe after this
        // call.
        onClick = null;

        this.messageList = messageList;
        currentMessageIndex = 0;
        SetMessage(LocalizedTextDatabase.Instance.ToUpper(messageList[currentMessageIndex]));
        vignette.SetActive(showVignette);

        foreach (UIButton button in buttonPositions) {
            button.GetComponentInChildren<UiTextButton>().SetText(LocalizedTextDatabase.Instance.Get("rb_next").ToUpper());
            button.gameObject.SetActive(showButton);
            button.OnClick += onClick;
            // onButtonClick is removed before it is added again, so repeated calls never stack it
            // on the same button.
            button.OnClick -= onButtonClick;
            if (showButton) {
                button.OnClick += onButtonClick;
            }
        }

        noButtonMessageLabel.gameObject.SetActive(!showButton);
        messageLabel.gameObject.SetActive(showButton);

        // The enum value indexes arrowPositions and pivotPositions, so both arrays need an entry
        // for every value used.
        arrow.transform.parent = arrowPositions[(int)position];
        arrow.transform.localPosition = Vector3.zero;
        arrow.transform.localRotation = Quaternion.identity;

        // Moves the box so the chosen pivot lands on messagePosition. With the box at (100,0), the
        // pivot at (80,-20) and a target of (300,200), the offset is (20,20) and the box moves to
        // (320,220).
        Vector3 pivotToMessageOffset = base.transform.position - pivotPositions[(int)position].position;
        base.transform.position = messagePosition + pivotToMessageOffset;

        if (showButton) {
            setButtonPosition(position);
        }

        vignette.transform.position = vignettePosition;
        vignette.transform.localScale = new Vector3(vignetteScaleX, vignetteScaleY, 0f);
        vignette.transform.rotation = QuaternionX.Rotate(Quaternion.identity, Vector3.forward * vignetteAngle, Space.Self);

        Intro();
    }

    private void SetMessage(string message) {
        messageLabel.text = message;
        noButtonMessageLabel.text = message;
    }

    private void onButtonClick() {
        if (currentMessageIndex >= messageList.Count - 1) {
            foreach (UIButton button in buttonPositions) {
                button.OnClick -= onClick;
            }

            Outro();
        } else {
            currentMessageIndex++;
            SetMessage(LocalizedTextDatabase.Instance.ToUpper(messageList[currentMessageIndex]));
        }
    }

    private void setButtonPosition(PopUpArrowPosition position) {
        // Arrows on the right side use button 0, and every other arrow uses button 1.
        bool isLeft = position == PopUpArrowPosition.DownRight || position == PopUpArrowPosition.UpRight || position == PopUpArrowPosition.Right;
        buttonPositions[0].gameObject.SetActive(isLeft);
        buttonPositions[1].gameObject.SetActive(!isLeft);
    }

    protected override void DoEnd() {
        gameObject.SetActive(false);
        onClick?.Invoke();
    }

    public void removeListeners() {
        onClick = null;
    }
}
