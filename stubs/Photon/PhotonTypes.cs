// Stand-in for Photon PUN classic (players, rooms, friends, authentication, RPC attribute): plain
// holders of what PUN keeps. PhotonNetwork, PhotonView and TypedLobby are in PhotonNetwork.cs.
using System;
using ExitGames.Client.Photon;

public enum DisconnectCause { ExceptionOnConnect = 1023 }

public enum CustomAuthenticationType : byte { Custom = 0, Steam = 1, None = byte.MaxValue }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonStream { }

public struct PhotonMessageInfo { }

public class PhotonPlayer {
	public readonly bool isLocal;

	public PhotonPlayer(bool isLocal, int actorID, string name) {
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
	}

	public int ID { get; private set; }
	public string name { get; set; }
}

public class RoomInfo {
	public Hashtable CustomProperties { get; } = new Hashtable();
	public string name { get; protected set; }
	public int playerCount { get; protected set; }
	public byte maxPlayers { get; protected set; }
	public bool open { get; set; }
	public bool IsVisible { get; protected set; }
}

public class Room : RoomInfo {
	/// <summary>Sets the given keys; other properties stay as they are.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet) {
		// A null value is stored here as it is; PUN removes that key instead.
		foreach (var entry in propertiesToSet) {
			CustomProperties[entry.Key] = entry.Value;
		}
	}
}

public class RoomOptions {
	public bool isVisible = true;
	public byte maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby = new string[0];
}

public class FriendInfo {
	public string Name { get; set; }
	public bool IsOnline { get; internal set; }
	public bool IsInRoom { get; internal set; }
}

public class AuthenticationValues {
	public AuthenticationValues(string userId) {
		UserId = userId;
	}

	public string UserId { get; set; }
	public CustomAuthenticationType AuthType { get; set; } = CustomAuthenticationType.None;
}
