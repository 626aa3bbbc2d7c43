/// <summary>
/// String keys for pooled map-scene objects and for map property flags, plus the outcomes of a
/// save-data load.
/// </summary>
public static class MapScenePoolId {
    /// <summary>
    /// Pool objects are looked up by these strings, and most values equal their field name.
    /// </summary>
    public const string FloatNumber_Map = "FloatNumber_Map";
    public const string FloatNumber_UI = "FloatNumber_UI";
    public const string RunDustFX = "RunDustFX";
    public const string MeteorFX = "MeteorFX";
    public const string CurrentFX = "CurrentFX";
    public const string ShockwaveFX = "ShockwaveFX";
    public const string MoveHex_Standard = "MoveHex_Standard";
    public const string MoveHex_Invalid = "MoveHex_";
    public const string MoveHex_Player = "MoveHex_Player";
    public const string MoveHex_Enemy = "MoveHex_Enemy";
}

/// <summary>
/// Property ids whose values equal their field names, so a lookup by nameof on a field matches its
/// stored string.
/// </summary>
public static class PropertiesID {
	public const string NoScans = "NoScans";
	public const string ReducedMove = "ReducedMove";
	public const string NoTreasure = "NoTreasure";
	public const string NoProtection = "NoProtection";
	public const string NoShops = "NoShops";
	public const string CheapShops = "CheapShops";
	public const string ExpensiveShops = "ExpensiveShops";
	public const string NoDefence = "NoDefence";
	public const string NoHack = "NoHack";
	public const string NoGlitch = "NoGlitch";
	public const string NoSwap = "NoSwap";
	public const string NoLock = "NoLock";
	public const string ReducedHack = "ReducedHack";
	public const string ReducedGlitch = "ReducedGlitch";
	public const string NoStealth = "NoStealth";
}

/// <summary>
/// The outcome reported by ISaveDataApi.OnDataLoaded alongside the loaded bytes; by declaration
/// order, FileNotFound is 0, SaveCorrupted is 1 and Success is 2.
/// </summary>
public enum LoadResult
{
  FileNotFound,
  SaveCorrupted,
  Success
}
