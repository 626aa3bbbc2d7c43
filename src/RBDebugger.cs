/*
 * Maps single key presses to test actions on the running battle reached through game: changing
 * energy, the hand, circuit and boost slots, forcing a battle ending, jumping to the map, and
 * changing rank stars. Start builds the key table once. Each Update polls the table only while
 * Main.useCheats is on and runs the action of every key pressed that frame. Each action that
 * changes the active robot then calls RebuildMoves on its controller's move manager, so the move
 * list follows the new energy, hand or slots.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every command reads the battle through game, so game must be assigned before any key is pressed.
/// </summary>
public class RBDebugger : MonoSingleton<RBDebugger> {
  public RBScene game;

  public Dictionary<KeyCode, RBDebuggerCommand> keyboardCommands;

  private void Start() {
    CreateKeyboardCommands();
  }

  private void CreateKeyboardCommands() {
    // Dictionary.Add throws on a repeated key, so each KeyCode may appear only once; the table is
    // replaced whenever this runs.
    keyboardCommands = new Dictionary<KeyCode, RBDebuggerCommand>();

    keyboardCommands.Add(KeyCode.Space, new RBDebuggerCommand("Toggle Debug View", () => ToggleDebugView()));
    keyboardCommands.Add(KeyCode.Q, new RBDebuggerCommand("Energy-", () => GiveActivePlayerEnergy(-1)));
    keyboardCommands.Add(KeyCode.W, new RBDebuggerCommand("Energy+", () => GiveActivePlayerEnergy(1)));
    keyboardCommands.Add(KeyCode.E, new RBDebuggerCommand("Remove Energy", () => RemoveActivePlayerEnergy()));
    keyboardCommands.Add(KeyCode.R, new RBDebuggerCommand("Max Energy", () => RefreshActivePlayerEnergy()));

    keyboardCommands.Add(KeyCode.A, new RBDebuggerCommand("Empty Active Circuits", () => EmptyActivePlayerCircuits()));
    keyboardCommands.Add(KeyCode.S, new RBDebuggerCommand("Fill Active Circuits", () => FillActivePlayerCircuits()));
    keyboardCommands.Add(KeyCode.Z, new RBDebuggerCommand("Clear Hand", () => ClearActivePlayerHand()));
    
    keyboardCommands.Add(KeyCode.B, new RBDebuggerCommand("Battle Over", () => TestGameOverState()));
    keyboardCommands.Add(KeyCode.N, new RBDebuggerCommand("Battle Over - Draw", () => TestGameOverState(true)));

    keyboardCommands.Add(KeyCode.M, new RBDebuggerCommand("Load Map", () => this.game.State.TransitionToMapState()));

    // UnityEngine.Random.Range with int arguments excludes the upper bound, so the fuel card gets
    // a value from 1 to 5.
    keyboardCommands.Add(KeyCode.D, new RBDebuggerCommand("Fill Boost Slot", () => FillBoostSlot(new RBStandardBoostCard(new RBFuelCard(UnityEngine.Random.Range(1, 6))))));
    keyboardCommands.Add(KeyCode.F, new RBDebuggerCommand("Fill Boost Slot With Special Boost", () => FillBoostSlot(new RBDeflectorBoostCard())));

    keyboardCommands.Add(KeyCode.O, new RBDebuggerCommand("Rank stars down", () => IncrementRankStars(-1)));
    keyboardCommands.Add(KeyCode.P, new RBDebuggerCommand("Rank stars up", () => IncrementRankStars(1)));
    keyboardCommands.Add(KeyCode.I, new RBDebuggerCommand("Reset rank stars", () => ResetStars()));
  }

  private void Update() {
    // useCheats is read every frame, so switching it takes effect on the next frame without
    // rebuilding the table.
    if (PersistentMonoSingleton<Main>.Instance.useCheats) {
      ExecuteKeyboardCommands();
    }
  }

  private void ExecuteKeyboardCommands() {
    foreach (KeyValuePair<KeyCode, RBDebuggerCommand> command in keyboardCommands) {
      // GetKeyDown is true only on the frame the key goes down, so holding a key fires its action
      // once; several keys pressed in the same frame each fire.
      if (Input.GetKeyDown(command.Key)) {
        command.Value.action();
      }
    }
  }

  private void ToggleDebugView() {
    this.game.view.debugView.enabled = !this.game.view.debugView.enabled;
    // While the debug view is on the cursor is always shown; when it is turned off the cursor
    // stays visible unless GameConfig.isVideoCaptureMode is set.
    if (this.game.view.debugView.enabled) {
      Cursor.visible = true;
    } else {
      Cursor.visible = !GameConfig.isVideoCaptureMode;
    }
  }

  private void TestGameOverState(bool isDraw = false) {
    // A draw zeroes the health of the first AI player and the first player, so both lists need at
    // least one entry.
    if (isDraw) {
      Debug.Log("TestGameOverState: Draw");
      this.game.model.playerManager.AIPlayers[0].robot.Health = 0;
      this.game.model.playerManager.Players[0].robot.Health = 0;
    } else {
      // A side is killed only while both robots are alive: if any AI player exists the first AI
      // robot dies, otherwise the first player's robot dies. The state change below runs in either
      // case.
      if (this.game.model.p1Robot.robot.Health > 0 && this.game.model.p2Robot.robot.Health > 0) {
        if (this.game.model.playerManager.AIPlayers.Count > 0) {
          Debug.Log("TestGameOverState: Player win");
          this.game.model.playerManager.AIPlayers[0].robot.Health = 0;
        } else {
          Debug.Log("TestGameOverState: AI win");
          this.game.model.playerManager.Players[0].robot.Health = 0;
        }
      }
    }
    // The end-battle state is entered even when no health was changed here, for example when a
    // robot was already at zero.
    this.game.model.StateMachine.ChangeState("RBEndBattleState");
  }

  private void GiveActivePlayerEnergy(int energy) {
    RBRobot activePlayer = this.game.model.playerManager.ActivePlayer;
    // The amount is added as given; this method applies no bound.
    activePlayer.Energy += energy;
    activePlayer.Controller.moveManager.RebuildMoves();
  }

  private void RemoveActivePlayerEnergy() {
    RBRobot activePlayer = this.game.model.playerManager.ActivePlayer;
    activePlayer.Energy = 0;
    activePlayer.Controller.moveManager.RebuildMoves();
  }

  private void RefreshActivePlayerEnergy() {
    RBRobot activePlayer = this.game.model.playerManager.ActivePlayer;
    activePlayer.Energy = activePlayer.MaxEnergy;
    activePlayer.Controller.moveManager.RebuildMoves();
  }

  private void ClearActivePlayerHand() {
    RBRobot activePlayer = this.game.model.playerManager.ActivePlayer;
    activePlayer.hand.Clear();
    activePlayer.Controller.moveManager.RebuildMoves();
  }

  private void FillActivePlayerCircuits() {
    RBRobot activePlayer = this.game.model.playerManager.ActivePlayer;
    FillSlot(activePlayer.attackCircuit.topSlot);
    FillSlot(activePlayer.attackCircuit.bottomSlot);
    FillSlot(activePlayer.defenceCircuit.topSlot);
    FillSlot(activePlayer.defenceCircuit.bottomSlot);
    activePlayer.Controller.moveManager.RebuildMoves();
  }

  private void FillSlot(RBCircuitLayoutSlot slot) {
    // Random.Range(1,6) yields 1 to 5. Each of the four slots gets its own roll, wrapped in an
    // RBUpgradeEitherCard.
    int randomFuelValue = Random.Range(1,6);
    RBFuelCard fuelCard = new RBFuelCard(randomFuelValue);
    RBUpgradeEitherCard card = new RBUpgradeEitherCard(fuelCard);
    slot.FillWith(card);
  }

  private void FillBoostSlot(RBActionCard card) {
    RBRobot activePlayer = this.game.model.playerManager.ActivePlayer;
    activePlayer.boostSlot.FillWith(card);
    activePlayer.Controller.moveManager.RebuildMoves();
  }

  private void EmptyActivePlayerCircuits() {
    RBRobot activePlayer = this.game.model.playerManager.ActivePlayer;
    activePlayer.attackCircuit.topSlot.Empty();
    activePlayer.attackCircuit.bottomSlot.Empty();
    activePlayer.defenceCircuit.topSlot.Empty();
    activePlayer.defenceCircuit.bottomSlot.Empty();
    activePlayer.Controller.moveManager.RebuildMoves();
  }

  private void IncrementRankStars(int amount) {
    // Only the sign matters: any positive amount records one win, and zero or a negative amount
    // records one loss, so IncrementRankStars(-3) still records a single loss.
    if (amount > 0) {
      RankManager.Instance.AddWin();
    } else {
      RankManager.Instance.AddLoss();
    }

    int numStars = RankManager.Instance.Stars;
    int rank = RankManager.Instance.Rank;
    // Logs the new star and rank totals alongside RankManager.RetrieveRankNumStars for those stars
    // and NumStarsForNextRank for that rank.
    Debug.Log("Stars: " + numStars + ", Rank: " + rank + ", Current rank: " + RankManager.RetrieveRankNumStars(numStars) + " / " + RankManager.NumStarsForNextRank(rank));
  }

  private void ResetStars() {
    RankManager.Instance.ResetRank();
  }
}
