/// <summary>
/// Treasure message keyed by id; when Main reports scrambled mode, the getter returns random
/// characters of the same length instead of the stored text.
/// </summary>
public class TreasureTextData
{
    public string id;

    private string _message;

    public string message
    {
        get
        {
            return (!PersistentMonoSingleton<Main>.Instance.isScrambled) ? this._message : StringX.RandomCharacters(this._message.Length);
        }
        set
        {
            this._message = value;
        }
    }
}
