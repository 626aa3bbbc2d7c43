/*
 * Host half of the room-property handshake, advanced one step per Update call after Start sets the
 * first stage. It first publishes its platform name for clients to read. It then writes
 * HostComplete and polls until a client has written ClientComplete, at which point IsDone turns
 * true.
 */
using System;
using UnityEngine;

public class MatchmakingHostSession : MatchmakingBaseSession
{
    public enum Stage
    {
        PostPlatform,
        CreateXboxSession, // Only on Xbox
        WaitForSession, // Only on Xbox
        PostXboxSessionHandle, // Only on Xbox
        PostComplete,
        WaitForAllComplete,
        Done,
    }

    public override bool IsDone { get { return currentStage == Stage.Done; } }

    private Stage currentStage;
    private volatile string sessionHandle;

    public override void Start()
    {
        currentStage = Stage.PostPlatform;
    }

    public override void Update()
    {
        switch (currentStage)
        {
            case Stage.PostPlatform:
                UpdatePostPlatform();
                break;
            case Stage.PostComplete:
                UpdatePostComplete();
                break;
            case Stage.WaitForAllComplete:
                UpdateWaitForAllComplete();
                break;
            // A finished session ignores further Update calls.
            case Stage.Done:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void UpdatePostPlatform()
    {
        RuntimePlatform platform = Application.platform;
        OnScreenLog.Add("Posting platform: " + platform);
        // Clients parse this text back with Enum.Parse, so it must stay the enum member name.
        WriteValue(PlatformIdentifierKey, platform.ToString());

        // Only an Xbox host moves on to the Xbox session stages; every other platform goes
        // straight to posting completion.
        if (platform == RuntimePlatform.XboxOne)
        {
            currentStage = Stage.CreateXboxSession;
        }
        else
        {
            currentStage = Stage.PostComplete;
        }
    }

    private void UpdatePostComplete()
    {
        OnScreenLog.Add("Posting host complete");
        WriteValue(HostCompleteKey, True);
        currentStage = Stage.WaitForAllComplete;
    }

    private void UpdateWaitForAllComplete()
    {
        OnScreenLog.Add("Waiting for clients to post complete");
        // All clients write this same key, so the first True read here ends the wait.
        string clientComplete = ReadValue(ClientCompleteKey);
        if (True.Equals(clientComplete))
        {
            OnScreenLog.Add("Host and client complete, done!");
            currentStage = Stage.Done;
        }
    }
}
