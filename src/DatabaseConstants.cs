/// <summary>
/// Byte keys for encryption parameters, and two encryption modes with explicit values.
/// </summary>
public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}

public enum EncryptionMode
{
    PayloadEncryption = 0,
    DatagramEncryption = 10
}
