/*
 * Moves a mask along local Z to show the linked robot's health as a fraction of maxHealth, and
 * updates it on each change.
 */
using UnityEngine;

public class RMRobotHealthView : MonoBehaviour 
{
    public Transform maskTransform;

    RRobot robot;

    float startPosZ = -.75f;
    float endPosz = -.25f;

    public void Init (RRobot robot)
    {
        this.robot = robot;

        HandleOnHealthChanged(robot.Health);

        robot.OnChangeHealth += HandleOnHealthChanged;
    }

    void OnDestroy()
    {
        robot.OnChangeHealth -= HandleOnHealthChanged;
    }

	void HandleOnHealthChanged(int health)
    {
        // The passed value is not used; the robot is read instead. For example, half health gives
        // -0.75 + 0.5 × 0.5 = -0.5.
        float percentageHealth = (float)(robot.Health) /(float)(robot.maxHealth);

        float lerpValue = (endPosz - startPosZ) * percentageHealth;

        float posZ = startPosZ + lerpValue;

        maskTransform.localPosition = Vector3X.SetZ(maskTransform.localPosition, posZ);
    }
}
