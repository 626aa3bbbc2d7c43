/// <summary>
/// Anything exposing a read-only name, as card collections and players do.
/// </summary>
public interface INameable {
    string Name {get;}
}
