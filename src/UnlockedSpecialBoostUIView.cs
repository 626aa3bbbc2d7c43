/*
 * Shows the new special-boost panel. Show derives the name and description keys from the boost id
 * and sets the large boost icon directly. The OK handler unhooks itself and passes the stored
 * callback to Outro.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class UnlockedSpecialBoostUIView : SlideUIMenu
{
    public Text newBoostLabel;

    public Transform boostDiscHolder;
    public Image boostSprite;

    public Text newLabel;
    public Text boostNameLabel;
    public TMPro.TextMeshProUGUI boostDescLabel;

    public UIButton okButton;

    private Action onEndAction;
    public void Show(string boostId, Action onEndAction)
    {
        this.onEndAction = onEndAction;

        newBoostLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_specialBoost").ToUpper();
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());

        newLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new").ToUpper();

        // Unlike the arena panel, the id is used as given without lower-casing. For example,
        // Shield looks up rb_Shield_card_popup_title.
        boostNameLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + boostId + "_card_popup_title").ToUpper();
        boostDescLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + boostId + "_card_popup_desc").ToUpper();
        boostSprite.sprite = MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.RetrieveSpecialBoostLargeIconById(boostId);

        okButton.OnClick += OnOKButtonClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    public void OnOKButtonClick()
    {
        okButton.OnClick -= OnOKButtonClick;

        Outro(onEndAction);
    }
}
