/*
 * Fades a circuit slot while stealth is on. Each LateUpdate it reapplies the serialized alpha to
 * the full-slot sprite and every fuel fill sprite, and it hides the slot background. Turning
 * stealth off restores alpha 1 once and shows the background again.
 */
using UnityEngine;

// classes para fazer animacoes do stealth nos slots do circutio
public class RBCircuitLayourSlotStealthAnimator : MonoBehaviour
{
    [SerializeField] float alpha;
    public SpriteRenderer slotFullSprite;
    public MeshRenderer slotBackground;
    public RBSlotFuelFillRenderer fuelFillRenderer;
    private bool isStealthActive;
    public void SetStealthActive(bool isStealthActive)
    {
        this.isStealthActive = isStealthActive;
        if (!isStealthActive)
        {
            SetAlpha(1);
        }
        slotBackground.gameObject.SetActive(!isStealthActive);
    }
    /// <summary>
    /// LateUpdate runs after every Update of the frame, so colors set during Update are dimmed
    /// again before rendering.
    /// </summary>
    private void LateUpdate()
    {
        if (isStealthActive)
        {
            SetAlpha(alpha);
        }
    }
    void SetAlpha(float alpha)
    {
        slotFullSprite.color = slotFullSprite.color.SetAlpha(alpha);
        // Walks every sprite renderer in the fuel fill renderer's list, so each fill piece gets
        // the same alpha.
        for (int i = 0; i < fuelFillRenderer.spriteRendererList.Length; i++)
        {
            SpriteRenderer sr = fuelFillRenderer.spriteRendererList[i];
            sr.color = sr.color.SetAlpha(alpha);
        }
    }
}
