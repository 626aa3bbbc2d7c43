/*
 * Global battle event hub: static events that any code can subscribe to, each paired with a static
 * dispatch method that raises it only when it has subscribers. Because the events are static,
 * handlers are not tied to any single battle object. They stay attached until they unsubscribe or
 * ClearActionList drops every subscriber at once. Events cover info, combo and error pop-ups, the
 * end of the current attack, taunts, turn start, drawing and comboing action cards, and pausing.
 */
using UnityEngine;
using System;

public class RBMessageBus
{
    /// <summary>
    /// Carries the interactable that asked for the pop-up and a timer value passed on unchanged
    /// from the caller.
    /// </summary>
    public static event Action<IInfoPopUpInteractable,float> OnShowInfoPopUp;
    public static event Action OnHideInfoPopUp;

    public static event Action<string> OnShowErrorPopUp;

    public static event Action<ComboPopUpData> OnShowComboPopUp;
    public static event Action OnHideComboPopUp;

    public static event Action OnCurrentAttackEnd;

    public static event Action OnSpeakTaunt;

    /// <summary>
    /// Raised with a round index and a robot.
    /// </summary>
    public static event Action<int, RBRobot> OnTurnStart;
    public static event Action<RBRobot, RBActionCard> OnActionCardDrawn;
    public static event Action<RBRobot, RBActionCard> OnActionCardComboed;

    /// <summary>
    /// Carries the isPause flag from DispatchOnGamePause unchanged.
    /// </summary>
    public static event Action<bool> OnGamePause;

    //--------------------------------------------------------------------------------------
    //  INFO POP UP FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void DispatchOnShowInfoPopUp(IInfoPopUpInteractable infoPopUpInteractable, float popUpTimer)
    {
        // Interactables whose isPopUpInteractable flag is false never raise the event. The
        // argument must not be null, since its flag is read before the subscriber check.
        if (infoPopUpInteractable.isPopUpInteractable && OnShowInfoPopUp != null)
        {
            OnShowInfoPopUp(infoPopUpInteractable, popUpTimer);
        }
    }

    public static void DispatchOnHideInfoPopUp()
    {
        if (OnHideInfoPopUp != null)
        {
            OnHideInfoPopUp();
        }
    }

    //--------------------------------------------------------------------------------------
    //  COMBO POP UP FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void dispatchOnShowComboPopUp(ComboPopUpData comboPopUpData)
    {
        if (OnShowComboPopUp != null)
        {
            // The combo data is forwarded to listeners as given.
            OnShowComboPopUp(comboPopUpData);
        }
    }

    public static void dispatchOnHideComboPopUp()
    {
        if (OnHideComboPopUp != null)
        {
            OnHideComboPopUp();
        }
    }

    //--------------------------------------------------------------------------------------
    //  ERROR POP UP FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void dispatchOnShowErrorPopUp(string message)
    {
        if (OnShowErrorPopUp != null)
        {
            // The message string is forwarded exactly as passed in.
            OnShowErrorPopUp(message);
        }
    }

    //--------------------------------------------------------------------------------------
    //  ATTACK FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void dispatchOnCurrentAttackEnd()
    {
        if (OnCurrentAttackEnd != null)
        {
            OnCurrentAttackEnd();
        }
    }

    //--------------------------------------------------------------------------------------
    //  ACTION CARD FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void DispatchOnActionCardDrawn(RBRobot robot, RBActionCard actionCard)
    {
        if (OnActionCardDrawn != null)
        {
            // Both card events carry the robot involved together with the card.
            OnActionCardDrawn(robot, actionCard);
        }
    }

    public static void DispatchOnActionCardComboed(RBRobot robot, RBActionCard actionCard)
    {
        if (OnActionCardComboed != null)
        {
            OnActionCardComboed(robot, actionCard);
        }
    }

    //--------------------------------------------------------------------------------------
    //  TAUNT FUNCTIONS
    //--------------------------------------------------------------------------------------
    public static void DispatchOnSpeakTaunt()
    {
        if (OnSpeakTaunt != null)
        {
            OnSpeakTaunt();
        }
    }

    //--------------------------------------------------------------------------------------
    //  ROBOT STATE FUNCTIONS
    //--------------------------------------------------------------------------------------
    public static void DispatchOnTurnStart(int roundIndex, RBRobot robot)
    {
        if (OnTurnStart != null)
        {
            // The round index and robot are forwarded unchanged.
            OnTurnStart(roundIndex, robot);
        }
    }

    //--------------------------------------------------------------------------------------
    //  GAME STATE FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void DispatchOnGamePause(bool isPause)
    {
        if (OnGamePause != null)
        {
            OnGamePause(isPause);
        }
    }

    //--------------------------------------------------------------------------------------
    //  CLEAR
    //--------------------------------------------------------------------------------------

    public static void ClearActionList()
    {
        // Drops every subscriber of all eleven events; any object that still needs callbacks must
        // subscribe again afterwards.
        OnShowInfoPopUp = null;
        OnHideInfoPopUp = null;
        OnShowErrorPopUp = null;
        OnShowComboPopUp = null;
        OnHideComboPopUp = null;
        OnCurrentAttackEnd = null;
        OnActionCardDrawn = null;
        OnActionCardComboed = null;
        OnSpeakTaunt = null;
        OnTurnStart = null;
        OnGamePause = null;
    }

}
