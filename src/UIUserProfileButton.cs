/*
 * Shows the current user's icon and profile name and opens the switch user dialog when pressed. It
 * refreshes from the user manager whenever the profile info changes, and deselects its selectable
 * button when the current user changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class UIUserProfileButton : MonoBehaviour
{
	public Image UserIcon;
	public TextMeshProUGUI UserProfileName;

	private UISelectableButton button;

	private void Awake()
	{
		button = GetComponent<UISelectableButton>();

        PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserProfileInfoChanged += UpdateInfo;
        PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserChanged += OnCurrentUserChanged;
        UpdateInfo();
	}

    private void OnCurrentUserChanged(UserInformation obj)
    {
        // OnDeselect clears the selection marker only while the input mode is gamepad.
        button.OnDeselect();
    }
	private void OnDestroy()
	{
		if (PersistentMonoSingleton<UserManager>.Instance != null)
		{
			PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserProfileInfoChanged -= UpdateInfo;
            PersistentMonoSingleton<UserManager>.Instance.OnCurrentUserChanged -= OnCurrentUserChanged;
        }
	}

	public void OnButtonPressed()
    {
		// Uses the active input device of the user at index 0 as the dialog's input.
		PersistentMonoSingleton<UserManager>.Instance.ShowSwitchUserDialog(PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0));
	}


	private void UpdateInfo()
	{
		UserProfileInfo profileInfo = PersistentMonoSingleton<UserManager>.Instance.GetCurrentUserProfileInfo();
		if (profileInfo == null)
		{
			// A null profile hides the whole button; the subscription stays while the object is
			// inactive, so later info can show it again.
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		if (profileInfo.Icon != null)
		{
			UserIcon.enabled = true;
			UserIcon.sprite = profileInfo.Icon;
		}
		else
		{
			// With no icon the Image is disabled instead of keeping an earlier sprite.
			UserIcon.enabled = false;
		}

		UserProfileName.text = profileInfo.ProfileName;
	}
}
