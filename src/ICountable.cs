/// <summary>
/// Anything exposing a read-only integer Count, such as card collections.
/// </summary>
public interface ICountable {
    int Count {get;}
}
