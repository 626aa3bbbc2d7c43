/*
 * Shows the attack screen only while the battle is in the attack state, and otherwise hides it and
 * restores the normal background. Subscribing to the game model hooks turn-start and state-change
 * events, then applies the current state at once. UpdateLocationProperties must run before any
 * turn starts, because the turn handler uses the effects object it creates to light the emitter on
 * the side of the robot whose turn began. SetOverkillMode swaps in the overkill background, sets a
 * localized upper-case title and plays the start-attack sound.
 */
using CardGame;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RBAttackScreenView : RBMVCView<RBRobot>
{
    public SpriteRenderer background;
    public SpriteRenderer backgroundLines;

    public GameObject attackBackground;
    public GameObject overkillBackground;

    /// <summary>
    /// Set by UpdateLocationProperties and read on every turn start.
    /// </summary>
    private RBAttackScreenFX backgroundFX;

    public Transform handler;

    public TextMeshPro infoTitle;

    void Awake()
    {
        // Overkill starts hidden, and it is hidden again each time the state machine moves to a
        // state other than the attack state.
        overkillBackground.SetActive(false);
    }

    public void UpdateLocationProperties(MapLocationProperties locationProperties)
    {
        // Each call instantiates a new effects object under handler and keeps a reference only to
        // the newest one.
        backgroundFX = Instantiate<GameObject>(locationProperties.attackScreenFX).GetComponent<RBAttackScreenFX>();
        backgroundFX.transform.SetParent(handler);
        backgroundFX.transform.localPosition = Vector3.zero;

        background.sprite = locationProperties.attackScreenBackground;
        backgroundLines.color = locationProperties.mainColor;
    }

    public void SetOverkillMode()
    {
        overkillBackground.SetActive(true);
        attackBackground.SetActive(false);

        string infoLabel = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_overkill") + "!";
        infoTitle.text = infoLabel.ToUpper();

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.StartAttack, MonoSingleton<AudioDatabase>.Instance.StartAttackLevel, false);
    }

    #region Event Handlers

    void HandleOnTurnStart(CardGameTurn startedTurn)
    {
        RBRobot current = (RBRobot)startedTurn.owner;
        // When an AI robot's turn starts, the shown model is left as it was, so the screen keeps
        // the last human-controlled robot. The emitters still follow the side of the robot whose
        // turn it is.
        if (!current.Controller.IsAI)
            ChangeModel(current.Controller.model);
        backgroundFX.emitterLeft.SetActive(current.isOnLeft);
        backgroundFX.emitterRight.SetActive(!current.isOnLeft);
    }

    #endregion

    #region From CardGameRobotView

    protected override void SubscribeToGameModel()
    {
        gameModel.turnManager.OnTurnStart += HandleOnTurnStart;
        gameModel.StateMachine.OnStateChanged += HandleOnBattleStateChanged;

        // Applies the current state straight away, so visibility matches the battle before any
        // change event fires.
        HandleOnBattleStateChanged(null, gameModel.StateMachine.currentState.GetType());

        base.SubscribeToGameModel();
    }

    protected override void UnsubscribeFromGameModel()
    {
        gameModel.turnManager.OnTurnStart -= HandleOnTurnStart;
        gameModel.StateMachine.OnStateChanged -= HandleOnBattleStateChanged;

        base.UnsubscribeFromGameModel();
    }

    protected virtual void HandleOnBattleStateChanged(global::System.Type lastStateType, global::System.Type newStateType)
    {
        // Leaving the attack state and entering it both flash the screen white and fade it to
        // clear over 0.75 seconds.
        if (lastStateType.IsTypeOf<RBAttackState>())
        {
            UICamera.screenFade.SetColor(Color.white);
            UICamera.screenFade.Fade(Color.clear, 0.75f);
        }

        if (newStateType.IsTypeOf<RBAttackState>())
        {
            UICamera.screenFade.SetColor(Color.white);
            UICamera.screenFade.Fade(Color.clear, 0.75f);

            gameObject.SetActive(true);
        } else {
            overkillBackground.SetActive(false);
            attackBackground.SetActive(true);
            gameObject.SetActive(false);
        }
    }


    public override void ChangeModel(RBRobot _model)
    {
        base.ChangeModel(_model);
    }
    #endregion
}
