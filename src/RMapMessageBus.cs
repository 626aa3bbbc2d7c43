/*
 * Map-side counterpart of the battle message bus. It has five static events for info pop-ups,
 * error pop-ups, turn start and pause, each raised by a dispatch method only when it has
 * subscribers. Subscribers stay attached until they unsubscribe or ClearActionList drops them all.
 */
using UnityEngine;
using System;

public class RMapMessageBus
{

    /// <summary>
    /// Unlike the battle bus, this info pop-up event carries no timer.
    /// </summary>
    public static event Action<IInfoPopUpInteractable> OnShowInfoPopUp;
    public static event Action OnHideInfoPopUp;

    public static event Action<string> OnShowErrorPopUp;

    /// <summary>
    /// Carries only a robot, with no round index.
    /// </summary>
    public static event Action<RMRobot> OnTurnStart;

    public static event Action<bool> OnGamePause;

    //--------------------------------------------------------------------------------------
    //  INFO POP UP FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void DispatchOnShowInfoPopUp(IInfoPopUpInteractable infoPopUpInteractable)
    {
        // Interactables not flagged as pop-up interactable raise nothing. The flag is read before
        // the subscriber check, so the argument must not be null.
        if (infoPopUpInteractable.isPopUpInteractable && OnShowInfoPopUp != null)
        {
            OnShowInfoPopUp(infoPopUpInteractable);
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
    //  ROBOT STATE FUNCTIONS
    //--------------------------------------------------------------------------------------
    public static void dispatchOnTurnStart(RMRobot robot)
    {
        if (OnTurnStart != null)
        {
            OnTurnStart(robot);
        }
    }

    //--------------------------------------------------------------------------------------
    //  GAME STATE FUNCTIONS
    //--------------------------------------------------------------------------------------

    public static void DispatchOnGamePause(bool isPause)
    {
        if (OnGamePause != null)
        {
            // The isPause flag is forwarded unchanged.
            OnGamePause(isPause);
        }
    }

    //--------------------------------------------------------------------------------------
    //  CLEAR
    //--------------------------------------------------------------------------------------

    public static void ClearActionList()
    {
        // Clears all five events at once.
        OnShowInfoPopUp = null;
        OnHideInfoPopUp = null;
        OnShowErrorPopUp = null;
		OnTurnStart = null;
        OnGamePause = null;
    }

}
