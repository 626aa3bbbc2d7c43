/*
 * Shows the augment cursor with its map or battle variant chosen by the augment's type; for any
 * other type both variants stay hidden, and SetCursorInactive hides the whole object.
 */
using CardGame.Augments.UI;
using UnityEngine;

public class RBGamePadCursorView_AugmentCursor : MonoBehaviour {

    public GameObject mapCursor;
    public GameObject battleCursor;

    public void SetCursorActive(AugmentData augmentData)
    {
        gameObject.SetActive(true);

        mapCursor.SetActive(augmentData.type == AugmentData.Type.Map);
        battleCursor.SetActive(augmentData.type == AugmentData.Type.Battle);
    }

    public void SetCursorInactive()
    {
        gameObject.SetActive(false);
    }
}
