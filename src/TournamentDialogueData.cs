/// <summary>
/// Plain record for one dialogue row: its tournament id, its type, the localized message and the
/// speaking character.
/// </summary>
public class TournamentDialogueData
{
    public string tournamentId;
    public string type;
    public string message;
    public string characterType;
}
public class TournamentDialogueType
{
    public static string Intro = "Intro";
    public static string Outro = "Outro";
}

public class TournamentDialogueCharacterType
{
    public static string User = "User";
    public static string Spark = "Spark";
}
