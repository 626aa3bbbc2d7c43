/*
 * Base layout view for one robot circuit, holding two real slots, two phantom slots and the wire
 * view. Init hides the phantoms, and slots builds a fresh two-item list on each read.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBCircuitLayoutView : RBMVCView<RBRobot>
{
	public RBCircuitLayoutSlotView topSlot;
	public RBCircuitLayoutSlotView bottomSlot;
	public RBPhantomCircuitLayoutSlotView phantomTopSlot;
	public RBPhantomCircuitLayoutSlotView phantomBottomSlot;
	public RBCircuitWireView circuitWireView;
	
	public override void Init()
	{
		phantomTopSlot.gameObject.SetActive(false);
		phantomBottomSlot.gameObject.SetActive(false);
	}
	
	public List<RBCircuitLayoutSlotView> slots => new List<RBCircuitLayoutSlotView>()
	{
		topSlot, bottomSlot
	};
}
