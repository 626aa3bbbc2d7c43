using System.Globalization;
using UnityEngine;

/// <summary>
/// Colour helpers. Hex strings are RRGGBB or RRGGBBAA, with or without a leading '#'.
/// </summary>
public static class ColorX
{
	/// <summary>
	/// "FFFB27" gives opaque yellow; "4B4B4BC8" gives grey at alpha 200/255.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		hex = hex.Trim().TrimStart('#');
		float r = ParseByte(hex, 0);
		float g = ParseByte(hex, 2);
		float b = ParseByte(hex, 4);
		float a = hex.Length >= 8 ? ParseByte(hex, 6) : 255f;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// RRGGBBAA, so a rich-text tag built from it keeps the alpha: "&lt;#" + hex + "&gt;".
	/// </summary>
	public static string ColorToHex(Color color)
	{
		return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2") + ToByte(color.a).ToString("X2");
	}

	/// <summary>
	/// Returns a copy of the colour with the alpha replaced.
	/// </summary>
	public static Color SetAlpha(this Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}

	private static int ParseByte(string hex, int index)
	{
		return int.Parse(hex.Substring(index, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
	}

	private static int ToByte(float value)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(value) * 255f);
	}
}
