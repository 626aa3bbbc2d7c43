/*
 * Holds one string per supported language and returns the one asked for; any other Language value
 * logs an error and gets the English text.
 */
using UnityEngine;

public class LocalizedText{

	public string englishText;
	public string spanishText;
	public string frenchText;
	public string germanText;

	public string Get(Language language)
	{
		switch (language)
		{
			case Language.English: return englishText; 
			case Language.French: return frenchText; 
			case Language.Spanish: return spanishText; 
			case Language.German: return germanText; 
		}

		Debug.LogError("Language " + language + " doesn't exist in the game.");
		return englishText;
	}
}
