/*
 * Plays an uber mod card through a nested state machine owned by RBUberModState. The intro
 * sub-state removes the card from the hand, shows a title and plays a sound, then hands over to
 * the animation sub-state after 0.6 s. That state waits 0.15 s and starts a coroutine for the mod
 * type, which works through the move's slots one at a time with fixed pauses. Each path sends an
 * analytics event and activates an equipped ReducedUberMod augment. It returns the outer machine
 * to play before firing the move's end event.
 */
using CardGame;
using System.Collections;
using UnityEngine;

public class RBUberModAnimationState : State<RBUberModState>
{
    /// <summary>
    /// True from Enter until Mod is called, so each entry starts the mod coroutine once.
    /// </summary>
    private bool hasToMod;

    public override void Enter()
    {
        base.Enter();
        hasToMod = true;
    }

    public override void Reason()
    {
        // Reason is polled repeatedly, and the flag turns the 0.15 s threshold into a one-shot
        // trigger.
        if (hasToMod && elapsedTimeInState > 0.15f)
        {
            hasToMod = false;
            Mod();
        }

        base.Reason();
    }

    private void Mod()
    {
        // Only these four types start a coroutine, and the end of the mod and the return to play
        // come from that coroutine.
        switch (context.uberModMove.uberModType)
        {
            case UberModType.Hack:
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateUberHack());
                break;
            case UberModType.Glitch:
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateUberGlitch());
                break;
            case UberModType.Swap:
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateUberSwap());
                break;
            case UberModType.Lock:
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UpdateUberLock());
                break;
        }
    }

    private IEnumerator UpdateUberHack()
    {
        RBInitiateUberHackMove uberHackMove = (RBInitiateUberHackMove)context.uberModMove;
        for (int i = 0; i < uberHackMove.moveDataList.Count; i++)
        {
            UberHackMoveData moveData = uberHackMove.moveDataList[i];

            // The lambda captures moveData declared inside the loop body, so each action applies
            // its own slot and value.
            System.Action modAction = new System.Action(() => {

                moveData.hackSlot.Hack(moveData.hackValue);
            });

            // Yielding the nested coroutine changes the slots one after another, not all at once.
            yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(DoMod(moveData.hackSlot, modAction));
        }

        AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, uberHackMove.uberModCard.cardType.ToString());

        EndUberMod();
    }

    private IEnumerator UpdateUberGlitch()
    {
        RBInitiateUberGlitchMove uberGlitchMove = (RBInitiateUberGlitchMove)context.uberModMove;
        for (int i = 0; i < uberGlitchMove.moveDataList.Count; i++)
        {
            UberGlitchMoveData moveData = uberGlitchMove.moveDataList[i];
            System.Action modAction = new System.Action(() => {
                moveData.glitchSlot.Glitch(moveData.glitchValue);
            });

            yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(DoMod(moveData.glitchSlot, modAction));
        }


        AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, uberGlitchMove.uberModCard.cardType.ToString());
        EndUberMod();
    }

    private IEnumerator UpdateUberSwap()
    {
        RBInitiateUberSwapMove uberSwapMove = (RBInitiateUberSwapMove)context.uberModMove;
        for (int i = 0; i < uberSwapMove.moveDataList.Count; i++)
        {
            UberSwapMoveData moveData = uberSwapMove.moveDataList[i];

            // Both fuel values are read before either slot changes, so each Swap receives the
            // other slot's original value.
            int fromValue = moveData.fromSlot.FuelValue;

            int toValue = moveData.toSlot.FuelValue;

            bool canSwap = true;

            // A locked source is unlocked and the swap still goes ahead after 1 s. A locked target
            // is unlocked but cancels the swap, so from 3 and to 5 with the target locked stay 3
            // and 5.
            if (moveData.fromSlot.isLocked)
            {
                moveData.fromSlot.Lock(false, true);
                yield return new WaitForSeconds(1f);
            }

            if (moveData.toSlot.isLocked)
            {
                moveData.toSlot.Lock(false, true);
                yield return new WaitForSeconds(1f);
                canSwap = false;
            }

            if (canSwap)
            {
                moveData.fromSlot.Swap(toValue);
                moveData.toSlot.Swap(fromValue);
                yield return new WaitForSeconds(0.45f);
            }
        }


        AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, uberSwapMove.uberModCard.cardType.ToString());
        EndUberMod();
    }

    private IEnumerator UpdateUberLock()
    {
        RBInitiateUberLockMove uberLockMove = (RBInitiateUberLockMove)context.uberModMove;
        for (int i = 0; i < uberLockMove.moveDataList.Count; i++)
        {
            UberLockMoveData moveData = uberLockMove.moveDataList[i];

            // Against an opponent the lock card removes locks, matching the unlock title. On the
            // player's own robot it adds a lock, whose visibility RBSlotManager decides.
            if (uberLockMove.IsTargetOpponent)
            {
                moveData.lockSlot.Lock(false, true);
            }
            else
            {
                bool isVisible = RBSlotManager.IsLockVisible(uberLockMove.targetRobot);
                moveData.lockSlot.Lock(true, isVisible);
            }

            yield return new WaitForSeconds(0.45f);
        }

        AnalyticsEventManager.SendEvent(EventId.UseToken, EventParameterId.TokenId, uberLockMove.uberModCard.cardType.ToString());

        EndUberMod();
    }

    /// <summary>
    /// Shared by hack and glitch. A locked slot is unlocked first, with a 1 s wait, and is then
    /// modified only when the move targets the player's own robot, so an opponent's locked slot
    /// just loses its lock. An unlocked slot is always modified and followed by a 0.45 s pause.
    /// </summary>
    private IEnumerator DoMod(RBCircuitLayoutSlot slot, System.Action modAction)
    {
        if (slot.isLocked)
        {
            slot.Lock(false, true);
            yield return new WaitForSeconds(1f); //  Wait till slot is unlock

            if (!context.uberModMove.IsTargetOpponent)
            {
                modAction();
                yield return new WaitForSeconds(0.45f);  //   Wait a little after slot has been updated
            }
        }
        else
        {
            modAction();
            yield return new WaitForSeconds(0.45f);
        }
    }

    private void EndUberMod()
    {
        RRobot robot = context.uberModMove.player.model.robot;

        // The augment is looked up on the robot of the player who played the card and activated
        // only if equipped.
        AugmentModel augment = robot.augmentManager.RetrieveEquippedAugment(AugmentId.ReducedUberMod);

        if (augment != null)
        {
            augment.Activate();
        }

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(UberModEndAnimation());
    }


    private IEnumerator UberModEndAnimation()
    {
        // Only an AI targeting its opponent gets the 0.75 s pause; every other case yields a
        // zero-second wait.
        bool hasToPause = context.uberModMove.player.IsAI && context.uberModMove.IsTargetOpponent;

        if (hasToPause)
        {
            yield return new WaitForSeconds(0.75f);
        }
        else
        {
            yield return new WaitForSeconds(0f);
        }
        
        // context.context reaches the outer battle context, so this switches the battle machine
        // back to play, not the nested one, before the end event fires.
        context.context.StateMachine.ChangeState("RBPlayState");

        context.uberModMove.DispatchOnEnd();
    }
}

public class RBUberModIdleState : RBUberModSubState
{
}

public class RBUberModIntroState : RBUberModSubState
{
    public override void Enter()
    {
        base.Enter();
        context.uberModMove.player.model.hand.actionCards.RemoveCard(context.uberModMove.uberModCard);

        // The target side only changes the title for Lock, which reads as unlock against an
        // opponent.
        bool isOpponent = context.uberModMove.IsTargetOpponent;
        string uberModTitle = RetrieveTitleByUberModType(context.uberModMove.uberModType, isOpponent);

        context.context.scene.view.view.uiPanels.modPanel.Show(uberModTitle.ToUpper());

        switch (context.uberModMove.uberModType)
        {
            case UberModType.Hack:
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Hack, MonoSingleton<AudioDatabase>.Instance.HackLevel, false);

                break;
            case UberModType.Glitch:
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Glitch, MonoSingleton<AudioDatabase>.Instance.GlitchLevel, false);
                break;
            case UberModType.Swap:
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Swap, MonoSingleton<AudioDatabase>.Instance.SwapLevel, false);
                break;
            case UberModType.Lock:
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Lock, MonoSingleton<AudioDatabase>.Instance.LockLevel, false);
                break;
            // Unknown types fall back to the hack sound, as the title lookup falls back to the
            // hack title.
            default:
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.Hack, MonoSingleton<AudioDatabase>.Instance.HackLevel, false);
                break;
        }

    }

    public override void Reason()
    {
        // After 0.6 s the title panel hides and the nested machine moves to the animation
        // sub-state.
        if (elapsedTimeInState > 0.6f)
        {
            context.context.scene.view.view.uiPanels.modPanel.Hide();
            context.StateMachine.ChangeState<RBUberModAnimationState>();
        }
        base.Reason();
    }

    private string RetrieveTitleByUberModType(UberModType uberModType, bool isOpponent)
    {
        switch (uberModType)
        {
            case UberModType.Hack:
                return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberhack");
            case UberModType.Glitch:
                return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberglitch");
            case UberModType.Swap:
                return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberswap");
            case UberModType.Lock:
                return isOpponent ? MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberunlock") : MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberlock");
            default:
                return MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_uberhack");
        }
    }
}

public class RBUberModState : RBPanelAnimationState
{
    /// <summary>
    /// Set before Enter runs; both the intro and the animation sub-states read it through context.
    /// </summary>
    public RBInitiateUberModMove uberModMove;

    public StateMachine<RBUberModState> StateMachine { get; private set; }

    /// <summary>
    /// Idle is the starting sub-state; Enter switches to the intro each time the outer state is
    /// entered.
    /// </summary>
    public override void Init()
    {
        StateMachine = new StateMachine<RBUberModState>(this, new RBUberModIdleState());
        StateMachine.AddState(new RBUberModIntroState());
        StateMachine.AddState(new RBUberModAnimationState());

        base.Init();
    }

    public override void Enter()
    {
        StateMachine.ChangeState<RBUberModIntroState>();
        base.Enter();
    }

    /// <summary>
    /// Forwards each frame's delta to the nested machine, which is how the sub-states' timers and
    /// Reason checks are driven.
    /// </summary>
    public override void Update(float deltaTime)
    {
        StateMachine.Update(deltaTime);
        base.Update(deltaTime);
    }
}

public class RBUberModSubState : State<RBUberModState>
{

}
