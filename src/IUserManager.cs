/*
 * Tracks signed-in users and their input devices: users are looked up by integer index and logged
 * in from an input device, while user changes, profile changes, sign-outs and controller
 * disconnects arrive as events. It also exposes whether the first user has a controller and
 * whether a second user exists.
 */
using System;
using InControl;

public interface IUserManager {
    event System.Action<UserInformation> OnCurrentUserChanged;
    event System.Action<UserInformation, int> OnUserChanged;
    event System.Action OnCurrentUserProfileInfoChanged;
    event System.Action OnCurrentUserSignedOut;
    event System.Action<int> OnUserControllerDisconnected;

    bool FirstUserHasControllerAssigned { get; }
    bool HasSecondUser { get; }

    void Init();
    void Loop();

    InputDevice GetActiveInputDeviceForUser(int userIndex);
    UserInformation GetCurrentUserInformation();
    bool TryLogInUserFromInput(InputDevice activeDevice, int userIndex);
    UserProfileInfo GetCurrentUserProfileInfo();

    void ShowSwitchUserDialog(InputDevice boundToDevice, int userIndex);
}
