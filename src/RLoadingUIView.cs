/*
 * Loading overlay showing a card hint, which either fades in, fades out or appears at once. FadeIn
 * and FadeOut set a direction and starting alpha, and Update moves the canvas group's alpha until
 * the end is reached, then calls the stored completion action once. Outside a fade, while the skip
 * button is visible, any left mouse press raises OnSkip just as the button does.
 */
using UnityEngine;
using I2.Loc;
using System;
using TMPro;
using CustomUI;

public class RLoadingUIView : UIMenu
{

    /// <summary>
    /// +1 fades in, -1 fades out; it sets the sign of each frame's alpha step.
    /// </summary>
    private int fade;

    private bool onFade;
    private float alpha;

    public event Action OnSkip;

    public TextMeshProUGUI loadingTitle;
    public RLoadingUI_CardInfo cardInfo;

    public UIButton skipButton;

    public CanvasGroup canvasGroup;

    Action onEndAction;

    public void FadeIn(RBActionCard actionCard, Action onEndAction)
    {
        fade = 1;
        onFade = true;
        alpha = 0;
        canvasGroup.alpha = alpha;
        Init(actionCard, false, onEndAction);

        MonoSingleton<AudioManager>.Instance.FadeOutMusic();
    }

    public void FadeOut(RBActionCard actionCard, Action onEndAction)
    {
        fade = -1;
        onFade = true;
        alpha = 1;
        canvasGroup.alpha = alpha;

        Init(actionCard, false, onEndAction);
    }

    public void Show(RBActionCard actionCard, bool showSkipButton)
    {
        onFade = false;
        Init(actionCard, showSkipButton, null);
    }

    void Init(RBActionCard actionCard, bool showSkipButton, Action onEndAction)
    {
        this.onEndAction = onEndAction;

        skipButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_skip").ToUpper());

        loadingTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_loading").ToUpper();

        cardInfo.Init(actionCard);

        skipButton.gameObject.SetActive(showSkipButton);
    }

    void Awake()
    {
        skipButton.OnClick += HandleOnSkipButtonClick;
    }

    void OnDestroy()
    {
        skipButton.OnClick -= HandleOnSkipButtonClick;
    }


    void Update()
    {
        if (onFade)
        {
            // Alpha moves 2 per second, so a full fade takes about half a second; it can overshoot
            // slightly past 0 or 1 on the last frame.
            alpha += Time.deltaTime * fade * 2;
            canvasGroup.alpha = alpha;

            // && binds tighter than ||, so this reads as (fading in and reached 1) or (fading out
            // and reached 0).
            if (fade > 0 && alpha >= 1 || fade < 0 && alpha <= 0)
            {
                onFade = false;
                // Fades need a non-null onEndAction; Show passes null but also clears onFade, so
                // this line is not reached then.
                onEndAction();
            }
        }

        if (!onFade && skipButton.gameObject.activeSelf)
        {
            if(Input.GetMouseButtonDown(0))
            {
                HandleOnScreenClick();
            }
        }
    }

    void HandleOnScreenClick()
    {
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Click, MonoSingleton<GeneralAudioDatabase>.Instance.ClickLevel, false);
        HandleOnSkipButtonClick();
    }

    void HandleOnSkipButtonClick()
    {
        if(OnSkip != null)
        {
            OnSkip();
        }
    }

    public void ShowSkipButton()
    {
        skipButton.gameObject.SetActive(true);
    }
}
