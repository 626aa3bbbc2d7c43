/*
 * Runs the versus intro screen between two robots. Init fills both sides and plays "Intro". When
 * "Intro" ends, a 1.75 second countdown starts; it also starts once 5 seconds have passed since
 * Init. A click or the Action1 button skips to "Outro" at once. outroStarted ensures "Outro" is
 * requested only once, and OnEnd is raised when the "Outro" animation reports its end.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System;

public class RBBattleIntroVSUIView : UIMenu 
{
    public event Action OnEnd;

    public Image backgroundImage;
    public TextMeshProUGUI battleNumber;
    public RBBattleIntroVSUIRobotView leftRobot;
    public RBBattleIntroVSUIRobotView rightRobot;

    private AnimationHandler2 animationHander;
    private float timeCounter;
    private bool hasToUpdateTimer;
    private float totalElapsedTime;
    private bool outroStarted;

    public void Init( 
        MapLocationProperties locationProperties,
        RBRobot p1Robot, RBRobot p2Robot,
        string p1UserName, string p2UserName, string battleIndexMessage = "")
    {
        leftRobot.Init(locationProperties, p1Robot, p1UserName);
        rightRobot.Init(locationProperties, p2Robot, p2UserName);
        backgroundImage.sprite = locationProperties.attackScreenBackground;
        // With the default empty message the battle number label is blank.
        battleNumber.text = battleIndexMessage.ToUpper();

        totalElapsedTime = 0;
        outroStarted = false;
        // Reset here so each Init starts with a fresh 1.75 second countdown and a zero total time.
        timeCounter = 1.75f;
        animationHander = GetComponentInChildren<AnimationHandler2>();
        animationHander.Play("Intro");
        animationHander.OnAnimationEnd += OnAnimationEnd;
    }

    #region Animation
    private void OnAnimationEnd(string animationName)
    {
        // "Intro" ending only enables the countdown in Update. Only "Outro" ending raises OnEnd.
        if (animationName == "Intro")
        {
            hasToUpdateTimer = true;
        }
        else if (animationName == "Outro")
        {
            if (OnEnd != null)
            {
                OnEnd();
            }
        }
    }
    #endregion

    private void Update()
    {
        // Total time counts from Init and backs up the countdown if the intro end event never
        // arrives.
        totalElapsedTime += Time.deltaTime;
        if (!outroStarted && HasToClose())
        {
            MonoSingleton<AudioManager>.Instance.
                PlaySFX(
                    MonoSingleton<GeneralAudioDatabase>.Instance.Click, 
                    MonoSingleton<GeneralAudioDatabase>.Instance.ClickLevel
                );
            hasToUpdateTimer = false;
            outroStarted = true;
            animationHander.Play("Outro");
        }

        // Example: if the intro ends after 1 second, the outro starts at about 2.75 seconds.
        // Without an intro event the countdown begins after 5 seconds, so the outro starts near
        // 6.75 seconds.
        if( !outroStarted && (hasToUpdateTimer || totalElapsedTime > 5f) )
        {
            timeCounter -= Time.deltaTime;
            if (timeCounter <= 0)
            {
                hasToUpdateTimer = false;
                outroStarted = true;
                animationHander.Play("Outro");
            }
        }
    }

    private bool HasToClose()
    {
        // Both checks are true only on the frame the button goes down, so a held button skips
        // once.
        return Input.GetMouseButtonDown(0) ||
             PersistentMonoSingleton<UIInputManager>.Instance.inputController
                .GetButtonDown(InputController.ButtonName.Action1);
    }
}
