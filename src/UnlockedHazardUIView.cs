/*
 * Shows a panel for a newly unlocked hazard with the given title and message. It instantiates that
 * hazard's intro tag and labels it with the localized rb_tag_ text for the lower-cased hazard id.
 * The OK handler unhooks itself and passes the stored callback to Outro.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CustomUI;

public class UnlockedHazardUIView : SlideUIMenu
{
	public Text titleLabel;
	public Text messageLabel;
	public Transform hazardTagHolder;

    public UIButton okButton;

	private Action onEndAction;
    public void Show(string title, string message, string hazardId, Action onEndAction)
	{
        this.onEndAction = onEndAction;

        titleLabel.text = title.ToUpper();
        messageLabel.text = message.ToUpper();

        GameObject hazardTagPrefab = MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveArenaIntroTagByHazardId(hazardId);
        MapIntroUIView_Tag unlockedHazardTag = (UnityEngine.Object.Instantiate(hazardTagPrefab) as GameObject).GetComponent<MapIntroUIView_Tag>();
        // The tag receives the holder through Init; it is not parented here.
        unlockedHazardTag.Init(hazardTagHolder, MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_tag_" + hazardId.ToLower()).ToUpper());

        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okButton.OnClick += OnOKButtonClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

	public void OnOKButtonClick()
	{
        okButton.OnClick -= OnOKButtonClick;

        Outro(onEndAction);
    }
}
