/// <summary>
/// Four selectable languages: English, Spanish, French and German.
/// </summary>
public enum Language
{
	English,
	Spanish,
	French,
	German
}
