/*
 * Shared gamepad-cursor logic for the card-game states. On entry and on every context.OnUpdate
 * event it clears context.interactableList, lets the subclass refill it, and lays the items out on
 * a 7×4 grid: hand cards go in row 0, and each robot's circuit slots, robot slot and boost slot go
 * in rows 1–3, mirrored about the empty column 3. Each Reason pass updates the robot's input
 * controller, moves the cursor cell by cell across that grid, and after a quarter second lets
 * Action2 cancel back to RBSelectCardCursorState. currentX and currentY index the grid,
 * CurrentInteractable reads the cell under them, and every move calls the subclass's
 * OnCurrentInteractableChanged.
 */
using CardGame;
using UI;
using UnityEngine;

public abstract class RBGamePadCursorSubState : StateRBGamePadCursor
{
    /// <summary>
    /// Column count. Columns 0–2 hold the left robot's items and 4–6 the right robot's, and row 0
    /// holds up to this many hand cards.
    /// </summary>
    private const int gridSizeX = 7;

    private const int gridSizeY = 4;

    /// <summary>
    /// Cursor column and row in orderedInteractableGrid. They survive grid rebuilds and change only
    /// through SetCurrentIndex or SetInteractableIndexByInteractable.
    /// </summary>
    private int currentX;

    private int currentY;

    /// <summary>
    /// Rebuilt from scratch on each refresh. Empty cells stay null, and movement skips them.
    /// </summary>
    private ICursorInteractable[,] orderedInteractableGrid;

    /// <summary>
    /// When true, CreateGrid sets the Selectable outline on every interactable it lays out.
    /// </summary>
    protected abstract bool HighlightOutlines { get; }

    public override void Enter()
    {
        base.Enter();

        // Builds the grid at once, so the cursor has a position on the first Reason pass before
        // any OnUpdate event arrives.
        HandleOnUpdate();

        // Removing before adding keeps a single subscription even if Enter runs twice without an
        // Exit between.
        context.OnUpdate -= HandleOnUpdate;
        context.OnUpdate += HandleOnUpdate;
    }

    public override void Exit()
    {
        base.Exit();

        // Stops this state from rebuilding the grid once another state is active.
        context.OnUpdate -= HandleOnUpdate;
    }

    public override void Reason()
    {
        base.Reason();

        // With no input controller, the state neither moves nor cancels this frame.
        if (context.currentRobot.inputController == null)
        {
            return;
        }

        // The controller is polled here, before the direction and button queries below read its
        // state.
        context.currentRobot.inputController.Update();

        UpdateCursorMove();

        // Presses in the first quarter second are ignored, so the press that led into this state
        // cannot also cancel it.
        if (elapsedTimeInState > 0.25f && context.currentRobot.inputController.GetButtonDown(InputController.ButtonName.Action2))
        {
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.PickUp, MonoSingleton<GeneralAudioDatabase>.Instance.PickUpLevel);
            context.DispatchOnCardCancelled();
            context.stateMachine.ChangeState("RBSelectCardCursorState");
        }
    }

    private void UpdateCursorMove()
    {
        // Movement is skipped when there is nothing to select. Left/right and up/down are tested
        // independently, so a diagonal input can step on both axes in one frame, and the view is
        // refreshed after each step.
        if (context.interactableList.Count > 0)
        {
            if (context.currentRobot.inputController.GetIsLeft())
            {
                MoveOnX(-1);
                context.gamepadCursorView.UpdateInteractable(CurrentInteractable);
            }
            else if (context.currentRobot.inputController.GetIsRight())
            {
                MoveOnX(1);
                context.gamepadCursorView.UpdateInteractable(CurrentInteractable);
            }

            if (context.currentRobot.inputController.GetIsUp())
            {
                // Up raises the row index toward the boost row 3; down lowers it toward the hand
                // row 0.
                MoveOnY(1);
                context.gamepadCursorView.UpdateInteractable(CurrentInteractable);
            }
            else if (context.currentRobot.inputController.GetIsDown())
            {
                MoveOnY(-1);
                context.gamepadCursorView.UpdateInteractable(CurrentInteractable);
            }
        }
    }

    private void HandleOnUpdate()
    {
        // Order matters: the list is emptied, refilled by the subclass, and only then placed on a
        // fresh grid, so items from the last refresh cannot stay selectable.
        context.ClearInteractableList();

        RetrieveInteractableList();

        orderedInteractableGrid = new ICursorInteractable[gridSizeX, gridSizeY];

        CreateGrid();

        // On an empty list, currentX and currentY keep their old values and CurrentInteractable
        // reads an empty cell, so the view below is given null.
        if (context.interactableList.Count > 0)
        {
            // Subclasses may name the starting item; the default null falls back to the list's
            // first entry.
            ICursorInteractable firstInteractable = RetrieveFirstInteractable();
            if (firstInteractable == null)
            {
                firstInteractable = context.interactableList[0];
            }

            // If the chosen item never reached the grid, for example an eighth card, the search
            // finds nothing and the cursor keeps its previous cell.
            SetInteractableIndexByInteractable(firstInteractable);

            OnCurrentInteractableChanged();
        }

        context.gamepadCursorView.UpdateInteractable(CurrentInteractable);

        CurrentRobotSlotView.arrowView.SetArrowActive(true);
    }

    protected abstract void RetrieveInteractableList();

    /// <summary>
    /// Items are placed by type, tested in the order card, circuit slot view, robot slot view; any
    /// other type is left off the grid. Cells are fixed, so a later item of the same kind and side
    /// overwrites an earlier one. For the left robot: bottom defence (0,1), bottom attack (1,1),
    /// robot (2,1), top defence (0,2), top attack (1,2), boost (2,3). The right robot mirrors these
    /// in columns 6, 5 and 4.
    /// </summary>
    private void CreateGrid()
    {
        // Next free hand column. It advances only for cards, so cards fill row 0 left to right in
        // list order.
        int index = 0;
        foreach (ICursorInteractable i in context.interactableList)
        {
            if (HighlightOutlines)
            {
                CardGame.IContainsOutline i2 = i as CardGame.IContainsOutline;
                i2.OutlineRenderer.SetOutline(OutlinePresetName.Selectable);
            }

            RBCardView cardView = i as RBCardView;
            RBCircuitLayoutSlotView cslv = i as RBCircuitLayoutSlotView;
            RBRobotSlotView rsv = i as RBRobotSlotView;

            if (cardView != null && index < gridSizeX)
            {
                // Cards past the seventh have no column left and stay off the grid, where the
                // pad's cursor does not reach them.
                orderedInteractableGrid[index, 0] = i;
                index++;
            }
            else if (cslv != null)
            {
                // Boost slots sit in row 3 in the robots' own columns, attack slots use columns 1
                // and 5, and defence slots use the outer columns 0 and 6.
                if (cslv.isBoost)
                {
                    if (cslv.robotSlotView.model.isOnLeft)
                    {
                        orderedInteractableGrid[2, 3] = i;
                    }
                    else
                    {
                        orderedInteractableGrid[4, 3] = i;
                    }
                }
                else if (cslv.isAttack)
                {
                    RBAttackCircuitLayoutSlotView acslv = (RBAttackCircuitLayoutSlotView)cslv;
                    // isTop selects row 2; otherwise the slot goes in row 1, level with the robot
                    // slots.
                    if (acslv.isTop)
                    {
                        if (acslv.robotSlotView.model.isOnLeft)
                        {
                            orderedInteractableGrid[1, 2] = i;
                        }
                        else
                        {
                            orderedInteractableGrid[5, 2] = i;
                        }
                    }
                    else
                    {
                        if (acslv.robotSlotView.model.isOnLeft)
                        {
                            orderedInteractableGrid[1, 1] = i;
                        }
                        else
                        {
                            orderedInteractableGrid[5, 1] = i;
                        }
                    }
                }
                else
                {
                    // Any slot view that is neither boost nor attack is handled as a defence slot
                    // view.
                    RBDefenceCircuitLayoutSlotView dcslv = (RBDefenceCircuitLayoutSlotView)cslv;
                    if (dcslv.isTop)
                    {
                        if (dcslv.robotSlotView.model.isOnLeft)
                        {
                            orderedInteractableGrid[0, 2] = i;
                        }
                        else
                        {
                            orderedInteractableGrid[6, 2] = i;
                        }
                    }
                    else
                    {
                        if (dcslv.robotSlotView.model.isOnLeft)
                        {
                            orderedInteractableGrid[0, 1] = i;
                        }
                        else
                        {
                            orderedInteractableGrid[6, 1] = i;
                        }
                    }
                }
            }
            else if (rsv != null)
            {
                if (rsv.model.isOnLeft)
                {
                    orderedInteractableGrid[2, 1] = i;
                }
                else
                {
                    orderedInteractableGrid[4, 1] = i;
                }
            }
        }
    }

    /// <summary>
    /// The default gives no preference, so HandleOnUpdate starts on the first listed item.
    /// </summary>
    protected virtual ICursorInteractable RetrieveFirstInteractable()
    {
        return null;
    }

    /// <summary>
    /// Scans column by column and stops at the first cell holding this exact reference. If none
    /// matches, currentX and currentY stay as they were.
    /// </summary>
    private void SetInteractableIndexByInteractable(ICursorInteractable interactable)
    {
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                ICursorInteractable i = orderedInteractableGrid[x, y];
                if (i != null && i == interactable)
                {
                    currentX = x;
                    currentY = y;
                    return;
                }
            }
        }
    }

    private void MoveOnX(int direction)
    {
        MoveOnAxisX(direction);
    }

    private void MoveOnY(int direction)
    {
        // Y moves pass the first candidate row together with the direction, so the search can
        // recurse row by row.
        MoveOnAxisY(currentY + direction, direction);
    }

    /// <summary>
    /// Walks along the current row past empty cells. Example: from the left robot at (2,1),
    /// pressing right skips the empty column 3 and lands on the right robot at (4,1). If the edge
    /// is reached without finding an item, the cursor stays put and no change is reported.
    /// </summary>
    private void MoveOnAxisX(int direction)
    {
        int index = currentX + direction;

        while (index >= 0 && index < gridSizeX && orderedInteractableGrid[index, currentY] == null)
        {
            index += direction;
        }

        if (index >= 0 && index < gridSizeX && orderedInteractableGrid[index, currentY] != null)
        {
            SetCurrentIndex(index, currentY);
        }
    }

    /// <summary>
    /// If the same column in the target row is occupied, the cursor goes straight there. Otherwise
    /// every occupied cell in that row is passed through SetCurrentIndex from left to right, so the
    /// cursor ends on the rightmost one and the change hook runs once per occupied cell. An empty
    /// row is skipped by recursing one row further, and running off either end leaves the cursor
    /// where it was. Example: from card (3,0), up finds (3,1) empty and ends on (6,1) when that
    /// cell is filled.
    /// </summary>
    private void MoveOnAxisY(int index, int direction)
    {
        if (index >= 0 && index < gridSizeY)
        {
            if (orderedInteractableGrid[currentX, index] != null)
            {
                SetCurrentIndex(currentX, index);

            }
            else
            {
                bool found = false;
                for (int indexX = 0; indexX < gridSizeX; indexX++)
                {
                    if (orderedInteractableGrid[indexX, index] != null)
                    {
                        found = true;
                        SetCurrentIndex(indexX, index);
                    }
                }

                if (!found)
                {
                    MoveOnAxisY(index + direction, direction);
                }

            }
        }
    }

    /// <summary>
    /// Every navigation step passes through here, so the subclass is told about each cursor change.
    /// </summary>
    private void SetCurrentIndex(int x, int y)
    {
        currentX = x;
        currentY = y;

        OnCurrentInteractableChanged();
    }

    /// <summary>
    /// Sets the robot's previewed energy spend for a card. An energy card previews the negative of
    /// its value, so a card worth 2 shows -2, a gain. Any other card previews its move cost. A null
    /// card leaves the current preview unchanged.
    /// </summary>
    protected void ShowTemporaryEnergy(RBCardView cardView)
    {
        if (cardView != null)
        {
            int energy;
            if (cardView.Card.cardType == RBCardType.Energy)
            {
                energy = -(cardView.model as RBEnergyCard).cardValue;
            }
            else
            {
                energy = context.currentRobot.moveCostManager.RetrieveMoveCostByCard(cardView.Card);
            }

            context.currentRobot.TemporarySpendEnergy = energy;
        }
    }

    /// <summary>
    /// Returns the first circuit slot view, in list order, whose emptiness equals isEmpty, or null
    /// if there is none.
    /// </summary>
    protected virtual ICursorInteractable RetrieveFirstSlot(bool isEmpty)
    {
        foreach (ICursorInteractable i in context.interactableList)
        {
            RBCircuitLayoutSlotView cslv = i as RBCircuitLayoutSlotView;

            if (cslv != null && cslv.model.IsEmpty == isEmpty)
            {
                return cslv;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the occupied slot of owner with the lowest FuelValue, or returns null if none
    /// qualifies. Only values below the starting 10 count, and the strict comparison keeps the
    /// first of equal values. For example, fuels 4, 2, 2 return the first slot with 2.
    /// </summary>
    protected virtual ICursorInteractable RetrieveLowestFueledSlot(RBRobot owner)
    {
        int closestFuelValue = 10;

        ICursorInteractable lowestFueledSlot = null;

        foreach (ICursorInteractable i in context.interactableList)
        {
            RBCircuitLayoutSlotView cslv = i as RBCircuitLayoutSlotView;

            if (cslv != null && !cslv.model.IsEmpty)
            {
                if (cslv.model.RobotOwner == owner)
                {
                    if (cslv.model.FuelValue < closestFuelValue)
                    {
                        closestFuelValue = cslv.model.FuelValue;
                        lowestFueledSlot = cslv;
                    }
                }
            }
        }
        return lowestFueledSlot;
    }

    /// <summary>
    /// Returns the robot slot view whose model is this robot, compared by reference, or null.
    /// </summary>
    protected virtual ICursorInteractable RetrieveFirstRobotSlot(RBRobot robot)
    {
        foreach (ICursorInteractable i in context.interactableList)
        {
            RBRobotSlotView rbsv = i as RBRobotSlotView;

            if (rbsv != null && rbsv.model == robot)
            {
                return rbsv;
            }
        }

        return null;
    }

    /// <summary>
    /// The cell under the cursor, which is null when that grid position is empty.
    /// </summary>
    protected ICursorInteractable CurrentInteractable
    {
        get
        {
            return orderedInteractableGrid[currentX, currentY];
        }
    }

    /// <summary>
    /// These typed selection properties return null whenever the cursor sits on a different kind of
    /// item.
    /// </summary>
    protected RBActionCardView SelectedCardView
    {
        get
        {
            return CurrentInteractable as RBActionCardView;
        }
    }

    protected RBCircuitLayoutSlotView SelectedSlotView
    {
        get
        {
            return CurrentInteractable as RBCircuitLayoutSlotView;
        }
    }

    protected RBRobotSlotView SelectedRobotSlotView
    {
        get
        {
            return CurrentInteractable as RBRobotSlotView;
        }
    }

    protected CardGame.IContainsOutline CurrentOutline
    {
        get
        {
            return CurrentInteractable as CardGame.IContainsOutline;
        }
    }

    protected abstract void OnCurrentInteractableChanged();

    /// <summary>
    /// Looked up again from the battlefield view on each access, for whichever robot is current.
    /// </summary>
    protected RBRobotSlotView CurrentRobotSlotView
    {
        get
        {
            return context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(context.currentRobot);
        }
    }
}
