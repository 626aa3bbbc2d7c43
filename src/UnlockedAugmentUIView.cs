/*
 * Shows a panel for newly unlocked augments. Each image slot gets a randomly picked augment icon
 * until the id list runs out, and the remaining slots are hidden. The OK handler unhooks itself
 * and passes the stored callback to Outro.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CustomUI;

public class UnlockedAugmentUIView : SlideUIMenu
{
    public Text titleLabel;
    public Text messageLabel;
    public Image[] augmentList;

    public UIButton okButton;

    private Action onEndAction;

    public void Show(string title, string message, List<string> augmentIdList, Action onEndAction)
    {
        this.onEndAction = onEndAction;

        titleLabel.text = title.ToUpper();
        messageLabel.text = message.ToUpper();


        for (int i = 0; i < augmentList.Length; i++)
        {
            // Each chosen id is removed, so picks never repeat and the caller's list ends up
            // emptied. For example, two ids and four slots fill two slots in random order and hide
            // the other two.
            bool isAugShown = augmentIdList.Count > 0;
            Image augmentImage = augmentList[i];

            if (isAugShown)
            {
                int index = UnityEngine.Random.Range(0, augmentIdList.Count);
                string augmentId = augmentIdList[index];
                augmentImage.sprite = Instantiate(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(augmentId));
                augmentIdList.RemoveAt(index);
            }

            augmentImage.gameObject.SetActive(isAugShown);
        }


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
