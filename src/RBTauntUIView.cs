/*
 * A taunt menu. Init places the button holder and binds two buttons to greeting and challenge, and
 * each click raises OnEnd with its taunt type. Update raises OnCancel on a left click outside the
 * UI or on the Action2 button.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RBTauntUIView : UIMenu
{

    public event Action<TauntType> OnEnd;
    public event Action OnCancel;

    public Transform buttonHolder;
    public TauntButton[] buttons;

    private RBRobotSlotView robotSlotView;



    /// <summary>
    /// Expects at least two entries in buttons; the first one gets the initial selection.
    /// </summary>
    public void Init(Vector3 screenPosition) 
    {
        buttonHolder.localPosition = screenPosition;

        buttons[0].Init(TauntType.Greeting);
        buttons[1].Init(TauntType.Challenge);
        buttons[0].OnTauntButtonClick += HandleOnTauntButtonClick;
        buttons[1].OnTauntButtonClick += HandleOnTauntButtonClick;

        SetInitialSelectedUIElement(buttons[0].gameObject);
    }

    void Update()
    {
        Debug.Log("currentInputModule: " + EventSystem.current.currentInputModule + ", currentSelectedGameObject: " + EventSystem.current.currentSelectedGameObject );

        // A click outside the UI and Action2 are checked separately, so both can raise OnCancel in
        // the same frame.
        if (Input.GetMouseButtonDown(0))
        {
            if (!PersistentMonoSingleton<UIInputManager>.Instance.IsMouseOverUI())
            {
                Debug.Log("mouse not over UI");
                if (OnCancel != null)
                    OnCancel();
            }

        }

        
    
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetActionDown(InputController.ButtonName.Action2))
        {
            if (OnCancel != null)
                OnCancel();
        }
    }

    void HandleOnTauntButtonClick(TauntType tauntType)
    {
        Debug.Log("HandleOnTauntButtonClick");
        if (OnEnd != null)
            OnEnd(tauntType);
    }
}
