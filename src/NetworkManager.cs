/*
 * Wraps Photon PUN connection, lobby, matchmaking and friend lookup, and turns Photon callbacks
 * into C# events for other code. Connect first fetches custom auth data from the platform manager
 * and then connects in the callback, or retries until the user is authenticated. JoinRoom searches
 * the SQL lobby for a two-player room with a nearby rank and the same mode. If that search fails,
 * OnPhotonRandomJoinFailed creates a matching room from the stored roomProperties, so JoinRoom
 * must come first. The caller must call UpdateCheckForFriends each frame with deltaTime; it
 * throttles friend lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class NetworkManager : Photon.PunBehaviour
{
  /// <summary>
  /// Seconds between friend lookups; the countdown restarts from this value each time a request is
  /// sent.
  /// </summary>
  private const float FindFriendsInterval = 2.5f;

  public event Action OnConnected;
  public event Action OnJoinLobby;
  public event Action<string, bool> OnJoinRoom;
  public event Action OnAllPlayersInRoomReady;
  public event Action OnJoinRoomFailed;
  public event Action OnCreateRoomFailed;
  public event Action OnDisconnected;
  public event Action<bool> OnPlayerDisconnected;
  public event Action<List<FriendInfo>> OnFriendListUpdated;

  /// <summary>
  /// Set by JoinRoom and reused by OnPhotonRandomJoinFailed, so a room created after a failed
  /// search carries the same C0–C3 values the filter searched for.
  /// </summary>
  private RoomCustomProperties roomProperties;
  private float findFriendsCounter;
  /// <summary>
  /// False while a FindFriends request is pending, so no second request is sent until
  /// OnUpdatedFriendList answers.
  /// </summary>
  private bool hasReceivedFriendListUpdate;

  private void Awake()
  {
    // A zero counter with the flag set lets the first eligible UpdateCheckForFriends call send at
    // once; DontDestroyOnLoad keeps Photon callbacks and event subscribers alive across scene
    // loads.
    findFriendsCounter = 0;
    hasReceivedFriendListUpdate = true;
    DontDestroyOnLoad(gameObject);
  }

  /// <summary>
  /// Runs only while connected and outside a room. With deltaTime 0.5, the counter falls 2.5 → 2.0
  /// → 1.5 → 1.0 → 0.5 → 0 over about five calls; the next call sends a request only if the
  /// previous reply has arrived.
  /// </summary>
  public void UpdateCheckForFriends(float deltaTime)
  {
    if (IsConnected && !InRoom)
    {
      if (findFriendsCounter <= 0)
      {
        if (hasReceivedFriendListUpdate)
        {
          hasReceivedFriendListUpdate = false;
          findFriendsCounter = FindFriendsInterval;
          FindFriends();
        }
      }
      else
      {
        findFriendsCounter -= deltaTime;
      }
    }
  }

  public bool IsConnected
  {
    get { return PhotonNetwork.connected; }
  }

  public bool InRoom
  {
    get { return PhotonNetwork.inRoom; }
  }

  /// <summary>
  /// Returns an empty list instead of null when Photon has no friend results yet.
  /// </summary>
  public List<FriendInfo> FriendList
  {
    get
    {
      if (PhotonNetwork.Friends == null)
      {
        return new List<FriendInfo>();
      }

      return PhotonNetwork.Friends;
    }
  }

  /// <summary>
  /// True only when in a room hidden from lobby listings, such as one made by CreatePrivateRoom.
  /// </summary>
  public bool InPrivateRoom
  {
    get
    {
      return PhotonNetwork.room != null && !PhotonNetwork.room.IsVisible;
    }
  }

  /// <summary>
  /// Does nothing unless fully disconnected. When authenticated, the actual connection starts in
  /// HandleCustomAuthDataReceived; otherwise TryConnect calls back here every half second until
  /// authentication succeeds.
  /// </summary>
  public void Connect()
  {
    Debug.Log("NETWORK MANAGER CONNECT: Connected: " + (PhotonNetwork.connectionState == ConnectionState.Connected) + ", " + PhotonNetwork.connectionState);
    if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
    {
      if (PersistentMonoSingleton<PlatformManager>.Instance.IsAuthenticated)
      {
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.CrcCheckEnabled = true;
        PhotonNetwork.logLevel = PhotonLogLevel.Full;
        PhotonNetwork.playerName = PersistentMonoSingleton<PlatformManager>.Instance.UserName;

        // Subscribing before the request ensures the reply is caught; the handler unsubscribes
        // itself, so repeated Connect calls don't stack handlers.
        PersistentMonoSingleton<PlatformManager>.Instance.OnCustonNetworkAuthDataReceived += HandleCustomAuthDataReceived;
        PersistentMonoSingleton<PlatformManager>.Instance.GetCustomNetwokAuthData();
      }
      else
      {
        StartCoroutine(TryConnect());
      }
    }
  }

  private void HandleCustomAuthDataReceived(bool success, AuthenticationValues authenticationValues)
  {
    PersistentMonoSingleton<PlatformManager>.Instance.OnCustonNetworkAuthDataReceived -= HandleCustomAuthDataReceived;

    if (!success)
    {
      Debug.LogError("Failed to get custom authentication values, we can't connect to photon");
    }

    // Auth values are replaced only when provided; otherwise PhotonNetwork.AuthValues keeps its
    // current value.
    if (authenticationValues != null)
    {
      PhotonNetwork.AuthValues = authenticationValues;
    }

    string platformGroup = GetPlatformGroup();
    // Photon only matches clients with the same version string, so each platform group gets its
    // own matchmaking pool.
    PhotonNetwork.ConnectUsingSettings("0.1_" + platformGroup);

    OnScreenLog.Add("Connect with User Id: " + PersistentMonoSingleton<PlatformManager>.Instance.UserName);

    // Lets RBNetworkMove be sent over Photon; every client must register the same type code and
    // serializer pair.
    PhotonPeer.RegisterType(typeof(RBNetworkMove), 77, RBNetworkMove.SerializeRBNetworkMove, RBNetworkMove.DeserializeRBNetworkMove);
  }

  private string GetPlatformGroup()
  {
    if (GameConfig.StandalonePlatform == StandalonePlatform.Steam)
    {
      return "group2";
    }

    return "group3";
  }

  IEnumerator TryConnect()
  {
    yield return new WaitForSeconds(.5f);
    Connect();
    Debug.Log("TryConnect");
  }

  public void JoinLobby()
  {
    PhotonNetwork.JoinLobby();
  }

  public void LeaveLobby()
  {
    PhotonNetwork.LeaveLobby();
  }

  public void JoinRoom(RoomCustomProperties roomProperties)
  {
    this.roomProperties = roomProperties;

    string filter;
    // Rank band is ±5, clamped to 1..50: rank 3 gives 1..8 and rank 48 gives 43..50.
    int rankLowerBand = Mathf.Clamp(roomProperties.rank - 5, 1, 50);
    int rankUpperBand = Mathf.Clamp(roomProperties.rank + 5, 1, 50);
    filter = "(C0 >= "+rankLowerBand+" AND C0 <= "+rankUpperBand+")";
    filter += " AND C1 = " + roomProperties.modeOption.life;
    // Quoted because ParseRoomCustomProperties stores winRule as a string; C1 and C3 are stored as
    // numbers.
    filter += " AND C2 = \"" + roomProperties.modeOption.winRule + "\"";
    filter += " AND C3 = " + roomProperties.modeOption.numBattles;

    Debug.Log("FILTER: " + filter);

    Hashtable roomCustomProperties = ParseRoomCustomProperties(roomProperties);
    // Asks for a two-player room matching the filter; if none exists, Photon calls
    // OnPhotonRandomJoinFailed.
    PhotonNetwork.JoinRandomRoom(roomCustomProperties, 2, MatchmakingMode.FillRoom, new TypedLobby("SqlLobby", LobbyType.SqlLobby), filter);
  }

  /// <summary>
  /// Invisible rooms are left out of random matchmaking and can be joined only by name through
  /// JoinPrivateRoom.
  /// </summary>
  public void CreatePrivateRoom(string roomName)
  {
    RoomOptions roomOptions = new RoomOptions() {isVisible = false, maxPlayers = 2};
    PhotonNetwork.CreateRoom(roomName, roomOptions, TypedLobby.Default);
  }

  public void JoinPrivateRoom(string roomName)
  {
    PhotonNetwork.JoinRoom(roomName);
  }

  /// <summary>
  /// Keys must match the column names used in JoinRoom's filter and in CreateLobbyCustomProperties.
  /// </summary>
  private Hashtable ParseRoomCustomProperties(RoomCustomProperties roomProperties)
  {
    Hashtable hashtable = new Hashtable();
    hashtable.Add("C0", roomProperties.rank);
    hashtable.Add("C1", roomProperties.modeOption.life);
    hashtable.Add("C2", roomProperties.modeOption.winRule.ToString());
    hashtable.Add("C3", roomProperties.modeOption.numBattles);
    return hashtable;
  }

  /// <summary>
  /// Listing these keys exposes them to the SQL lobby so that other clients' filters can match the
  /// room.
  /// </summary>
  private string[] CreateLobbyCustomProperties()
  {
    string[] lobbyProperties = new string[4];
    lobbyProperties[0] = "C0";
    lobbyProperties[1] = "C1";
    lobbyProperties[2] = "C2";
    lobbyProperties[3] = "C3";
    return lobbyProperties;
  }

  public void LeaveRoom()
  {
    PhotonNetwork.LeaveRoom();
  }

  public void Disconnect()
  {
    // Informs the platform manager before Photon disconnects.
    PersistentMonoSingleton<PlatformManager>.Instance.StoppedMultiplayer();
    PhotonNetwork.Disconnect();
  }

  public override void OnJoinedLobby()
  {
    Debug.Log("Photon: On joined lobby");

    if (OnJoinLobby != null)
    {
      OnJoinLobby.Invoke();
    }
  }

  public override void OnConnectionFail(DisconnectCause cause)
  {
    Debug.Log("ON CONNECTION FAILED: " + cause);
  }

  public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
  {
    Debug.Log("ON PHOTON CREATE ROOM FAILED: " + codeAndMsg[1]);

    if (OnCreateRoomFailed != null)
    {
      OnCreateRoomFailed.Invoke();
    }
  }

  public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
  {
    Debug.Log("ON PHOTON JOIN ROOM FAILED: " + codeAndMsg[1]);

    if (OnJoinRoomFailed != null)
    {
      OnJoinRoomFailed.Invoke();
    }
  }

  public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
  {
    Debug.Log("ON RANDOM JOIN FAILED: " + codeAndMsg[1]);

    RoomOptions roomOptions = new RoomOptions();
    Hashtable roomCustomProperties = ParseRoomCustomProperties(roomProperties);

    roomOptions.maxPlayers = 2;
    roomOptions.customRoomProperties = roomCustomProperties;
    roomOptions.customRoomPropertiesForLobby = CreateLobbyCustomProperties();

    // A null name lets the server assign one; the room joins the SQL lobby with its properties, so
    // later searches can find it.
    PhotonNetwork.CreateRoom(null, roomOptions, new TypedLobby("SqlLobby", LobbyType.SqlLobby));
  }

  /// <summary>
  /// Requires being in a room; a closed room refuses new joins.
  /// </summary>
  public void SetRoomOpen(bool isOpen)
  {
    PhotonNetwork.room.open = isOpen;
  }

  /// <summary>
  /// The client that joins an existing room sees two players here and raises the ready event; the
  /// room's creator raises it later in OnPhotonPlayerConnected.
  /// </summary>
  public override void OnJoinedRoom()
  {
    if (OnJoinRoom != null)
    {
      OnJoinRoom.Invoke(PhotonNetwork.room.name, PhotonNetwork.isMasterClient);
    }

    if (PhotonNetwork.room.playerCount == 2)
    {
      if (OnAllPlayersInRoomReady != null)
      {
        OnAllPlayersInRoomReady.Invoke();
      }
    }
  }

  public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
  {
    Debug.Log("ON PLAYER CONNECTED: " + newPlayer.ID);

    if (PhotonNetwork.room.playerCount == 2)
    {
      if (OnAllPlayersInRoomReady != null)
      {
        OnAllPlayersInRoomReady.Invoke();
      }
    }
  }

  public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
  {
    Debug.Log("ON PLAYER DISCONNECTED: " + otherPlayer.ID);

    if (OnPlayerDisconnected != null)
    {
      // Passes whether the leaving player is this client.
      OnPlayerDisconnected.Invoke(otherPlayer.isLocal);
    }
  }

  public override void OnDisconnectedFromPhoton()
  {
    Debug.Log("ON DISCONNECTED FROM PHOTON");

    if (OnDisconnected != null)
    {
      OnDisconnected.Invoke();
    }
  }

  public override void OnFailedToConnectToPhoton(DisconnectCause cause)
  {
    OnScreenLog.Add("ON FAILED TO CONNECT TO PHOTON: " + cause);
  }

  public void FindFriends()
  {
    string[] friends = PersistentMonoSingleton<PlatformManager>.Instance.RetrieveFriendIdArray();

    // Sends a request only when the platform returns at least one friend id.
    if (friends.Length > 0)
    {
      PhotonNetwork.FindFriends(friends);
    }
  }

  public override void OnUpdatedFriendList()
  {
    // Reopens the gate so UpdateCheckForFriends can send the next lookup.
    hasReceivedFriendListUpdate = true;
    if (OnFriendListUpdated != null)
    {
      OnFriendListUpdated.Invoke(FriendList);
    }
  }

  public override void OnConnectedToMaster()
  {
    Debug.Log("ON CONNECTED");

    if (OnConnected != null)
    {
      OnConnected.Invoke();
    }
  }

  private void OnGUI()
  {
    if (IsConnected && GameConfig.isDebug)
    {
      DrawDebugGUI();
    }
  }

  private void DrawDebugGUI()
  {
    GUIStyle labelStyle = GUI.skin.GetStyle("Label");
    // Changes the current skin's shared Label style, so other labels drawn with it afterwards are
    // also right-aligned.
    labelStyle.alignment = TextAnchor.UpperRight;

    string statusString = PhotonNetwork.connectionStateDetailed.ToString();

    if (PhotonNetwork.room != null)
    {
      GUI.Label(new Rect(Screen.width - 200, 0, 200, 20),
        statusString + ". IN A ROOM (P: " + PhotonNetwork.room.playerCount + " / " + PhotonNetwork.room.maxPlayers + ")");
    }
    else
    {
      GUI.Label(new Rect(Screen.width - 200, 0, 200, 20),
        statusString + ". NOT IN A ROOM");
    }
  }
}
