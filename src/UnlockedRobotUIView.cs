/*
 * Shows the new-robot slide panel for one character. Show uses a separate title for
 * multiplayer-only robots, and a tagline for variants or a one-line bio otherwise. It appends
 * friend progress for robots unlocked by playing with friends and swaps the placeholder for the
 * versus model. The heart augment icon and name appear only when the robot has one, and OK unhooks
 * itself before passing the callback to Outro.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CustomUI;


public class UnlockedRobotUIView : SlideUIMenu
{
    public Text title;
    public Transform defaultRobot;
    public Text newLabel;
    public Text robotName;
    public TMPro.TextMeshProUGUI robotDesc;
    public Transform heartSlotHolder;
    public TMPro.TextMeshProUGUI heartAugName;

    public UIButton okButton;

    public Image heartSlot { get; private set; }

    private Action onEndAction;

    public void Show(CharacterProperties character, Action onEndAction)
    {
        this.onEndAction = onEndAction;

        if (character.isMPOnly)
        {
            title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_robot_mp_only").ToUpper();
        }
        else
        {
            title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_robot").ToUpper();
        }
        
        okButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_ok").ToUpper());
        newLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new").ToUpper();

        string shellIntroText;
        if (character.isVariant)
        {
            shellIntroText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + character.robotId.ToLower() + "_tagline");
        }
        else
        {
            shellIntroText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + character.robotId.ToLower() + "_oneline_bio");
        }

        if (CharacterId.unlockOnPlayWithFriends.Contains(character.robotId))
        {
            string onlineFriendProgress = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_robot_friend_message");
            int numUniqueFriends = GameSaveManager.RetrieveListValue(GameSaveDataId.playedOnlineFriendList).Count;
            // The count is the number of entries in the saved played-with-friends list. It
            // replaces #number and is appended after a blank line before the whole text is
            // upper-cased.
            onlineFriendProgress = onlineFriendProgress.Replace("#number", numUniqueFriends.ToString());
            shellIntroText = shellIntroText + "\n\n" + onlineFriendProgress;
        }

        robotName.text = character.Name.ToUpper();
        robotDesc.text = shellIntroText.ToUpper();

        // This is the same swap as the arch-enemy panel: the versus robot takes the placeholder's
        // parent and local pose, then replaces it in the field.
        Transform vsRobotTransform = character.GetVsRobot().transform;
        vsRobotTransform.SetParent(defaultRobot.parent);
        vsRobotTransform.localPosition = defaultRobot.localPosition;
        vsRobotTransform.localRotation = defaultRobot.localRotation;
        vsRobotTransform.localScale = defaultRobot.localScale;

        UnityEngine.Object.Destroy(defaultRobot.gameObject);
        defaultRobot = vsRobotTransform;

        string heartAugId = AugmentDatabase.RetrieveHeartAugment(character.robotId);
        // The holder must have a child named Anchor containing at least one Image, inactive ones
        // included. heartSlot is set even when there is no heart augment.
        heartSlot = heartSlotHolder.transform.Find("Anchor").GetComponentsInChildren<Image>(true)[0];
        // An empty id means the robot has no heart augment, so the holder is hidden and the name
        // cleared.
        if (heartAugId != string.Empty)
        {
            heartSlotHolder.gameObject.SetActive(true);
            // The database sprite is instantiated, so the slot shows its own copy.
            heartSlot.sprite = Instantiate(MonoSingleton<RAssetDatabase>.Instance.augmentViewDatabase.RetrieveAugmentById(heartAugId));
            AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(heartAugId);
            string augName = augmentData.name.ToUpper();
            heartAugName.text = augName;
        }
        else
        {
            heartSlotHolder.gameObject.SetActive(false);
            heartAugName.text = string.Empty;
        }

        okButton.OnClick += OnOKButtonClick;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    public void OnOKButtonClick()
    {
        okButton.OnClick -= OnOKButtonClick;
        
        Outro(onEndAction);
    }
}
