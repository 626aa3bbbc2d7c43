/*
 * A narrative option button with two layouts: a cost layout when the option has a money price, and
 * a plain-text layout otherwise. A click raises OnChoiceClick with the option's data.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNarrativeChoiceButton : CustomUI.UISelectableButton {

	public Text noMoneyMessageLabel;
	public Text moneyMessageLabel;
	public Text moneyLabel; 

	public GameObject moneyLayer;
	public GameObject noMoneyLayer;
	public GameObject disabled; 

	NarrativeOptionData optionData;

	public event System.Action<NarrativeOptionData> OnChoiceClick;

	public void Init(NarrativeOptionData optionData) {

		this.optionData = optionData;

		// A money value of 0 selects the plain-text layout. Only that layout can carry the
		// required-augment note.
		if(optionData.money == 0) {
			string text = optionData.text;
			if(!string.IsNullOrEmpty(optionData.augment)) {
				// The note uses the name of the first augment returned for the required category,
				// put in place of "#augmentName".
				AugmentData augmentData = AugmentDatabase.RetrieveAugmentListByCategory(optionData.augment) [0];
				string augmentMessage = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_requiresAugment");
				augmentMessage = augmentMessage.Replace("#augmentName", augmentData.name);
				text = text + " (" + augmentMessage + ")";
			}

			noMoneyMessageLabel.text = text.ToUpper ();
			moneyLayer.SetActive(false);
			noMoneyLayer.SetActive(true);
		}
		else {
			moneyMessageLabel.text = optionData.text.ToUpper ();
			moneyLabel.text = optionData.money.ToString();
			moneyLayer.SetActive(true);
			noMoneyLayer.SetActive(false);
		}

		// Re-init drops every earlier subscriber and click handler. Callers must subscribe again
		// after Init, and ShowChoices does so only for enabled buttons.
		OnChoiceClick = null;
		clearButtonClick ();
		OnClick += OnChoiceButtonClick;
	}

	public void SetEnabled(bool isEnabled) {
		SetButtonActive(isEnabled);
		// The disabled overlay is the inverse of the button's active state.
		disabled.SetActive(!isEnabled);
	}

	void OnChoiceButtonClick() {
		if(OnChoiceClick != null) {
			OnChoiceClick (optionData);
		}
	}

}
