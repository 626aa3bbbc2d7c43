using CardGame;
using System.Collections.Generic;
public class RBCardHand : CardGameDeck<RBActionCard> {

    public RBCardHand(int maxCards) : base(maxCards) { }

    /// <summary>
    /// Keeps only cards whose Fueled flag equals the argument.
    /// </summary>
    public List<C> GetFuelableCards<C>(bool fueled) where C : RBFuelActionCard {
        var list = GetCards<C>();
        var fuelCardList = new List<C>();
        for (var i = 0; i < list.Count; i++) {
            if (list[i].GetType().IsTypeOf<C>()) {
                if (list[i].Fueled == fueled) {
                    fuelCardList.Add(list[i]);
                }
            }
        }
        return fuelCardList;
    }

    /// <summary>
    /// The model-side twin of DockActionCardLayoutRowView.RetrieveHighestFueldCardByType: null when
    /// no card of type C has fuel, and the first card wins a tie.
    /// </summary>
    public C RetrieveHighestFueldCardByType<C>() where C : RBActionCard {
        var highestFuelValue = 0;
        C highestValueCard = null;
        var list = GetCards<C>();
        for (var i = 0; i < list.Count; i++) {
            if (list[i].FuelValue > highestFuelValue) {
                highestFuelValue = list[i].FuelValue;
                highestValueCard = list[i];
            }
        }
        return highestValueCard;
    }
}
