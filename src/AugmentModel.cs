/*
 * Tracks one augment's runtime state: how many turns of charge it holds and how many active turns
 * remain, both measured against its AugmentData. Use fills usedValue with turnsActive. EndTurn
 * counts it down, and when it reaches zero, UseUp empties the charge so AddCharge can refill it
 * toward turnsToCharge. Views subscribe to OnUpdated for value changes and to OnActivate and
 * OnDeactivate for activation.
 */
using System;
using UnityEngine;

public class AugmentModel
{
    public bool isHeartAugment;

    public event Action<bool> OnActivate;
    public event Action OnDeactivate;
    public event Action OnUpdated;

    public AugmentModel(AugmentData augmentData)
    {
        this.augmentData = augmentData;
        usedValue = 0;
        // A new augment starts fully charged.
        chargedValue = augmentData.turnsToCharge;
        // silently compute charge status
        AddCharge(0);       
    }

    public AugmentData augmentData { get; private set; }
    public int usedValue { get; private set; }
    public int chargedValue { get; private set; }
    public string shopId { get; set; }


    /// <summary>
    /// OnUpdated is left subscribed.
    /// </summary>
    public void ResetEvents()
    {
        OnActivate = null;
        OnDeactivate = null;
    }
    public void Activate()
    {
        // This overload plays the category sound and passes inLoop as false; Activate(bool) skips
        // the sound.
        AudioClip augmentSFX = MonoSingleton<MapAudioDatabase>.Instance.RetrieveAudioByCategory(augmentData.category);
        float audioLevel = MonoSingleton<MapAudioDatabase>.Instance.RetrieveAudioLevelByCategory(augmentData.category);
        MonoSingleton<AudioManager>.Instance.PlaySFX(augmentSFX, audioLevel, false);

        if (OnActivate != null)
        {
            OnActivate(false);
        }
        AnalyticsEventManager.SendEvent(EventId.ActivateAugment, EventParameterId.AugmentID, augmentData.id);
    }
    public void Activate(bool inLoop)
    {
        if (OnActivate != null)
        {
            OnActivate(inLoop);
        }
        AnalyticsEventManager.SendEvent(EventId.ActivateAugment, EventParameterId.AugmentID, augmentData.id);
    }
    public void Deactivate()
    {
        if (OnDeactivate != null)
        {
            OnDeactivate();
        }
    }
    /// <summary>
    /// With turnsActive 3, Use sets 3, and three EndTurn calls give 2, 1 and 0; the third call runs
    /// UseUp. Called while usedValue is already 0, it drops to -1 and still runs UseUp.
    /// </summary>
    public void EndTurn()
    {
        usedValue--;
        if (OnUpdated != null)
        {
            OnUpdated();
        }
        if (usedValue <= 0)
        {
            UseUp();
        }
    }
    public void Use()
    {
        usedValue = augmentData.turnsActive;
    }
    /// <summary>
    /// When hasToCharge is false, IsCharged stays true, so AddCharge returns early and no OnUpdated
    /// fires, even though chargedValue is now 0.
    /// </summary>
    public void UseUp()
    {
        chargedValue = 0;
        AddCharge(chargedValue);
    }
    public void SetCharge(int chargeValue)
    {
        // Keeps the charge within 0..turnsToCharge; e.g. 6 with turnsToCharge 4 becomes 4.
        chargeValue = Mathf.Clamp(chargeValue, 0, augmentData.turnsToCharge);
        chargedValue = chargeValue;
        if (OnUpdated != null)
        {
            OnUpdated();
        }
    }
    public void SetUsedValue(int usedValue)
    {
        this.usedValue = usedValue;
        if (OnUpdated != null)
        {
            OnUpdated();
        }
    }
    public void AddCharge(int increment)
    {
        // Once charged, further increments are ignored. Otherwise 3 of 4 plus 2 calls
        // SetCharge(5), which clamps to 4.
        if (IsCharged)
        {
            return;
        }
        SetCharge(chargedValue + increment);
    }
    public bool IsCharged
    {
        get
        {
            // Augments that don't need charging always count as charged, whatever chargedValue
            // holds.
            if (augmentData.hasToCharge)
            {
                return chargedValue >= augmentData.turnsToCharge;
            }
            return true;
        }
    }
    public float NormChargeValue
    {
        get
        {
            return ((float)chargedValue / (float)augmentData.turnsToCharge);
        }
    }
    public float NormUsedValue
    {
        get
        {
            return ((float)usedValue / (float)augmentData.turnsActive);
        }
    }
    public bool CanCharge(RMRobotModel robot)
    {
        // custom cases for augments who can't be charged for some reasons
        if (augmentData.category == AugmentCategory.Heal)
        {
            return robot.CanChargeHealAugment();
        }
        // default true
        return true;
    }
    public bool InUse
    {
        get
        {
            return usedValue > 0;
        }
    }
}
