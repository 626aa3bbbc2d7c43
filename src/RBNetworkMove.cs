/*
 * Converts game moves to and from a flat record of 16-bit fields that can cross the network.
 * ParseMoveToNetworkMove copies the fields each move kind needs into the record.
 * SerializeRBNetworkMove writes them as bytes in a fixed order, and DeserializeRBNetworkMove reads
 * them back in that same order. ParseNetworkMoveToMove then rebuilds a move on the receiving
 * client by looking up cards in the mover's hand and slots on the mover's robot or its opponent.
 * Fields a move kind does not use keep their default zero or false, and both ends must agree on
 * what each field means for each move type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class RBNetworkMove
{

	/// <summary>
	/// Byte widths of the wire format: sizeof gives 1 for bool and 2 for Int16, so the fixed part
	/// of a record is 11 shorts, 1 bool byte and a 2-byte entry count, 25 bytes in all.
	/// </summary>
	private static int boolSize = sizeof(bool);
    private static int int16Size = sizeof(Int16);

	/// <summary>
	/// The serialize and deserialize methods in the region below match these two signatures: one
	/// turns an object into bytes, the other turns bytes into an object or null.
	/// </summary>
	public delegate object DeserializeMethod(byte[] serializedCustomObject);
    public delegate byte[] SerializeMethod(object customObject);

	/// <summary>
	/// Move kind, stored as the numeric value of RBNetworkMoveType; ParseNetworkMoveToMove casts it
	/// back and treats any value its branches do not match as an end-turn move.
	/// </summary>
	public Int16 type;
	public Int16 energyCost;
	/// <summary>
	/// cardType, cardFuel and cardValue identify the played card, so the receiver can find an equal
	/// card in its copy of the mover's hand; the second* fields do the same for a combo's second
	/// card.
	/// </summary>
	public Int16 cardType;
	public Int16 cardFuel;
	public Int16 cardValue;
	public Int16 secondCardType;
	public Int16 secondCardFuel;
	public Int16 secondCardValue;
	/// <summary>
	/// Slot fields hold SlotType values; which robot a slot is looked up on is decided by
	/// toOpponent when decoding.
	/// </summary>
	public Int16 firstSlotType;
	public Int16 secondSlotType;
	/// <summary>
	/// Carries the chosen glitch value, and is only written for single glitch moves.
	/// </summary>
	public Int16 value1;
	/// <summary>
	/// True when the target belongs to the robot other than the moving player's own.
	/// </summary>
	public bool toOpponent;
	/// <summary>
	/// Entry count for the uber lists. The three arrays are parallel, and entry i of each describes
	/// one affected slot; arrays a move kind does not use are left full of zeros.
	/// </summary>
	public Int16 modMoveLength;
	public Int16[] modMoveSlot1List;
	public Int16[] modMoveSlot2List;
	public Int16[] modMoveValueList;

	/// <summary>
	/// Starts with a zero count and empty arrays, so the arrays are never null and a move without
	/// uber entries serializes with no trailing entries.
	/// </summary>
	public RBNetworkMove ()
	{
		modMoveLength = 0;
		modMoveSlot1List = new Int16[0];
		modMoveSlot2List = new Int16[0];
		modMoveValueList = new Int16[0];
    }

	#region Serialize and Deserialized method
	
    public static byte[] SerializeRBNetworkMove(object customobject)
    {
        // The cast throws if the object is not an RBNetworkMove.
        RBNetworkMove networkMove = (RBNetworkMove)customobject;
		// The entry count is taken from modMoveSlot1List's length, not from the modMoveLength
		// field, so the other two arrays must be at least that long or the indexing in the loop
		// throws.
		int modMoveLength = networkMove.modMoveSlot1List.Length;
        int length = int16Size * 11 + boolSize + int16Size * 3 * modMoveLength;

        // the ref'ed buffer will read/written in the same order we cast objects to byte[]

        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(length);
        // BitConverter uses the machine's byte order, so both ends must share endianness; the
        // write order here must match the reads in DeserializeRBNetworkMove field for field.
        memoryStream.Write(BitConverter.GetBytes(networkMove.type), 0, int16Size);
		memoryStream.Write(BitConverter.GetBytes(networkMove.energyCost), 0, int16Size);
		memoryStream.Write(BitConverter.GetBytes(networkMove.cardType), 0, int16Size);
		memoryStream.Write(BitConverter.GetBytes(networkMove.cardFuel), 0, int16Size);
		memoryStream.Write(BitConverter.GetBytes(networkMove.cardValue), 0, int16Size);
		memoryStream.Write(BitConverter.GetBytes(networkMove.secondCardType), 0, int16Size);
		memoryStream.Write(BitConverter.GetBytes(networkMove.secondCardFuel), 0, int16Size);
		memoryStream.Write(BitConverter.GetBytes(networkMove.secondCardValue), 0, int16Size);

		memoryStream.Write (BitConverter.GetBytes (networkMove.firstSlotType), 0, int16Size);
		memoryStream.Write (BitConverter.GetBytes (networkMove.secondSlotType), 0, int16Size);
		memoryStream.Write (BitConverter.GetBytes (networkMove.value1), 0, int16Size);
		memoryStream.Write (BitConverter.GetBytes (networkMove.toOpponent), 0, boolSize);

		// The count is an int at this point and only its first two bytes are written, which on
		// little-endian machines are its low 16 bits; the reader takes them back as an Int16.
		memoryStream.Write(BitConverter.GetBytes(modMoveLength), 0, int16Size);
		// Entries are interleaved as slot1, slot2, value triples of 6 bytes each; for example, two
		// entries add 12 bytes to the 25-byte fixed part, giving 37 bytes.
		for (int i = 0; i < modMoveLength; i++) {
			memoryStream.Write(BitConverter.GetBytes(networkMove.modMoveSlot1List[i]), 0, int16Size);
			memoryStream.Write(BitConverter.GetBytes(networkMove.modMoveSlot2List[i]), 0, int16Size);
			memoryStream.Write(BitConverter.GetBytes(networkMove.modMoveValueList[i]), 0, int16Size);
		} 

        // ToArray returns only the bytes actually written, whatever capacity the stream was
        // created with.
        return memoryStream.ToArray();
    }

    public static object DeserializeRBNetworkMove(byte[] bytes)
    {
		// Null input, or input shorter than the 25-byte fixed part (11 shorts, the bool and the
		// count), yields null, which the RPC handler then drops.
		if (bytes == null || bytes.Length < int16Size * 12 + boolSize)
			return null;
		// ptr advances by each field's width in exactly the order the serializer wrote the fields.
		int ptr = 0;
		RBNetworkMove networkMove = new RBNetworkMove ();
		networkMove.type = BitConverter.ToInt16 (bytes, ptr);
		ptr += int16Size;
        networkMove.energyCost = BitConverter.ToInt16(bytes, ptr);
	    ptr += int16Size;
        networkMove.cardType = BitConverter.ToInt16(bytes, ptr);
	    ptr += int16Size;
        networkMove.cardFuel = BitConverter.ToInt16(bytes, ptr);
		ptr += int16Size;
        networkMove.cardValue = BitConverter.ToInt16(bytes, ptr);
	    ptr += int16Size;
        networkMove.secondCardType = BitConverter.ToInt16(bytes, ptr);
	    ptr += int16Size;
        networkMove.secondCardFuel = BitConverter.ToInt16(bytes, ptr);
	    ptr += int16Size;
        networkMove.secondCardValue = BitConverter.ToInt16(bytes, ptr);
		ptr += int16Size;
		networkMove.firstSlotType = BitConverter.ToInt16(bytes, ptr);
		ptr += int16Size;
		networkMove.secondSlotType = BitConverter.ToInt16(bytes, ptr);
		ptr += int16Size;
		networkMove.value1 = BitConverter.ToInt16(bytes, ptr);
		ptr += int16Size;
		networkMove.toOpponent = BitConverter.ToBoolean(bytes, ptr);
		ptr += boolSize;
		networkMove.modMoveLength = BitConverter.ToInt16(bytes, ptr);
		ptr += int16Size;
		// The count must be non-negative and must fit in the bytes that remain at 6 per entry; for
		// example, a 37-byte record leaves 12 bytes after the header and so allows at most 2
		// entries. Any other count returns null rather than reading past the end, and spare bytes
		// after the entries are ignored.
		if (networkMove.modMoveLength < 0 || networkMove.modMoveLength > (bytes.Length - ptr) / (int16Size * 3))
			return null;
		networkMove.modMoveSlot1List = new Int16[networkMove.modMoveLength];
		networkMove.modMoveSlot2List = new Int16[networkMove.modMoveLength];
		networkMove.modMoveValueList = new Int16[networkMove.modMoveLength];
		for (int i = 0; i < networkMove.modMoveLength; i++) {
			networkMove.modMoveSlot1List[i] = BitConverter.ToInt16(bytes, ptr);
			ptr += int16Size;
			networkMove.modMoveSlot2List[i] = BitConverter.ToInt16(bytes, ptr);
			ptr += int16Size;
			networkMove.modMoveValueList[i] = BitConverter.ToInt16(bytes, ptr);
			ptr += int16Size;
		}
        return networkMove;
    }
	#endregion

	/// <summary>
	/// Tests the move against each supported move class in turn and fills only the fields that kind
	/// needs. Unlisted move types log an error and return null; every other result also gets the
	/// move's energy cost, which is set after the chain.
	/// </summary>
	public static RBNetworkMove ParseMoveToNetworkMove (RBMove move)
	{
		RBNetworkMove networkMove = new RBNetworkMove ();
		Debug.Log ("ParseMoveToNetworkMove type " + move.GetType ());
		// Upgrade and re-upgrade record the card by type and fuel plus the target slot; toOpponent
		// is never set for them, so the receiver always looks the slot up on the mover's own
		// robot.
		if (TypeX.IsTypeOf<RBUpgradeCardMove> (move)) {
			RBUpgradeCardMove upgradeCardMove = (RBUpgradeCardMove)move;
			networkMove.type = (short)RBNetworkMoveType.Upgrade;
			networkMove.cardType = (short)upgradeCardMove.upgradeCard.cardType;
			networkMove.cardFuel = (short)upgradeCardMove.upgradeCard.FuelCard.FuelValue;
			networkMove.firstSlotType = (short)upgradeCardMove.slot.type;
		} else if (TypeX.IsTypeOf<RBReUpgradeCardMove> (move)) {
			RBReUpgradeCardMove upgradeCardMove = (RBReUpgradeCardMove)move;
			networkMove.type = (short)RBNetworkMoveType.ReUpgrade;
			networkMove.cardType = (short)upgradeCardMove.upgradeCard.cardType;
			networkMove.cardFuel = (short)upgradeCardMove.upgradeCard.FuelCard.FuelValue;
			networkMove.firstSlotType = (short)upgradeCardMove.slot.type;
		} else if (TypeX.IsTypeOf<RBInitiateHackMove> (move)) {
			RBInitiateHackMove hackMove = (RBInitiateHackMove)move;
			networkMove.type = (short)RBNetworkMoveType.Hack;
			networkMove.cardType = (short)hackMove.hackCard.cardType;
			networkMove.cardFuel = (short)hackMove.hackCard.FuelCard.FuelValue;
			networkMove.firstSlotType = (short)hackMove.targetSlot.type;
			// toOpponent is true whenever the robot owning the targeted slot is not the acting
			// player's model.
			networkMove.toOpponent = !(hackMove.targetSlot.RobotOwner == hackMove.player.model);
		} else if (TypeX.IsTypeOf<RBInitiateGlitchMove> (move)) {
			RBInitiateGlitchMove glitchMove = (RBInitiateGlitchMove)move;
			networkMove.type = (short)RBNetworkMoveType.Glitch;
			networkMove.cardType = (short)glitchMove.glitchCard.cardType;
			networkMove.cardFuel = (short)glitchMove.glitchCard.FuelCard.FuelValue;
			networkMove.firstSlotType = (short)glitchMove.targetSlot.type;
			networkMove.toOpponent = !(glitchMove.targetSlot.RobotOwner == glitchMove.player.model);
			// Glitch alone among single-card moves also sends its chosen value, in value1.
			networkMove.value1 = (short)glitchMove.glitchValue;
		} else if (TypeX.IsTypeOf<RBInitiateSwapMove> (move)) {
			RBInitiateSwapMove swapMove = (RBInitiateSwapMove)move;
			networkMove.type = (short)RBNetworkMoveType.Swap;
			networkMove.cardType = (short)swapMove.swapCard.cardType;
			// fromSlot becomes the first slot and toSlot the second, and toOpponent is taken from
			// fromSlot's owner; the receiver looks the second slot up on the other robot.
			networkMove.firstSlotType = (short)swapMove.fromSlot.type;
			networkMove.secondSlotType = (short)swapMove.toSlot.type;
			networkMove.toOpponent = !(swapMove.fromSlot.RobotOwner == swapMove.player.model);
		} else if (TypeX.IsTypeOf<RBInitiateLockMove> (move)) {
			RBInitiateLockMove lockMove = (RBInitiateLockMove)move;
			networkMove.type = (short)RBNetworkMoveType.Lock;
			// Swap and lock cards are sent by type only, so cardFuel stays zero, and the receiver
			// finds them by type alone.
			networkMove.cardType = (short)lockMove.lockCard.cardType;
			networkMove.firstSlotType = (short)lockMove.targetSlot.type;
			networkMove.toOpponent = !(lockMove.targetSlot.RobotOwner == lockMove.player.model);
		} else if (TypeX.IsTypeOf<RBInitiateUberHackMove> (move)) {
			RBInitiateUberHackMove uberHackMove = (RBInitiateUberHackMove)move;
			networkMove.type = (short)RBNetworkMoveType.UberHack;
			// Uber moves send one entry per move data item, with the count cast to short. Each
			// kind fills only the arrays it uses: hack and glitch fill slot1 and value, swap fills
			// slot1 and slot2, and lock fills slot1 only.
			networkMove.modMoveLength = (short)uberHackMove.moveDataList.Count;
			networkMove.modMoveSlot1List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveSlot2List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveValueList = new Int16[networkMove.modMoveLength];
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				networkMove.modMoveSlot1List [i] = (short)uberHackMove.moveDataList [i].hackSlot.type;
				networkMove.modMoveValueList [i] = (short)uberHackMove.moveDataList [i].hackValue;
			}
			networkMove.cardType = (short)uberHackMove.uberModCard.cardType;
			// For uber moves toOpponent compares the target robot itself with the player's model,
			// not the owner of a slot.
			networkMove.toOpponent = !(uberHackMove.targetRobot == uberHackMove.player.model);
		} else if (TypeX.IsTypeOf<RBInitiateUberGlitchMove> (move)) {
			RBInitiateUberGlitchMove uberGlitchMove = (RBInitiateUberGlitchMove)move;
			networkMove.type = (short)RBNetworkMoveType.UberGlitch;
			networkMove.modMoveLength = (short)uberGlitchMove.moveDataList.Count;
			networkMove.modMoveSlot1List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveSlot2List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveValueList = new Int16[networkMove.modMoveLength];
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				networkMove.modMoveSlot1List [i] = (short)uberGlitchMove.moveDataList [i].glitchSlot.type;
				networkMove.modMoveValueList [i] = (short)uberGlitchMove.moveDataList [i].glitchValue;
			}
			networkMove.cardType = (short)uberGlitchMove.uberModCard.cardType;
			networkMove.toOpponent = !(uberGlitchMove.targetRobot == uberGlitchMove.player.model);
		} else if (TypeX.IsTypeOf<RBInitiateUberSwapMove> (move)) {
			RBInitiateUberSwapMove uberSwapMove = (RBInitiateUberSwapMove)move;
			networkMove.type = (short)RBNetworkMoveType.UberSwap;
			networkMove.modMoveLength = (short)uberSwapMove.moveDataList.Count;
			networkMove.modMoveSlot1List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveSlot2List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveValueList = new Int16[networkMove.modMoveLength];
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				networkMove.modMoveSlot1List [i] = (short)uberSwapMove.moveDataList [i].fromSlot.type;
				networkMove.modMoveSlot2List [i] = (short)uberSwapMove.moveDataList [i].toSlot.type;
			}
			networkMove.cardType = (short)uberSwapMove.uberModCard.cardType;
			networkMove.toOpponent = !(uberSwapMove.targetRobot == uberSwapMove.player.model);
		} else if (TypeX.IsTypeOf<RBInitiateUberLockMove> (move)) {
			RBInitiateUberLockMove uberLockMove = (RBInitiateUberLockMove)move;
			networkMove.type = (short)RBNetworkMoveType.UberLock;
			networkMove.modMoveLength = (short)uberLockMove.moveDataList.Count;
			networkMove.modMoveSlot1List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveSlot2List = new Int16[networkMove.modMoveLength];
			networkMove.modMoveValueList = new Int16[networkMove.modMoveLength];
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				networkMove.modMoveSlot1List [i] = (short)uberLockMove.moveDataList [i].lockSlot.type;
			}
			networkMove.cardType = (short)uberLockMove.uberModCard.cardType;
			networkMove.toOpponent = !(uberLockMove.targetRobot == uberLockMove.player.model);
		} else if (TypeX.IsTypeOf<RBInitiateCashMove> (move)) {
			RBInitiateCashMove cashMove = (RBInitiateCashMove)move;
			// Cash is keyed by type and fuel, while energy and damage below are keyed by type and
			// card value.
			networkMove.type = (short)RBNetworkMoveType.Cash;
			networkMove.cardType = (short)cashMove.cashCard.cardType;
			networkMove.cardFuel = (short)cashMove.cashCard.FuelCard.FuelValue;
		} else if (TypeX.IsTypeOf<RBInitiateEnergyMove> (move)) {
			RBInitiateEnergyMove energyMove = (RBInitiateEnergyMove)move;
			networkMove.type = (short)RBNetworkMoveType.Energy;
			networkMove.cardType = (short)energyMove.energyCard.cardType;
			networkMove.cardValue = (short)energyMove.energyCard.energyValue;
		} else if (TypeX.IsTypeOf<RBInitiateDamageMove> (move)) {
			RBInitiateDamageMove damageMove = (RBInitiateDamageMove)move;
			networkMove.type = (short)RBNetworkMoveType.Damage;
			networkMove.cardType = (short)damageMove.damageCard.cardType;
			networkMove.cardValue = (short)damageMove.damageCard.damageValue;
		} else if (TypeX.IsTypeOf<RBBoostMove> (move)) {
			RBBoostMove boostMove = (RBBoostMove)move;
			networkMove.type = (short)RBNetworkMoveType.Boost;
			networkMove.cardType = (short)boostMove.boostCard.cardType;
			// Boost reads FuelValue straight from the card rather than through a FuelCard
			// property.
			networkMove.cardFuel = (short)boostMove.boostCard.FuelValue;
		} else if (TypeX.IsTypeOf<RBComboMove> (move)) {
			RBComboMove comboMove = (RBComboMove)move;
			networkMove.type = (short)RBNetworkMoveType.Combo;
			networkMove.cardType = (short)comboMove.fromCard.cardType;
			// Combo records both cards; the value fields are filled only when a card implements
			// IValueCard, and otherwise stay zero.
			networkMove.cardFuel = (short)comboMove.fromCard.FuelValue;
			if (comboMove.fromCard is IValueCard) {
				IValueCard valueCard = comboMove.fromCard as IValueCard;
				networkMove.cardValue = (short)valueCard.cardValue;
			}
			networkMove.secondCardType = (short)comboMove.toCard.cardType;
			networkMove.secondCardFuel = (short)comboMove.toCard.FuelValue;
			if (comboMove.toCard is IValueCard) {
				IValueCard valueCard = comboMove.toCard as IValueCard;
				networkMove.secondCardValue = (short)valueCard.cardValue;
			}
		} else if (TypeX.IsTypeOf<RBInitiateAttackMove> (move)) {
			// Attack and end turn carry only their type and the energy cost.
			networkMove.type = (short)RBNetworkMoveType.Attack;
		
		} else if (TypeX.IsTypeOf<RBEndTurnMove> (move)) {
			networkMove.type = (short)RBNetworkMoveType.EndTurn;
		} else {
            Debug.LogError("ParseMoveToNetworkMove returning null");
			return null;
		}
		// No branch above writes energyCost, so this is its only source for every non-null result.
		networkMove.energyCost = (short)move.energyCost;
		return networkMove;
	}

	/// <summary>
	/// Rebuilds a move for userController, the player whose move was received: cards come from that
	/// player's hand, and slots come from that player's robot or, when toOpponent is set, from its
	/// opponent. The card lookups and casts assume this client's copy of the hand holds a matching
	/// card of the expected class.
	/// </summary>
	public static RBMove ParseNetworkMoveToMove (RBPlayerController userController, RBNetworkMove networkMove)
	{
		RBMove move;
		RBNetworkMoveType type = (RBNetworkMoveType)networkMove.type;
		RBCardType cardType = (RBCardType)networkMove.cardType;
		int cardFuel = networkMove.cardFuel;
		int cardValue = networkMove.cardValue;
		if (type == RBNetworkMoveType.DrawCard) {
			// Draw moves pick a constructor by which key is positive, with fuel checked before
			// value; if both are zero the card is drawn by type only. For example, cardFuel 0 and
			// cardValue 4 gives the card-value variant.
			if (cardFuel > 0)
				move = new RBDrawActionCardByTypeMoveAndFuelValueMove (userController, networkMove.energyCost, cardType, cardFuel);
			else if (cardValue > 0)
				move = new RBDrawActionCardByTypeMoveAndCardValueMove (userController, networkMove.energyCost, cardType, cardValue);
			else
				move = new RBDrawActionCardByTypeMove (userController, networkMove.energyCost, cardType);
		} else if (type == RBNetworkMoveType.Upgrade) {
			RBUpgradeCard card = (RBUpgradeCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType, cardFuel);
			RBCircuitLayoutSlot slot = userController.model.RetrieveCircuitSlot ((SlotType)networkMove.firstSlotType);
			move = new RBUpgradeCardMove (userController, slot, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.ReUpgrade) {
			RBUpgradeCard card = (RBUpgradeCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType, cardFuel);
			RBCircuitLayoutSlot slot = userController.model.RetrieveCircuitSlot ((SlotType)networkMove.firstSlotType);
			move = new RBReUpgradeCardMove (userController, slot, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.Hack) {
			// Hack, glitch, lock and their uber forms start from the mover's robot, switch to its
			// opponent when toOpponent is set, and then look the slot up there by SlotType.
			RBRobot targetRobot = userController.model;
			if (networkMove.toOpponent)
				targetRobot = targetRobot.RetrieveOpponent ();
			RBHackCard card = (RBHackCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType, cardFuel);
			RBCircuitLayoutSlot slot = targetRobot.RetrieveCircuitSlot ((SlotType)networkMove.firstSlotType);
			move = new RBInitiateHackMove (userController, slot, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.Glitch) {
			RBRobot targetRobot = userController.model;
			if (networkMove.toOpponent)
				targetRobot = targetRobot.RetrieveOpponent ();
			RBGlitchCard card = (RBGlitchCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType, cardFuel);
			RBCircuitLayoutSlot slot = targetRobot.RetrieveCircuitSlot ((SlotType)networkMove.firstSlotType);
			int glitchValue = networkMove.value1;
			move = new RBInitiateGlitchMove (userController, slot, card, glitchValue, (int)networkMove.energyCost);
		} else if (type == RBNetworkMoveType.Swap) {
			RBRobot target = userController.model;
			RBRobot opponent = target.RetrieveOpponent ();
			// With toOpponent false the first slot is on the mover's robot and the second on the
			// opponent; with it true the two robots trade places, so the first slot is on the
			// opponent and the second on the mover.
			if (networkMove.toOpponent) {
				opponent = userController.model;
				target = opponent.RetrieveOpponent ();
			}
			// Found by type alone, matching the encoder, which sends no fuel for swap or lock
			// cards.
			RBSwapCard card = (RBSwapCard)userController.model.hand.RetrieveCardByType (cardType);
			RBCircuitLayoutSlot slot1 = target.RetrieveCircuitSlot ((SlotType)networkMove.firstSlotType);
			RBCircuitLayoutSlot slot2 = opponent.RetrieveCircuitSlot ((SlotType)networkMove.secondSlotType);
			move = new RBInitiateSwapMove (userController, slot1, slot2, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.Lock) {
			RBRobot targetRobot = userController.model;
			if (networkMove.toOpponent)
				targetRobot = targetRobot.RetrieveOpponent ();
			RBLockCard card = (RBLockCard)userController.model.hand.RetrieveCardByType (cardType);
			RBCircuitLayoutSlot slot = targetRobot.RetrieveCircuitSlot ((SlotType)networkMove.firstSlotType);
			move = new RBInitiateLockMove (userController, slot, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.UberHack) {
			RBRobot targetRobot = userController.model;
			if (networkMove.toOpponent)
				targetRobot = targetRobot.RetrieveOpponent ();
			List<UberHackMoveData> moveDataList = new List<UberHackMoveData> ();
			// Runs modMoveLength times and reads entry i from the parallel arrays; the
			// deserializer ensures there are that many entries.
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				RBCircuitLayoutSlot slot = targetRobot.RetrieveCircuitSlot ((SlotType)networkMove.modMoveSlot1List [i]);
				int value = networkMove.modMoveValueList [i];
				UberHackMoveData moveData = new UberHackMoveData (slot, value);
				moveDataList.Add (moveData);
			}
			RBUberHackCard card = (RBUberHackCard)userController.model.hand.RetrieveCardByType (cardType);
			move = new RBInitiateUberHackMove (userController, targetRobot, card, moveDataList, (int)networkMove.energyCost);
		} else if (type == RBNetworkMoveType.UberGlitch) {
			RBRobot targetRobot = userController.model;
			if (networkMove.toOpponent)
				targetRobot = targetRobot.RetrieveOpponent ();
			List<UberGlitchMoveData> moveDataList = new List<UberGlitchMoveData> ();
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				RBCircuitLayoutSlot slot = targetRobot.RetrieveCircuitSlot ((SlotType)networkMove.modMoveSlot1List [i]);
				int value = networkMove.modMoveValueList [i];
				UberGlitchMoveData moveData = new UberGlitchMoveData (slot, value);
				moveDataList.Add (moveData);
			}
			RBUberGlitchCard card = (RBUberGlitchCard)userController.model.hand.RetrieveCardByType (cardType);
			move = new RBInitiateUberGlitchMove (userController, targetRobot, card, moveDataList, (int)networkMove.energyCost);
		} else if (type == RBNetworkMoveType.UberSwap) {
			RBRobot target = userController.model;
			// target follows toOpponent, but each entry's first slot always comes from the mover's
			// robot and its second from the opponent, whatever toOpponent says.
			if (networkMove.toOpponent)
				target = target.RetrieveOpponent ();
			RBRobot player = userController.model;
			RBRobot opponent = userController.model.RetrieveOpponent ();
			List<UberSwapMoveData> moveDataList = new List<UberSwapMoveData> ();
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				RBCircuitLayoutSlot slot1 = player.RetrieveCircuitSlot ((SlotType)networkMove.modMoveSlot1List [i]);
				RBCircuitLayoutSlot slot2 = opponent.RetrieveCircuitSlot ((SlotType)networkMove.modMoveSlot2List [i]);
				UberSwapMoveData moveData = new UberSwapMoveData (slot1, slot2);
				moveDataList.Add (moveData);
			}
			RBUberSwapCard card = (RBUberSwapCard)userController.model.hand.RetrieveCardByType (cardType);
			move = new RBInitiateUberSwapMove (userController, target, card, moveDataList, (int)networkMove.energyCost);
		} else if (type == RBNetworkMoveType.UberLock) {
			RBRobot targetRobot = userController.model;
			if (networkMove.toOpponent)
				targetRobot = targetRobot.RetrieveOpponent ();
			List<UberLockMoveData> moveDataList = new List<UberLockMoveData> ();
			for (int i = 0; i < networkMove.modMoveLength; i++) {
				RBCircuitLayoutSlot slot = targetRobot.RetrieveCircuitSlot ((SlotType)networkMove.modMoveSlot1List [i]);
				UberLockMoveData moveData = new UberLockMoveData (slot);
				moveDataList.Add (moveData);
			}
			RBUberLockCard card = (RBUberLockCard)userController.model.hand.RetrieveCardByType (cardType);
			move = new RBInitiateUberLockMove (userController, targetRobot, card, moveDataList, (int)networkMove.energyCost);
		} else if (type == RBNetworkMoveType.Cash) {
			RBCashCard card = (RBCashCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType, cardFuel);
			// Cash and energy target the mover's own robot, while damage and attack target the
			// opponent.
			RBRobot target = userController.model;
			move = new RBInitiateCashMove (userController, target, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.Energy) {
			RBEnergyCard card = (RBEnergyCard)userController.model.hand.RetrieveCardByTypeAndCardValue (cardType, cardValue);
			RBRobot target = userController.model;
			move = new RBInitiateEnergyMove (userController, target, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.Damage) {
			RBDamageCard card = (RBDamageCard)userController.model.hand.RetrieveCardByTypeAndCardValue (cardType, cardValue);
			RBRobot target = userController.model.RetrieveOpponent ();
			move = new RBInitiateDamageMove (userController, target, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.Boost) {
			RBActionCard card = (RBActionCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType, cardFuel);
			RBBoostSlot slot = userController.model.boostSlot;
			move = new RBBoostMove (userController, slot, card, networkMove.energyCost, 1);
		} else if (type == RBNetworkMoveType.Combo) {
			RBCardType cardType2 = (RBCardType)networkMove.secondCardType;
			int cardFuel2 = networkMove.secondCardFuel;
			int cardValue2 = networkMove.secondCardValue;
			RBActionCard card;
			RBActionCard card2;
			int optOut = 0;
			// In a combo, energy and damage cards are keyed by card value and all other cards by
			// fuel.
			if (cardType == RBCardType.Energy || cardType == RBCardType.Damage) {
				card = userController.model.hand.RetrieveCardByTypeAndCardValue (cardType, cardValue);
				// optOut becomes 1 only when both cards share a type and key, for example two
				// Energy cards of value 3, and is then passed to the second lookup; otherwise it
				// stays 0.
				if (cardType == cardType2 && cardValue == cardValue2)
					optOut = 1;
				card2 = userController.model.hand.RetrieveCardByTypeAndCardValue (cardType2, cardValue2,optOut);
			} else {
				card = (RBActionCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType, cardFuel);
				if (cardType == cardType2 && cardFuel == cardFuel2)
					optOut = 1;
				card2 = (RBActionCard)userController.model.hand.RetrieveCardByTypeAndFuel (cardType2, cardFuel2,optOut);
			}
			move = new RBComboMove (userController, card, card2, networkMove.energyCost, 1);
			Debug.Log ("Parsing COMBO network move to  move: " + move.ToString ());
		} else if (type == RBNetworkMoveType.Attack) {
			RBRobot target = userController.model.RetrieveOpponent ();
			move = new RBInitiateAttackMove (userController, target, networkMove.energyCost, 1);
		} else {
			// Any type value not matched above, including EndTurn itself and out-of-range numbers,
			// becomes an end-turn move.
			move = new RBEndTurnMove (userController);
		}
		Debug.Log("PARSE NETWORK MOVE: " + move.DebugInfo);
		return move;
	}

	/// <summary>
	/// Builds a debug line of move type, card type and (fuel, value), adding the second card only
	/// for combos; the enum casts print names for defined values and plain numbers otherwise.
	/// </summary>
	public string Print()
	{
		string s = (RBNetworkMoveType)this.type + " - " + (RBCardType)this.cardType + " (" + this.cardFuel + ", " + this.cardValue + ")" ;
		if (this.type == (int)RBNetworkMoveType.Combo)
			s = s + ", " + (RBCardType)this.secondCardType + " (" + this.secondCardFuel + ", " + this.secondCardValue + ")";
		return s;
	}
}
