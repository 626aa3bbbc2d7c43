/// <summary>
/// Lifecycle states of a connection, plus an application-initialization state.
/// </summary>
public enum ConnectionState {
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
