/*
 * Maps an input button to a TextMesh Pro sprite tag that shows that button's icon for the
 * controller family in use. Three static tables, keyed by the button enum's name, are built
 * together on first lookup and then shared by all callers. The active platform is read from the
 * UIInputManager singleton on every call, so the tag follows a controller swap without any
 * rebuild.
 */
using System.Collections.Generic;

public class GamePadTextIconHandler
{
	private static Dictionary<string, int> xbox360Dictionary;
	private static Dictionary<string, int> xboxOneDictionary;
	private static Dictionary<string, int> playstationDictionary;

	/// <summary>
	/// Returns prefix + tag + suffix only while gamepad input is active and video capture mode is
	/// off. Otherwise it returns an empty string, so callers can concatenate the result
	/// unconditionally. The default suffix is one space that separates the icon from the next word.
	/// </summary>
	public static string RetrieveGamePadIconSpriteTagIfApplicable(InputController.ButtonName buttonName, string prefix = "", string suffix = " ")
	{
		if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode && !GameConfig.isVideoCaptureMode)
			return prefix + RetrieveGamePadIconSpriteTag(buttonName) + suffix;
		else
			return string.Empty;
	}

	public static string RetrieveGamePadIconSpriteTag(InputController.ButtonName buttonName)
	{
		// A single missing table rebuilds all three. Keys are enum ToString names, so a button
		// without an entry below throws KeyNotFoundException.
		if (xbox360Dictionary == null || xboxOneDictionary == null || playstationDictionary == null)
			CreateSpriteDictionary();

		int spriteId;

		// Any platform other than the three checked falls back to the Xbox 360 table.
		if (PersistentMonoSingleton<UIInputManager>.Instance.currentControllerPlatform == ControllerPlatform.Xbox360)
			spriteId = xbox360Dictionary[buttonName.ToString()];
		else if (PersistentMonoSingleton<UIInputManager>.Instance.currentControllerPlatform == ControllerPlatform.XboxOne)
			spriteId = xboxOneDictionary[buttonName.ToString()];
		else if (PersistentMonoSingleton<UIInputManager>.Instance.currentControllerPlatform == ControllerPlatform.Playstation)
			spriteId = playstationDictionary[buttonName.ToString()];
		else
			spriteId = xbox360Dictionary[buttonName.ToString()];
		
		// E.g. Action1 on a PlayStation pad yields "<sprite=7 tint=0>"; tint=0 keeps the sprite's
		// own colors instead of the text color.
		return "<sprite=" + spriteId + " tint=0>";
	}

	/// <summary>
	/// Fills all three tables with the same ten button keys, each mapped to a sprite index. Add
	/// throws on a repeated key, so this runs only from the null check above.
	/// </summary>
	private static void CreateSpriteDictionary()
	{
		xbox360Dictionary = new Dictionary<string, int>();
		xboxOneDictionary = new Dictionary<string, int>();
		playstationDictionary = new Dictionary<string, int>();

		xbox360Dictionary.Add(InputController.ButtonName.Action1.ToString(), 4);
		xbox360Dictionary.Add(InputController.ButtonName.Action2.ToString(), 5);
		xbox360Dictionary.Add(InputController.ButtonName.Action3.ToString(), 8);
		xbox360Dictionary.Add(InputController.ButtonName.Action4.ToString(), 6);
		xbox360Dictionary.Add(InputController.ButtonName.LB.ToString(), 13);
		xbox360Dictionary.Add(InputController.ButtonName.RB.ToString(), 14);
		xbox360Dictionary.Add(InputController.ButtonName.LT.ToString(), 15);
		xbox360Dictionary.Add(InputController.ButtonName.RT.ToString(), 16);
		xbox360Dictionary.Add(InputController.ButtonName.LStick.ToString(), 17);
		xbox360Dictionary.Add(InputController.ButtonName.RStick.ToString(), 22);

		playstationDictionary.Add(InputController.ButtonName.Action1.ToString(), 7);
		playstationDictionary.Add(InputController.ButtonName.Action2.ToString(), 10);
		playstationDictionary.Add(InputController.ButtonName.Action3.ToString(), 11);
		playstationDictionary.Add(InputController.ButtonName.Action4.ToString(), 12);
		playstationDictionary.Add(InputController.ButtonName.LB.ToString(), 18);
		playstationDictionary.Add(InputController.ButtonName.RB.ToString(), 19);
		playstationDictionary.Add(InputController.ButtonName.LT.ToString(), 20);
		playstationDictionary.Add(InputController.ButtonName.RT.ToString(), 21);
		playstationDictionary.Add(InputController.ButtonName.LStick.ToString(), 3);
		playstationDictionary.Add(InputController.ButtonName.RStick.ToString(), 9);

		xboxOneDictionary.Add(InputController.ButtonName.Action1.ToString(), 23);
		xboxOneDictionary.Add(InputController.ButtonName.Action2.ToString(), 24);
		xboxOneDictionary.Add(InputController.ButtonName.Action3.ToString(), 26);
		xboxOneDictionary.Add(InputController.ButtonName.Action4.ToString(), 25);
		xboxOneDictionary.Add(InputController.ButtonName.LB.ToString(), 28);
		xboxOneDictionary.Add(InputController.ButtonName.RB.ToString(), 29);
		xboxOneDictionary.Add(InputController.ButtonName.LT.ToString(), 30);
		xboxOneDictionary.Add(InputController.ButtonName.RT.ToString(), 31);
		xboxOneDictionary.Add(InputController.ButtonName.LStick.ToString(), 27);
		xboxOneDictionary.Add(InputController.ButtonName.RStick.ToString(), 32);
	}
}
