/// <summary>
/// Pairs a Language value with its two-letter code; Languages holds one shared instance for each of
/// the four supported languages, in static fields that can be reassigned.
/// </summary>
public class LanguageData
{
    public Language language;
    public string languageCode;

    public LanguageData(Language language, string languageCode)
    {
        this.language = language;
        this.languageCode = languageCode;
    }
}

public class Languages
{
    public static LanguageData English = new LanguageData(Language.English, "en");
    public static LanguageData French = new LanguageData(Language.French, "fr");
    public static LanguageData Spanish = new LanguageData(Language.Spanish, "es");
    public static LanguageData German = new LanguageData(Language.German, "de");
}
