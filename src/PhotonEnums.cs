using UnityEngine;

/// <summary>
/// How control of a networked object may pass between players.
/// </summary>
public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request
}
/// <summary>
/// How a networked view's state is sent to other players.
/// </summary>
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange
}
/// <summary>
/// Byte-backed with explicit values so each mode keeps a fixed one-byte number.
/// </summary>
public enum JoinMode : byte
{
    Default = 0,
    CreateIfNotExists = 1,
    JoinOrRejoin = 2,
    RejoinOnly = 3
}
/// <summary>
/// Value 1 is not assigned, so these numbers must not be renumbered to be consecutive.
/// </summary>
public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}

/// <summary>
/// Byte-backed; the position of each member sets its value, so new modes go at the end.
/// </summary>
public enum MatchmakingMode : byte {
    /// Fills up rooms (oldest first) to get players together as fast as possible. Default.
    /// Makes most sense with MaxPlayers > 0 and games that can only start with more players.
    FillRoom,
    /// Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.
    SerialMatching,
    /// Joins a (fully) random room. Expected MaxPlayers parameter as filter.
    RandomMatching,
}

/// <summary>
/// Flags enum: each bit is one property scope, and GameAndActor is the two bits combined (value 3).
/// </summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1<<0,
    Actor = 1<<1,
    GameAndActor = Game | Actor
}

/// <summary>
/// Which server the client is currently talking to.
/// </summary>
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}

/// <summary>
/// Internal record of how the current room operation began.
/// </summary>
internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}
/// <summary>
/// Ordered from least to most output, so a higher value logs more.
/// </summary>
public enum PhotonLogLevel {
    /// <summary>Show only errors. Minimal output. Note: Some might be "runtime errors" which you have to expect.</summary>
    ErrorsOnly,
    /// <summary>Logs some methods and their results. Good for debugging, but can be a bit much.</summary>
    Informational,
    /// <summary>Every available log call gets into the console/log. Only use for debugging.</summary>
    Full,
}
/// <summary>
/// What part of a rigidbody's motion is sent on each serialization.
/// </summary>
public enum OnSerializeRigidBody {
    OnlyVelocity,
    OnlyAngularVelocity,
    All,
}
/// <summary>
/// All sends position, rotation and scale; the other members each send a subset.
/// </summary>
public enum OnSerializeTransform {
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All,
}
/// <summary>
/// Which screen dimension a size is measured against.
/// </summary>
public enum ScreenDimensionModes{
	Auto,
	Min,
	Max,
	Width,
	Height,
	Size
}
/// <summary>
/// The desktop storefront being run on; None means no storefront.
/// </summary>
public enum StandalonePlatform {
	None,
	Steam,
	Gog,
	Playstation
}
/// <summary>
/// Byte-backed; the target group for a sent event.
/// </summary>
public enum ReceiverGroup : byte {
    Others,
    All,
    MasterClient
}
