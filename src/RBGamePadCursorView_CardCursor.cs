/*
 * Toggles a card cursor and its button; activating always shows the cursor and shows the button
 * only when asked.
 */
using UnityEngine;

public class RBGamePadCursorView_CardCursor : MonoBehaviour {

    public GameObject cursor;
    public GameObject button;

    public void SetCursorActive(bool showButton)
    {
        cursor.SetActive(true);
        button.SetActive(showButton);
    }

    public void SetCursorInactive()
    {
        cursor.SetActive(false);
        button.SetActive(false);
    }
}
