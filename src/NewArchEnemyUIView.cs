/*
 * Shows the new arch-enemy slide panel. Show fills the localized text, puts the reward and both
 * robot names into the body, swaps the placeholder robot for the enemy's versus model, and
 * subscribes to OK. The OK handler unhooks itself and passes the stored callback to Outro.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CustomUI;

public class NewArchEnemyUIView : SlideUIMenu
{
	public Text title;
	public Transform defaultRobot;
	public Text newLabel;
	public Text robotName;
	public TMPro.TextMeshProUGUI robotDesc;
    
    public UIButton okButton;
    
	
	private Action onEndAction;
	
	
	public void Show(CharacterProperties enemyCharacter, CharacterProperties playerCharacter, Action onEndAction)
    {
        this.onEndAction = onEndAction;

        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_archEnemy_title").ToUpper();
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        newLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new").ToUpper();

        string robotDescLabel = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_archEnemy_body").ToUpper();
        // These replacements run after ToUpper, so each token is matched in upper case. #AMOUNT
        // becomes the fixed 1500 and _MONEY_ becomes the money sprite tag.
        robotDescLabel = robotDescLabel.Replace("#AMOUNT", 1500.ToString());
        robotDescLabel = robotDescLabel.Replace("#ENEMYROBOT", enemyCharacter.Name.ToUpper());
        robotDescLabel = robotDescLabel.Replace("#PLAYERROBOT", playerCharacter.Name.ToUpper());
        robotDescLabel = robotDescLabel.Replace("_MONEY_", MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_"));

        robotName.text = enemyCharacter.Name.ToUpper();
        robotDesc.text = robotDescLabel;

        // The versus robot takes the placeholder's parent and local pose. The placeholder is then
        // destroyed and the field repointed, so a later Show would replace this model rather than
        // a destroyed object.
        Transform vsRobotTransform = enemyCharacter.GetVsRobot().transform;
        vsRobotTransform.SetParent(defaultRobot.parent);
        vsRobotTransform.localPosition = defaultRobot.localPosition;
        vsRobotTransform.localRotation = defaultRobot.localRotation;
        vsRobotTransform.localScale = defaultRobot.localScale;

        Destroy(defaultRobot.gameObject);
        defaultRobot = vsRobotTransform;

        okButton.OnClick += OnOKButtonClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

	public void OnOKButtonClick()
	{
        // Unsubscribing first keeps further clicks during the outro from calling Outro again.
        okButton.OnClick -= OnOKButtonClick;

        Outro(onEndAction);
    }
}
