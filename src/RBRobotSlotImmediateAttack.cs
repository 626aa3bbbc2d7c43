/*
 * Animates attack fists flying from the attacking robot to its target. Launch stores the attack
 * data and draws random start and end heights, speed and arc height from the attacker's fist
 * properties. Update then advances a 0..1 progress value each frame. At 1 it lands the fist on the
 * target, raises OnLanded and destroys the object. RBBalfazarFistBehaviour is separate and grows
 * an object's scale steadily from its starting X scale.
 */
using UnityEngine;

public class RBBalfazarFistBehaviour : MonoBehaviour
{
    private float currentScale;
    private const float speed = 2.5f;
    private Transform cachedTransform;
    
    private void Awake()
    {
        cachedTransform = transform;
        currentScale = cachedTransform.localScale.x;
    }

    private void Update()
    {
        // Scale grows by 2.5 per second, so a scale of 1 reaches 3.5 after one second, with all
        // three axes set to the same value.
        currentScale += Time.deltaTime * speed;
        transform.localScale = Vector3.one * currentScale;
    }
}

public class RBRobotFistView : MonoBehaviour
{
    private const float minHeight = -3;
    private const float maxHeight = 3;

    private const float minSpeed = 1.5f;
    private const float maxSpeed = 2f;

    private Transform cachedTransform;

    private RBRobot attackRobot;
    private RBRobot targetRobot;

    private int damageValue;

    private bool canUseBoostForDefence;

    private Vector3 startPos;
    private Vector3 targetPos;

    private float time;
    private float speed;

    private float height;

    public event System.Action OnLanded;

    public void Launch(RBRobot attackRobot, RBRobot targetRobot, int damageValue, bool canUseBoostForDefence, int fistCount)
    {
        this.attackRobot = attackRobot;
        this.targetRobot = targetRobot;
        this.damageValue = damageValue;
        this.canUseBoostForDefence = canUseBoostForDefence;

        cachedTransform = transform;
        
        startPos = attackRobot.viewTransform.position;
        targetPos = targetRobot.viewTransform.position;

        float startOffset = Random.Range(-attackRobot.Character.fistProperties.startOffsetY, attackRobot.Character.fistProperties.startOffsetY);
        float endOffset = Random.Range(-attackRobot.Character.fistProperties.startOffsetY, attackRobot.Character.fistProperties.startOffsetY);

        if (attackRobot.Character.fistProperties.trajectoryType == CharacterFistProperties.TrajectoryType.Horizontal)
        {
            // Horizontal trajectories use one offset for both ends, so the fist travels level.
            startOffset = endOffset;
        }

        startPos = startPos.AddY(startOffset);
        targetPos = targetPos.AddY(endOffset);

        if (PersistentMonoSingleton<Main>.Instance.slowAttacks)
        {
            speed = 0.5f;
        }
        else
        {
            speed = Random.Range(attackRobot.Character.fistProperties.minSpeed, attackRobot.Character.fistProperties.maxSpeed);
        }

        // Every three fists add one to speed, so fistCount 7 adds 2. Because progress runs from 0
        // to 1, a speed of 2 takes half a second.
        speed += Mathf.FloorToInt(fistCount / 3);

        height = Random.Range(attackRobot.Character.fistProperties.minHeight, attackRobot.Character.fistProperties.maxHeight);
        time = 0;
    }

    private void Update()
    {
        if (time == 1f)
        {
            return;
        }

        time += Time.deltaTime * speed;

        // Progress is clamped to exactly 1, so the exact comparisons above and below detect
        // completion reliably.
        if (time > 1f)
        {
            time = 1;
        }

        UpdatePosition();

        if (time == 1)
        {
            OnComplete();
        }
    }

    private void OnComplete()
    {
        targetRobot.LandFist(attackRobot, damageValue, canUseBoostForDefence);
        OnLanded?.Invoke();

        Destroy(gameObject);
    }

    private void UpdatePosition()
    {
        Vector3 currentPos = Vector3.Lerp(startPos, targetPos, time);
        
        if (attackRobot.Character.fistProperties.trajectoryType == CharacterFistProperties.TrajectoryType.Curve)
        {
            // The sine arc is zero at both ends and peaks at the midpoint; with height 2, time 0.5
            // lifts the fist by 2.
            float heightOffset = height * Mathf.Sin(time * Mathf.PI);
            currentPos = currentPos.AddY(heightOffset);
        }
        
        if (attackRobot.Character.fistProperties.projectileType == CharacterFistProperties.ProjectileType.Follow)
        {
            // Points the fist's right axis along its step from the previous position, before the
            // fist is moved.
            Vector3 direction = (currentPos - cachedTransform.position).normalized;
            cachedTransform.right = direction;
        }
        else if (attackRobot.Character.fistProperties.projectileType == CharacterFistProperties.ProjectileType.Rotate)
        {
            // Spins at 1000 degrees per second, reversed for a robot on the right.
            float offset = Time.deltaTime * 1000;

            if (!attackRobot.isOnLeft)
            {
                offset *= -1;
            }
            
            cachedTransform.Rotate(Vector3.back, offset);
        }
        
        cachedTransform.position = currentPos;
    }
}
