/*
 * Displays the defence bonus and animates it as a counter that bounces up and down before it
 * settles on the final value. SetBonus either writes the value at once or arms the animation
 * fields, which Update then steps every frame. When the animation ends, the final value is shown
 * and particles play if that value is positive.
 */
using UnityEngine;
using TMPro;

public class DefenceBonusUIView : MonoBehaviour
{
    public TextMeshProUGUI defenceBonusValue;
    public TextMeshProUGUI defenceBonusLabel;
    public ParticleSystem bonusEmitter;
    float animTime;
    bool isAnimating;
    /// <summary>
    /// currentAnimInterval is the current gap between counter steps, and animIntervalRemaining
    /// counts down to the next step.
    /// </summary>
    float currentAnimInterval, animIntervalRemaining;
    const float ANIM_TIME = 1;
    const float ANIM_INTERVAL = 0.01f;
    const float ANIM_TIME_INCREASE_RATE = 1.15f;
    int finalValue;
    int tempValue;
    int direction;
    
    void Start()
    {
        defenceBonusLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_defence_bonus").ToUpper();
    }
    
    void Update()
    {
        if (isAnimating)
        {
            animTime -= Time.deltaTime;
            animIntervalRemaining -= Time.deltaTime;
            
            // The animation keeps going while its one second lasts and, after that, until the
            // bouncing value equals the target.
            if (animTime > 0 || (tempValue != finalValue))
            {
                if (animIntervalRemaining <= 0)
                {
                    // Each step multiplies the gap by 1.15, so the counter slows down: the first
                    // step comes after 0.01 s, the next after 0.0115 s, then after about 0.0132 s.
                    currentAnimInterval *= ANIM_TIME_INCREASE_RATE;
                    animIntervalRemaining = currentAnimInterval;
                    AnimateBonus();
                }
            }
            else
            {
                isAnimating = false;
                ShowValue(finalValue);
                if (finalValue > 0 && bonusEmitter != null)
                {
                    bonusEmitter.Play();
                }
            }
        }
    }
    
    public void SetBonus(int value, bool dontAnimate = false)
    {
        if (dontAnimate)
        {
            ShowValue(value);
        }
        else
        {
            isAnimating = true;
            // The bounce starts from the target value itself.
            finalValue = tempValue = value;
            animTime = ANIM_TIME;
            currentAnimInterval = animIntervalRemaining = ANIM_INTERVAL;
            direction = 1;
        }
    }
    
    /// <summary>
    /// The value moves by one and turns around at 3 and at 0. For example, a target of 1 shows 2,
    /// 3, 2, 1, 0, 1 and so on.
    /// </summary>
    void AnimateBonus()
    {
        tempValue += direction;
        
        if (tempValue >= 3)
        {
            direction = -1;
        }
        else if (tempValue <= 0)
        {
            direction = 1;
        }
        
        ShowValue(tempValue);
    }
    
    void ShowValue(int value)
    {
        defenceBonusValue.text = value.ToString();
    }
}
