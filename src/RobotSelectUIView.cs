/*
 * Builds the single-player robot selection screen from the one-player roster. Each owned robot
 * gets a clickable button and each other robot a locked placeholder, each set at its matching
 * preset position; owned buttons also go into a 4 by 4 gamepad grid. Init sums health and augment
 * slots over the owned robots to print team averages. Clicking a button updates the selection and
 * the detail view, grid moves call the current item's onButtonClick, and choose or back raises
 * OnRobotChosen or OnBack through Outro.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RobotSelectUIView : SlideUIMenu {
    public event Action OnBack;
    public event Action<CharacterProperties> OnRobotChosen;

    public GameObject robotButtonPrefab;
    public GameObject robotLockedPrefab;

    public Text title;
    public TextMeshProUGUI teamStats;

    public RobotSelect_RobotUIView robotView;
    public UIGamePadElement cursor;

    public CustomUI.UIButton backButton;
    public CustomUI.UIButton chooseButton;

    private RobotUIButton currentRobotButton;

    public List<GameObject> buttonPositionList;
    private List<RobotUIButton> robotButtonList;

    private RGamePadGrid<RobotUIButton> gamePadGrid;

    /// <summary>
    /// Rich text colour tags used to rate the averages in the team stats.
    /// </summary>
    private string labelLow = "<color=red>LOW</color>";
    private string labelOK = "<color=orange>OK</color>";
    private string labelHigh = "<color=green>HIGH</color>";

    public void Init(string selectedRobotId) {
        this.title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select_robot").ToUpper();

        this.backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
        this.chooseButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_choose").ToUpper());

        this.robotButtonList = new List<RobotUIButton> ();

        List<int> indexPool = new List<int> ();
        for (int i=0; i<this.buttonPositionList.Count; ++i) {
            indexPool.Add (i);
        }

        List<string> ownedRobotList = GameSaveManager.RetrieveListValue (GameSaveDataId.ownedRobotIdList);
        // With no owned robots in the save, Franklin's data is created and the list is read again.
        if (ownedRobotList.Count == 0) {
            RobotDataManager.CreateRobotData (CharacterId.Franklin);
            ownedRobotList = GameSaveManager.RetrieveListValue (GameSaveDataId.ownedRobotIdList);
        }

        gamePadGrid = new RGamePadGrid<RobotUIButton> (4, 4);
        gamePadGrid.OnIndexChanged += HandleOnIndexChanged;

        int robotIndex = 0;
        int totalHealth = 0;
        int totalSlots = 0;
        int ownedRobotCount = 0;

        foreach (string characterId in CharacterId.mode1PCharacterIdList) {
            GameObject obj = null;

            if (ownedRobotList.Contains (characterId)) {
                RobotData robotData = RobotDataManager.RetrieveRobotData (characterId);

                // Slots count the equipped-augment capacity minus the robot's heart augments; for
                // example, a maximum of 6 with 1 heart augment adds 5.
                totalSlots += (robotData.maxEquippedAugments - AugmentDatabase.RetrieveHeartAugmentCount(characterId));
                totalHealth += robotData.maxHealth;
                ownedRobotCount++;

                CharacterProperties characterProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter (characterId);

                obj = GameObject.Instantiate (robotButtonPrefab);
                RobotUIButton robotButton = obj.GetComponent<RobotUIButton> ();
                robotButton.SetData (characterProperties);
                robotButton.OnRobotButtonClick += OnRobotButtonClick;

                // currentRobotButton is assigned only when selectedRobotId names an owned robot,
                // and the code after the loop needs it.
                if (characterId == selectedRobotId) {
                    this.currentRobotButton = robotButton;
                }

                this.robotButtonList.Add (robotButton);

                // robotIndex counts every roster entry, locked ones included, so the cells of
                // locked robots stay empty; robotIndex 6 goes to column 2, row 1.
                int gridColumn = robotIndex % 4;
                int gridRow = robotIndex / 4;

                gamePadGrid.orderedGrid [gridColumn, gridRow] = robotButton;
            } else {
                obj = GameObject.Instantiate (robotLockedPrefab);
            }

            // Each placeholder in buttonPositionList, matched by roster position, lends its
            // parent, position and scale and is then destroyed, so the list needs at least as many
            // entries as the roster.
            GameObject uiButtonPosition = buttonPositionList [robotIndex];
            obj.transform.SetParent (uiButtonPosition.transform.parent);
            obj.transform.localPosition = uiButtonPosition.transform.localPosition;
            obj.transform.localScale = uiButtonPosition.transform.localScale;
            GameObject.Destroy (uiButtonPosition.gameObject);

            robotIndex++;
        }

        // Set selected initial robot
        currentRobotButton.SetSelected (true);
        this.robotView.Init ();
        this.robotView.UpdateData (currentRobotButton.character);

        chooseButton.OnClick += OnChooseButtonClick;
        backButton.OnClick += OnBackButtonClick;

        gamePadGrid.SetCurrentItem (this.currentRobotButton);

        // After the tutorial the flag is cleared, and in kiosk mode the initially selected robot
        // is chosen at once.
        if (Main.Instance.justCompletedTutorial) {
            Main.Instance.justCompletedTutorial = false;

            if (GameConfig.isKioskMode) {
                OnChooseButtonClick ();
            }
        }

        Debug.Log ("totalHealth = " + totalHealth + ", ownedRobotList.Count = " + ownedRobotCount);
        Debug.Log ("totalSlots = " + totalSlots + ", ownedRobotList.Count = " + ownedRobotCount);

        // Averages are rounded to the nearest int: health of 30 and 45 over two robots gives 37.5,
        // which rounds to 38 and rates OK.
        int averageHealth = Mathf.RoundToInt ((float)totalHealth / (float)ownedRobotCount);
        int averageSlots = Mathf.RoundToInt ((float)totalSlots / (float)ownedRobotCount);

        string labelSlots = labelLow;
        // Slots rate HIGH from 6, OK from 4 and LOW below that; health uses the same scheme with
        // thresholds of 40 and 20.
        if (averageSlots >= 6) {
            labelSlots = labelHigh;
        } else if (averageSlots >= 4) {
            labelSlots = labelOK;
        }

        string labelHealth = labelLow;
        if (averageHealth >= 40) {
            labelHealth = labelHigh;
        } else if (averageHealth >= 20) {
            labelHealth = labelOK;
        }

        teamStats.text = "<color=white>TEAM STATUS</color>\nAVG. HEALTH: " + averageHealth + " - " + labelHealth + "\nAVG. SLOTS: " + averageSlots + " - " + labelSlots;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel);
    }

    void Update () {
        // Only one direction is handled per frame, checked left, right, up, down, so a diagonal
        // input moves only horizontally.
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsLeft ()) {
            gamePadGrid.MoveOnX (-1);
        } else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsRight ()) {
            gamePadGrid.MoveOnX (1);
        } else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsUp ()) {
            gamePadGrid.MoveOnY (-1);
        } else if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsDown ()) {
            gamePadGrid.MoveOnY (1);
        }
    }

    private void OnChooseButtonClick() {
        // The dispatch runs as Outro's callback and reports whichever button is current when it
        // runs.
        Outro (DispatchOnRobotSelect);
    }

    private void DispatchOnRobotSelect () {
        if (OnRobotChosen != null) {
            OnRobotChosen (this.currentRobotButton.character);
        }
    }

    private void OnBackButtonClick() {
        Outro (() => { 
            if (this.OnBack != null) {
                this.OnBack ();
            }
        });
    }

    private void OnRobotButtonClick(RobotUIButton robotButton) {
        // The cursor jumps to the clicked button, the selected flag moves from the old button to
        // the new one, and the detail view shows the new robot.
        this.cursor.SetElementActive (true);
        this.cursor.transform.position = robotButton.transform.position;

        this.currentRobotButton.SetSelected (false);
        robotButton.SetSelected (true);

        this.currentRobotButton = robotButton;
        this.robotView.UpdateData (this.currentRobotButton.character);
    }

    private void HandleOnIndexChanged() {
        // Passes true to the current grid item's onButtonClick whenever the grid reports a new
        // index.
        gamePadGrid.Current.onButtonClick (true);
    }
}
