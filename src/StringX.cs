using System;
using System.Text;

/// <summary>
/// String helpers. IsNullOrEmpty also works on a null string as an extension: s.IsNullOrEmpty().
/// </summary>
public static class StringX
{
	private const string Characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>
	/// length random letters; the scrambled text mode shows this in place of real text.
	/// </summary>
	public static string RandomCharacters(int length)
	{
		StringBuilder builder = new StringBuilder(length);
		for (int i = 0; i < length; i++)
		{
			builder.Append(Characters[UnityEngine.Random.Range(0, Characters.Length)]);
		}
		return builder.ToString();
	}

	/// <summary>
	/// Words are runs of characters between white space, so "two  words " counts 2.
	/// </summary>
	public static int WordCount(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return 0;
		}
		return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
	}
}
