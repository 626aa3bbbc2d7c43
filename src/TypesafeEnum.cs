/// <summary>
/// 
/// https://unity3d.com/learn/tutorials/modules/intermediate/live-training-archive/taking-advantage-enums-unity-caveat
/// 
/// </summary>
public class TypesafeEnum
{
    /// <summary>
    /// Set by the constructor; the private setter stops outside code from changing it.
    /// </summary>
    public string Value { get; private set; }

    /// <summary>
    /// Protected, so only subclasses can create instances.
    /// </summary>
    protected TypesafeEnum(string value)
    {
        Value = value;
    }

    public override string ToString()
    {
        return Value;
    }
}
