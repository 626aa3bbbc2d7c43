/*
 * Shows or hides a lock icon to match the robot's hasLockedSlots flag, both on subscription and on
 * each lock-status change.
 */
using UnityEngine;

public class RBLockIconRenderer : RBMVCView<RBRobot> {

    public GameObject icon;

    protected override void SubscribeToModel()
    {
        model.OnRobotLockStatusChanged += HandleOnRobotLockStatusChanged;

        // Applied once right away, so the icon matches the current state before any change event
        // arrives.
        HandleOnRobotLockStatusChanged();

        base.SubscribeToModel();
    }

    protected override void UnsubscribeFromModel()
    {
        model.OnRobotLockStatusChanged -= HandleOnRobotLockStatusChanged;

        base.UnsubscribeFromModel();
    }

    protected virtual void HandleOnRobotLockStatusChanged()
    {
        Debug.Log("HandleOnLockStatusChanged: hasLockedSlots = " + model.hasLockedSlots);

        icon.SetActive(model.hasLockedSlots);
    }
}
