/*
 * Has a settable fuel card slot and reports whether it is fueled.
 */
using CardGame;

public interface IFuelable {
	ISlot<ISlottable> fuelCardSlot { get; set; }
	bool Fueled { get; }
}
