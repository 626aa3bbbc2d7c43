/*
 * Serializable range whose GetRandomDelay returns a random float between minTypeTime and
 * maxTypeTime.
 */
using System;

[Serializable]
public class TypedTextDelay
{
    public float minTypeTime = 0.175f;
    public float maxTypeTime = 0.2f;

    public float GetRandomDelay()
    {
        return UnityEngine.Random.Range(minTypeTime, maxTypeTime);
    }
}
