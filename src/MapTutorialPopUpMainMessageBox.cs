/*
 * Shows a full message box that pages through a list of messages with a Next button, plays its
 * outro after the last page and raises onMessageEnd from DoEnd.
 */
using UnityEngine;
using TMPro;
using CustomUI;
using System;
using System.Collections.Generic;
public class MapTutorialPopUpMainMessageBox : UIPopUp {
    public event Action onMessageEnd;
    public TextMeshProUGUI messageLabel;
    public UIButton button;

    private List<string> messageList;
    private int currentMessageIndex;

    public void showMessage(List<string> messageList) {
        // Listeners from an earlier message are dropped here, so callers subscribe to onMessageEnd
        // after calling this.
        onMessageEnd = null;

        this.messageList = messageList;
        currentMessageIndex = 0;
        messageLabel.text = LocalizedTextDatabase.Instance.ToUpper(messageList[currentMessageIndex]);

        Intro();

        button.GetComponentInChildren<UiTextButton>().SetText(LocalizedTextDatabase.Instance.Get("rb_next").ToUpper());
        button.OnClick += onClick;
    }

    private void onClick() {
        // With a single page, the first click already plays the outro.
        if (currentMessageIndex >= messageList.Count - 1) {
            button.OnClick -= onClick;
            Outro();
        } else {
            currentMessageIndex++;
            messageLabel.text = LocalizedTextDatabase.Instance.ToUpper(messageList[currentMessageIndex]);
        }
    }

    protected override void DoEnd() {
        gameObject.SetActive(false);
        onMessageEnd?.Invoke();
    }
}
