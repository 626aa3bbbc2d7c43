/*
 * Base for the host and client matchmaking handshakes, which exchange state only by writing and
 * polling string custom properties of the joined Photon room.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public abstract class MatchmakingBaseSession
{
    public abstract bool IsDone { get; }

    public abstract void Start();
    public abstract void Update();

    public const string PlatformIdentifierKey = "Platform";
    public const string HostCompleteKey = "HostComplete";
    public const string ClientCompleteKey = "ClientComplete";
    public const string SessionHandleKey = "SessionHandle";
    public const string ClientXuidKey = "ClientXuid";

    public const string True = "True";

    protected void WriteValue(string key, string value)
    {
        // Sends one key per call, and a room must already be joined.
        PhotonNetwork.room.SetCustomProperties(new Hashtable
        {
            {key, value}
        });
    }

    /// <summary>
    /// Returns null both when the key is absent and when its value is not a string, so callers keep
    /// polling in either case.
    /// </summary>
    protected string ReadValue(string key)
    {
        object value;
        if (PhotonNetwork.room.CustomProperties.TryGetValue(key, out value))
        {
            return value as string;
        }
        return null;
    }
}
