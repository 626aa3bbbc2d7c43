using UnityEngine;

/// <summary>
/// Wraps text in Unity rich-text tags for IMGUI labels.
/// </summary>
public static class RichTextX
{
	/// <summary>
	/// "&lt;color=#RRGGBBAA&gt;text&lt;/color&gt;".
	/// </summary>
	public static string AsRichText(this string text, Color color)
	{
		return "<color=#" + ColorX.ColorToHex(color) + ">" + text + "</color>";
	}

	/// <summary>
	/// Bold text, "&lt;b&gt;text&lt;/b&gt;"; with bold false the text is returned as it is.
	/// </summary>
	public static string AsRichText(this string text, bool bold = true)
	{
		return bold ? "<b>" + text + "</b>" : text;
	}
}
