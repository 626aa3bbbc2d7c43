/*
 * Builds a grid of quick battle buttons once in Awake and marks each one locked or unlocked from
 * the saved quick battle progress. After that it works as a slide-in menu. Show activates it,
 * subscribes to the buttons, the back button and input mode changes, and focuses the button for
 * the saved progress. Picking a battle or pressing back unsubscribes everything and raises
 * OnQuickBattleSelected or OnBack from the callback handed to Outro. Hide unsubscribes and
 * deactivates without raising either event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class QuickBattleSelectMenuUIView : SlideUIMenu {
    public Action<QuickBattleData> OnQuickBattleSelected;
    public Action OnBack;

    public Text title;
    public UIButton backButton;
    public UIButton selectButton;

    public Transform listHandler;
    public GameObject quickBattleButtonPrefab;

    private List<QuickBattleButton> buttonList;

    void Awake() {
        this.title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_select_quickBattle").ToUpper ();
        this.backButton.GetComponentInChildren<UiTextButton> ().SetText (MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_back").ToUpper ());
        this.selectButton.GetComponentInChildren<UiTextButton> ().SetText (MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_select").ToUpper ());

        this.buttonList = new List<QuickBattleButton>();

        // One button is created per database entry, in index order, so buttonList[i] holds quick
        // battle i; Show relies on this when it looks up the saved progress index.
        for (int i=0; i<QuickBattleDatabase.NumQuickBattles; ++i) {
            QuickBattleData quickBattleData = QuickBattleDatabase.RetrieveQuickBattleDataByIndex (i);

            QuickBattleButton quickBattleButton = GameObject.Instantiate(quickBattleButtonPrefab).GetComponent<QuickBattleButton> ();

            int currentQuickBattleIndex = GameSaveManager.RetrieveIntValue (GameSaveDataId.currentQuickBattleIndex);
            // A battle is open once the saved progress reaches its index: with a saved value of 2,
            // battles 0, 1 and 2 are open and 3 onwards are locked.
            bool isUnlocked = currentQuickBattleIndex >= quickBattleData.index;

            // Disable later quick battles for press copies and the trial version
            if (isUnlocked) {
                // If either flag is true, an otherwise open battle is shown locked; in a trial
                // build, for example, a battle with index 4 stays locked even when progress has
                // passed it.
                bool isUnlockedForPC = GameConfig.isPressCopy && quickBattleData.index > GameConfig.maxTournamentQB;
                bool isUnlockedForTrial = PersistentMonoSingleton<PlatformManager>.Instance.GetIsTrial() && quickBattleData.index > 3;
                isUnlocked = !(isUnlockedForPC || isUnlockedForTrial);
            }

            quickBattleButton.Init (quickBattleData, isUnlocked);

            this.buttonList.Add (quickBattleButton);


        }

        // The layout runs after the loop so it receives every button at once.
        CustomLayout.CreateGridLayout (listHandler, buttonList, 280, 150, 3);
    }

    public void Show() {
        gameObject.SetActive (true);
        AddListeners ();

        int currentQuickBattleIndex = GameSaveManager.RetrieveIntValue (GameSaveDataId.currentQuickBattleIndex);

        // The saved progress value is used directly as a position in buttonList, so the battle
        // matching the player's progress gets the initial focus.
        QuickBattleButton button = buttonList[currentQuickBattleIndex];
        SetInitialSelectedUIElement (button.gameObject);

        // Applies the current input mode once, because the listener only reacts to later changes.
        HandleInputMethodChanged (PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);


        MonoSingleton<AudioManager>.Instance.PlaySFX (MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    public void Hide() {
        RemoveListeners ();

        gameObject.SetActive (false);
    }

    private void AddListeners() {
        // Unsubscribing first keeps a repeated Show from attaching each handler twice; removing a
        // handler that is not attached does nothing.
        RemoveListeners ();

        for (int i=0; i<buttonList.Count; ++i) {
            buttonList[i].OnQuickBattleClick += HandleOnQuickBattleButtonClick;
        }

        backButton.OnClick += HandleOnBackButtonClick;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleInputMethodChanged;
    }

    private void RemoveListeners() {
        for (int i=0; i<buttonList.Count; ++i) {
            buttonList[i].OnQuickBattleClick -= HandleOnQuickBattleButtonClick;
        }
         
        backButton.OnClick -= HandleOnBackButtonClick;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleInputMethodChanged;
    }

    private void HandleInputMethodChanged (InputMode inputMode) {
        selectButton.gameObject.SetActive (inputMode == InputMode.Gamepad);
    }

    private void HandleOnBackButtonClick() {
        // Listeners are dropped before Outro, so further clicks reach none of this menu's handlers
        // while the transition runs.
        RemoveListeners ();
        Outro (() => {
            if (this.OnBack != null) {
                this.OnBack();
            }        
        });
    }

    private void HandleOnQuickBattleButtonClick(QuickBattleData quickBattleData) {
        RemoveListeners ();
        Outro (() => {
            if (this.OnQuickBattleSelected != null) {
                this.OnQuickBattleSelected(quickBattleData);
            }        
        });
    }
}
