/*
 * Describes one treasure on a hex: its cash or boost type, a recursive flag and the hex it sits on
 * all come from the constructor, while cashValue and boostId are set afterward.
 */
using System;

public class TreasureData
{
    public TreasureData.Type type;

    public int cashValue;

    public string boostId;

    public TreasureData(TreasureData.Type type, bool isRecursive, HexData hexData)
    {
        this.type = type;
        this.isRecursive = isRecursive;
        this.hexData = hexData;
    }

    public bool isRecursive { get; private set; }

    public HexData hexData { get; private set; }

    public enum Type
    {
        Cash,
        Boost
    }
}
