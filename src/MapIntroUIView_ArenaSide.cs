/*
 * Builds one arena panel for the map-intro screens and reports the player's pick through OnChosen
 * and OnGamepadSelect. Init fills in the localized name and the reward, places the map's disc
 * prefab, hands the hazard list to the properties view and wires the choose button. Init must run
 * before any button event can fire. The button label is rebuilt from arenaSideButtonMessage and
 * showIcon whenever either one changes or the input method changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TouchScript.Gestures;
using TMPro;

public class MapIntroUIView_ArenaSide : MonoBehaviour {

	public Text arenaName;
	public Text rewardTitle;
	public Text rewardLabel;
	public Transform arenaLocationDisc;
	public TextMeshProUGUI mapProperty;
	public TextMeshProUGUI battleProperty;
	public MapIntroUIView_Properties hazards;

	public CustomUI.UIButton chooseButton;
	public TextMeshProUGUI chooseButtonLabel; 

	public MapProperties mapProperties; 

	/// <summary>
	/// Kept so the label can be rebuilt later, when the input mode or showIcon changes.
	/// </summary>
	private string arenaSideButtonMessage;
	/// <summary>
	/// When true, the label gets a gamepad-icon prefix, if the icon helper returns one for the
	/// current input.
	/// </summary>
	private bool showIcon;


	public event System.Action<MapProperties> OnChosen;
	public event System.Action<MapProperties> OnGamepadSelect;

	void OnDestroy() {
		// The singleton is checked here because it may no longer exist when this object is
		// destroyed; the Init path has no such check.
		if(PersistentMonoSingleton<UIInputManager>.Instance != null) {
			PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleInputMethodChange;
		}
		chooseButton.OnClick  -= HandleOnChooseButtonClick;
		chooseButton.OnGamepadSelect -= HandleOnChooseButtonSelected;
	}		

	public void Init(MapProperties mapProperties, string arenaSideButtonMessage) {
		this.mapProperties = mapProperties;

		// The map id in lowercase forms the middle of the localization key, for example
		// "rb_arena_" + prefix + "_name".
		string prefix = mapProperties.mapId.ToString().ToLower();
		string mapName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_arena_" + prefix + "_name");
		arenaName.text = mapName.ToUpper();

		Debug.Log ("Panel " + prefix);

		rewardTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_reward").ToUpper();
		// SetReward computes the reward from the current tournament's data and returns it, so the
		// label shows that value.
		int reward = mapProperties.SetReward(Main.Instance.currentTournament.tournamentData);
		rewardLabel.text = reward.ToString();

		Debug.Log ("Total: " + reward);

		mapProperty.text = string.Empty;
		battleProperty.text = string.Empty;

		// Each call adds a new disc prefab under arenaLocationDisc, reset to the local origin at
		// unit scale so it sits centred in the holder.
		GameObject mapIdSprite = Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveArenaIntroDiscByMapId(mapProperties.mapId));
		mapIdSprite.transform.SetParent(arenaLocationDisc);
		mapIdSprite.transform.localPosition = Vector3.zero;
		mapIdSprite.transform.localScale = Vector3.one;

		hazards.Init(mapProperties);

		showIcon = true; 
		SetButtonText(arenaSideButtonMessage);
		// Each handler is removed and then added again, so calling Init more than once leaves
		// exactly one subscription.
		chooseButton.OnClick  -= HandleOnChooseButtonClick;
		chooseButton.OnClick  += HandleOnChooseButtonClick;
		chooseButton.OnGamepadSelect -= HandleOnChooseButtonSelected;
		chooseButton.OnGamepadSelect += HandleOnChooseButtonSelected;

		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleInputMethodChange;
		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleInputMethodChange;
	}

	void HandleInputMethodChange(InputMode inputMode) {
		UpdateButtonText();
	}

	void SetButtonText(string arenaSideButtonMessage) {
		this.arenaSideButtonMessage = arenaSideButtonMessage;
		UpdateButtonText();
	}

	void UpdateButtonText() {

		string buttonText = string.Empty;
		if(showIcon) {
			// The trailing " " argument separates the icon tag from the message that follows it.
			buttonText += GamePadTextIconHandler.RetrieveGamePadIconSpriteTagIfApplicable(InputController.ButtonName.Action1, string.Empty, " ");
		}
		buttonText += arenaSideButtonMessage;
		chooseButtonLabel.text = buttonText;
	}

	void HandleOnChooseButtonClick() {
		if(OnChosen != null) {
			OnChosen(mapProperties);
		} 
	}
		
	void HandleOnChooseButtonSelected() {
		if(OnGamepadSelect != null) {
			OnGamepadSelect(mapProperties);
		} 
	}

	/// <summary>
	/// RMChooseArenaUIView calls this so that only the gamepad-selected side shows the action icon.
	/// </summary>
	public void SetShowIcon(bool show) {
		showIcon = show;
		UpdateButtonText();
	}
}
