/*
 * Sets the start-screen label to the localized "rb_start" text when in gamepad input mode and not
 * in video capture mode, and to "rb_clickToStart" otherwise. It refreshes whenever UIInputManager
 * raises OnInputMethodChange. It subscribes in Awake and unsubscribes in OnDisable.
 */
using UnityEngine;

public class PressASceneView : MonoBehaviour 
{
	public UiTextButton Label;
	
	void Awake()
	{
		// Removing before adding keeps a single subscription.
		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= InstanceOnOnInputMethodChange;
		PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += InstanceOnOnInputMethodChange;
		UpdateText();
	}

	void OnDisable()
	{
		if (PersistentMonoSingleton<UIInputManager>.Instance != null)
		{
			PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= InstanceOnOnInputMethodChange;
		}
	}

	void InstanceOnOnInputMethodChange(InputMode inputMode)
	{
		UpdateText();
	}

	void UpdateText()
	{
		string text;

		if(PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode && !GameConfig.isVideoCaptureMode)
		{
			text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_start").ToUpper ();
		}
		else
		{
			text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_clickToStart").ToUpper ();
		}

		Label.SetText(text);
	}
}
