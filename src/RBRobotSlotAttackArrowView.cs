using UnityEngine;

public class RBRobotSlotAttackArrowView : MonoBehaviour
{
    public GameObject active;
    public GameObject inactive;
    public TMPro.TextMeshPro label;
    
    /// <summary>
    /// Determines if the arrow reached the level of circuit required for an attack
    /// </summary>
    private bool isActive;

    /// <summary>
    /// Determines if the arrow should be visible, based on input device.
    /// </summary>
    private bool isVisible;

    /// <summary>
    /// The cost label is set once here; later cost changes are not shown on it.
    /// </summary>
    public void Init(RBRobot robot)
    {
        label.text = robot.moveCostManager.AttackEnergyCost.ToString();
    }

    /// <summary>
    /// The arrow object is on only when both the circuit is complete and hints are visible; either
    /// setter reapplies the pair.
    /// </summary>
    public void SetArrowActive(bool isActive)
    {
        this.isActive = isActive;

        gameObject.SetActive( isVisible && isActive);
    }

    public void SetArrowVisible(bool isVisible)
    {
        this.isVisible = isVisible;

        gameObject.SetActive(isVisible && isActive);
    }

    public void SetArrowEnabled(bool isEnabled)
    {
        active.SetActive(isEnabled);
        inactive.SetActive(!isEnabled);
    }
}
