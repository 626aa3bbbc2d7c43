/*
 * Plays a sequence of tournament dialogue lines between the player's robots and another character.
 * Show resets to the first line and shows it, and input then stays blocked until the dialogue
 * widget reports the line finished and a further 0.25 s passes. A mouse click or gamepad Action1
 * advances to the next line. After the last line, or on Skip, the menu slides out and raises
 * OnEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CustomUI;

public class RMArenaDialogueUIView : SlideUIMenu
{
    public event Action OnEnd;

    public RMArenaDialogueUI_Robot leftDialogueRobot;
    public RMArenaDialogueUI_Robot rightDialogueRobot;
	public UIPadButton skipButton;

    private CharacterProperties userChara;
    private List<RMRobot> alivePlayerRobots;

    private int currentDialogueIndex;
    private List<TournamentDialogueData> dialogueDataList;

    /// <summary>
    /// False while a line is playing. EndMessage sets it 0.25 s after the line ends, and each
    /// advance or skip clears it.
    /// </summary>
    bool canMoveToNextMessage;

    public void Show(List<RMRobot> alivePlayerRobots, List<TournamentDialogueData> dialogueDataList)
    {
        // alivePlayerRobots must hold at least one robot. The first one's character is the default
        // speaker and supplies the first name passed to the right-side widget.
        userChara = alivePlayerRobots[0].model.user.Robot.Character;
        this.alivePlayerRobots = alivePlayerRobots;
        this.dialogueDataList = dialogueDataList;
        currentDialogueIndex = 0;

		ShowNextMessage();
        // Cleared here; only the HandleOnMessageEnd callback, through EndMessage, sets it again.
        canMoveToNextMessage = false;

		skipButton.GetComponentInChildren<UiTextButton>()
			.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_skip").ToUpper());

		skipButton.OnClick += HandleOnSkipButtonClick;
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn,
                                    MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    private void Update()
    {
        if (!canMoveToNextMessage)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            MoveToNexMessage();
        }

        if (PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode &&
            PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Action1))
        {
            MoveToNexMessage();
        }
    }

    private void MoveToNexMessage()
    {
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Click,
                                    MonoSingleton<GeneralAudioDatabase>.Instance.ClickLevel);
        canMoveToNextMessage = false;
        currentDialogueIndex++;
        // Past the last index the menu closes instead of reading beyond the list.
        if (currentDialogueIndex < dialogueDataList.Count)
        {
            ShowNextMessage();
        }
        else
        {
            CloseMenu();
        }
    }

    private void ShowNextMessage()
    {
        // User lines show on the left, voiced by an alive player robot. Any other character type
        // shows on the right, using its lowercased type as both the displayed name and the prefab
        // id.
        if (CurrentDialogueData.characterType == TournamentDialogueCharacterType.User)
        {
            leftDialogueRobot.gameObject.SetActive(true);
            rightDialogueRobot.gameObject.SetActive(false);

            var mainUserChara = userChara;
            if (alivePlayerRobots.Count > 1)
            {
                // With several alive robots, one is picked at random for each User line. For
                // example, 3 robots and Random.value 0.5 give index floor(1.5) = 1.
                var randomRobot = alivePlayerRobots[MathX.FloorToInt(UnityEngine.Random.value * alivePlayerRobots.Count)];
                mainUserChara = randomRobot.model.user.Robot.Character;
            }

            var characterDialoguePrefab = MonoSingleton<CharacterManager>.Instance.RetrieveCharacterDialoguePrefab(mainUserChara.robotId);

            leftDialogueRobot.ShowMessage(mainUserChara.Name, mainUserChara.Name, CurrentDialogueData.message,
                                          characterDialoguePrefab, HandleOnMessageEnd);
        }
        else
        {
            leftDialogueRobot.gameObject.SetActive(false);
            rightDialogueRobot.gameObject.SetActive(true);

            var rightCharaName = CurrentDialogueData.characterType.ToLower();
            var characterDialoguePrefab = MonoSingleton<CharacterManager>.Instance.RetrieveCharacterDialoguePrefab(CurrentDialogueData.characterType.ToLower());
            
            rightDialogueRobot.ShowMessage(userChara.Name, rightCharaName, CurrentDialogueData.message,
                                           characterDialoguePrefab, HandleOnMessageEnd);
        }

        // At the sixth line (index 5) of tournament_8's outro, all sounds stop and the win twist
        // music starts.
        if (CurrentDialogueData.tournamentId == "tournament_8" && CurrentDialogueData.type == TournamentDialogueType.Outro && currentDialogueIndex == 5)
        {
            var tournamentMusic = PersistentMonoSingleton<MusicDatabase>.Instance.GetWinTwistMusic();
            MonoSingleton<AudioManager>.Instance.KillAllSounds();
            MonoSingleton<AudioManager>.Instance.PlayMusic(tournamentMusic);
        }
    }

	private void HandleOnSkipButtonClick()
	{
        canMoveToNextMessage = false;
        CloseMenu();
	}

    private void HandleOnMessageEnd()
    {
        StartCoroutine(EndMessage());
    }

	private void CloseMenu()
	{
        Outro(() => {
            if (OnEnd != null)
            {
                OnEnd();
            }
        });
	}

    /// <summary>
    /// The 0.25 s wait runs as a coroutine on this component.
    /// </summary>
    private System.Collections.IEnumerator EndMessage()
    {
        yield return new WaitForSeconds(0.25f);
        canMoveToNextMessage = true;
    }

    /// <summary>
    /// Valid only while currentDialogueIndex is below dialogueDataList.Count, so an empty list
    /// throws on the first ShowNextMessage.
    /// </summary>
    TournamentDialogueData CurrentDialogueData
    {
        get { return dialogueDataList[currentDialogueIndex];  }
    }
}
