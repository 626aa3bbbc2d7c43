/*
 * Builds the list of candidate moves a player can make on their turn, with each move carrying an
 * energy cost and a weight. CreateMoves is the entry point: it runs one helper per card family and
 * appends to a list the caller owns, so the order of its calls is the order of moves in the
 * result. Each card family follows the same path: pick that card type from the hand, expand each
 * card over the slots or robots it can target, ask the player's weightCalculator for a weight, and
 * take the energy cost from moveCostManager. The public RetrieveMoveListBySlot-style methods and
 * RetrieveMoveListByCard expose the same expansion for one slot or one card. OrderMovesByWeight
 * sorts the results with the heaviest weight first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// Generates the moves for a player
public static class RBPlayStateMoveGenerator {

	/// <summary>
	/// Each helper appends to the list passed in, and nothing here clears it, so any moves already
	/// in the list stay ahead of the new ones. The draw move comes first and the end-turn move
	/// last; every call adds exactly one of each, even when the hand is empty.
	/// </summary>
	public static void CreateMoves (RBPlayerController _player, ref List<RBMove> moves){
		CreateDrawActionCardMoves (_player, ref moves);
		CreateInitiateHackCardMoves (_player, ref moves);
		CreateInitiateGlitchCardMoves (_player, ref moves);
		CreateInitiateSwapCardMoves (_player, ref moves);
		CreateInitiateLockCardMoves (_player, ref moves);
		CreateInitiateUberHackCardMoves(_player, ref moves);
		CreateInitiateUberGlitchCardMoves(_player, ref moves);
		CreateInitiateUberSwapCardMoves(_player, ref moves);
		CreateInitiateUberLockCardMoves(_player, ref moves);
		CreateUpgradeEitherMoves (_player, ref moves);
		CreateUpgradeAttackMoves (_player, ref moves);
		CreateUpgradeDefenceMoves (_player,ref moves);
		CreateCashMoves(_player, ref moves);
		CreateEnergyMoves(_player, ref moves);
		CreateDamageMoves(_player, ref moves);
		CreateComboMoves (_player, ref moves);
		CreateBoostMoves(_player, ref moves);
		CreateInitiateAttackMoves(_player, ref moves);
		CreateEndTurnMoves (_player, ref moves);
	}


	private static void CreateDrawActionCardMoves(RBPlayerController _player, ref List<RBMove> moves){
		// One draw move is added whatever the hand holds; its weight depends only on the player's
		// model.
		float weight = _player.model.weightCalculator.calculateDrawActionCardMoveWeight(_player.model);
		moves.Add(new RBDrawActionCardMove(_player, _player.model.moveCostManager.DrawActionCardEnergyCost, weight));
	}

	// Glitch
	private static void CreateInitiateGlitchCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Glitch, hack, upgrade and cash cards are taken with GetFuelableCards(true), while swap,
		// lock, uber, energy, damage and boost cards use GetCards, which applies no such filter.
		List<RBGlitchCard> glitchCards = activePlayer.model.hand.actionCards.GetFuelableCards<RBGlitchCard> (true);
		for (int i=0; i< glitchCards.Count; i++){
			List<RBMove> glitchMoves = RetrieveGlitchMoveListByCard (activePlayer, glitchCards[i]);
			moves.AddRange (glitchMoves);
		}
	}

	/// <summary>
	/// Collects glitch moves aimed at one given slot, one per fuelable glitch card in the hand. The
	/// list is empty if the hand has no such card or the slot cannot be modded.
	/// </summary>
	public static List<RBMove> RetrieveGlitchMoveListBySlot (RBPlayerController activePlayer, RBCircuitLayoutSlot slot){
		List<RBMove> moveList = new List<RBMove> ();
		List<RBGlitchCard> glitchCards = activePlayer.model.hand.actionCards.GetFuelableCards<RBGlitchCard> (true);
		for (int i=0; i< glitchCards.Count; i++){
			List<RBMove> glitchMoves = RetrieveGlitchMoveListByCardAndSlot (activePlayer, glitchCards[i], slot);
			moveList.AddRange (glitchMoves);
		}
		return moveList;
	}
	
	/// <summary>
	/// Expands one glitch card over every slot of every robot, own robot included. Attack slots are
	/// visited before defence slots for each robot, so with two robots of three attack and two
	/// defence slots each, up to 10 moves result.
	/// </summary>
	private static List<RBMove> RetrieveGlitchMoveListByCard(RBPlayerController activePlayer, RBGlitchCard glitchCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer< activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			// The player list is cast to RBRobot, so an entry of any other type throws
			// InvalidCastException here.
			RBPlayerController player = ((RBRobot)activePlayer.gameModel.playerManager.players[iPlayer]).Controller;
			bool localPlayer = (activePlayer == player);
			for (int iSlot=0; iSlot< player.model.attackCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.model.attackCircuit.slotList[iSlot];
				moveList.AddRange (RetrieveGlitchMoveListByCardAndSlot (activePlayer, glitchCard, slot));
			}
			for (int iSlot=0; iSlot< player.model.defenceCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.model.defenceCircuit.slotList[iSlot];
				moveList.AddRange (RetrieveGlitchMoveListByCardAndSlot (activePlayer, glitchCard, slot));
			}
		}
		
		return moveList;
	}
	
	/// <summary>
	/// Returns a list of zero or one move, which lets the callers use AddRange without checking.
	/// </summary>
	private static List<RBMove> RetrieveGlitchMoveListByCardAndSlot(RBPlayerController activePlayer, RBGlitchCard glitchCard, RBCircuitLayoutSlot slot){
		List<RBMove> moveList = new List<RBMove> ();
		// Tells the weight calculator whether the targeted slot sits on the active player's own
		// robot rather than on another robot.
		bool localPlayer = (activePlayer == slot.RobotOwner.Controller);
		
		//calculate weight
		if (slot.CanBeModded){
			// Reached only for moddable slots; a slot that cannot be modded yields an empty list.
			float weight = activePlayer.model.weightCalculator.CalculateGlitchCardMoveWeight (activePlayer.model, slot, glitchCard, localPlayer, slot.IsAttack);
			moveList.Add (new RBInitiateGlitchMove (activePlayer, slot, glitchCard, activePlayer.model.moveCostManager.PlayGlitchCardEnergyCost, weight));
		}
		
		return moveList;
	}

	// Hack
	private static void CreateInitiateHackCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Mirrors the glitch path: fuelable hack cards only, each expanded over every robot's
		// attack and then defence slots.
		List<RBHackCard> hackCards = activePlayer.model.hand.actionCards.GetFuelableCards<RBHackCard> (true);
		for (int i=0; i< hackCards.Count; i++){
			List<RBMove> hackMoves = RetrieveHackMoveListByCard (activePlayer, hackCards[i]);
			moves.AddRange (hackMoves);
		}
	}

	/// <summary>
	/// Gathers hack moves for one slot, one per fuelable hack card; the list is empty when the slot
	/// is not moddable.
	/// </summary>
	public static List<RBMove> RetrieveHackMoveListBySlot (RBPlayerController activePlayer, RBCircuitLayoutSlot slot){
		List<RBMove> moveList = new List<RBMove> ();
		List<RBHackCard> hackCards = activePlayer.model.hand.actionCards.GetFuelableCards<RBHackCard> (true);
		for (int i=0; i< hackCards.Count; i++){
			List<RBMove> hackMoves = RetrieveHackMoveListByCardAndSlot (activePlayer, hackCards[i], slot);
			moveList.AddRange (hackMoves);
		}
		return moveList;
	}
	
	/// <summary>
	/// Every slot of every robot is a candidate target, the active player's own included, in player
	/// order, attack circuit before defence circuit.
	/// </summary>
	private static List<RBMove> RetrieveHackMoveListByCard(RBPlayerController activePlayer, RBHackCard hackCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer< activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			RBPlayerController player = ((RBRobot)activePlayer.gameModel.playerManager.players[iPlayer]).Controller;
			for (int iSlot=0; iSlot< player.model.attackCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.model.attackCircuit.slotList[iSlot];
				moveList.AddRange (RetrieveHackMoveListByCardAndSlot (activePlayer, hackCard, slot));
			}
			for (int iSlot=0; iSlot< player.model.defenceCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.model.defenceCircuit.slotList[iSlot];
				moveList.AddRange (RetrieveHackMoveListByCardAndSlot (activePlayer, hackCard, slot));
			}
		}
		
		return moveList;
	}
	
	private static List<RBMove> RetrieveHackMoveListByCardAndSlot(RBPlayerController activePlayer, RBHackCard hackCard, RBCircuitLayoutSlot slot){
		List<RBMove> moveList = new List<RBMove> ();
		// This flag and slot.IsAttack are the only facts about the target that go to the weight
		// calculator besides the slot itself.
		bool localPlayer = (activePlayer == slot.RobotOwner.Controller);
		
		//calculate weight
		if (slot.CanBeModded){
			// The energy cost is the same flat PlayHackCardEnergyCost for every slot; only the
			// weight varies per target.
			float weight = activePlayer.model.weightCalculator.CalculateHackCardMoveWeight (activePlayer.model, slot, hackCard, localPlayer, slot.IsAttack);
			moveList.Add (new RBInitiateHackMove (activePlayer, slot, hackCard, activePlayer.model.moveCostManager.PlayHackCardEnergyCost, weight));
		}
		
		return moveList;
	}
	

	// Swap
	private static void CreateInitiateSwapCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Unlike hack and glitch, every swap card of this type in the hand is used, not only
		// fuelable ones.
		List<RBSwapCard> swapCards = activePlayer.model.hand.actionCards.GetCards<RBSwapCard> ();
		for (int i=0; i< swapCards.Count; i++){
			List<RBMove> swapMoves = RetrieveSwapMoveListByCard (activePlayer, swapCards[i]);
			moves.AddRange (swapMoves);
		}
	}
	
	/// <summary>
	/// Swap moves for one slot, one per swap card in the hand.
	/// </summary>
	public static List<RBMove> RetrieveSwapMoveListBySlot(RBPlayerController activePlayer, RBCircuitLayoutSlot slot){
		List<RBMove> moveList = new List<RBMove> ();
		List<RBSwapCard> swapCards = activePlayer.model.hand.actionCards.GetCards<RBSwapCard> ();
		for (int i=0; i< swapCards.Count; i++){
			// The active player's own robot is passed as fromRobot here, so the destination slot
			// is looked up on that robot's opponent whichever robot owns the given slot.
			List<RBMove> swapMoves = RetrieveSwapMoveListByCardAndSlot (activePlayer, activePlayer.model, swapCards[i], slot);
			moveList.AddRange (swapMoves);
		}
		return moveList;
	}
	
	/// <summary>
	/// Each robot's slots are tried as the source of the swap. With two robots, every slot type
	/// therefore appears twice, once in each direction, as separate moves.
	/// </summary>
	private static List<RBMove> RetrieveSwapMoveListByCard(RBPlayerController activePlayer, RBSwapCard swapCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer< activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			// The robot itself is passed on as fromRobot, which decides where the paired
			// destination slot is looked up.
			RBRobot player = (RBRobot)activePlayer.gameModel.playerManager.players[iPlayer];
			RBRobot opponent = player.RetrieveOpponent();
			
			for (int iSlot=0; iSlot< player.attackCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.attackCircuit.slotList[iSlot];
				moveList.AddRange (RetrieveSwapMoveListByCardAndSlot (activePlayer, player, swapCard, slot));
			}
			for (int iSlot=0; iSlot< player.defenceCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.defenceCircuit.slotList[iSlot];
				moveList.AddRange (RetrieveSwapMoveListByCardAndSlot (activePlayer, player, swapCard, slot));
			}
		}
		
		return moveList;
	}
	
	/// <summary>
	/// Pairs fromSlot with the slot of the same type on fromRobot's opponent. A move is produced
	/// only if both ends can be modded, so the list holds zero or one move.
	/// </summary>
	private static List<RBMove> RetrieveSwapMoveListByCardAndSlot(RBPlayerController activePlayer, RBRobot fromRobot, RBSwapCard swapCard, RBCircuitLayoutSlot fromSlot){
		List<RBMove> moveList = new List<RBMove> ();
		RBRobot toRobot = fromRobot.RetrieveOpponent ();
		// Matching by slot type means a swap always moves between corresponding positions on the
		// two robots, such as attack slot to attack slot.
		RBCircuitLayoutSlot toSlot = toRobot.RetrieveCircuitSlot (fromSlot.type);

		//calculate weight
		if (fromSlot.CanBeModded && toSlot.CanBeModded){
			// The weight sees both slots, and IsAttack is taken from the source slot only.
			float weight = activePlayer.model.weightCalculator.CalculateSwapCardMoveWeight (activePlayer.model, fromSlot, toSlot, swapCard, fromSlot.IsAttack);
			moveList.Add (new RBInitiateSwapMove (activePlayer, fromSlot, toSlot, swapCard, activePlayer.model.moveCostManager.PlaySwapCardEnergyCost, weight));		
		}
		
		return moveList;
	}

	// Lock
	private static void CreateInitiateLockCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Lock moves are built inline rather than through a per-slot helper, so there is no
		// slot-based lock lookup like the hack, glitch and swap ones.
		List<RBLockCard> lockCards = activePlayer.model.hand.actionCards.GetCards<RBLockCard> ();
		for (int i=0; i< lockCards.Count; i++){
			List<RBMove> lockMoves = RetrieveLockMoveListByCard (activePlayer, lockCards[i]);
			moves.AddRange (lockMoves);
		}
	}
	
	/// <summary>
	/// Walks every robot's attack and then defence circuit and adds one lock move per moddable
	/// slot.
	/// </summary>
	private static List<RBMove> RetrieveLockMoveListByCard(RBPlayerController activePlayer, RBLockCard lockCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer< activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			RBPlayerController player = ((RBRobot)activePlayer.gameModel.playerManager.players[iPlayer]).Controller;
			// True when the robot being walked is the active player's own, so locks on own slots
			// and on other robots' slots can be weighted differently.
			bool localPlayer = (activePlayer == player);
			
			for (int iSlot=0; iSlot< player.model.attackCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.model.attackCircuit.slotList[iSlot];
				//calculate weight
				if (slot.CanBeModded){
					// The attack flag is passed as the literal true here because this loop only
					// visits the attack circuit.
					float weight = activePlayer.model.weightCalculator.CalculateLockCardMoveWeight (activePlayer.model, slot, lockCard, localPlayer, true);
					moveList.Add (new RBInitiateLockMove (activePlayer, slot, lockCard, activePlayer.model.moveCostManager.PlayLockCardEnergyCost, weight));
				}
			}
			for (int iSlot=0; iSlot< player.model.defenceCircuit.slotList.Count; iSlot++){
				RBCircuitLayoutSlot slot = player.model.defenceCircuit.slotList[iSlot];
				//calculate weight
				if (slot.CanBeModded){
					// False here because this loop only visits defence slots; slot.IsAttack is not
					// consulted in the lock path.
					float weight = activePlayer.model.weightCalculator.CalculateLockCardMoveWeight (activePlayer.model, slot, lockCard, localPlayer, false);
					moveList.Add (new RBInitiateLockMove (activePlayer, slot, lockCard, activePlayer.model.moveCostManager.PlayLockCardEnergyCost, weight));
				}
			}
		}
		
		return moveList;
	}


	// Uber Glitch
	private static void CreateInitiateUberGlitchCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Every uber glitch card in the hand yields one move per robot.
		List<RBUberGlitchCard> glitchCard = activePlayer.model.hand.actionCards.GetCards<RBUberGlitchCard> ();
		for (int i=0; i< glitchCard.Count; i++){
			List<RBMove> uberGlitchMoves = RetrieveUberGlitchMoveListByCard (activePlayer, glitchCard[i]);
			moves.AddRange (uberGlitchMoves);
		}
	}
	
	/// <summary>
	/// Uber moves target a whole robot rather than a slot, so there is no CanBeModded check. With
	/// three robots in the player list, one card gives three moves, including one aimed at the
	/// active player's own robot.
	/// </summary>
	private static List<RBMove> RetrieveUberGlitchMoveListByCard(RBPlayerController activePlayer, RBUberGlitchCard uberGlitchCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer < activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			RBRobot player = (RBRobot)activePlayer.gameModel.playerManager.players[iPlayer];
			// The weight calculator receives the target robot, so it is up to the weights to make
			// self-targeting unattractive.
			float weight = activePlayer.model.weightCalculator.CalculateUberGlitchCardMoveWeight (activePlayer.model, player, uberGlitchCard);
			moveList.Add (new RBInitiateUberGlitchMove (activePlayer, player, uberGlitchCard, activePlayer.model.moveCostManager.PlayUberGlitchCardEnergyCost, weight));
		}

		return moveList;
	}

	
	// Uber Hack
	private static void CreateInitiateUberHackCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Same per-robot expansion as uber glitch, using uber hack cards and their own cost.
		List<RBUberHackCard> uberHackCards = activePlayer.model.hand.actionCards.GetCards<RBUberHackCard> ();
		for (int i=0; i< uberHackCards.Count; i++){
			List<RBMove> uberHackMoves = RetrieveUberHackMoveListByCard (activePlayer, uberHackCards[i]);
			moves.AddRange (uberHackMoves);
		}
	}
	
	/// <summary>
	/// One move per robot in the player list, own robot included, with no slot-level filter.
	/// </summary>
	private static List<RBMove> RetrieveUberHackMoveListByCard(RBPlayerController activePlayer, RBUberHackCard uberHackCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer < activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			RBRobot player = (RBRobot)activePlayer.gameModel.playerManager.players[iPlayer];
			float weight = activePlayer.model.weightCalculator.CalculateUberHackCardMoveWeight (activePlayer.model, player, uberHackCard);
			moveList.Add (new RBInitiateUberHackMove (activePlayer, player, uberHackCard, activePlayer.model.moveCostManager.PlayUberHackCardEnergyCost, weight));
		}
		
		return moveList;
	}


	// Uber Swap
	private static void CreateInitiateUberSwapCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Uber swap cards are expanded per robot in the same way as the other uber cards.
		List<RBUberSwapCard> uberSwapCards = activePlayer.model.hand.actionCards.GetCards<RBUberSwapCard> ();
		for (int i=0; i< uberSwapCards.Count; i++){
			List<RBMove> UberSwapMoves = RetrieveUberSwapMoveListByCard (activePlayer, uberSwapCards[i]);
			moves.AddRange (UberSwapMoves);
		}
	}
	
	/// <summary>
	/// Each robot, the active player's included, becomes one target with its own weight and a flat
	/// uber swap cost.
	/// </summary>
	private static List<RBMove> RetrieveUberSwapMoveListByCard(RBPlayerController activePlayer, RBUberSwapCard uberSwapCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer < activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			RBRobot player = (RBRobot)activePlayer.gameModel.playerManager.players[iPlayer];
			float weight = activePlayer.model.weightCalculator.CalculateUberSwapCardMoveWeight (activePlayer.model, player, uberSwapCard);
			moveList.Add (new RBInitiateUberSwapMove (activePlayer, player, uberSwapCard, activePlayer.model.moveCostManager.PlayUberSwapCardEnergyCost, weight));
		}
		
		return moveList;
	}
	

	// Uber Lock
	private static void CreateInitiateUberLockCardMoves (RBPlayerController activePlayer, ref List<RBMove> moves){
		// Uber lock cards follow the same per-robot expansion.
		List<RBUberLockCard> uberLockCards = activePlayer.model.hand.actionCards.GetCards<RBUberLockCard> ();
		for (int i=0; i< uberLockCards.Count; i++){
			List<RBMove> uberLockMoves = RetrieveUberLockMoveListByCard (activePlayer, uberLockCards[i]);
			moves.AddRange (uberLockMoves);
		}
	}
	
	/// <summary>
	/// One uber lock move per robot, with no check of the robot's slots.
	/// </summary>
	private static List<RBMove> RetrieveUberLockMoveListByCard(RBPlayerController activePlayer, RBUberLockCard uberLockCard){
		List<RBMove> moveList = new List<RBMove> ();
		
		for (int iPlayer=0; iPlayer < activePlayer.gameModel.playerManager.players.Count; iPlayer++){
			RBRobot player = (RBRobot)activePlayer.gameModel.playerManager.players[iPlayer];
			float weight = activePlayer.model.weightCalculator.CalculateUberLockCardMoveWeight (activePlayer.model, player, uberLockCard);
			moveList.Add (new RBInitiateUberLockMove (activePlayer, player, uberLockCard, activePlayer.model.moveCostManager.PlayUberLockCardEnergyCost, weight));
		}
		
		return moveList;
	}

	// Upgrade Either:
	private static void CreateUpgradeEitherMoves(RBPlayerController activePlayer, ref List<RBMove> moves){
		// Only fuelable upgrade-either cards are considered; each one can land on any of the
		// player's own attack or defence slots.
		List<RBUpgradeEitherCard> upgradeCards = activePlayer.model.hand.actionCards.GetFuelableCards<RBUpgradeEitherCard> (true);
		for (int i=0; i< upgradeCards.Count; i++){
			List<RBMove> upgradeEitherMove = RetrieveUpdgradeEitherMoveListByCard (activePlayer, upgradeCards[i]);
			moves.AddRange (upgradeEitherMove);
		}
	}
	
	/// <summary>
	/// Delegates to the attack and defence builders and concatenates their lists, attack slots
	/// first. With three attack and two defence slots, one card yields five moves.
	/// </summary>
	private static List<RBMove> RetrieveUpdgradeEitherMoveListByCard(RBPlayerController activePlayer, RBUpgradeEitherCard upgradeCard){
		List<RBMove> moveList = new List<RBMove>();
		// The either-card is passed as an RBUpgradeCard, so the attack and defence builders work
		// on it unchanged.
		List<RBMove> attackMovesList = RetrieveUpdgradeAttackMoveListByCard(activePlayer, upgradeCard);
		List<RBMove> defenceMovesList = RetrieveUpdgradeDefenceMoveListByCard(activePlayer, upgradeCard);
		moveList.AddRange (attackMovesList);
		moveList.AddRange (defenceMovesList);
		
		return moveList;
	}
	
	// Upgrade Defence
	private static void CreateUpgradeDefenceMoves(RBPlayerController activePlayer, ref List<RBMove> moves){
		// Only fuelable upgrade-defence cards are considered.
		List<RBUpgradeDefenceCard> upgradeCards = activePlayer.model.hand.actionCards.GetFuelableCards<RBUpgradeDefenceCard> (true);
		for (int i=0; i< upgradeCards.Count; i++){
			List<RBMove> upgradeDefenceMove = RetrieveUpdgradeDefenceMoveListByCard (activePlayer, upgradeCards[i]);
			moves.AddRange (upgradeDefenceMove);
		}
	}
	
	/// <summary>
	/// Upgrades only ever target the acting player's own circuits, never another robot's.
	/// </summary>
	private static List<RBMove> RetrieveUpdgradeDefenceMoveListByCard(RBPlayerController player, RBUpgradeCard upgradeCard){
		List<RBMove> moveList = new List<RBMove>();
		
		// Every defence slot yields one move, with no CanBeModded check, unlike the mod cards
		// above.
		for (int iSlot=0; iSlot< player.model.defenceCircuit.slotList.Count; iSlot++){
			RBCircuitLayoutSlot slot = player.model.defenceCircuit.slotList[iSlot];
			float weight = player.model.weightCalculator.CalculateUpgradeDefenceMoveWeight (player.model, slot, upgradeCard);
			RBMove upgrade = RetrieveUpgradeMove (player, upgradeCard, slot, weight);
			moveList.Add (upgrade);
		}
		
		return moveList;
	}
	
	// Upgrade Attack
	private static void CreateUpgradeAttackMoves(RBPlayerController activePlayer, ref List<RBMove> moves){
		// Only fuelable upgrade-attack cards are considered.
		List<RBUpgradeAttackCard> upgradeCards = activePlayer.model.hand.actionCards.GetFuelableCards<RBUpgradeAttackCard> (true);
		for (int i=0; i< upgradeCards.Count; i++){
			List<RBMove> upgradeAttackMove = RetrieveUpdgradeAttackMoveListByCard (activePlayer, upgradeCards[i]);
			moves.AddRange (upgradeAttackMove);
		}
	}
	
	/// <summary>
	/// One move per slot of the player's own attack circuit, so an empty circuit gives an empty
	/// list.
	/// </summary>
	private static List<RBMove> RetrieveUpdgradeAttackMoveListByCard(RBPlayerController player, RBUpgradeCard upgradeCard){
		List<RBMove> moveList = new List<RBMove>();
		
		for (int iSlot=0; iSlot< player.model.attackCircuit.slotList.Count; iSlot++){
			RBCircuitLayoutSlot slot = player.model.attackCircuit.slotList[iSlot];
			float weight = player.model.weightCalculator.CalculateUpgradeAttackMoveWeight (player.model, slot, upgradeCard);
			RBMove upgrade = RetrieveUpgradeMove (player, upgradeCard, slot, weight);
			
			moveList.Add (upgrade);
		}
		
		return moveList;
	}
	
	/// <summary>
	/// Chooses the move type from the slot's state and asks moveCostManager for a cost per slot
	/// rather than a flat cost, so different slots can cost different amounts.
	/// </summary>
	private static RBMove RetrieveUpgradeMove(RBPlayerController player, RBUpgradeCard upgradeCard, RBCircuitLayoutSlot slot, float weight){
		
		// An occupied slot produces a re-upgrade move and an empty slot a first upgrade; both get
		// the same weight and cost lookup.
		if (slot.Filled){
			return new RBReUpgradeCardMove (player, slot, upgradeCard, player.model.moveCostManager.RetrievePlayUpgradeCardEnergyCost (slot), weight);
		} else {
			return new RBUpgradeCardMove (player, slot, upgradeCard, player.model.moveCostManager.RetrievePlayUpgradeCardEnergyCost (slot), weight);
		}
		
	}
	
	// Cash
	private static void CreateCashMoves(RBPlayerController activePlayer, ref List<RBMove> moves){
		// Only fuelable cash cards are considered, and each yields exactly one move.
		List<RBCashCard> cashCard = activePlayer.model.hand.actionCards.GetFuelableCards<RBCashCard> (true);
		for (int i=0; i< cashCard.Count; i++){
			List<RBMove> upgradeCash = RetrieveCashMoveListByCard (activePlayer, cashCard[i]);
			moves.AddRange (upgradeCash);
		}
	}
	
	/// <summary>
	/// Cash needs no target choice: the move is aimed at the acting player's own model.
	/// </summary>
	private static List<RBMove> RetrieveCashMoveListByCard(RBPlayerController activePlayer, RBCashCard cashCard){
		List<RBMove> moveList = new List<RBMove>();
		
		// The weight depends only on the player's model and the card, not on any slot.
		float weight = activePlayer.model.weightCalculator.calculateCashCardMoveWeight (activePlayer.model, cashCard);
		moveList.Add (new RBInitiateCashMove (activePlayer, activePlayer.model, cashCard, activePlayer.model.moveCostManager.PlayCashCardEnergyCost, weight));
		
		return moveList;
	}
	
	// Energy
	private static void CreateEnergyMoves(RBPlayerController activePlayer, ref List<RBMove> moves){
		// Every energy card in the hand is used, not only fuelable ones.
		List<RBEnergyCard> energyCard = activePlayer.model.hand.actionCards.GetCards<RBEnergyCard> ();
		for (int i=0; i< energyCard.Count; i++){
			List<RBMove> upgradeEnergy = RetrieveEnergyMoveListByCard (activePlayer, energyCard[i]);
			moves.AddRange (upgradeEnergy);
		}
	}
	
	/// <summary>
	/// One energy move per card, applied to the acting player's own model.
	/// </summary>
	private static List<RBMove> RetrieveEnergyMoveListByCard(RBPlayerController activePlayer, RBEnergyCard energyCard){
		List<RBMove> moveList = new List<RBMove>();

		float weight = activePlayer.model.weightCalculator.CalculateEnergyCardMoveWeight (activePlayer.model, energyCard);
		// The cost is the flat PlayEnergyCardEnergyCost, the same for every energy card.
		moveList.Add (new RBInitiateEnergyMove (activePlayer, activePlayer.model, energyCard, activePlayer.model.moveCostManager.PlayEnergyCardEnergyCost, weight));
		
		return moveList;
	}
	
	// Damage
	private static void CreateDamageMoves(RBPlayerController activePlayer, ref List<RBMove> moves){
		// Every damage card in the hand is used, each giving one move.
		List<RBDamageCard> damageCard = activePlayer.model.hand.actionCards.GetCards<RBDamageCard> ();
		for (int i=0; i< damageCard.Count; i++){
			List<RBMove> upgradeDamage = RetrieveDamageMoveListByCard (activePlayer, damageCard[i]);
			moves.AddRange (upgradeDamage);
		}
	}
	
	/// <summary>
	/// The target is the single robot the player manager returns as the opponent, so unlike uber
	/// cards there is no loop over all robots.
	/// </summary>
	private static List<RBMove> RetrieveDamageMoveListByCard(RBPlayerController activePlayer, RBDamageCard damageCard){
		List<RBMove> moveList = new List<RBMove>();
		
		// Resolved once per card through the player manager rather than through the robot's own
		// RetrieveOpponent, which the swap path uses.
		RBRobot opponent = activePlayer.gameModel.playerManager.RetrieveOpponent (activePlayer.model);
		float weight = activePlayer.model.weightCalculator.CalculateDamageCardMoveWeight (activePlayer.model, damageCard);
		moveList.Add (new RBInitiateDamageMove (activePlayer, opponent, damageCard, activePlayer.model.moveCostManager.PlayDamageCardEnergyCost, weight));
		
		return moveList;
	}


	// Combo
	private static void CreateComboMoves(RBPlayerController player, ref List<RBMove> moves){
		// No combo moves are produced unless the player's canCombo flag is set.
		if (player.canCombo) {
			// Maps a card's hash code to the hash codes of the cards it has already been paired
			// with as the second card, so a reversed pair can be recognised. Example with two
			// comboable cards A and B: visiting (A,B) stores B -> [A]; visiting (B,A) then finds A
			// under key B and marks the pair as seen.
			Dictionary<int, List<int>> allcomboidpairs = new Dictionary<int, List<int>> ();
				
			// Walks all ordered pairs of cards in the hand, so a hand of n cards checks n*(n-1)
			// pairs once self-pairs are skipped.
			for (int iActioncard1=0; iActioncard1< player.model.hand.actionCards.Count; iActioncard1++){
				RBActionCard card1 = player.model.hand.actionCards [iActioncard1];
				for (int iActioncard2=0; iActioncard2< player.model.hand.actionCards.Count; iActioncard2++){
				
					RBActionCard card2 = player.model.hand.actionCards[iActioncard2];

					// A card is never paired with itself.
					if (card1 != card2){
						// True only if this exact ordered pair was recorded earlier as the reverse
						// of a pair already turned into a move.
						bool combidpaircached = allcomboidpairs.ContainsKey (card1.GetHashCode ()) && allcomboidpairs [card1.GetHashCode ()].Contains(card2.GetHashCode ());
											
						if (RBComboManager.CanBeComboed (card1, card2)) {
							// Human players get both orders of a comboable pair as separate moves.
							// AI players get only the first order met, which halves the combo
							// moves the AI has to weigh.
							if (!player.IsAI || !combidpaircached) { 
								// If its an AI then we dont want to consider card1 + card2 and 
								// then card2 + card1 and then card1 + card2 again
								if (RBComboManager.CanBeComboed (card1, card2)) {
									// The key is card2 and the value card1, so the check above
									// matches when the loops later reach this pair the other way
									// round.
									if (allcomboidpairs.ContainsKey (card2.GetHashCode ())) {
										allcomboidpairs [card2.GetHashCode ()].Add (card1.GetHashCode ());
									} else {
										allcomboidpairs.Add (card2.GetHashCode (), new List<int>(){card1.GetHashCode ()});
									}
									// Combo moves share one flat ComboEnergyCost; only the weight
									// depends on which two cards are joined.
									float weight = player.model.weightCalculator.calculateActionComboMoveWeight (player.model, card1, card2);
									moves.Add (new RBComboMove (player, card1, card2, player.model.moveCostManager.ComboEnergyCost, weight));
								}
							}
						}
					}
				}
			}	
		}
	}
	
	// Attack
	private static void CreateInitiateAttackMoves(RBPlayerController _player, ref List<RBMove> moves){
		// Adds one attack move per other robot in the player list, so with N robots there are N-1
		// attack moves.
		for (int i=0; i< _player.model.PlayerManager.players.Count; i++){
			RBRobot otherPlayer = _player.model.PlayerManager.players[i] as RBRobot;
			// Skips the acting robot by comparing its model to the list entry.
			if (_player.model != otherPlayer){
				float weight = _player.model.weightCalculator.calculateAttackMoveWeight (_player.model, otherPlayer);
				moves.Add (new RBInitiateAttackMove (_player, otherPlayer, _player.model.moveCostManager.AttackEnergyCost, weight));
			}
		}
	}
		
	// Boost
	private static void CreateBoostMoves(RBPlayerController player, ref List<RBMove> moves){
		// Boost types are handled one at a time in this fixed order, so boost moves appear in the
		// list grouped by type in this sequence.
		CreateBoostMoveList <RBBoobyTrapBoostCard> (player, ref moves);
		CreateBoostMoveList <RBBoostKillerCard> (player, ref moves);
		CreateBoostMoveList <RBBoostX2Card> (player, ref moves);
		CreateBoostMoveList <RBDeflectorBoostCard> (player, ref moves);
		CreateBoostMoveList <RBDiversionBoostCard> (player, ref moves);
		CreateBoostMoveList <RBInverterBoostCard> (player, ref moves);
		CreateBoostMoveList <RBRewireBoostCard> (player, ref moves);
		CreateBoostMoveList <RBStandardBoostCard> (player, ref moves);
	}
	
	/// <summary>
	/// Adds one boost move per card of type T in the hand, with no fuel filter and no slot choice.
	/// </summary>
	private static void CreateBoostMoveList <T>(RBPlayerController activePlayer, ref List<RBMove> moves) where T: RBCard {
		// GetCards filters the hand by the type argument, so each boost card type contributes only
		// its own cards.
		List<T> boostCards = activePlayer.model.hand.actionCards.GetCards<T> ();
		for (int i=0; i< boostCards.Count; i++){
			moves.Add (RetrieveBoostMoveByCard (activePlayer, boostCards[i]));
		}
	}
	
	//This assumes all boost cards are layed down on the same location (boostSlot)
	private static RBBoostMove RetrieveBoostMoveByCard(RBPlayerController activePlayer, RBCard boostCard){
		// Every boost move targets the player's single boostSlot, so the weight is computed
		// against that slot for each card.
		float weight = activePlayer.model.weightCalculator.CalculateBoostCardMoveWeight (activePlayer.model, activePlayer.model.boostSlot, boostCard);
		// The card is cast to RBActionCard here, so a boost card that is not an action card would
		// throw InvalidCastException.
		RBBoostMove move = new RBBoostMove (
			activePlayer, activePlayer.model.boostSlot, 
			(RBActionCard)boostCard,
			activePlayer.model.moveCostManager.PlayBoostCardEnergyCost,
			weight
		);
		return move;
	}
	
	// Endturn
	private static void CreateEndTurnMoves(RBPlayerController player, ref List<RBMove> moves){
		// The end-turn move is always added, whatever the weight calculation gives.
		float weight = player.model.weightCalculator.CalculateEndTurnMoveWeight (player.model);
		moves.Add (new RBEndTurnMove (player));
	}
	
	/// <summary>
	/// Builds the moves for one given card by dispatching on its cardType to the same builders
	/// CreateMoves uses. No fuel filter applies here, since the caller chooses the card.
	/// </summary>
	public static List<RBMove> RetrieveMoveListByCard (RBPlayerController activePlayer, RBCard card){
		// Each branch casts the card to the type its cardType implies, so a card whose cardType
		// does not match its runtime class throws InvalidCastException.
		switch (card.cardType){
		case RBCardType.UpgradeAttack:
			return RetrieveUpdgradeAttackMoveListByCard (activePlayer, (RBUpgradeCard)card);
		case RBCardType.UpgradeDefence:
			return RetrieveUpdgradeDefenceMoveListByCard (activePlayer, (RBUpgradeCard)card);
		case RBCardType.UpgradeEither:
			return RetrieveUpdgradeEitherMoveListByCard (activePlayer, (RBUpgradeEitherCard)card);
		case RBCardType.Hack:
			return RetrieveHackMoveListByCard (activePlayer, (RBHackCard)card);
		case RBCardType.Glitch:
			return RetrieveGlitchMoveListByCard (activePlayer, (RBGlitchCard)card);
		case RBCardType.Swap:
			return RetrieveSwapMoveListByCard (activePlayer, (RBSwapCard)card);
		case RBCardType.Lock:
			return RetrieveLockMoveListByCard(activePlayer, (RBLockCard)card);
		case RBCardType.UberHack:
			return RetrieveUberHackMoveListByCard (activePlayer, (RBUberHackCard)card);
		case RBCardType.UberGlitch:
			return RetrieveUberGlitchMoveListByCard (activePlayer, (RBUberGlitchCard)card);
		case RBCardType.UberSwap:
			return RetrieveUberSwapMoveListByCard (activePlayer, (RBUberSwapCard)card);
		case RBCardType.UberLock:
			return RetrieveUberLockMoveListByCard(activePlayer, (RBUberLockCard)card);
		case RBCardType.Cash:
			return RetrieveCashMoveListByCard (activePlayer, (RBCashCard)card);
		case RBCardType.Energy:
			return RetrieveEnergyMoveListByCard (activePlayer, (RBEnergyCard) card);
		case RBCardType.Damage:
			return RetrieveDamageMoveListByCard (activePlayer, (RBDamageCard) card);
		// Card types without a case, boosts included, arrive here.
		default:
		{
			// A boost card yields a list holding its single boost move, while any other unlisted
			// type yields an empty list rather than null, so callers can always iterate the
			// result.
			if (card.IsBoostCard()){
				RBMove move = RetrieveBoostMoveByCard (activePlayer, card);
				return new List<RBMove>(){move};
			}
			return new List<RBMove>();
		}
		}
	}
	
	/// <summary>
	/// Comparer that sorts moves from highest to lowest weight, for use with List.Sort.
	/// </summary>
	public class OrderMovesByWeight : IComparer<RBMove> {
		public int Compare(RBMove x, RBMove y){
			// The arguments are reversed to get descending order: weights 0.2, 0.9 and 0.5 sort to
			// 0.9, 0.5, 0.2. Float CompareTo treats NaN as smaller than any number, so a NaN
			// weight sorts last.
			int result = y.weight.CompareTo(x.weight);
			return result;
		}
	}

}
