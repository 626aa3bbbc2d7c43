/*
 * Cursor sub-state used while the player drags a robot to attack. On enter it spawns a valid or
 * invalid arrow prefab, depending on whether the robot's controller has any RBInitiateAttackMove.
 * Each Update moves the arrow's end to the cursor and previews the attack energy cost. Hovering
 * outlines robot slots that have a matching attack move. Release checks circuit completion and
 * energy, executes the first attack move found under the cursor, and always returns to
 * RBPlayEmptyCursorState, whose change runs Exit to destroy the arrow and reset previews and
 * outlines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using CardGame;

public class RBPlayDraggingRobotCursorState : RBPlayCursorSubState
{
    private TargetArrowRenderer attackArrowRenderer;

    public RBPlayDraggingRobotCursorState() : base() {}

	public RBRobotSlotView Robot
	{
		// While this state is active, the held interactable is assumed to be a robot slot view;
		// any other type fails the cast.
		get { return (RBRobotSlotView)this.context.heldInteractable; }
	}

	public override void Enter()
	{
		// Only the valid branch plays the pick-up sound and dispatches the start-attack-drag
		// event; both branches give the arrow the attack cost.
		if (this.Robot.model.Controller.moveManager.ContainsValidMove<RBInitiateAttackMove>())
		{
			MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp, MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel);
			this.attackArrowRenderer = ObjectX.Instantiate<TargetArrowRenderer>(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.validAttackArrowTargetRenderer);
			this.attackArrowRenderer.Init(this.context.owner.model.moveCostManager.AttackEnergyCost);
			this.context.DispatchOnStartAttackDrag();
		}
		else
		{
			this.attackArrowRenderer = ObjectX.Instantiate<TargetArrowRenderer>(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.invalidAttackArrowTargetRenderer);
			this.attackArrowRenderer.Init(this.context.owner.model.moveCostManager.AttackEnergyCost);
		}
		// The arrow starts 1 unit lower on z than the robot, and its end gets the same offset, so
		// it lies in one z plane.
		this.attackArrowRenderer.startPosition = this.Robot.robot.transform.position.AddZ(-1);
		this.UpdateArrowEndPosition();
		// The arrow is updated once right away so it is drawn correctly before the next frame.
		this.attackArrowRenderer.Update();
		// base.Enter runs last, so the hit handlers it may enable find the arrow already built.
		base.Enter();
	}

    public override void Update(float deltaTime)
    {
		this.UpdateArrowEndPosition();

		int energyCost = this.context.gameModel.scene.model.CurrentTurnRobot.moveCostManager.AttackEnergyCost;
		// The preview is written every frame for the current turn robot, which overwrites any 0
		// set by a hover exit.
		this.context.gameModel.scene.model.CurrentTurnRobot.TemporarySpendEnergy = energyCost;

        base.Update(deltaTime);
    }

    private void UpdateArrowEndPosition()
    {
        this.attackArrowRenderer.endPosition = this.context.GetWorldPosition().SetZ(this.Robot.robot.transform.position.z - 1);
    }

    public override void SetOutlinesFromMoves()
    {
        // Targets are shown only when the dragged robot has an attack ready, and only slots with a
        // matching attack move are marked.
        if (this.Robot.model.HasAttackReady)
        {
            foreach (RBRobotSlotView robotSlotView in this.gameView.battlefield.robots.robotSlots)
            {
                if (this.GetAttackMoveFromRBRobot(robotSlotView.model) != null)
                {
                    robotSlotView.pedestal.SetAsTarget(true);
                }
            }
        }


        base.SetOutlinesFromMoves();
    }

    public override void ResetOutlinesFromMoves()
    {
        // Every slot is reset, whether or not it was highlighted.
        foreach (RBRobotSlotView robotSlotView in this.gameView.battlefield.robots.robotSlots)
        {
            robotSlotView.pedestal.SetAsTarget(false);
            robotSlotView.pedestal.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
        }
        base.ResetOutlinesFromMoves();
    }

    protected override void ApplyHitEnterOutlines(List<RaycastResult> hitList)
    {
        if (this.Robot.model.HasAttackReady)
        {
            for (int j = 0; j < hitList.Count; j++)
            {
                RaycastResult hit = hitList[j];
                ICursorInteractable hitTarget = CardGameCursor.GetHitTargetFromRaycastResult(hit);

                //if we don't hit any target, there won't be any other batch behind, we can stop
                if (hitTarget == null)
                {
                    return;
                }

                if (TypeX.IsTypeOf<RBRobotSlotView>(hitTarget))
                {
                    //if we hit the robot which is being dragged, stop
                    RBRobotSlotView robotSlotView = (RBRobotSlotView)hitTarget;
                    if (robotSlotView == this.Robot)
                    {
                        return;
                    }

                    // Only slots that are real attack targets get the hover outline.
                    RBInitiateAttackMove move = GetAttackMoveFromHit(hit);
                    if (move != null)
                    {
                        robotSlotView.pedestal.OutlineRenderer.SetOutline(OutlinePresetName.HoverTarget);
                    }
                }

            }
        }
        base.ApplyHitEnterOutlines(hitList);
    }


    protected override void ApplyHitExitOutlines(List<RaycastResult> hitList)
    {
        if (this.Robot.model.HasAttackReady)
        {
            for (int j = 0; j < hitList.Count; j++)
            {
                //we will catch the RBRobotSlotView we are touching, and set it to normal
                RaycastResult hit = hitList[j];
                ICursorInteractable hitTarget = CardGameCursor.GetHitTargetFromRaycastResult(hit);

                //if we don't hit any target, there won't be any other batch behind, we can stop
                if (hitTarget == null)
                {
                    return;
                }

                if (TypeX.IsTypeOf<RBRobotSlotView>(hitTarget))
                {
                    //if we hit the robot which is being dragged, stop
                    RBRobotSlotView robotSlotView = (RBRobotSlotView)hitTarget;
                    if (robotSlotView == this.Robot)
                    {
                        return;
                    }

                    RBInitiateAttackMove move = GetAttackMoveFromHit(hit);
                    if (move != null)
                    {
                        robotSlotView.pedestal.OutlineRenderer.SetOutline(OutlinePresetName.Normal);
                    }
                }
            }
        }

        base.ApplyHitExitOutlines(hitList);
    }


    public override void OnHitUp(List<RaycastResult> hitList)
    {
		// Checks run in order: an incomplete circuit only shows a pop-up and dispatches no
		// end-drag event; low energy reports the cost; otherwise the hits are searched.
		if (!this.context.owner.model.attackCircuit.IsComplete)
		{
			RBMessageBus.dispatchOnShowErrorPopUp(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_attack_circuit_incomplete"));
		}
		else if (this.context.owner.model.Energy < this.context.owner.model.moveCostManager.AttackEnergyCost)
		{
			string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_error_no_energy");
			message = message.Replace("#energy", this.context.owner.model.moveCostManager.AttackEnergyCost.ToString());
			RBMessageBus.dispatchOnShowErrorPopUp(message);
			this.context.owner.model.DispatchOnLowEnergy();
			this.context.DispatchOnEndAttackDrag(false);
		}
		else
		{
			bool hasExecutedMove = false;
			// The first hit with a matching attack move is executed and the drag ends as a
			// success; if none matches, it ends as a failure.
			for (int i = 0; i < hitList.Count; i++)
			{
				RBInitiateAttackMove move = this.GetAttackMoveFromHit(hitList[i]);
				if (move != null)
				{
					this.context.owner.moveManager.ExecuteMove(move);

					this.context.DispatchOnEndAttackDrag(true);

					hasExecutedMove = true;

					break;
				}
			}

			if (!hasExecutedMove)
			{
				this.context.DispatchOnEndAttackDrag(false);
			}
		}
		// The state always returns to empty whatever the outcome. This class keeps the base
		// lookups, which return null, so base.OnHitUp here only makes the empty-list return and
		// the handheld exit.
		this.playCursorState.stateMachine.ChangeState("RBPlayEmptyCursorState");
        base.OnHitUp(hitList);
    }

    public override void Exit()
    {
        // The arrow exists only for the length of the drag, so it is destroyed and its reference
        // cleared.
        Object.Destroy(this.attackArrowRenderer.gameObject);
        this.attackArrowRenderer = null;
        this.context.owner.model.TemporarySpendEnergy = 0;
        this.ResetOutlinesFromMoves();
        base.Exit();
    }

    protected override void ApplyHitEnterTemporaryEnergy(List<RaycastResult> hitList)
    {
        for (int i = 0; i < hitList.Count; i++)
        {
            RaycastResult hit = hitList[i];
            RBRobotSlotView robotSlotView = this.GetRobotSlotViewFromHit(hit);
            if ((robotSlotView != null) && (robotSlotView.model != this.context.owner.model))
            {
                // The preview is set only over another robot's slot, and the search stops at the
                // first such slot.
                this.context.owner.model.TemporarySpendEnergy = this.context.owner.model.moveCostManager.AttackEnergyCost;
                break;
            }
        }
    }

    protected override void ApplyHitExitTemporaryEnergy(List<RaycastResult> hitList)
    {
        for (int i = 0; i < hitList.Count; i++)
        {
            RaycastResult hit = hitList[i];
            RBRobotSlotView circuitLayout = this.GetRobotSlotViewFromHit(hit);
            if ((circuitLayout != null) && (circuitLayout.model != this.context.owner.model))
            {
                // Leaving any other robot's slot clears the preview.
                this.context.owner.model.TemporarySpendEnergy = 0;
            }
        }
    }

    protected virtual RBInitiateAttackMove GetAttackMoveFromHit(RaycastResult hit)
    {
        return this.GetAttackMoveFromRBRobot(this.GetRobotFromHit(hit));
    }

    protected virtual RBInitiateAttackMove GetAttackMoveFromRBRobot(RBRobot robot)
    {
        if (robot == null)
        {
            return null;
        }

        RBInitiateAttackMove[] moves = this.context.owner.moveManager.GetMoves<RBInitiateAttackMove>();
        if (moves != null)
        {
            for (int i = 0; i < moves.Length; i++)
            {
                // Targets are matched by reference, and the first match is returned. The result is
                // null when the robot is null, when GetMoves returns null, or when nothing
                // matches.
                if (moves[i].targetPlayer == robot)
                {
                    return moves[i];
                }
            }
        }

        return null;
    }
}
