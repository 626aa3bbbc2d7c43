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
}
