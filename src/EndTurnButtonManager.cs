/*
 * Drives the end-turn button: its enabled state, ready glow, warning look and sprite. It turns a
 * cursor release or the Action4 input into an end-turn move. Awake sets localized labels and
 * starts the button disabled and not ready. While the button is enabled, Update hit-tests the
 * mouse against the circle collider to pick the normal, hover or pressed sprite. ExecuteEndTurn
 * disables the button and plays a sound, then either moves to a warning state or calls EndTurn,
 * which executes a new end-turn move on the model's controller. InitButtonManager must supply the
 * scene before any press.
 */
using CardGame;
using System;
using UnityEngine;

public class EndTurnButtonManager : RBMVCView<RBRobot> {
    public CardGame.Button button;
    public SpriteRenderer ButtonSprite;
    public GameObject button_disabled;
    public GameObject buttonGlow;
    public TMPro.TextMeshPro label;
    public TMPro.TextMeshPro disabledLabel;

    public Sprite ExtendedNormalButtonSprite;

    public Sprite NonExtendedNormalSprite;
    public Sprite NonExtendedHoverButtonSprite;
    public Sprite NonExtendedClickedButtonSprite;

    public SpriteRenderer NormalGlow;
    public SpriteRenderer ExtendedGlow;

    Color WarningLabelColor = ColorX.HexToColor("404040");

    Animator animator;
    RBCursor currentCursor;
    Color initialColor;
    bool isEnabled;
    RBScene scene;
    MouseState currentMouseState = MouseState.None;
    CircleCollider2D circleCollider;
    bool isReady = false;

    void Awake() {
        this.animator = GetComponent<Animator>();
        this.circleCollider = GetComponent<CircleCollider2D>();
        this.initialColor = label.color;

        this.label.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_endTurn").ToUpper();
        this.disabledLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_endTurn").ToUpper();

        this.SetEnabled(false);
        this.SetReady(false);
        this.UpdateButtonGraphics();
    }

    /// <summary>
    /// While disabled, neither the mouse state nor the keyboard is polled, so the last sprite
    /// stays.
    /// </summary>
    void Update() {
        if(this.isEnabled == false) {
            return;
        }

        var worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if(IsPointInCircleCollider(worldPosition)) {
            // Holding the left button over the circle gives the pressed sprite; hovering alone
            // gives the hover sprite.
            this.currentMouseState = (Input.GetMouseButton(0)) ? MouseState.Down : MouseState.Over;
        } else {
            this.currentMouseState = MouseState.None;
        }
        this.UpdateButtonGraphics();

        // 7447 - adding keyboard input check
        if(this.model != null && this.model.inputController != null && this.model.inputController.GetButtonDown(InputController.ButtonName.Action4))
        {
            ExecuteEndTurn();
            return;
        }
    }

    bool IsPointInCircleCollider(Vector2 point) {
        // Measures the distance from the collider centre (position plus offset) to the point
        // against the raw radius. Example: position (0,0), offset (0,0.5), radius 1 and point
        // (0,1.4) give a distance of 0.9, which is inside.
        return (point - ((Vector2)transform.position + circleCollider.offset)).magnitude <= circleCollider.radius;
    }

    public void InitButtonManager(RBScene scene) {
        this.scene = scene;
    }

    /// <summary>
    /// isReady is stored so SetEnabled shows the glow only when the button is both enabled and
    /// ready.
    /// </summary>
    public void SetReady(bool isReady) {
        this.isReady = isReady;
        this.SetGlow(isReady);
    }

    void SetGlow(bool isReady) {
        if(isReady == false) {
            this.animator.Play("Idle");
        } else {
            this.animator.Play("Ready");
        }

        this.buttonGlow.SetActive(isReady);
    }

    /// <summary>
    /// Shares buttonGlow with the ready state, so a later SetReady(false) also hides the warning
    /// glow.
    /// </summary>
    public void SetWarning(bool isWarning) {
        if(isWarning == true) {
            this.label.color = WarningLabelColor;
            this.animator.Play("Warning");
        } else {
            this.label.color = this.initialColor;
            this.animator.Play("Idle");
        }

        this.buttonGlow.SetActive(isWarning);
    }

    void PressButton(CardGameCursor cursor) {
        this.currentCursor = (RBCursor)cursor;
        this.UpdateButtonGraphics();
        ExecuteEndTurn();
    }

    void ExecuteEndTurn(){
        // Disabling first stops Update from polling, so a second press or key in a later frame
        // does not end the turn twice.
        SetEnabled(false);

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.EndTurn, MonoSingleton<AudioDatabase>.Instance.EndTurnLevel, false);

        RBEndTurnMove endTurnMove;
        // If the cursor cannot pick up tokens or no end-turn move is available, only the sound
        // plays and the button stays disabled.
        if(scene.controller.cursor.canPickUpTokens && this.model.Controller.moveManager.TryGetMove<RBEndTurnMove>(out endTurnMove)) {
            // States are matched by type name. The warning state replaces the end of turn only
            // outside the tutorial, with energy left and in RBPlayState.
            if(!Main.Instance.useTutorial && this.model.Energy > 0 && scene.model.StateMachine.currentState.GetType().ToString() == "RBPlayState") {
                scene.model.StateMachine.ChangeState("RBEndTurnWarningState");
            } else if(scene.model.StateMachine.currentState.GetType().ToString() == "RBPassDeviceState") {
                // Ending from the pass-device state marks the turn as a penalty.
                this.EndTurn(true);
            } else {
                this.EndTurn(false);
            }
        }
    }

    /// <summary>
    /// Public, so callers such as the warning state can finish the turn. Glow and warning are
    /// cleared, and a new move is built rather than the one found by TryGetMove.
    /// </summary>
    public void EndTurn(bool inPenalty) {
        this.SetReady(false);
        this.SetWarning(false);
        this.model.inTurnCountdown = false;
        this.model.inTurnPenalty = inPenalty;

        var endTurnMove = new RBEndTurnMove(this.model.Controller);
        this.model.Controller.moveManager.ExecuteMove(endTurnMove);
    }

    public void SetEnabled(bool isEnabled) {
        this.isEnabled = isEnabled;

        if(isEnabled == true) {
            this.button.Enable();
        } else {
            this.button.Disable();
        }

        // The live button and the disabled placeholder are swapped, so only one is shown.
        this.button.gameObject.SetActive(isEnabled);
        button_disabled.SetActive(!isEnabled);
        SetGlow(isEnabled && isReady);
    }

    void OnEnable() {
        this.UpdateButtonGraphics();

        // Removing before adding keeps one subscription when the object is enabled repeatedly.
        UIInputManager.Instance.OnInputMethodChange -= HandleInputMethodChanged;
        UIInputManager.Instance.OnInputMethodChange += HandleInputMethodChanged;

        this.button.OnCursorUp -= PressButton;
        this.button.OnCursorUp += PressButton;

        base.OnEnable();
    }

    void OnDisable() {
        UIInputManager.Instance.OnInputMethodChange -= HandleInputMethodChanged;

        this.button.OnCursorUp -= this.PressButton;

        base.OnDisable();
    }

    void HandleInputMethodChanged(InputMode inputMode) {
        this.UpdateButtonGraphics();
    }

    void UpdateButtonGraphics() {
        // Video capture mode forces the mouse-style sprites and glow even with a gamepad.
        var isGamepadInputMode = UIInputManager.Instance.IsGamepadInputMode &&
                                 !GameConfig.isVideoCaptureMode;

        this.NormalGlow.enabled = !isGamepadInputMode;
        this.ExtendedGlow.enabled = isGamepadInputMode;

        if(isGamepadInputMode == true) {
            this.ButtonSprite.sprite = this.ExtendedNormalButtonSprite;
        } else {
            switch(this.currentMouseState) {
                case MouseState.None:
                    this.ButtonSprite.sprite = this.NonExtendedNormalSprite;
                    break;
                case MouseState.Over:
                    this.ButtonSprite.sprite = this.NonExtendedHoverButtonSprite;
                    break;
                case MouseState.Down:
                    this.ButtonSprite.sprite = this.NonExtendedClickedButtonSprite;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    enum MouseState {
        None,
        Over,
        Down
    }
}
