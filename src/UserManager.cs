/*
 * Singleton facade over a platform user manager, here a DefaultUserManager created on the first
 * Init. It re-raises that object's user, profile, sign-out and controller-disconnect events as its
 * own, forwards queries and dialogs to it, and runs its Loop each frame. It also resolves which
 * input device a user index should use, falling back to InControl's active or most recently
 * changed device when the inner manager reports none.
 */
using System;
using InControl;
using UnityEngine;

public class UserManager : PersistentMonoSingleton<UserManager>
{
	IUserManager userManager;

	public bool FirstUserHasControllerAssigned => userManager.FirstUserHasControllerAssigned;
	public bool HasSecondUser => userManager.HasSecondUser;
	
	public event Action<UserInformation> OnCurrentUserChanged;
	public event Action<UserInformation, int> OnUserChanged;
	public event Action OnCurrentUserProfileInfoChanged;
	public event Action OnCurrentUserSignedOut;
	public event Action<int> OnUserControllerDisconnected;

	public override void Init()
	{
		// Stops repeated Init calls from attaching the handlers and initialising the inner manager
		// a second time.
		if (userManager != null)
		{
			return;
		}

		base.Init();

		var ps4UserManager = new DefaultUserManager();

		userManager = ps4UserManager;

		// Handlers are attached before userManager.Init, so events raised during that call are
		// forwarded.
		userManager.OnCurrentUserChanged += HandleOnUserChanged;

		userManager.OnUserChanged += (userInformation, index) => {
			OnUserChanged?.Invoke(userInformation, index);
		};
		
		userManager.OnCurrentUserProfileInfoChanged += () => {
			OnCurrentUserProfileInfoChanged?.Invoke();
		};

		userManager.OnCurrentUserSignedOut += () => {
			OnCurrentUserSignedOut?.Invoke();
		};
		
		userManager.OnUserControllerDisconnected += (userIdx) => {
			OnUserControllerDisconnected?.Invoke(userIdx);
		};
		
		userManager.Init();
	}

	void Update()
	{
		userManager.Loop();
	}

	/// <summary>
	/// Player 1 with no device falls back to InputManager.ActiveDevice. Any other player takes the
	/// most recently changed device that is not player 1's, or the active device if there is none.
	/// </summary>
	public InputDevice GetActiveInputDeviceForUser(int userIndex = 0)
	{
		var inputDevice = userManager.GetActiveInputDeviceForUser(userIndex);

		if (inputDevice == null)
		{
			// Only allow a player one to have a nulled devices
			if (userIndex == 0)
			{
				return InputManager.ActiveDevice;
			}

			// otherwise try and find first unused device for this player
			var recentlyUsedNoNullDevice = GetMostRecentlyUsedDeviceThatIsNotPlayer1();
			return recentlyUsedNoNullDevice ?? InputManager.ActiveDevice;
		}

		return inputDevice;
	}

	/// <summary>
	/// Picks the device with the highest LastChangeTick other than player 1's. Ties go to the later
	/// device in enumeration, because only strictly older ticks are skipped, and the result is null
	/// when no other device exists. The lookup for user 0 never comes back here, since user 0
	/// returns first.
	/// </summary>
	static InputDevice GetMostRecentlyUsedDeviceThatIsNotPlayer1()
	{
		InputDevice result = null;

		// Starting at 0 means the first eligible device is taken even if its tick is 0.
		ulong lastChangeTicket = 0;

		var player1Device = PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0);
		
		foreach (var device in InputManager.Devices)
		{
			if (object.ReferenceEquals(player1Device, device))
			{
				continue;
			}
			
			if (device.LastChangeTick < lastChangeTicket)
			{
				continue;
			}

			result = device;
			lastChangeTicket = device.LastChangeTick;
		}

		return result;
	}

	public UserInformation GetPlatformSpecificCurrentUser()
	{
		return userManager.GetCurrentUserInformation();
	}

	public bool TryLogInUserFromInput(InputDevice inputDevice, int userIndex = 0)
	{
		return userManager.TryLogInUserFromInput(inputDevice, userIndex);
	}

	public UserProfileInfo GetCurrentUserProfileInfo()
	{
		return userManager.GetCurrentUserProfileInfo();
	}

	public void ShowSwitchUserDialog(InputDevice boundToDevice, int userIndex = 0)
	{
		userManager.ShowSwitchUserDialog(boundToDevice, userIndex);
	}
	
	void HandleOnUserChanged(UserInformation userInformation)
	{
		OnCurrentUserChanged?.Invoke(userInformation);
	}
}
