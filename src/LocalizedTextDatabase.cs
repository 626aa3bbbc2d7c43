/*
 * Loads a tab-separated localisation table into a key-to-LocalizedText map and serves strings in
 * the current language. CreateDatabase must have run before Get finds anything. Get applies, in
 * order, scramble mode, literal backslash-n escapes and the _drop_/_dropping_ input verbs.
 * RetrieveTextForGamePad adds controller icons on top of that lookup, and ToUpper adds custom
 * sprite tags.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class LocalizedTextDatabase : MonoSingleton<LocalizedTextDatabase>
{
	/// <summary>
	/// Header names are looked up in the first row to locate each column, so the sheet's columns
	/// may appear in any order.
	/// </summary>
	public class ColumnId
	{
		public static string Id = "String_ID";
		public static string English = "en-gb";
		public static string French = "fr-fr";
		public static string Spanish = "es-es";
		public static string German = "de-de";
	}

	private Dictionary<string, LocalizedText> textDataDictionary;
	private Dictionary<string, int> textDataIdToIndexDictionary;

	public LanguageData currentLanguage = Languages.English;

	/// <summary>
	/// Maps a token to a sprite index. It is filled by AddCustomSpriteTag and applied only in
	/// ToUpper via TextToImage.
	/// </summary>
	private Dictionary<string, int> customSpriteTagDictionary = new Dictionary<string, int>();
	
	private void Awake()
	{
		// Keeps this object across scene loads, so the parsed table survives them.
		DontDestroyOnLoad(this);

		currentLanguage = RetrieveLanguageFromSystem();
	}

	public string Get(string key)
	{
		return Get(key, currentLanguage.language);
	}

	/// <summary>
	/// In gamepad mode outside video capture, reads the row keyed textId + "_gamepad" and swaps
	/// each _actionX_ token for the current controller's icon tag; otherwise returns the plain row.
	/// </summary>
	public string RetrieveTextForGamePad(string textId)
	{
		if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode && !GameConfig.isVideoCaptureMode)
		{
			// get text specific to a controller
			var gamePadSpecificText = MonoSingleton<LocalizedTextDatabase>.Instance.Get(textId + "_gamepad");

			// replace all the icons text tags with the right tag
			gamePadSpecificText = gamePadSpecificText.Replace("_action1_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Action1));
			gamePadSpecificText = gamePadSpecificText.Replace("_action2_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Action2));
			gamePadSpecificText = gamePadSpecificText.Replace("_action3_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Action3));
			gamePadSpecificText = gamePadSpecificText.Replace("_action4_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Action4));
			gamePadSpecificText = gamePadSpecificText.Replace("_actionLB_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.LB));
			gamePadSpecificText = gamePadSpecificText.Replace("_actionRB_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.RB));
			gamePadSpecificText = gamePadSpecificText.Replace("_actionLT_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.LT));
			gamePadSpecificText = gamePadSpecificText.Replace("_actionRT_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.RT));
			gamePadSpecificText = gamePadSpecificText.Replace("_actionLStick_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.LStick));
			gamePadSpecificText = gamePadSpecificText.Replace("_actionRStick_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.RStick));
			return gamePadSpecificText;
		}  
		else
			return MonoSingleton<LocalizedTextDatabase>.Instance.Get(textId);
	}

	/// <summary>
	/// Any system language other than the four supported ones, or detection switched off in
	/// GameConfig, yields English.
	/// </summary>
	private LanguageData RetrieveLanguageFromSystem()
	{
		if (!GameConfig.detectSystemLanguage)
			return Languages.English;

		if (Application.systemLanguage == SystemLanguage.English)
			return Languages.English;
		else if (Application.systemLanguage == SystemLanguage.French)
			return Languages.French;
		else if (Application.systemLanguage == SystemLanguage.Spanish)
			return Languages.Spanish;
		else if (Application.systemLanguage == SystemLanguage.German)
			return Languages.German;
		else
			return Languages.English;
	}

	private string Get(string key, Language language)
	{
		return Get(key, true, language);
	}

	/// <summary>
	/// replaceVerbs is false for the nested lookups of the verb words, so those entries are
	/// inserted as stored. E.g. "Click to _drop_" with mouse input becomes "Click to " plus the
	/// rb_action_verb_mouse_and_touch text.
	/// </summary>
	private string Get(string key, bool replaceVerbs, Language language)
	{
		if (textDataDictionary != null && textDataDictionary.ContainsKey(key))
		{
			var textValue = textDataDictionary[key].Get(language);

			// Scrambling uses the raw entry's length and skips every later substitution.
			if (PersistentMonoSingleton<Main>.Instance.isScrambled)
				return StringX.RandomCharacters(textValue.Length);

			// Replace new line chars
			textValue = textValue.Replace("\\n", "\n");

			// The _drop_ pass leaves _dropping_ intact, because there _drop is followed by p, not
			// an underscore.
			if (replaceVerbs)
			{
				// Replace the Rb actions done controller or mouse
				if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode)
				{
					textValue = textValue.Replace("_drop_", Get("rb_action_verb_controller", false, language));
					textValue = textValue.Replace("_dropping_", Get("rb_action_gerund_controller", false, language));
				}
				else
				{
					textValue = textValue.Replace("_drop_", Get("rb_action_verb_mouse_and_touch", false, language));
					textValue = textValue.Replace("_dropping_", Get("rb_action_gerund_mouse_and_touch", false, language));
				}
			}

			return textValue;
		}
		else
		{
			// A missing key, or a table not yet created, logs a warning and returns a visible
			// marker holding the key instead of throwing.
			Debug.LogWarning("Text was not found with key " + key);
			return "TEXT NOT FOUND" + " [" + key + "]";
		}
	}

	public string[] Get(string[] keys)
	{
		var textValueArray = new string[keys.Length];

		for (var i=0; i<textValueArray.Length; i++)
			textValueArray[i] = Get(keys[i]);

		return textValueArray;
	}

	/// <summary>
	/// Each dictionary key is used as a case-insensitive regular expression, not a literal, and
	/// every match becomes that key's sprite tag.
	/// </summary>
	private string TextToImage(string text)
	{
		var imageText = text;
		foreach (var customSpriteTagPair in customSpriteTagDictionary)
		{
			var spriteTag = RetrieveCustomSpriteTag(customSpriteTagPair.Key);
			imageText = Regex.Replace(imageText, customSpriteTagPair.Key, spriteTag, RegexOptions.IgnoreCase);
		}
		return imageText;
	}

	/// <summary>
	/// Upper-casing comes first, so tokens are matched ignoring case. Any tags already in the text,
	/// e.g. "&lt;sprite=4 tint=0&gt;" becoming "&lt;SPRITE=4 TINT=0&gt;", get their keywords
	/// lowered back.
	/// </summary>
	public string ToUpper(string text)
	{
		var result = text.ToUpper();

		// Replace sprite tokens into tmp sprite tags
		result = TextToImage(result);

		// Reset special sprite tag fields such as sprite id, color and size
		result = result.Replace("SPRITE", "sprite");
		result = result.Replace("TINT", "tint");
		result = result.Replace("SIZE", "size");

		return result;
	}

	/// <summary>
	/// Parses the table once: a later call returns at once if the dictionary exists, even while the
	/// first call is still running, and lookups made meanwhile see only the rows read so far. Row 0
	/// supplies the column headers.
	/// </summary>
	public IEnumerator CreateDatabase(string fileContent)
	{
		if (textDataDictionary != null)
			yield break;

		textDataDictionary = new Dictionary<string, LocalizedText>();

		var lines = fileContent.Split('\n');	// Split the database by line

		// Get the first row of id values
		var idValueList = lines[0].Split('\t');
		textDataIdToIndexDictionary = TSVToDatabase.RetrieveDatabaseIdList(idValueList);

		var numLines = lines.Length;
		for (var i = 1; i < numLines; i++)
		{
            // Wait for a frame every three lines since it caused lag
            if (i%3 == 0)
				yield return null;

			var line = lines[i];
			var values = line.Split('\t');

			// Rows with a blank first cell, such as a trailing empty line, are skipped. A repeated
			// key makes Add throw, and a row without a needed column throws
			// IndexOutOfRangeException.
			if (values[0].Trim() != string.Empty)
			{
				var key = RetrieveDatabaseValue(ColumnId.Id, values);
				var english = RetrieveDatabaseValue(ColumnId.English, values);
				var french = RetrieveDatabaseValue(ColumnId.French, values);
				var spanish = RetrieveDatabaseValue(ColumnId.Spanish, values);
				var german = RetrieveDatabaseValue(ColumnId.German, values);

				var localizedText = new LocalizedText();
				localizedText.englishText = english;
				localizedText.frenchText = french;
				localizedText.spanishText = spanish;
				localizedText.germanText = german;
				textDataDictionary.Add(key, localizedText);
			}
		}
	}

	/// <summary>
	/// An unknown header name throws KeyNotFoundException.
	/// </summary>
	private string RetrieveDatabaseValue(string valueId, string[] values)
	{
		return values[textDataIdToIndexDictionary[valueId]].Trim();
	}

	public void AddCustomSpriteTag(string spriteId, int spriteIndex)
	{
		customSpriteTagDictionary.Add(spriteId, spriteIndex);
	}

	/// <summary>
	/// An unregistered id throws KeyNotFoundException; tint=1 lets the sprite take the text color,
	/// unlike the controller icons' tint=0.
	/// </summary>
	public string RetrieveCustomSpriteTag(string spriteId)
	{
		var spriteIndex = customSpriteTagDictionary[spriteId];
		var tmpSpriteTag = "<sprite=" + spriteIndex + " tint=1>";
		return tmpSpriteTag;
	}
}
