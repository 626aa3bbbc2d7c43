/*
 * Shows a robot's health as text and drives a heart animator from it. Subscribing hooks the
 * health-change event and applies the current health at once. ShowDamageTokenAnimation previews a
 * low-health hit and, when switched off, replays the stored health.
 */
using TMPro;
using UnityEngine;

public class RBHealthRenderer: RBMVCView<RBRobot>
{
    public Animator heartAnimator;
    public TextMeshPro textMesh;

    /// <summary>
    /// Holds the last health received, so ShowDamageTokenAnimation(false) can restore the heart.
    /// </summary>
    private int health;
    protected override void SubscribeToModel()
    {
        model.robot.OnChangeHealth += HandleOnChangeHealth;

        HandleOnChangeHealth(model.robot.Health);

        base.SubscribeToModel();
    }

    protected override void UnsubscribeFromModel()
    {
        model.robot.OnChangeHealth -= HandleOnChangeHealth;

        base.UnsubscribeFromModel();
    }

    protected virtual void HandleOnChangeHealth(int health)
    {
        this.health = health;
        textMesh.text = health.ToString();

        if (health > 0)
        {
            // The low flag is set at 3 or below: 3 sets it and 4 clears it. Hit restarts from time
            // 0 on layer 0.
            heartAnimator.SetBool(HealthAnimationStates.IsLow, health <= 3);
            heartAnimator.Play(HealthAnimationStates.Hit, 0, 0);
        }
        else 
        { 
            heartAnimator.Play(HealthAnimationStates.Dead, 0, 0);
        }
    }

    public void ShowDamageTokenAnimation(bool show)
    {
        if (show)
        {
            // Does not restart Hit while it is already playing on layer 0.
            if (!heartAnimator.GetCurrentAnimatorStateInfo(0).IsName(HealthAnimationStates.Hit))
            {
                heartAnimator.SetBool(HealthAnimationStates.IsLow, true);
                heartAnimator.Play(HealthAnimationStates.Hit, 0, 0);
            }
        }
        else
        {
            HandleOnChangeHealth(health);
        }
    }
}
public class HealthAnimationStates
{
    public static string Hit = "Hit";
    public static string Low = "Low";
    public static string Dead = "Dead";
    public static string IsLow = "IsLow";
    public static string Normal = "Normal";
}
