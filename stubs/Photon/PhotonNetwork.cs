// Stand-in for Photon PUN classic (PhotonNetwork, PhotonView, TypedLobby): no Photon server can be
// reached from here. ConnectUsingSettings starts a connection that fails: in a following frame the
// PunBehaviours get OnFailedToConnectToPhoton, then OnDisconnectedFromPhoton, as with PUN. Room,
// lobby and friend calls outside a connection do nothing and say so in the log; no room is ever
// joined, so views send nothing.
// This file needs PUN's own enums that src/ holds (ConnectionState.cs, PhotonEnums.cs), so it is
// compiled with src/ into Game (Game.csproj includes it; Stubs.csproj leaves it out).
using System.Collections;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

/// <summary>Detailed client state; only the states this stand-in passes through.</summary>
public enum ClientState { PeerCreated, ConnectingToNameServer, Disconnecting, Disconnected }

public static class PhotonNetwork {
	static ClientState clientState = ClientState.PeerCreated;
	// An attempt whose handler went with the engine's objects (a new engine) never ends: it is dropped.
	static ClientState state {
		get {
			if (handler == null) {
				clientState = ClientState.PeerCreated;
			}
			return clientState;
		}
		set { clientState = value; }
	}
	static int masterClientId;
	static PhotonHandler handler;

	public static bool autoJoinLobby = true;
	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
	public static bool CrcCheckEnabled { get; set; }
	public static AuthenticationValues AuthValues { get; set; }
	public static PhotonPlayer player { get; } = new PhotonPlayer(true, -1, "");
	public static List<FriendInfo> Friends { get; private set; }
	public static Room room { get; private set; }
	public static int ResentReliableCommands { get; private set; }
	public static int PacketLossByCrcCheck { get; private set; }

	public static string playerName {
		get { return player.name; }
		set { player.name = value; }
	}

	public static ClientState connectionStateDetailed {
		get { return state; }
	}

	public static ConnectionState connectionState {
		get {
			switch (state) {
				case ClientState.ConnectingToNameServer: return ConnectionState.Connecting;
				case ClientState.Disconnecting: return ConnectionState.Disconnecting;
				case ClientState.PeerCreated:
				case ClientState.Disconnected: return ConnectionState.Disconnected;
				default: return ConnectionState.Connected;
			}
		}
	}

	public static bool connected {
		get { return connectionState == ConnectionState.Connected; }
	}

	public static bool inRoom {
		get { return room != null; }
	}

	public static bool isMasterClient {
		get { return inRoom && masterClientId == player.ID; }
	}

	public static bool ConnectUsingSettings(string gameVersion) {
		if (state != ClientState.PeerCreated && state != ClientState.Disconnected) {
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected. Current state: " + state);
			return false;
		}
		state = ClientState.ConnectingToNameServer;
		if (handler == null) {
			var gameObject = new GameObject("PhotonMono");
			Object.DontDestroyOnLoad(gameObject);
			handler = gameObject.AddComponent<PhotonHandler>();
		}
		handler.StartCoroutine(ConnectAttempt());
		return true;
	}

	/// <summary>The server is never reached: a frame later the attempt ends as failed, or as
	/// disconnected when Disconnect was called meanwhile.</summary>
	static IEnumerator ConnectAttempt() {
		yield return null;
		bool cancelled = state == ClientState.Disconnecting;
		state = ClientState.PeerCreated;
		if (!cancelled) {
			Debug.LogWarning("Photon: no server can be reached from here (" + DisconnectCause.ExceptionOnConnect + ")");
		}
		// As with PUN, a failed attempt is followed by OnDisconnectedFromPhoton.
		Photon.PunBehaviour[] behaviours = Object.FindObjectsOfType<Photon.PunBehaviour>();
		if (!cancelled) {
			foreach (Photon.PunBehaviour behaviour in behaviours) {
				behaviour.OnFailedToConnectToPhoton(DisconnectCause.ExceptionOnConnect);
			}
		}
		foreach (Photon.PunBehaviour behaviour in behaviours) {
			behaviour.OnDisconnectedFromPhoton();
		}
	}

	public static void Disconnect() {
		if (state != ClientState.ConnectingToNameServer) {
			Debug.LogWarning("Can't execute Disconnect() while not connected. Nothing changed. State: " + state);
			return;
		}
		state = ClientState.Disconnecting;
	}

	static bool NotConnected(string operation) {
		Debug.LogError(operation + " failed. Client is not connected to Photon. State: " + state);
		return false;
	}

	public static bool JoinLobby() {
		return NotConnected("JoinLobby");
	}

	public static bool LeaveLobby() {
		return NotConnected("LeaveLobby");
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter) {
		return NotConnected("JoinRandomRoom");
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		return NotConnected("CreateRoom " + roomName);
	}

	public static bool JoinRoom(string roomName) {
		return NotConnected("JoinRoom " + roomName);
	}

	public static bool FindFriends(string[] friendsToFind) {
		return NotConnected("FindFriends");
	}

	public static bool LeaveRoom() {
		Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state);
		return false;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) {
		Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. State: " + state);
		return null;
	}

	/// <summary>Outside a room an object is destroyed on this client only.</summary>
	public static void Destroy(GameObject targetGo) {
		Object.Destroy(targetGo);
	}
}

/// <summary>The hidden object that runs PUN's work across frames.</summary>
internal class PhotonHandler : MonoBehaviour { }

public class PhotonView : MonoBehaviour {
	public int ownerId;

	/// <summary>Players other than the local one are known only inside a room.</summary>
	public PhotonPlayer owner {
		get { return ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null; }
	}

	public bool isMine {
		get { return ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient); }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" to " + target + " is not sent.");
	}
}

public class TypedLobby {
	public static readonly TypedLobby Default = new TypedLobby(string.Empty, LobbyType.Default);
	public string Name;
	public LobbyType Type;

	public TypedLobby(string name, LobbyType type) {
		Name = name;
		Type = type;
	}
}
