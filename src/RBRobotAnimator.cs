/// <summary>
/// Drives a battle robot's sprite animator through the Animator cached by the base Init. Play
/// starts states on the base layer from time 0 at speed 1. The idle state is the exception: it
/// starts at a random normalized time in 0–1 with a random speed of 0.8–1.2. The forceRestart
/// overload plays from 0 and leaves the speed as it is. The attack value parameter stays 0 until
/// two slots are filled. The defence badge shows none below two slots, low for values up to 5 and
/// high above 5. Speak and EndSpeak switch the taunt layer between talk and idle.
/// </summary>
public class RBRobotAnimator : RRobotAnimator
{

    public void Play(string animationName)
    {

        float initTime = 0.0f;

        if (animationName == RBRobotAnimationName.Idle)
        {
            initTime = UnityEngine.Random.Range(0.0f, 1.0f);
            spriteAnimator.speed = UnityEngine.Random.Range(0.8f, 1.2f);
        }
        else
        {
            spriteAnimator.speed = 1.0f;
        }

        spriteAnimator.Play(animationName, RBRobotAnimationLayer.Base, initTime);

    }

    public void Play(string animationName, bool forceRestart)
    {
        if (forceRestart)
        {
            spriteAnimator.Play(animationName, RBRobotAnimationLayer.Base, 0);
        }
        else
        {
            Play(animationName);
        }
    }

    public void ChangeAttackIdleAnimation(int circuitValue, int numFilledSlots)
    {
        if (numFilledSlots < 2)
        {
            spriteAnimator.SetInteger(RBRobotAnimationParameterName.AttackCircuitValue, 0);
        }
        else
        {
            spriteAnimator.SetInteger(RBRobotAnimationParameterName.AttackCircuitValue, circuitValue);
        }
    }

    public void ChangeDefenceBadgeAnimation(int circuitValue, int numFilledSlots)
    {
        if (numFilledSlots < 2)
        {
            spriteAnimator.Play(RBRobotAnimationName.Defence_None, RBRobotAnimationLayer.Badge);
        }
        else if (circuitValue <= 5)
        {
            spriteAnimator.Play(RBRobotAnimationName.Defence_Low, RBRobotAnimationLayer.Badge);
        }
        else
        {
            spriteAnimator.Play(RBRobotAnimationName.Defence_High, RBRobotAnimationLayer.Badge);
        }
    }

    public override void Speak()
    {
        spriteAnimator.Play(RBRobotAnimationName.Taunt_Talk, RBRobotAnimationLayer.Taunt);
    }

    public override void EndSpeak()
    {
        spriteAnimator.Play(RBRobotAnimationName.Taunt_Idle, RBRobotAnimationLayer.Taunt);
    }

}
