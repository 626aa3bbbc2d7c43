/*
 * A card slot on the mulligan screen that the player clicks to flip between keeping and replacing
 * the card, with the replace and keep tags following the choice. Init resets the toggle, fills the
 * labels and card view, and subscribes to click, input-mode and pop-up events, removing each
 * handler first so repeated Init calls never stack them. The outline lit on select or hover
 * depends on the current input mode, and an open info pop-up disables the button.
 * RBBattleMulliganUIView later calls Explode, UpdateCard and PlayReplaceAnimation to show a swap.
 */
using UnityEngine;
using CustomUI;
using TMPro;
using System;
using I2.Loc;

public class MulliganCardButton : UIButton, IInfoPopUpInteractable
{
    public RBInfoUICardView cardView;
    public GameObject replaceTagGameObject;
    public GameObject replaceCrossGameObject;

    public GameObject keepGameObject;

    public TextMeshProUGUI replaceLabel;
    public TextMeshProUGUI keepLabel;

    public Animator drawAnimator;

    public GameObject mouseOutline;
    public GameObject padOutline;

    /// <summary>
    /// Points at padOutline or mouseOutline depending on the input mode; it is null until Init
    /// runs, so select, hover and deactivation need Init first.
    /// </summary>
    GameObject activeOutline;

    InteractableUIElement uiElement;

    public RBRobot robot { get; private set; }
    public RBActionCard actionCard { get; private set; }
    public bool hasToReplace { get; private set; }

    protected InfoPopUpAnchor _popUpAnchor;

    public void Init(RBRobot robot, RBActionCard actionCard)
    {
        this.robot = robot;

        hasToReplace = false;

        mouseOutline.SetActive(false);
        padOutline.SetActive(false);

        replaceLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_replace").ToUpper();
        keepLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_keep").ToUpper();

        replaceTagGameObject.SetActive(hasToReplace);
        replaceCrossGameObject.SetActive(hasToReplace);
        keepGameObject.SetActive(true);

        cardView.gameObject.SetActive(true);
        drawAnimator.gameObject.SetActive(false);

        UpdateCard(actionCard);

        OnClick -= OnMulliganCardButtonClick;
        OnClick += OnMulliganCardButtonClick;

        // Picks the outline for the mode already in effect, since the event only reports later
        // changes.
        HandleOnInputModeChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputModeChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputModeChange;

        uiElement = GetComponent<InteractableUIElement>();

        uiElement.OnPopUpShown -= HandleOnPopUpShown;
        uiElement.OnPopUpHidden -= HandleOnPopUpHidden;

        uiElement.OnPopUpShown += HandleOnPopUpShown;
        uiElement.OnPopUpHidden += HandleOnPopUpHidden;
    }

    protected void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputModeChange;
        }

        uiElement.OnPopUpShown -= HandleOnPopUpShown;
        uiElement.OnPopUpHidden -= HandleOnPopUpHidden;

        OnClick -= OnMulliganCardButtonClick;
    }

    public void UpdateCard(RBActionCard actionCard)
    {
        this.actionCard = actionCard;
        // The card view gets the card and the card's own fuel value; a card swapped in after the
        // mulligan also comes through here.
        cardView.UpdateData(actionCard, actionCard.FuelValue);
    }

    public void HideKeepTag()
    {
        keepGameObject.gameObject.SetActive(false);
    }

    public void Explode()
    {
        replaceCrossGameObject.SetActive(false);
        cardView.gameObject.SetActive(false);
    }

    public void PlayReplaceAnimation()
    {
        cardView.gameObject.SetActive(true);
        drawAnimator.gameObject.SetActive(true);
    }

    public override void SetButtonActive(bool isActive)
    {
        base.SetButtonActive(isActive);

        // Deactivating also clears the highlight so no outline stays lit on a disabled button.
        if (!isActive)
        {
            activeOutline.SetActive(false);
        }
    }

    public override void OnSelect()
    {
        activeOutline.SetActive(true);
    }

    public override void OnDeselect()
    {
        activeOutline.SetActive(false);
    }

    public override void OnEnter()
    {
        activeOutline.SetActive(true);

    }

    public override void OnExit()
    {
        activeOutline.SetActive(false);
    }

    void OnMulliganCardButtonClick()
    {
        // Each click toggles the choice; the keep tag always shows the opposite of the replace tag
        // and cross.
        hasToReplace = !hasToReplace;

        replaceTagGameObject.SetActive(hasToReplace);
        replaceCrossGameObject.SetActive(hasToReplace);
        keepGameObject.SetActive(!hasToReplace);
    }

    void HandleOnInputModeChange(InputMode inputMode)
    {
        if (inputMode == InputMode.Gamepad)
        {
            activeOutline = padOutline;
        }
        else
        {
            activeOutline = mouseOutline;
        }
    }

    void HandleOnPopUpShown()
    {
        // The button is disabled while the info pop-up is open and re-enabled when it closes.
        SetButtonActive(false);
    }

    void HandleOnPopUpHidden()
    {
        SetButtonActive(true);
    }

    public bool isPopUpInteractable
    {
        get
        {
            return true;
        }
    }

    public object infoData
    {
        get
        {
            // Keys are built from the card id, e.g. an id of abc gives rb_abc_card_popup_title and
            // rb_abc_card_popup_desc.
            string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + actionCard.cardId + "_card_popup_title");
            string desc = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + actionCard.cardId + "_card_popup_desc");

            // The energy cost comes from the robot's move cost manager for this card, so robot
            // must already be set by Init.
            return new EnergyCostInfoPopUpData(title, desc, robot.moveCostManager.RetrieveMoveCostByCard(actionCard));
        }

    }


    public virtual InfoPopUpAnchor popUpAnchor
    {
        get
        {
            if (_popUpAnchor == null)
            {
                // The anchor is looked up once by child name and then reused from _popUpAnchor.
                _popUpAnchor = transform.Find("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor>();

                if (_popUpAnchor == null)
                {
                    Debug.LogError("Pop Up Interactable '" + name + "' doesn't have a Pop Up Anchor.");
                }
            }

            return _popUpAnchor;
        }
    }

    public InfoPopUpType popUpType
    {
        get
        {
            return InfoPopUpType.UI;
        }
    }

    public InfoPopUpAnchorType popUpAnchorType
    {
        get { return InfoPopUpAnchorType.UI; }
    }
}
