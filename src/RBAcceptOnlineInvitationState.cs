/*
 * Interrupts a battle with a yes/no pop-up when an online invitation arrives. In a tournament the
 * warning says that progress is saved. Yes destroys the pop-up and reloads the title scene at the
 * multiplayer invitation menu. No destroys it, returns to RBPlayState and clears the stored
 * invite.
 */
using UnityEngine;

public class RBAcceptOnlineInvitationState : RBState
{
    private YesNoPopUpUIView yesNoPopUpUIView;

    public RBAcceptOnlineInvitationState() : base() { }

    public override void Enter()
    {
        base.Enter();
        ShowYesNoPopUp();
    }

    private void ShowYesNoPopUp()
    {
        string message;
        if (PersistentMonoSingleton<Main>.Instance.isTournament)
        {
            message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_receive_invitation_progress_saved").ToUpper();
        }
        else
        {
            message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_receive_invitation").ToUpper();
        }

		yesNoPopUpUIView = Object.Instantiate<YesNoPopUpUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab).GetComponent<YesNoPopUpUIView>();
		yesNoPopUpUIView.Init();
        yesNoPopUpUIView.Show(message.ToUpper(), HandleOnYesAction, HandleOnNoAction);
    }

    private void HandleOnYesAction()
    {
        Object.Destroy((Object)yesNoPopUpUIView.gameObject);

        RTitleMenuState titleMenuState = (RTitleMenuState)context.scene.game.StateMachine.GetState("RTitleMenuState");
        // The title menu state is fetched from the state machine and set before LoadScene, so the
        // menu to open is already chosen when the title scene starts.
        titleMenuState.startFromMenuId = MenuId.MPInvitation;
        context.scene.game.LoadScene(GameStateId.TitleMenu);
    }

    private void HandleOnNoAction()
    {
        Object.Destroy((Object)yesNoPopUpUIView.gameObject);
        context.StateMachine.ChangeState("RBPlayState");

        PersistentMonoSingleton<PlatformManager>.Instance.ClearLastInvite();
    }
}
