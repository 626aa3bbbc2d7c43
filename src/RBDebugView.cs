/*
 * Draws a full-screen IMGUI debug overlay for the battle model. A left column holds collapsible
 * sections for version, game state, cursor, turn manager and test commands, with a player panel
 * beside it. Each section has a showing flag that its header button flips, and DrawGUI calls the
 * sections in a fixed order inside nested Begin/End layout groups that must stay balanced. The
 * player panel picks a robot from the current round's turn order and can edit its health, energy
 * and money, rebuilding that controller's moves after each edit. ToString builds a text trace of
 * the rounds and players.
 */
using CardGame;
using System;
using System.Text;
using UnityEngine;

public class RBDebugView : RBMVCView
{
    /// <summary>
    /// While set, the grid selection is overwritten on every draw with the index of the turn in
    /// progress.
    /// </summary>
    private bool lockPlayerIndex;
    /// <summary>
    /// Index into the current round's turn order and also the highlighted cell of the player grid,
    /// so it must stay below that order's count.
    /// </summary>
    private int currentPlayerIndex;

    /// <summary>
    /// Only the invalid-moves list starts collapsed; every other section starts expanded.
    /// </summary>
    private bool showingInvalidMoves = false;
    private bool showingMain = true;
    private bool showingInput = true;
    private bool showingGame = true;
    private bool showingCursor = true;
    private bool showingTurnManager = true;
    private bool showingTestingTools = true;
    private bool showingPlayer = true;
    private bool showingHand = true;
    private bool showingCircuits = true;
    private bool showingValidMoves = true;

    /// <summary>
    /// Scroll offsets are kept in fields because IMGUI rebuilds the layout on every call and would
    /// otherwise reset them.
    /// </summary>
    private Vector2 validMovesScrollPosition = Vector2.zero;
    private Vector2 invalidMovesScrollPosition = Vector2.zero;
    private Vector2 testCommandsScrollPosition = Vector2.zero;

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// When enabled, the viewer jumps to the robot whose turn is in progress. If there is no
    /// current turn, the previous index is kept.
    /// </summary>
    protected override void OnEnable()
    {
        if (model.turnManager.currentRound.currentTurn != null)
            currentPlayerIndex = model.turnManager.currentRound.currentTurn.TurnIndex;
    }

    protected override void OnDisable()
    {

    }

    /// <summary>
    /// Runs in the GUI pass. The close button disables the component, so later calls return at once
    /// until something enables it again.
    /// </summary>
    public override void DrawGUI()
    {
        if (!enabled)
            return;

        // An empty full-screen box gives the overlay a backdrop over the scene.
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUI.skin.box);
        GUILayout.BeginHorizontal(GUI.skin.box);
        {
            GUILayout.BeginVertical(GUI.skin.box);
            {
                DisplayMainProperties();
                DisplayGameProperties();
                DisplayCursorProperties(model.scene.controller.cursor);
                DisplayTurnManager(model.turnManager);
                DisplayTestToolProperties();
            }
            GUILayout.EndVertical();

            DisplayPlayerManager();
        }
        GUILayout.EndHorizontal();

        // Tints only the close button; setting the color back to white keeps the next GUI calls
        // untinted.
        GUI.color = Color.red;
        // A 20x20 button pinned to the top-right corner.
        if (GUI.Button(new Rect(Screen.width - 20, 0, 20, 20), "X"))
            enabled = false;
        GUI.color = Color.white;
    }

    void DisplayMainProperties()
    {
        GUILayout.BeginVertical(GUI.skin.box);
        {
            // Each header button flips its section's flag, so one click collapses the section and
            // the next click expands it.
            if (GUILayout.Button("Robot Battle"))
                showingMain = !showingMain;
            if (showingMain)
                GUILayout.Label("Version: " + VersionControl.Version);
        }
        GUILayout.EndVertical();
    }

    void DisplayGameProperties()
    {
        GUILayout.BeginVertical(GUI.skin.box);
        {
            if (GUILayout.Button("Game"))
                showingGame = !showingGame;

            if (showingGame)
            {
                // Shows the runtime type of the battle's current state object.
                GUILayout.Label("State: " + model.StateMachine.currentState.GetType());
            }
        }
        GUILayout.EndVertical();
    }

    void DisplayCursorProperties(RBCursor cursor)
    {
        GUILayout.BeginVertical(GUI.skin.box);
        {
            if (GUILayout.Button("Cursor"))
                showingCursor = !showingCursor;

            if (showingCursor)
            {
                GUILayout.Label("State: " + cursor.stateMachine.currentState.GetType());
                if (cursor.slotView.SlottedObject != null)
                    GUILayout.Label("Holding: " + (cursor.slotView.SlottedObject == null ? "-" : ((MonoBehaviour)cursor.slotView.SlottedObject).gameObject.name));
            }
        }
        GUILayout.EndVertical();
    }

    void DisplayTestToolProperties()
    {
        GUILayout.BeginVertical(GUI.skin.box);
        {
            if (GUILayout.Button("Testing Tools"))
                showingTestingTools = !showingTestingTools;

            if (showingTestingTools)
            {
                // The toggle writes the debugger's enabled flag directly. GUI.enabled then greys
                // out every command button while the debugger is off.
                var debugEnabled = GUILayout.Toggle(MonoSingleton<RBDebugger>.Instance.enabled, "Enabled");
                MonoSingleton<RBDebugger>.Instance.enabled = debugEnabled;
                GUI.enabled = debugEnabled;

                // A fixed 260-pixel-high scroll view stops a long command list from pushing the
                // rest of the column off screen.
                testCommandsScrollPosition = GUILayout.BeginScrollView(testCommandsScrollPosition, GUILayout.Height(260));
                foreach (var item in MonoSingleton<RBDebugger>.Instance.keyboardCommands)
                {
                    GUILayout.BeginHorizontal(GUI.skin.box);
                    GUILayout.Label(item.Value.name);
                    // The label is the command's key in parentheses, and clicking it invokes the
                    // command's action directly.
                    if (GUILayout.Button(RichTextX.AsRichText("(" + item.Key + ")", true)))
                        item.Value.action();
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndScrollView();

                // Restores GUI.enabled so controls drawn after this section stay clickable.
                GUI.enabled = true;
            }
        }
        GUILayout.EndVertical();
    }

    void DisplayTurnManager(CardGameTurnManager turnManager)
    {
        GUILayout.BeginVertical(GUI.skin.box);
        {
            if (GUILayout.Button("Turn Manager"))
                showingTurnManager = !showingTurnManager;

            if (showingTurnManager)
            {
                // The turn number is one-based: TurnIndex 0 in a round of three robots reads
                // "Turn: 1/3".
                GUILayout.Label("Round: " + turnManager.RoundIndex + " '" + turnManager.currentRound.Name + "'");
                GUILayout.Label("Turn: " + (turnManager.currentRound.TurnIndex + 1) + "/" + turnManager.currentRound.turnOrder.Count);
            }
        }
        GUILayout.EndVertical();
    }

    void DisplayPlayerManager()
    {
        // Names are collected in turn order, so grid cell i maps to turnOrder[i], which
        // DisplayPlayer later indexes with the same value.
        string[] playerNames = new string[model.turnManager.currentRound.turnOrder.Count];
        for (int i = 0; i < model.turnManager.currentRound.turnOrder.Count; i++)
            playerNames[i] = ((RBRobot)model.turnManager.currentRound.turnOrder[i]).Controller.model.Name;

        GUILayout.BeginVertical(GUI.skin.box);
        {
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Box("Player Manager");
            GUILayout.EndVertical();

            GUILayout.BeginHorizontal(GUI.skin.box);
            // The grid has one row with one column per robot. It returns the clicked index, or the
            // index passed in when nothing is clicked.
            int selected = GUILayout.SelectionGrid(currentPlayerIndex, playerNames, model.turnManager.currentRound.turnOrder.Count);
            // While locked, the click is discarded and the selection follows the current turn.
            if (!lockPlayerIndex)
                currentPlayerIndex = selected;
            else
                currentPlayerIndex = model.turnManager.currentRound.currentTurn.TurnIndex;
            // The lock toggle is read after the selection has been applied, so switching it on
            // takes effect on the next draw.
            lockPlayerIndex = GUILayout.Toggle(lockPlayerIndex, "Lock");
            GUILayout.EndHorizontal();

            if (showingPlayer)
                DisplayPlayer(((RBRobot)model.turnManager.currentRound.turnOrder[currentPlayerIndex]).Controller);
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Shows one robot and lets its stats be edited through its controller. Each stat button calls
    /// RebuildMoves right after the change, so the valid and invalid move lists below reflect the
    /// new values in the same frame.
    /// </summary>
    void DisplayPlayer(RBPlayerController playerController)
    {
        RBRobot player = playerController.model;

        GUILayout.BeginVertical(GUI.skin.box);
        {
            GUILayout.Label(player.robot.RobotName + (player.Alive ? string.Empty : " (DEAD)"));
            GUILayout.Label("Is current turn: " + RichTextX.AsRichText(player.IsCurrentTurn.ToString(), player.IsCurrentTurn ? Color.green : Color.red));
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Is the active player: " + RichTextX.AsRichText(player.IsActive.ToString(), player.IsActive ? Color.green : Color.red));
                // The "Set as active player" button is greyed out for the robot that is already
                // active.
                GUI.enabled = !player.IsActive;
                if (GUILayout.Button("Set as active player"))
                    gameModel.playerManager.ActivePlayer = player;
                GUI.enabled = true;

            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUI.skin.box);
        {
            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Health: " + RichTextX.AsRichText(player.robot.Health.ToString(), Color.green));
                if (GUILayout.Button("-1"))
                {
                    // Rebuilding right after the edit keeps the move lists consistent with the new
                    // health.
                    player.robot.Health--;
                    playerController.moveManager.RebuildMoves();
                }
                if (GUILayout.Button("+1"))
                {
                    player.robot.Health++;
                    playerController.moveManager.RebuildMoves();
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                // Energy reads as current/max, green while above zero and red at zero or below;
                // for example, 0/3 is drawn in red.
                GUILayout.Label("Energy: " + (player.Energy > 0 ? RichTextX.AsRichText((player.Energy).ToString() + "/" + player.MaxEnergy.ToString(), Color.green) : RichTextX.AsRichText((player.Energy).ToString() + "/" + player.MaxEnergy.ToString(), Color.red)));
                if (GUILayout.Button("-1"))
                {
                    player.Energy--;
                    playerController.moveManager.RebuildMoves();
                }
                if (GUILayout.Button("+1"))
                {
                    player.Energy++;
                    playerController.moveManager.RebuildMoves();
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Money: " + RichTextX.AsRichText(player.Money.ToString(), Color.green));
                // Money changes in steps of 100 either way, followed by the same move rebuild.
                if (GUILayout.Button("-100"))
                {
                    player.Money -= 100;
                    playerController.moveManager.RebuildMoves();
                }
                if (GUILayout.Button("+100"))
                {
                    player.Money += 100;
                    playerController.moveManager.RebuildMoves();
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUI.skin.box);
        {
            GUILayout.BeginVertical(GUI.skin.box);
            if (GUILayout.Button("Hand"))
                showingHand = !showingHand;
            GUILayout.EndVertical();

            if (showingHand)
            {
                GUILayout.BeginVertical(GUI.skin.box);
                {
                    GUILayout.Label("Action Cards");
                    GUILayout.BeginHorizontal();
                    {
                        // A fuel action card shows the fuel value of the card slotted into it, or
                        // "-" while it is not fueled. Every other card shows only its name.
                        for (int i = 0; i < player.hand.actionCards.Count; i++)
                        {
                            RBActionCard card = player.hand.actionCards.Cards[i];
                            if (card.IsFuelActionCard())
                            {
                                RBFuelActionCard fuelActionCard = (RBFuelActionCard)card;
                                // The cast happens before the Fueled check, but FuelValue is read
                                // only when the card is fueled.
                                RBFuelCard fuelCard = (RBFuelCard)fuelActionCard.fuelCardSlot.SlottedObject;
                                GUILayout.Box(card.Name + "(" + (fuelActionCard.Fueled ? fuelCard.FuelValue.ToString() : "-") + ")");
                            }
                            else
                                GUILayout.Box(card.Name);
                        }
                    }
                    GUILayout.EndHorizontal();
                }
                GUILayout.EndVertical();
            }
        }

        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUI.skin.box);
        {
            GUILayout.BeginHorizontal(GUI.skin.box);
            if (GUILayout.Button("Circuits"))
                showingCircuits = !showingCircuits;
            GUILayout.EndHorizontal();

            if (showingCircuits)
            {
                GUILayout.BeginHorizontal(GUI.skin.box);
                {
                    GUILayout.BeginVertical(GUI.skin.box);
                    {
                        // The circuit total heads the column. Below it comes one box per slot: the
                        // upgrade card's fuel value, or a red "Empty".
                        GUILayout.Box(player.attackCircuit.CircuitValue.ToString().AsRichText());
                        for (int i = 0; i < player.attackCircuit.slotList.Count; i++)
                        {
                            RBCircuitLayoutSlot slot = player.attackCircuit.slotList[i];
                            if (slot.SlottedObject != null)
                            {
                                RBUpgradeCard card = (RBUpgradeCard)slot.SlottedObject;
                                string output = card.FuelValue.ToString();
                                // A locked slot holding a card with fuel value 2 reads "2 (L)".
                                if (slot.isLocked)
                                    output += " (L)";
                                GUILayout.Box(output);
                            }
                            else
                                GUILayout.Box("Empty".AsRichText(Color.red));
                        }
                    }
                    GUILayout.EndVertical();

                    GUILayout.BeginVertical();
                    {
                        // The defence column repeats the attack layout, except that its vertical
                        // group has no box style.
                        GUILayout.Box(player.defenceCircuit.CircuitValue.ToString().AsRichText());
                        for (int i = 0; i < player.defenceCircuit.slotList.Count; i++)
                        {
                            RBCircuitLayoutSlot slot = player.defenceCircuit.slotList[i];
                            if (slot.SlottedObject != null)
                            {
                                RBUpgradeCard card = (RBUpgradeCard)slot.SlottedObject;
                                string output = card.FuelValue.ToString();
                                if (slot.isLocked)
                                    output += " (L)";
                                GUILayout.Box(output);
                            }
                            else
                                GUILayout.Box("Empty".AsRichText(Color.red));
                        }
                    }
                    GUILayout.EndVertical();

                    GUILayout.BeginVertical(GUI.skin.box);
                    {
                        GUILayout.Label("Boost Card");
                        GUILayout.BeginHorizontal();
                        // Shows the boost card with its fuel value, or "NO BOOST" when the slot
                        // holds none.
                        if (player.boostSlot.BoostCard != null)
                            GUILayout.Box(player.boostSlot.BoostCard + " (" + player.boostSlot.BoostCard.GetFuelValue() + ")");
                        else
                            GUILayout.Box("NO BOOST");
                        GUILayout.EndHorizontal();
                    }
                    GUILayout.EndVertical();
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndVertical();

        // Both move lists are drawn only for the robot whose turn is in progress.
        if (playerController.model.IsCurrentTurn)
        {
            GUILayout.BeginVertical(GUI.skin.box);
            {
                GUILayout.BeginVertical(GUI.skin.box);
                if (GUILayout.Button("Valid Moves"))
                    showingValidMoves = !showingValidMoves;
                GUILayout.EndVertical();

                if (showingValidMoves)
                {
                    // A 200-pixel scroll area that lists each valid move by its DebugInfo text.
                    validMovesScrollPosition = GUILayout.BeginScrollView(validMovesScrollPosition, GUILayout.Height(200));
                    {
                        for (int i = 0; i < playerController.moveManager.validMoves.Length; i++)
                        {
                            RBMove move = playerController.moveManager.validMoves[i];
                            GUILayout.BeginVertical(GUI.skin.box);
                            {
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label("Name: " + playerController.moveManager.validMoves[i].DebugInfo);
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();
                        }
                    }
                    GUILayout.EndScrollView();
                }
            }
            GUILayout.EndVertical();

            GUILayout.BeginVertical(GUI.skin.box);
            {
                GUILayout.BeginVertical(GUI.skin.box);
                {
                    if (GUILayout.Button("Invalid Moves"))
                    {
                        showingInvalidMoves = !showingInvalidMoves;
                    }
                }
                GUILayout.EndVertical();

                if (showingInvalidMoves)
                {
                    // Uses the same layout for the invalid moves, which stay hidden until their
                    // header is first clicked.
                    invalidMovesScrollPosition = GUILayout.BeginScrollView(invalidMovesScrollPosition, GUILayout.Height(200));
                    {
                        for (int i = 0; i < playerController.moveManager.invalidMoves.Length; i++)
                        {
                            RBMove move = playerController.moveManager.invalidMoves[i];
                            GUILayout.BeginVertical(GUI.skin.box);
                            {
                                GUILayout.BeginHorizontal();
                                {
                                    GUILayout.Label("Name: " + playerController.moveManager.invalidMoves[i].DebugInfo);
                                }
                                GUILayout.EndHorizontal();
                            }
                            GUILayout.EndVertical();
                        }
                    }
                    GUILayout.EndScrollView();
                }
            }
            GUILayout.EndVertical();
        }
    }

    /// <summary>
    /// Builds a plain-text trace: a banner, the current round, each past round and then each
    /// player, with a newline after each entry. The dash banners and section headers have no
    /// newline between them, so they run together on one line.
    /// </summary>
    public override string ToString()
    {
        StringBuilder traceBuilder = new StringBuilder();
        traceBuilder.Append("\n");
        traceBuilder.Append("------------------------------------");
        traceBuilder.Append("-------------Game Trace-------------");
        traceBuilder.Append("------------------------------------");
        traceBuilder.Append("\n");
        traceBuilder.Append("------Turn------");
        traceBuilder.Append("---Current Turn---");
        traceBuilder.Append(model.turnManager.currentRound.ToString()).Append("\n");
        traceBuilder.Append("\n");
        traceBuilder.Append("---Past Turns---");
        for (int i = 0; i < model.turnManager.pastRounds.Count; i++)
        {
            traceBuilder.Append(model.turnManager.pastRounds[i].ToString()).Append("\n");
        }

        traceBuilder.Append("\n");
        traceBuilder.Append("\n");

        traceBuilder.Append("------Players------");
        for (int i = 0; i < model.playerManager.players.Count; i++)
        {
            traceBuilder.Append(model.playerManager.players[i].ToString()).Append("\n");
        }

        traceBuilder.Append("\n");
        traceBuilder.Append("\n");

        return traceBuilder.ToString();
    }
}
