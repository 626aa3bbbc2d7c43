/*
 * Base class for scene controllers that hold the game state and react when a gamepad disconnects.
 * Init stores the state. Begin turns on disconnect checks and subscribes to the user manager, and
 * Die undoes both, so the two must be paired. When a watched controller drops, an OK pop-up is
 * shown. Pressing OK tries to log the pressing device in for the disconnected slot, or else opens
 * a switch-user dialog. Once login succeeds or the user changes, the pop-up is destroyed and input
 * returns to player one.
 */
using UnityEngine;

public abstract class BaseSceneController : MonoBehaviour {
    public Game game;

    public bool loaded;

    private UserInformation userWhenDialogShown;
    /// <summary>
    /// Slot of the user whose controller dropped. It is set before the pop-up appears, read with
    /// .Value when OK is pressed, and cleared to null afterwards.
    /// </summary>
    private int? disconnectedUserIdx = null;

    public RGameState State { get; set; }

    protected virtual bool requiresSecondController { get { return false; } }

    protected abstract bool hasToCheckForDisconnectedGamepads { get; }
    private OKPopUpUIView controllerDisconnectedPopUp;
    /// <summary>
    /// Stops a second pop-up from stacking while one is open; reset in Begin and on OK.
    /// </summary>
    protected bool hasShownDisconnectedGamepadPopUp;

    public virtual void Init(RGameState gameState) {
        State = gameState;
        game = gameState.context;
        Application.targetFrameRate = 60;
    }

    public virtual void Begin() {
        hasShownDisconnectedGamepadPopUp = false;
        UIInputManager.Instance.SetHasToCheckForDisconnectedGamepads(hasToCheckForDisconnectedGamepads);
        UserManager.Instance.OnUserControllerDisconnected += HandleUserControllerDisconnected;
    }

    public virtual void Die() {
        UIInputManager.Instance.SetHasToCheckForDisconnectedGamepads(false);
        // Without this unsubscribe the user manager would keep calling into this controller after
        // it ends.
        UserManager.Instance.OnUserControllerDisconnected -= HandleUserControllerDisconnected;
    }


    public virtual void Loop(float deltaTime) {

    }

    public virtual void DrawGUI() {

    }

    void HandleUserControllerDisconnected(int userIdx) {
        // Only player one's slot (index 0) is watched unless a subclass requires a second
        // controller.
        if (hasToCheckForDisconnectedGamepads && (userIdx == 0 || requiresSecondController)) {
            if (!hasShownDisconnectedGamepadPopUp) {
                disconnectedUserIdx = userIdx;
                userWhenDialogShown = UserManager.Instance.GetPlatformSpecificCurrentUser();

                hasShownDisconnectedGamepadPopUp = true;
                var gamepadDisconnectedText = MonoSingleton<LocalizedTextDatabase>.Instance.Get(userIdx == 0 ? "rb_warning_gamepad_disconnected" : "rb_warning_gamepad_disconnected_p2");
                controllerDisconnectedPopUp = Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
                controllerDisconnectedPopUp.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
                controllerDisconnectedPopUp.Show(gamepadDisconnectedText.ToUpper(), HandleControllerDisconnectedOkPress);
                // Lets any device answer the pop-up, since the disconnected one may be gone.
                UIInputManager.Instance.inputController.SetInputIndex(InputIndex.Any);

            }
        }
    }

    void HandleControllerDisconnectedOkPress() {
        if (hasShownDisconnectedGamepadPopUp) {
            hasShownDisconnectedGamepadPopUp = false;
        }
        var newActiveDevice = InControl.InputManager.ActiveDevice;
        // Checks only slots below the disconnected one. For slot 1 it returns if the pressing
        // device already belongs to player one; for slot 0 it breaks at once.
        for (int i = 0; i < 2; i++) {
            if (i == disconnectedUserIdx.Value) {
                break;
            }
            else if (newActiveDevice == UserManager.Instance.GetActiveInputDeviceForUser(i)) {
                return;
            }
        }

        var loggedIn = UserManager.Instance.TryLogInUserFromInput(newActiveDevice, disconnectedUserIdx.Value);
        if (!loggedIn) {
            // Subscribed once per dialog; HandleCurrentUserChanged removes itself when it runs.
            UserManager.Instance.OnCurrentUserChanged += HandleCurrentUserChanged;
            UserManager.Instance.ShowSwitchUserDialog(newActiveDevice);
        }
        else {
            CheckIfUserIsTheSame();
        }
    }

    void HandleCurrentUserChanged(UserInformation userInformation) {
        UserManager.Instance.OnCurrentUserChanged -= HandleCurrentUserChanged;
        CheckIfUserIsTheSame();
    }

    void CheckIfUserIsTheSame() {
        UIInputManager.Instance.ForceDispatchOnInputMethodChange();
        Object.Destroy(controllerDisconnectedPopUp.gameObject);

        disconnectedUserIdx = null;

        // Restores input to player one after the pop-up is gone.
        UIInputManager.Instance.inputController.SetInputIndex(InputIndex.P1);
    }

}
