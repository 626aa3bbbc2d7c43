/*
 * Shows the online friend picker and keeps it current. Each frame Update drives the network
 * manager's friend checks, and each friend-list update is pushed into the view. Choosing a friend
 * marks the match as a friend battle and stores the friend on Main. The mode-selection state reads
 * that friend when it creates the private room. Back returns to the title menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RT2POnlineSelectFriendState : RTState
{
    private OKPopUpUIView okPopUpUIVIew;

	private RBOnlineSelectFriendUIView onlineSelectFriendUIView;

	public override void Enter()
	{
		base.Enter();

        context.scene.view.titleMenuSceneView.Hide();

		this.ShowOnlineSelectFriendUI();

		// Subscribed after the view exists, since the handler writes into it.
		PersistentMonoSingleton<Main>.Instance.networkManager.OnFriendListUpdated += this.HandleOnFriendListUpdated;
	}

	public override void Exit()
	{
		PersistentMonoSingleton<Main>.Instance.networkManager.OnFriendListUpdated -= this.HandleOnFriendListUpdated;

		if(this.onlineSelectFriendUIView != null)
		{
			this.onlineSelectFriendUIView.OnBack -= this.HandleOnOnlineSelectFriendBack;
			this.onlineSelectFriendUIView.OnFriendSelected -= this.HandleOnFriendSelected;
			GameObject.Destroy(this.onlineSelectFriendUIView.gameObject);
			this.onlineSelectFriendUIView = null;
		}

        if (this.okPopUpUIVIew != null)
        {
            GameObject.Destroy(this.okPopUpUIVIew.gameObject);
            this.okPopUpUIVIew = null;
        }

        base.Exit();
	}

	public override void Update(float deltaTime)
	{
        base.Update(deltaTime);
		// Friend checks run only while this state is active, driven by frame time.
		PersistentMonoSingleton<Main>.Instance.networkManager.UpdateCheckForFriends(deltaTime);
	}

	#region Private Methods

	#region Show UI Methods

	private void ShowOnlineSelectFriendUI()
	{
		this.onlineSelectFriendUIView = UIMenu.IntantiateUIMenu<RBOnlineSelectFriendUIView>(MonoSingleton<RTAssetDatabase>.Instance.titleUIMenuDatabase.onlineSelectFriendUIPrefab);
		// The view starts from the friend list the network manager already holds; later changes
		// arrive through OnFriendListUpdated.
		this.onlineSelectFriendUIView.Init(PersistentMonoSingleton<Main>.Instance.networkManager.FriendList);
		this.onlineSelectFriendUIView.OnBack += this.HandleOnOnlineSelectFriendBack;
		this.onlineSelectFriendUIView.OnFriendSelected += this.HandleOnFriendSelected;
	}

    private void ShowPopUpUI()
    {
        this.okPopUpUIVIew = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.okPopUpUIViewPrefab).GetComponent<OKPopUpUIView>();
        this.okPopUpUIVIew.Init(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_cancel").ToUpper());
        this.okPopUpUIVIew.Show(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_looking_for_opponent").ToUpper(), this.HandleOnPopUpCancel);
        this.okPopUpUIVIew.okButton.gameObject.SetActive(false);
    }

    #endregion

    #region View Events

    #endregion

    #region Not UI Methods

    #endregion


    #region Handle Events Methods

    private void HandleOnPopUpCancel()
    {
        GameObject.Destroy(this.okPopUpUIVIew.gameObject);
        PersistentMonoSingleton<Main>.Instance.networkManager.LeaveRoom();
    }

    private void HandleOnOnlineSelectFriendBack()
	{
		this.onlineSelectFriendUIView.OnBack -= this.HandleOnOnlineSelectFriendBack;
		this.onlineSelectFriendUIView.OnFriendSelected -= this.HandleOnFriendSelected;
		GameObject.Destroy(this.onlineSelectFriendUIView.gameObject);

		this.context.stateMachine.ChangeState("RTTitleMenuState");

        // Reset after the state change, as in the other exits to the title menu.
        this.context.scene.State.ResetHasDisconnected();
	}

	/// <summary>
	/// The view's handlers are removed before it is destroyed, so it cannot report again. Main
	/// carries the choice across the state change.
	/// </summary>
	private void HandleOnFriendSelected(FriendInfo friendInfo)
	{
        this.onlineSelectFriendUIView.OnBack -= this.HandleOnOnlineSelectFriendBack;
		this.onlineSelectFriendUIView.OnFriendSelected -= this.HandleOnFriendSelected;

        PersistentMonoSingleton<Main>.Instance.isFriendBattle = true;
        PersistentMonoSingleton<Main>.Instance.onlineMPfriend = friendInfo;

        GameObject.Destroy(this.onlineSelectFriendUIView.gameObject);
        this.context.stateMachine.ChangeState("RT2POnlineFriendSelectMPModeState");
    }

	private void HandleOnFriendListUpdated(List<FriendInfo> friendList)
	{
		this.onlineSelectFriendUIView.UpdateFriendList(friendList);
	}

	#endregion

	#endregion
}
