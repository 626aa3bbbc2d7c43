/*
 * Holds one robot in the battle, together with its UI, pedestal, section highlight, attack arrows
 * and robot view. ChangeModel and ChangeGameModel pass the new models on to the child views.
 * Binding a robot instantiates its character's battle prefab under robotContainer, and unbinding
 * destroys it. Each Loop updates the children and scales the shadow by how far a tracked head bone
 * has moved vertically. The class is also a cursor and info pop-up target and relays cursor calls
 * as events.
 */
using System;
using CardGame;
using RobotBrawl;
using UnityEngine;

/// <summary>
/// Holds a single Robot model (and view)
/// </summary>
public class RBRobotSlotView : RBMVCView<RBRobot>, ICursorInteractable, IContainsOutline, IInfoPopUpInteractable
{
  	public Transform robotContainer;
  	public RBRobotUI UI;
  	public RBRobotPedestal pedestal;
  	public RBRobotSlotAttackArrowHandler arrowView;
  	public RBRobotSectionHighlight sectionHighlight;
    public float ShadowScaleMultiplier;
    public Transform ShadowTransform;
    private RBBattleRobotRenderer battleRobotRenderer;
    private Transform shadowTrackTransform;
    private Vector3 initialShadowScale;
    private Vector3 initialShadowPosition;
    
  	public RBRobotView robot { get; private set; }
    
    public override void Init() 
    {
        // RBRobotSlotsView calls Init only after ChangeModel and ChangeGameModel.
        robot = GetComponentInChildren<RBRobotView>();
        UI.Init();
        pedestal.Init();
        // The arrow handler reads the model's attack cost and side, so a robot must already be
        // bound.
        arrowView.Init(this);
        
        collisionProxy.Init(this);
        
        battleRobotRenderer = GetComponentInChildren<RBBattleRobotRenderer>();
        Transform tempHeadTransform = battleRobotRenderer.transform.Find("BONES/shoulder/head");
        // Transform.Find returns null when the bone path is missing, and then the shadow tracks
        // the renderer's own transform.
        shadowTrackTransform = tempHeadTransform ?? battleRobotRenderer.transform;

        // The tracked transform's starting position is the reference point for shadow scaling in
        // Loop.
        initialShadowPosition = shadowTrackTransform.position;
        initialShadowScale = ShadowTransform.localScale;
    }
    
    public override void Loop() 
    {
        UI.Loop();
        robot.Loop();
        sectionHighlight.Loop();
      	pedestal.Loop();
        
        Vector3 shadowDelta = shadowTrackTransform.position - initialShadowPosition;
        // For example, with ShadowScaleMultiplier -0.2 and the head 1 unit above its start, the
        // shadow is 0.8 times its initial scale.
        Vector3 newShadowScale = (1 + shadowDelta.y * ShadowScaleMultiplier) * initialShadowScale;
        ShadowTransform.localScale = newShadowScale;
    }
    
    public void SetPosition(Vector3 position, int index, bool isOnLeft)
    {
        transform.position = position;
      	sectionHighlight.Refresh(index);
      	// The side is written onto the model, where the attack arrows and pop-up anchors read it.
      	model.isOnLeft = isOnLeft;
      	UI.SetCircuitLayout(isOnLeft);
    }
    
    /// <summary>
    /// Routes ChangeModel function to its containing UI component.
    /// </summary>
    public override void ChangeModel(RBRobot newModel)
    {            
        base.ChangeModel(newModel);
        UI.ChangeModel(model);
        robot.ChangeModel(model);
        sectionHighlight.ChangeModel(model);
        pedestal.ChangeModel(model);
    }

    public override void ChangeGameModel(RBModel newModel)
    {
        base.ChangeGameModel(newModel);
        UI.ChangeGameModel(gameModel);
        robot.ChangeGameModel(gameModel);
        sectionHighlight.ChangeGameModel(gameModel);
        pedestal.ChangeGameModel(gameModel);
    }

    protected override void SubscribeToModel()
    {          
        // Each bind creates a fresh instance of the character's battle prefab, and
        // UnsubscribeFromModel destroys it.
        robot = ObjectX.InstantiateAsChild<RBRobotView>(model.Character.battlePrefab, robotContainer, true);
        robot.Init();
    }
    
    protected override void UnsubscribeFromModel()
    {
        Destroy(robot.gameObject);
    }
    
    // IInfoPopUpInteractable
    public bool isPopUpInteractable => true;
    
    public object infoData => new RobotInfoHelpModePopUpData(this);
    
    private InfoPopUpAnchor _popUpAnchor;
    public InfoPopUpAnchor popUpAnchor
    {
        get
        {
            if (_popUpAnchor == null)
            {
                _popUpAnchor = transform.Find("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor>();
                if (_popUpAnchor == null)
                {
                    Debug.LogError("Pop Up Interactable '" + name + "' doesn't have a Pop Up Anchor.");
                }
                
                // A robot on the left keeps the anchor as placed. A robot on the right mirrors it
                // on X, and there the nested popUpAnchor read returns the already cached anchor.
                if (model.isOnLeft)
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.DownLeft;
                }
                else
                {
                    _popUpAnchor.transform.localPosition = popUpAnchor.transform.localPosition.MultX(-1);
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.DownRight;
                }
            }
            return _popUpAnchor;
        }
    }

    public InfoPopUpType popUpType => InfoPopUpType.RobotSlot;

    public InfoPopUpAnchorType popUpAnchorType => InfoPopUpAnchorType.World;
    
    /// OUTLINE RENDERER
    
    public OutlineRenderer OutlineRenderer 
    {
        // The outline belongs to the pedestal; this property only forwards to it.
        get => pedestal.OutlineRenderer;
        set => pedestal.OutlineRenderer = value;
    }

    #region Interactable Implementation

    public event Action<bool> OnChangeIsInteractable;

    private bool isInteractable = true;
    public bool IsInteractable
    {
        get => isInteractable;
        set
        {
            // Every assignment raises OnChangeIsInteractable, even when the value is unchanged.
            isInteractable = value;
            OnChangeIsInteractable?.Invoke(isInteractable);
        }
    }

    public event Action<CardGameCursor> OnCursorDown;
    public event Action<CardGameCursor> OnCursorHold;
    public event Action<CardGameCursor> OnCursorUp;
    public event Action<CardGameCursor> OnCursorOver;
    public event Action<CardGameCursor> OnCursorStay;
    public event Action<CardGameCursor> OnCursorExit;

    #endregion

    #region UserInput Listeners

    /// <summary>
    /// Each cursor method only raises its matching event, and subclasses can override them.
    /// </summary>
    public virtual void CursorDown(CardGameCursor cursor)
    {
      	OnCursorDown?.Invoke(cursor);
    }

    public virtual void CursorHold(CardGameCursor cursor)
    {
        OnCursorHold?.Invoke(cursor);
    }

    public virtual void CursorUp(CardGameCursor cursor)
    {
        OnCursorUp?.Invoke(cursor);
    }

    public virtual void CursorOver(CardGameCursor cursor)
    {
        OnCursorOver?.Invoke(cursor);
    }
    
    public virtual void CursorStay(CardGameCursor cursor)
    {
        OnCursorStay?.Invoke(cursor);
    }
    
    public virtual void CursorExit(CardGameCursor cursor)
    {
        OnCursorExit?.Invoke(cursor);
    }

    #endregion
    
    /// COLLISION PROXY
    
    public CollisionProxy collisionProxy;
}
