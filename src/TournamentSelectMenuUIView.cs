/*
 * Drives the tournament selection menu. Awake localizes labels and shows the difficulty line only
 * once difficulty selection has been seen. It gives the tutorial button tournament 0 and the array
 * buttons tournaments 1 onward, unlocking those the saved progress has reached unless press-copy
 * or trial limits apply. Show activates the menu, subscribes to buttons and input-mode changes,
 * and preselects the button for current progress. Picking a tournament stores it on Main,
 * unsubscribes and passes OnTournamentSelected to Outro; Back does the same with OnBack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class TournamentSelectMenuUIView : SlideUIMenu
{
    public Action<TournamentData> OnTournamentSelected;
    public Action OnBack;


    public Text title;
    public Text difficulty;

    public TutorialButton tutorialButton;
    public UIButton backButton;
    public GameObject selectButton;

    public TournamentButton[] tournamentButtonArray;



    void Awake()
    {
        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select_tournament").ToUpper();
        backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
        selectButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select").ToUpper());

        if (GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasSeenDifficultySelect))
        {
            difficulty.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_difficulty").ToUpper() + ": " + PersistentMonoSingleton<Main>.Instance.GetDifficultyLevelText().ToUpper();
        }
        else
        {
            difficulty.text = string.Empty;
        }

        TournamentData tutorialTournamentData = TournamentDatabase.RetrieveTournamentDataByIndex(0);
        tutorialButton.Init(tutorialTournamentData);

        for (int i = 0; i < tournamentButtonArray.Length; i++)
        {
            // Array slot i holds tournament i + 1, because index 0 belongs to the tutorial button.
            TournamentData currentTournamentData = TournamentDatabase.RetrieveTournamentDataByIndex(i + 1); // shift by 1 due to tutorial
            TournamentButton tournamentButton = tournamentButtonArray[i];

            int currentTournamentIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex);
            // A tournament is unlocked when saved progress is at least its index. For example,
            // progress 2 unlocks tournaments 1 and 2 and leaves 3 locked.
            bool isTournamentUnlocked = currentTournamentIndex >= currentTournamentData.index;

            if (isTournamentUnlocked)
            {
                // Reached tournaments still stay locked past maxTournament on a press copy, or
                // past 3 in a trial. This matches the not-available labels TournamentButton shows.
                bool isKioskUnAvailable = GameConfig.isPressCopy && currentTournamentData.index > GameConfig.maxTournament;
                bool isTrialUnAvailable = PersistentMonoSingleton<PlatformManager>.Instance.GetIsTrial() && currentTournamentData.index > 3;
                isTournamentUnlocked = !(isKioskUnAvailable || isTrialUnAvailable);
            }

            tournamentButton.Init(currentTournamentData, isTournamentUnlocked);
        }

        // The select prompt is shown only in gamepad input mode. HandleInputMethodChange repeats
        // this check whenever the mode changes while listeners are attached.
        UpdateShowSelectButton();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        AddListeners();

        int currentTournamentIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentTournamentIndex);

        // Progress 0 preselects the tutorial. Otherwise slot progress - 1 holds that tournament,
        // so saved progress must not exceed the array length.
        if (currentTournamentIndex == 0)
        {
            SetInitialSelectedUIElement(tutorialButton.gameObject);
        }
        else
        {
            TournamentButton tournamentButton = tournamentButtonArray[currentTournamentIndex - 1];
            SetInitialSelectedUIElement(tournamentButton.gameObject);
        }

        TournamentData tutorialTournament = Main.Instance.currentTournament.tournamentData;
        // In kiosk mode, right after the tutorial, tournament 1 is chosen automatically, which
        // also unsubscribes and starts the outro.
        if(Main.Instance.justCompletedTutorial && GameConfig.isKioskMode)
        {
            TournamentData firstTournament = TournamentDatabase.RetrieveTournamentDataByIndex(1);
            HandleOnTournamentButtonClick(firstTournament);
        }

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    public void Hide()
    {
        RemoveListeners();
        gameObject.SetActive(false);
    }

    private void AddListeners()
    {
        // Removing first stops handlers from being added twice when Show runs again without Hide.
        RemoveListeners();
        for (int i = 0; i < tournamentButtonArray.Length; i++)
        {
            tournamentButtonArray[i].OnTournamentClick += HandleOnTournamentButtonClick;
        }

        tutorialButton.OnTournamentClick += HandleOnTournamentButtonClick;
        backButton.OnClick += HandleOnBackButtonClick;

        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleInputMethodChange;
    }

    private void RemoveListeners()
    {
        for (int i = 0; i < tournamentButtonArray.Length; i++)
        {
            tournamentButtonArray[i].OnTournamentClick -= HandleOnTournamentButtonClick;
        }
        tutorialButton.OnTournamentClick -= HandleOnTournamentButtonClick;
        backButton.OnClick -= HandleOnBackButtonClick;

        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleInputMethodChange;

    }

    private void HandleInputMethodChange(InputMode inputMode)
    {
        UpdateShowSelectButton();
    }

    private void UpdateShowSelectButton()
    {
        selectButton.SetActive(PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode);
    }

    private void HandleOnBackButtonClick()
    {
        RemoveListeners();

        Outro(() =>
        {
            if (OnBack != null)
            {
                OnBack();
            }
        });

    }

    private void HandleOnTournamentButtonClick(TournamentData tournamentData)
    {
        // The selection is stored before the outro, so it is already set when OnTournamentSelected
        // is raised.
        PersistentMonoSingleton<Main>.Instance.currentTournament = new RMTournamentModel(tournamentData);
        RemoveListeners();
        Outro(() =>
        {
            if (OnTournamentSelected != null)
            {
                OnTournamentSelected(tournamentData);
            }
        });

    }
}
