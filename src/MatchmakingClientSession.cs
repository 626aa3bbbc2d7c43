/*
 * Client half of the room-property handshake, advanced one step per Update call after Start sets
 * the first stage. On non-Xbox devices it posts ClientComplete at once. On Xbox it first waits for
 * the platform value the host writes. It then polls until the host has written HostComplete, after
 * which IsDone turns true.
 */
using System;
using UnityEngine;

public class MatchmakingClientSession : MatchmakingBaseSession
{
    private enum Stage
    {
        ReadHostPlatform,
        PostXuid, // Only on Xbox
        ReadXboxHostSessionHandle, // Only on Xbox
        JoinXboxHostSession, // Only on Xbox
        WaitForJoinXboxSession, // Only on Xbox
        PostComplete,
        WaitForAllComplete,
        Done,
    }

    public override bool IsDone { get { return currentStage == Stage.Done; } }

    private volatile Stage currentStage;
    private string sessionHandle;

    public override void Start()
    {
        // Sets the first stage; calling it again restarts the handshake from the beginning.
        currentStage = Stage.ReadHostPlatform;
    }

    public override void Update()
    {
        switch (currentStage)
        {
            case Stage.ReadHostPlatform:
                UpdateReadHostPlatform();
                break;
            case Stage.PostComplete:
                UpdatePostComplete();
                break;
            case Stage.WaitForAllComplete:
                UpdateWaitForAllComplete();
                break;
            // Done does nothing, so Update may keep being called after completion.
            case Stage.Done:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void UpdateReadHostPlatform()
    {
        if (Application.platform != RuntimePlatform.XboxOne)
        {
            currentStage = Stage.PostComplete;
            return;
        }

        // Returns null until the host has written its platform, leaving the stage unchanged so the
        // next Update reads again.
        string platformString = ReadValue(PlatformIdentifierKey);
        if (platformString != null)
        {
            OnScreenLog.Add("Host platform is: " + platformString);
            // Parses the name the host wrote with RuntimePlatform.ToString, for example "XboxOne"
            // back to RuntimePlatform.XboxOne; a name that is not a RuntimePlatform member makes
            // Enum.Parse throw.
            var hostPlatform = (RuntimePlatform) Enum.Parse(typeof (RuntimePlatform), platformString);
            if (hostPlatform == RuntimePlatform.XboxOne)
            {
                currentStage = Stage.PostXuid;
            }
            else
            {
                currentStage = Stage.PostComplete;
            }
        }
    }

    private void UpdatePostComplete()
    {
        OnScreenLog.Add("Posting client complete");
        // Written once, then the session moves on without sending it again.
        WriteValue(ClientCompleteKey, True);
        currentStage = Stage.WaitForAllComplete;
    }

    private void UpdateWaitForAllComplete()
    {
        OnScreenLog.Add("Waiting for host to post complete");
        string clientComplete = ReadValue(HostCompleteKey);
        // A missing key reads as null, which never equals True, so the wait continues on the next
        // Update.
        if (True.Equals(clientComplete))
        {
            OnScreenLog.Add("Host and client complete, done!");
            currentStage = Stage.Done;
        }
    }
}
