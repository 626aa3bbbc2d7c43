/*
 * Keeps track of which InControl input device belongs to each of two local users and reports when
 * an assigned controller is detached. TryLogInUserFromInput stores a device in a user's slot, and
 * logging in user 0 can also fill the second user's slot automatically. Loop is polled and raises
 * OnUserControllerDisconnected for the first slot whose device is no longer attached.
 * GetActiveInputDeviceForUser falls back to InputManager.ActiveDevice when a slot is empty. The
 * profile and user-information methods return empty values.
 */
using System;
using InControl;

public class DefaultUserManager : IUserManager
{
    public event Action<UserInformation> OnCurrentUserChanged;
    public event Action<UserInformation, int> OnUserChanged;
    public event Action OnCurrentUserProfileInfoChanged;
    public event Action OnCurrentUserSignedOut;
    public event Action<int> OnUserControllerDisconnected;

    /// <summary>
    /// Slot 0 is the first user and slot 1 the second. A null slot means no device is assigned.
    /// </summary>
    private readonly InputDevice[] userDevices = new InputDevice[2];

    public DefaultUserManager()
    {
    }

    public bool FirstUserHasControllerAssigned
    {
        get { return userDevices[0] != null; }
    }

    public bool HasSecondUser
    {
        get { return userDevices[1] != null; }
    }

    public void Init()
    {
    }

    public void Loop()
    {
        for (int i = 0; i < userDevices.Length; i++)
        {
            InputDevice device = userDevices[i];
            // The InputDevice.Null placeholder is skipped, so only a stored device that has become
            // detached counts. The slot is not cleared, so the event fires again on every Loop
            // call until the slot is reassigned. The break means only the lowest-indexed detached
            // slot is reported per call.
            if (device != null && !ReferenceEquals(device, InputDevice.Null) &&
                !device.IsAttached)
            {
                if (OnUserControllerDisconnected != null)
                {
                    OnUserControllerDisconnected(i);
                }

                break;
            }
        }
    }

    public InputDevice GetActiveInputDeviceForUser(int userIndex)
    {
        // An index of 2 or more, or an empty slot, falls back to the currently active device.
        if (userIndex < userDevices.Length && userDevices[userIndex] != null)
        {
            return userDevices[userIndex];
        }

        return InputManager.ActiveDevice;
    }

    public UserInformation GetCurrentUserInformation()
    {
        return default(UserInformation);
    }

    public bool TryLogInUserFromInput(InputDevice activeDevice, int userIndex)
    {
        // No bounds check is made here, so an index outside 0..1 throws IndexOutOfRangeException.
        // Login always succeeds.
        userDevices[userIndex] = activeDevice;
        if (userIndex == 0)
        {
            AutoAssignPlayer2(activeDevice);
        }

        return true;
    }

    private void AutoAssignPlayer2(InputDevice activeDevice)
    {
        // Only support automatic assignment when there are exactly 2 devices.
        if (InputManager.Devices.Count == 2)
        {
            // Only assign if the player 2 device has not already been set.
            if (userDevices[1] == null || !userDevices[1].IsAttached)
            {
                // Look for the other device!
                for (int i = 0; i < InputManager.Devices.Count; i++)
                {
                    InputDevice device = InputManager.Devices[i];
                    // With devices [A, B] and user 0 logging in with B, the loop skips B and
                    // stores A in slot 1.
                    if (!ReferenceEquals(device, activeDevice))
                    {
                        userDevices[1] = device;
                        break;
                    }
                }

                // Since a user 0 device can be unplugged and lead to a single device being attached,
                // device assignment can't be fixed.
            }
        }
    }

    public UserProfileInfo GetCurrentUserProfileInfo()
    {
        return null;
    }

    public void ShowSwitchUserDialog(InputDevice boundToDevice, int userIndex)
    {
    }
}
