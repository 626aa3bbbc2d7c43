/// <summary>
/// Holds a single read-write Value whose type is chosen by the implementer.
/// </summary>
public interface IValuable<T> {
    T Value {get;set;}
}
