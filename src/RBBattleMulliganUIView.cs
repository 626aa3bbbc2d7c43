/*
 * Runs the pre-battle mulligan: it fills one MulliganCardButton per drawn card, waits out a short
 * intro before enabling input, and when the done button is pressed replaces each toggled card with
 * a fresh draw from the robot's deck. UpdateEndAnimation then staggers the explode, draw and outro
 * animations and raises OnClose with the robot and the final cards in button order. In gamepad
 * mode the done button and input module are tied to the robot's own controller.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System.Collections;
using System;
using UnityEngine.UI;
using I2.Loc;

public class RBBattleMulliganUIView : UIMenu
{
    public TextMeshProUGUI title;
    public Text timeLabel;

    public Animator animator;

    public GameObject leftVignette;
    public GameObject rightVignette;

    public List<MulliganCardButton> cardButtonList;
    public UIPadButton doneButton;

    /// <summary>
    /// Receives the robot and one card per button, in button order, with replaced slots holding
    /// their new card.
    /// </summary>
    public event Action<RBRobot, List<RBActionCard>> OnClose;
    RBRobot robot;

    public void Show(string titleMessage, RBRobot robot, List<RBActionCard> cardList)
    {
        this.robot = robot;

        title.text = titleMessage.ToUpper();
        doneButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_startBattle").ToUpper());

        // cardList must not be longer than cardButtonList; buttons past cardList.Count are not
        // initialized here.
        for(int i = 0; i < cardList.Count; i++)
        {
            RBActionCard card = cardList[i];
            cardButtonList[i].Init(robot, card);
        }

        leftVignette.SetActive(robot.isOnLeft);
        rightVignette.SetActive(!robot.isOnLeft);

        timeLabel.gameObject.SetActive(PersistentMonoSingleton<Main>.Instance.isOnline);

        // Buttons stay disabled until Intro enables them 0.75 seconds later.
        SetMenuActive(false);

        // Remove then add so repeated Show calls leave a single handler.
        doneButton.OnClick -= OnCloseButtonClick;
        doneButton.OnClick += OnCloseButtonClick;

        StartCoroutine(Intro());

        // Turn invisible if player is Stealth & invisible
        bool hideAugment = robot.HasAugmentStealth && robot.Controller.isHandHidden;
        robot.SetAugmentVisibility(!hideAugment);
    }

    void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }

        doneButton.OnClick -= OnCloseButtonClick;
    }

    IEnumerator Intro()
    {
        yield return new WaitForSeconds(0.75f);
        SetMenuActive(true);
        
        // Selection starts on the first card button, so cardButtonList must not be empty.
        SetInitialSelectedUIElement(cardButtonList[0].gameObject);
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    void SetMenuActive(bool isActive)
    {
        for (int i = 0; i < cardButtonList.Count; i++)
        {
            cardButtonList[i].SetButtonActive(isActive);
        }

        doneButton.SetButtonActive(isActive);
    }

    void OnCloseButtonClick()
    {
        // Input is disabled and the done handler removed at once, so a second press cannot start
        // the end sequence twice.
        SetMenuActive(false);
        StartCoroutine(UpdateEndAnimation());

        doneButton.OnClick -= OnCloseButtonClick;

        robot.SetAugmentVisibility(false);

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.EndTurn, MonoSingleton<AudioDatabase>.Instance.EndTurnLevel, false);
    }

    IEnumerator UpdateEndAnimation()
    {
        bool hasToReplace = false;

        for (int i = 0; i < cardButtonList.Count; i++)
        {
            MulliganCardButton cardButton = cardButtonList[i];
            RBActionCard originalCard = cardButton.actionCard;

            if (cardButton.hasToReplace)
            {
                cardButton.Explode();
                // Only toggled buttons draw; the new card's data goes into the button right away,
                // but Explode has hidden its view until PlayReplaceAnimation.
                RBActionCard newCard = robot.actionDeck.DrawForMulligan();

                /* This is to prevent drawing a card with the same fuel value & type as the one we are replacing */
                if (originalCard.cardType == newCard.cardType && originalCard.IsFuelActionCard() && newCard.IsFuelActionCard())
                {
                    RBFuelActionCard newFuelActionCard = (RBFuelActionCard)newCard;

                    int cardValue = newFuelActionCard.FuelValue;

                    // Example: replacing a fuel card worth 3 with a same-type fuel card worth 3
                    // turns the new one into 4; if both are worth 5, the new one becomes 4
                    // instead.
                    if(originalCard.FuelValue == cardValue)
                    {
                        if(cardValue == 5)
                        {
                            newFuelActionCard.FuelCard.FuelValue = cardValue-1;
                        }
                        else
                        {
                            newFuelActionCard.FuelCard.FuelValue = cardValue+1;
                        }


                    }
                }

                // Records that at least one swap happened, so the extra wait below is only spent
                // when needed.
                hasToReplace = true;

                cardButton.UpdateCard(newCard);
            }

            cardButton.SetButtonActive(false);
        }

        // Timeline: 0.5 s for explosions, then the draw animations plus 1.5 s if any card was
        // swapped, then Outro and 0.5 s more before OnClose.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < cardButtonList.Count; i++)
        {
            MulliganCardButton cardButton = cardButtonList[i];

            if (cardButton.hasToReplace)
            {
                cardButton.PlayReplaceAnimation();
            }
        }

        if (hasToReplace)
        {
            yield return new WaitForSeconds(1.5f);
        }

        animator.Play("Outro");
        yield return new WaitForSeconds(0.5f);

        // Collected after the swaps, so replaced buttons contribute their new card.
        List<RBActionCard> actionCardList = new List<RBActionCard>();

        for (int i = 0; i < cardButtonList.Count; i++)
        {
            actionCardList.Add(cardButtonList[i].actionCard);
        }

        if (OnClose != null)
        {
            OnClose(robot, actionCardList);
        }
    }

    public override void SetInstantiatePosition()
    {
    
    }

    public override void SetOriginalPosition()
    {

    }

    void HandleOnInputMethodChange(InputMode inputMode)
    {
        // Only gamepad mode routes the done button and the UI input module to the robot's
        // controller device.
        if(inputMode == InputMode.Gamepad)
        {
            doneButton.SetInputController(robot.inputController);
            PersistentMonoSingleton<UIInputManager>.Instance.InputModule.Device = robot.inputController.RetrieveInputDevice();
        }
    }
}
