/*
 * A slide-in overlay that announces a new card, showing either a face-down back or the card
 * itself, with a title and message. Init sets the labels and close handling, ShowMessage slides
 * the overlay in, and the close button slides it out.
 */
using UnityEngine;
using TMPro;
using CustomUI;

public class NewCardMessageOverlay : SlideUIMenu {
	public GameObject cardBack;
	public RBInfoUICardView cardView;
	public TextMeshProUGUI newLabel;
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI messageLabel;
	public UIButton closeButton;

	public void Init() {
		newLabel.text = LocalizedTextDatabase.Instance.Get("rb_new").ToUpper();
		closeButton.GetComponentInChildren<UiTextButton>().SetText(LocalizedTextDatabase.Instance.Get("rb_close").ToUpper());
		closeButton.OnClick += OnCloseButtonClick;
	}

	public void ShowMessage(string title, string message, RBActionCard actionCard, bool showBack) {
		titleLabel.text = title;
		messageLabel.text = message;
		// actionCard is only read in the face-up branch.
		if (showBack) {
			cardBack.SetActive(true);
			cardView.gameObject.SetActive(false);
		} else {
			cardBack.SetActive(false);
			cardView.gameObject.SetActive(true);
			cardView.UpdateData(actionCard, actionCard.FuelValue);
		}
		Intro();
	}

	void OnCloseButtonClick() {
		Outro();
	}
}
