/*
 * Shows or hides the map scroll hint and picks its gamepad or mouse variant from the current input
 * mode; the touch variant is always hidden.
 */
using UnityEngine;

public class RMGameUI_MapScrollAnimation : MonoBehaviour 
{
	public GameObject gamepad;
	public GameObject mouse;
	public GameObject touch;

	public void SetVisible(bool isVisible)
	{
		gameObject.SetActive(isVisible);

		gamepad.SetActive(PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode);
		mouse.SetActive(!PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode);
		
		touch.SetActive(false);
	}
}
