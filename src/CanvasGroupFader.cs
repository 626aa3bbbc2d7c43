/*
 * Fades a CanvasGroup's alpha over Duration seconds by counting a timer down in Update, and hides
 * the object when a fade-out finishes. FadeOut and FadeIn start a run, and FadeComplete reports
 * when none is running.
 */
using UnityEngine;

public class CanvasGroupFader : MonoBehaviour {

    private enum State {
        None,
        FadeOut,
        FadeIn
    }

    public float Duration;

    private CanvasGroup canvasGroup;
    private State currentState;
    private float currentTime;

    public bool FadeComplete {
        get { return currentState == State.None; }
    }

    private void Awake () {
        this.canvasGroup = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    private void Update () {
        if (this.currentTime > 0) {
            this.currentTime -= Time.deltaTime;
            // Fraction of the fade still to go. With Duration 0.5 and 0.2 s elapsed, 0.3/0.5 =
            // 0.6, so a fade-out shows alpha 0.6 and a fade-in shows 0.4.
            float normalizedTime = Mathf.Clamp01(this.currentTime / this.Duration);

            switch (this.currentState) {
                case State.FadeOut:
                    this.canvasGroup.alpha = normalizedTime;
                    break;
                case State.FadeIn:
                    this.canvasGroup.alpha = 1 - normalizedTime;
                    break;
            }

            if (this.currentTime <= 0) {
                if (this.currentState == State.FadeOut) {
                    this.gameObject.SetActive(false);
                }
                this.currentState = State.None;
            }
        }
    }

    public void FadeOut () {
        // Activating first lets Awake cache the CanvasGroup if the object started inactive.
        this.gameObject.SetActive(true);
        this.currentTime = this.Duration;
        this.currentState = State.FadeOut;
        this.canvasGroup.alpha = 1;
    }

    public void FadeIn () {
        this.gameObject.SetActive(true);
        this.currentTime = this.Duration;
        this.currentState = State.FadeIn;
        this.canvasGroup.alpha = 0;
    }

    /// <summary>
    /// Jumps straight to full alpha and leaves no fade state running.
    /// </summary>
    public void SnapFadeIn () {
        this.gameObject.SetActive(true);
        this.currentState = State.None;
        this.canvasGroup.alpha = 1;
    }
}
