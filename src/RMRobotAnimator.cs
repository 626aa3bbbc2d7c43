/// <summary>
/// Drives a map robot's sprite animator. Play uses the base layer and starts "Map_RobotIdle" at a
/// random normalized time in 0–1 with a random speed of 0.8–1.2. Every other state plays from 0 and
/// resets the speed to 1. Damage restarts the damage state on the stealth layer. SetInvisible sets
/// both bools, then plays one stealth-layer state by priority: invisible over stealth, and stealth
/// over normal. Speak and EndSpeak do nothing.
/// </summary>
public class RMRobotAnimator : RRobotAnimator
{
    public void Play(string animationName)
    {
        float initTime = 0.0f;

        if (animationName == "Map_RobotIdle")
        {
            initTime = UnityEngine.Random.Range(0.0f, 1.0f);
            spriteAnimator.speed = UnityEngine.Random.Range(0.8f, 1.2f);
        }
        else
        {
            spriteAnimator.speed = 1.0f;
        }

        spriteAnimator.Play(animationName, RMRobotAnimationLayer.Base, initTime);
    }

    public void Damage()
    {
        spriteAnimator.Play(RMRobotAnimationName.Damage, RMRobotAnimationLayer.Stealth, 0.0f);
    }

    public void SetInvisible(bool isInvisible, bool hasStealth)
    {
        spriteAnimator.SetBool(RMRobotAnimationParamName.IsInvisible, isInvisible);
        spriteAnimator.SetBool(RMRobotAnimationParamName.HasStealth, hasStealth);

        if (isInvisible)
        {
            //SPRITE LAYER - FREEZE
            spriteAnimator.Play(RMRobotAnimationName.Invisible, RMRobotAnimationLayer.Stealth, 0.0f);
            return;
        }

        if (hasStealth)
        {
            //SPRITE LAYER - TRANSPARENT
            spriteAnimator.Play(RMRobotAnimationName.Stealth, RMRobotAnimationLayer.Stealth, 0.0f);
            return;
        }

        //SPRITE LAYER - NORMAL
        spriteAnimator.Play(RMRobotAnimationName.Normal, RMRobotAnimationLayer.Stealth, 0.0f);
    }

    public override void Speak()
    { }

    public override void EndSpeak()
    { }
}
