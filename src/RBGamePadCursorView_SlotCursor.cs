/*
 * Shows the circuit-slot cursor with one hint bubble: bottom attack and bottom defence slots get
 * the bottom bubble, and every other slot type gets the top one.
 */
using UnityEngine;

public class RBGamePadCursorView_SlotCursor : MonoBehaviour
{
    public GameObject topBubble;
    public GameObject bottomBubble;

    public void SetCursorActive(RBCircuitLayoutSlotView slotView)
    {
        gameObject.SetActive(true);

        // In video capture mode the cursor shows with neither bubble.
        if (GameConfig.isVideoCaptureMode)
        {
            topBubble.SetActive(false);
            bottomBubble.SetActive(false);

            return;
        }

        if (slotView.model.type == SlotType.BottomAttack || slotView.model.type == SlotType.BottomDefence)
        {
            topBubble.SetActive(false);
            bottomBubble.SetActive(true);
        }
        else
        {
            topBubble.SetActive(true);
            bottomBubble.SetActive(false);
        }
    }

    /// <summary>
    /// Turning off the object also resets both bubbles, so the next activation starts with neither
    /// shown.
    /// </summary>
    public void SetCursorInactive()
    {
        gameObject.SetActive(false);
        topBubble.SetActive(false);
        bottomBubble.SetActive(false);
    }
}
