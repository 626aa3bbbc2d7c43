/*
 * Overlay that shows either a plain message or a user message with a name, eases in with a slide
 * sound, and raises OnEnd when an EaseOut animation finishes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TurnOverlayMenuUIView : UIMenu {

    public GameObject message;
    public GameObject userMessage;

    public Text userMessageLabel;
    public Text userNameLabel;

    public Text messageLabel;

    AnimationHandler2 animationHandler;

    public event Action OnEnd;

    public void Init()
    {
        animationHandler = GetComponent<AnimationHandler2>();
        // Caches the animation handler and starts hidden; both Show methods need this handler.
        Hide();
    }

    public void ShowMessage(string message)
    {
        // Exactly one of the two panels is visible at a time.
        this.message.SetActive(true);
        this.userMessage.SetActive(false);

        messageLabel.text = message.ToUpper();
        // The object is activated before playing, since the animation handler sits on it.
        gameObject.SetActive(true);
        animationHandler.Play("EaseIn");

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }

    public void ShowUserMessage(string userMessage, string userName)
    {
        this.message.SetActive(false);
        this.userMessage.SetActive(true);

        userMessageLabel.text = userMessage.ToUpper();
        userNameLabel.text = userName.ToUpper();

        gameObject.SetActive(true);
        animationHandler.Play("EaseIn");

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnAnimationEnd(string animationName)
    {
        // Only EaseOut completion raises OnEnd; finishing EaseIn does nothing, and Hide does not
        // raise it.
        if(animationName == "EaseOut")
        {
            if(OnEnd != null)
            {
                OnEnd();
            }
        }
    }
}
