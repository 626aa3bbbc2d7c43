/// <summary>
/// Exposes a parameterless OnPreRender method for callers to invoke.
/// </summary>
public interface IPreRender
{
    void OnPreRender();
}
