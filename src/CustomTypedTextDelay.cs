/*
 * Serializable data pairing a TypedTextDelay with a string that defaults to a newline.
 */
using System;

[Serializable]
public class CustomTypedTextDelay
{
    public TypedTextDelay textDelay;
    public string customString = "\n";
}
