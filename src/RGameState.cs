/*
 * Base for top-level game states that each own a Unity scene named by sceneName. Enter either
 * loads that scene through the SceneLoader singleton or, when loadScene is false, marks it loaded
 * at once. OnLoad is the hook subclasses use once the scene is ready, and sceneLoaded tells them
 * whether it is. While a state is active it listens to the network and platform managers and
 * records disconnections in two flags. CheckDisconnectedFromServer turns those flags into a popup
 * and calls the OnDisconnectedFromServer and OnHandleDisconnection hooks.
 */
using System;
using UnityEngine;

public abstract class RGameState : StateGame
{
    #region Variables
    public bool sceneLoaded;
    private OKPopUpUIView okPopUpUIVIew;
    private bool hasDisconnected;
    private bool hasOpponentDisconnected;
    #endregion

    #region Properties
    public abstract string sceneName
    {
        get;
    }
    /// <summary>
    /// Subclasses clear this before Enter runs, as RIdleState does in Init, to skip scene loading.
    /// </summary>
    public bool loadScene = true;
    #endregion

    #region Constructors
    protected RGameState() : base()
    {

    }
    #endregion

    #region Interface Implementation
    // IState
    public override void Enter()
    {
        if (loadScene)
        {
            LoadScene();
        }
        else
        {
            sceneLoaded = true;
        }

        // Flags are cleared before the listeners are attached so disconnections from a previous
        // visit don't raise a popup in this one.
        ResetHasDisconnected();
        AddNetworkManagerListeners();

        base.Enter();
    }

    public override void Exit()
    {
        sceneLoaded = true;

        RemoveNetworkManagerListeners();

        base.Exit();
    }
    #endregion

    #region Methods
    public void LoadScene()
    {
        sceneLoaded = false;
        // Subscription comes before the load request so a load finishing during that call still
        // reaches OnCompleteSceneLoad; the handler removes itself, so each LoadScene gets one
        // callback.
        MonoSingleton<SceneLoader>.Instance.OnCompleteLoad += OnCompleteSceneLoad;
        MonoSingleton<SceneLoader>.Instance.LoadScene(sceneName, SceneLoaderMethod.LoadLevelAsync, UnityEngine.ThreadPriority.Normal);
    }

    private void OnCompleteSceneLoad(SceneLoaderObject sceneLoaderObject)
    {
        MonoSingleton<SceneLoader>.Instance.OnCompleteLoad -= OnCompleteSceneLoad;
        
        if (sceneLoaderObject.result != SceneLoaderResult.Success) {
            // A scene that is already active counts as loaded, but OnLoad runs only if this state
            // hasn't marked it loaded yet, so OnLoad isn't repeated. Other failures only log a
            // warning and sceneLoaded stays false.
            if (sceneLoaderObject.result == SceneLoaderResult.FailSceneAlreadyActive) {
                if (!sceneLoaded) {
                    sceneLoaded = true;
                    OnLoad();
                }
                else {
                    Debug.Log((DebugX.LogString(this, "Level load failed because scene " + sceneLoaderObject.sceneNameToLoad + " was already active.")));
                }
            }
            else {
                Debug.LogWarning("LEVEL LOAD FAILED: " + sceneLoaderObject.result + "(" + sceneLoaderObject.sceneNameToLoad + ")");
            }
        }
        else
        {
            sceneLoaded = true;
            OnLoad();
        }
    }

    public virtual void OnLoad()
    {

    }

    public virtual void DrawGUI()
    {

    }

    protected void AddNetworkManagerListeners()
    {
        // The platform manager subscription is skipped too when there is no network manager;
        // RemoveNetworkManagerListeners uses the same test.
        if (PersistentMonoSingleton<Main>.Instance.networkManager != null)
        {
            PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected += HandleOnDisconnected;
            PersistentMonoSingleton<Main>.Instance.networkManager.OnPlayerDisconnected += HandleOnPlayerDisconnected;
            PersistentMonoSingleton<PlatformManager>.Instance.OnInvitationReceived += HandleOnInvitationReceived;
        }
    }

    protected void RemoveNetworkManagerListeners()
    {
        if (PersistentMonoSingleton<Main>.Instance.networkManager != null)
        {
            PersistentMonoSingleton<Main>.Instance.networkManager.OnDisconnected -= HandleOnDisconnected;
            PersistentMonoSingleton<Main>.Instance.networkManager.OnPlayerDisconnected -= HandleOnPlayerDisconnected;
            PersistentMonoSingleton<PlatformManager>.Instance.OnInvitationReceived -= HandleOnInvitationReceived;
        }
    }

    public void ResetHasDisconnected()
    {
        hasDisconnected = false;
        hasOpponentDisconnected = false;
    }

    private void HandleOnDisconnected()
    {
        hasDisconnected = true;

        Debug.Log("DISCONNECTED");
    }

    /// <summary>
    /// isMine is ignored; any player disconnect is recorded as the opponent leaving.
    /// </summary>
    private void HandleOnPlayerDisconnected(bool isMine)
    {
        hasOpponentDisconnected = true;

        Debug.Log("OPPONENT DISCONNECTED");
    }

    private void HandleOnInvitationReceived(string invitationMessage)
    {
        OnHandleInvitationAccepted(invitationMessage);
        Debug.Log("INVITATION RECEIVED: " + invitationMessage);
    }

    private void ShowOkPopUpMenu(string message, Action onOkAction)
    {
        okPopUpUIVIew = UnityEngine.Object.Instantiate<OKPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        okPopUpUIVIew.Show(message.ToUpper(), onOkAction);
    }

    /// <summary>
    /// Runs when the popup's OK is pressed: the subclass hook first, then the popup object is
    /// destroyed.
    /// </summary>
    private void HandleOnDisconnectedPopUpOkClick()
    {
        OnHandleDisconnection();

        UnityEngine.Object.Destroy(okPopUpUIVIew.gameObject);
    }

    /// <summary>
    /// Returns true after showing a popup, and always false when offline. The flags are not cleared
    /// here, so each call while one is set shows another popup until ResetHasDisconnected runs.
    /// </summary>
    public bool CheckDisconnectedFromServer()
    {
        if (!PersistentMonoSingleton<Main>.Instance.isOnline)
        {
            return false;
        }

        if (hasDisconnected)
        {
            OnDisconnectedFromServer();
            ShowOkPopUpMenu(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_disconnected"), HandleOnDisconnectedPopUpOkClick);
            return true;
        }
        // Losing the server takes precedence; when only the opponent left, this side disconnects
        // too before showing its message.
        if (hasOpponentDisconnected)
        {
            PersistentMonoSingleton<Main>.Instance.networkManager.Disconnect();
            OnDisconnectedFromServer();
            ShowOkPopUpMenu(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_opponent_disconnected"), HandleOnDisconnectedPopUpOkClick);
            return true;
        }

        return false;
    }

    public virtual void OnDisconnectedFromServer()
    {

    }

    public virtual void OnHandleDisconnection()
    {

    }

    public virtual void OnHandleInvitationAccepted(string invitationMessage)
    {

    }
    #endregion
}
