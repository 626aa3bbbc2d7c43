/*
 * Shows a panel announcing a newly unlocked tag. Show sets the title and message and hides every
 * icon. A text tag writes its text onto the text disc; any other type shows the image disc and its
 * matching icon. The OK handler unhooks itself and passes the stored callback to Outro.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CustomUI;

public class UnlockedTagUIView : SlideUIMenu
{
    public Text panelTitle;
    public Text newLabel;
    public Text panelMessage;

    public GameObject imageTagDisc;
    public GameObject textTagDisc;

    public GameObject iconMultiplayer;
    public GameObject iconCrown;
    public GameObject iconQuickBattles;
    public GameObject iconLabyrinth;
    public GameObject iconIslands;
    public GameObject iconDeadlyMode;
    SpriteRenderer crownImage;

    public TMPro.TextMeshProUGUI panelTag;

    public UIButton okButton;

    private Action onEndAction;
    public void Show(string title, string message, string tag, Action onEndAction, TagIcon type = TagIcon.TextTag)
    {
        this.onEndAction = onEndAction;

        panelTitle.text = title.ToUpper();
        panelMessage.text = message.ToUpper();

        // All icons are hidden first, so a reused panel never shows an icon left from an earlier
        // call.
        iconMultiplayer.SetActive(false);
        iconCrown.SetActive(false);
        iconQuickBattles.SetActive(false);
        iconLabyrinth.SetActive(false);
        iconIslands.SetActive(false);
        iconDeadlyMode.SetActive(false);

        // TextTag is the default type, so callers passing only text get the text disc.
        if (type == TagIcon.TextTag)
        {
            panelTag.text = tag.ToUpper();
            imageTagDisc.SetActive(false);
            textTagDisc.SetActive(true);
        }
        else
        {
            imageTagDisc.SetActive(true);
            textTagDisc.SetActive(false);

            switch (type)
            {
                case TagIcon.Crown:
                    iconCrown.SetActive(true);
                    var crown = iconCrown.GetComponent<Image>();
                    // For crown tags, the tag argument is a hex colour string that tints the
                    // crown, not display text.
                    crown.color = ColorX.HexToColor(tag);
                    break;
                case TagIcon.Multiplayer:
                    iconMultiplayer.SetActive(true);
                    break;
                case TagIcon.QuickBattles:
                    iconQuickBattles.SetActive(true);
                    break;
                case TagIcon.Labyrinth:
                    iconLabyrinth.SetActive(true);
                    break;
                case TagIcon.Islands:
                    iconIslands.SetActive(true);
                    break;
                case TagIcon.DeadlyMode:
                    iconDeadlyMode.SetActive(true);
                    break;
            }

            // The slide-in sound plays only on the icon path, so a text tag appears silently.
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
        }
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        newLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new").ToUpper();

        
        okButton.OnClick += OnOKButtonClick;
    }

    public void OnOKButtonClick()
    {
        okButton.OnClick -= OnOKButtonClick;

        Outro(onEndAction);
    }
}
