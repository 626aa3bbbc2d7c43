/*
 * Menu that slides in and out with Intro and Outro animation states and matching sounds. Outro
 * waits a fixed half second, then End hides the menu and raises OnEnd, followed by the optional
 * per-call action. The two position methods move the Panel child offscreen or back and set the
 * darkOverlay colour.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public abstract class SlideUIMenu : UIMenu
{
    public AnimationHandler2 animatorHandler;

    private Action onEndAction;

    public event Action OnEnd;

    protected void Intro()
    {
        animatorHandler.Play("Intro");

        this.gameObject.SetActive(true);

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn,
            MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);

    }

    protected void Outro()
    {
        Outro(null);
    }

    protected void Outro(Action onEndAction)
    {
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideOut,
            MonoSingleton<GeneralAudioDatabase>.Instance.SlideOutLevel);
        this.onEndAction = onEndAction;
        animatorHandler.Play("Outro");

        // Runs on a proxy object, so the wait is not tied to this menu's own active state.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateOutro());

    }

    IEnumerator UpdateOutro()
    {
        // Fixed delay, not read from the animation length.
        yield return new WaitForSeconds(0.5f);
        End();
    }

    void End()
    {
        if (this.gameObject != null)
            this.gameObject.SetActive(false);

        if (OnEnd != null)
        {
            OnEnd();
        }

        if (onEndAction != null)
        {
            onEndAction();
        }

    }

    /// <summary>
    /// Uses world position: the panel starts 1500 units up with a fully transparent overlay.
    /// </summary>
    public override void SetInstantiatePosition()
    {
        Transform panel = TransformX.FindInChildren(transform, "Panel");
        Transform overlay = TransformX.FindInChildren(transform, "darkOverlay");

        if (panel != null)
            panel.position = new Vector3(0, 1500, 0);

        if (overlay != null)
            overlay.GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }

    public override void SetOriginalPosition()
    {
        Transform panel = TransformX.FindInChildren(transform, "Panel");
        Transform overlay = TransformX.FindInChildren(transform, "darkOverlay");

        if (panel != null)
            panel.position = new Vector3(0, 0, 0);

        // Half-transparent white overlay when shown.
        if (overlay != null)
            overlay.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
    }
}
