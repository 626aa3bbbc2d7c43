/*
 * Shows an augment's state as a fill amount on a foreground image and a tint on its icon, and
 * pulses while it holds charge. Init clones both sprites, subscribes to the model's OnUpdated and
 * draws once immediately. OnDestroy unsubscribes through the stored model, so Init must have run
 * before the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AugmentUIView_Charged : MonoBehaviour
{
    public Image iconImage;
    public Image foregroundImage;
    public Animator pulseAnimator;
    private AugmentModel augment;

    public void Init(AugmentModel augment)
    {
        this.augment = augment;
        // The pulse animator stays off until a pulse coroutine turns it on.
        pulseAnimator.enabled = false;

        foregroundImage.sprite = Instantiate<Sprite>(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(augment.augmentData.id));
        iconImage.sprite = Instantiate<Sprite>(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentIcon(augment.augmentData.id));

        augment.OnUpdated += HandleOnUpdated;

        HandleOnUpdated();
    }

    void OnDestroy()
    {
        augment.OnUpdated -= HandleOnUpdated;
    }

    void HandleOnUpdated()
    {
        // While the augment is in use, the fill follows the normalized used value and the icon
        // stays white. Otherwise the fill follows the normalized charge, and the icon turns red
        // until the augment is charged.
        if (augment.InUse)
        {
            iconImage.color = Color.white;
            foregroundImage.fillAmount = augment.NormUsedValue;
        }
        else
        {
            iconImage.color = augment.IsCharged ? Color.white : Color.red;
            foregroundImage.fillAmount = augment.NormChargeValue;

            // Every update with a charge above zero starts a new pulse coroutine, so rapid updates
            // can overlap pulses.
            if (augment.chargedValue > 0)
            {
                StartCoroutine(Pulse());
            }
        }
    }

    /// <summary>
    /// Runs the animator for one second, then resets its transform's scale to one so the pulse
    /// cannot leave the icon scaled, and switches the animator off.
    /// </summary>
    IEnumerator Pulse()
    {
        pulseAnimator.enabled = true;
        yield return new WaitForSeconds(1f);
        pulseAnimator.transform.localScale = Vector3.one;
        pulseAnimator.enabled = false;
    }
}
