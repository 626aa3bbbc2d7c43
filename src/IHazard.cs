/// <summary>
/// Hazard that can be removed through a single parameterless method.
/// </summary>
public interface IHazard {
    void Remove();
}
