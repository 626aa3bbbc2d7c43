/*
 * Fills the loading screen's card panel: the card view with the card's fuel value, a hint label,
 * and a title and description looked up by the card's id.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class RLoadingUI_CardInfo : MonoBehaviour
{
    public TextMeshProUGUI cardTitle;
    public TextMeshProUGUI cardMessage;

    public TextMeshProUGUI hintLabel;

    public RBInfoUICardView cardView;

    public void Init(RBActionCard actionCard)
    {
        cardView.UpdateData(actionCard, actionCard.FuelValue);
        hintLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_hint").ToUpper();

        // Keys follow the pattern rb_new_card_<id>_title and rb_new_card_<id>_desc.
        string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_" + actionCard.cardId + "_title");
        string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_card_" + actionCard.cardId + "_desc");

        cardTitle.text = title.ToUpper();
        cardMessage.text = MonoSingleton<LocalizedTextDatabase>.Instance.ToUpper(message);
    }
}
