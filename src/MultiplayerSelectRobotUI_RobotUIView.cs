/*
 * Drives one player's robot picker on the multiplayer select screen. It cycles through the
 * two-player character list, skipping robots unavailable on this platform and, when sharing is
 * off, the robot shown on the linked other panel. Each move rebuilds the preview, the name or
 * locked text with its unlock reason, and the select button, which becomes a buy button for locked
 * DLC the store can open. A state machine (PressA, Choosing, Ready) controls which buttons show,
 * and entering Choosing or Ready raises OnReadyStateChanged. Init must run first, since it loads
 * the owned list and wires the button handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerSelectRobotUI_RobotUIView : MonoBehaviour
{
	public TextMeshProUGUI userNameLabel;
	public Text robotNameLabel;

	public GameObject unlockReasonTag;
	public Text unlockReasonText;

	public GameObject lockPad;
	public Transform defaultRobot;

	public UIPadButton prevButton;
	public UIPadButton nextButton;
	/// <summary>
	/// Lets SetCanSelect run the next-button handler while the next button is still hidden; the
	/// handler clears it after one use.
	/// </summary>
	private bool forceNext;
	public UIPadButton selectButton;
	public UIPadButton backButton;
	public UIPadButton startButton;
	private UiTextButton selectButtonText;
	/// <summary>
	/// Non-null only while the shown robot is locked DLC that the store can open; in that case
	/// select opens the store instead of confirming.
	/// </summary>
	private DLCData dlcData;

	public GameObject UnknownSelection;
	public GameObject RobotRoot;
	public GameObject RobotData;
	public SelectMultiplayerGameModeUI_Rank rankUI;



	/// <summary>
	/// Index into CharacterId.mode2PCharacterIdList, or -1 when nothing is selected; at -1,
	/// CurrentRobotId returns an empty string.
	/// </summary>
	private int currentRobotIndex;
    private bool canOtherRobotBeSame;
    private List<string> ownedRobotList;
    private MultiplayerSelectRobotUI_RobotUIView otherRobot;

    /// <summary>
    /// Set on entering PressA; the start handler acts only while it is set.
    /// </summary>
    private bool needsUserAssigned;
    private State currentState;

    public event Action<string, bool> OnRobotChange;

    public event Action<bool> OnReadyStateChanged;

    private InputController inputController;
    public bool IsRemoteControlled { get; private set; }
    public bool IsReady { get { return currentState == State.Ready; } }

    public void Init(string userName, bool canOtherRobotBeSame)
    {
        this.canOtherRobotBeSame = canOtherRobotBeSame;

        // Owned ids come from the save, and the unlock-all config replaces them with the whole
        // two-player list.
        ownedRobotList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList);
		if (GameConfig.unlockAllMPRobots)
		{
			ownedRobotList = CharacterId.mode2PCharacterIdList;
		}

		// On Steam, the robots unlocked by playing with friends also count as owned.
		if (GameConfig.StandalonePlatform == StandalonePlatform.Steam)
		{
			ownedRobotList.AddRange(CharacterId.unlockOnPlayWithFriends);
		}

        userNameLabel.text = userName.ToUpper();

        selectButtonText = selectButton.GetComponentInChildren<UiTextButton>(true);

        // Runs once selectButtonText is resolved, so the select caption reads confirm and dlcData
        // is cleared.
        SetConfirm();

        UiTextButton backButtonText = backButton.GetComponentInChildren<UiTextButton>(true);
        if (backButtonText != null)
        {
            backButtonText.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
        }


        UiTextButton startButtonText = startButton.GetComponentInChildren<UiTextButton>(true);
        if (startButtonText != null)
        {
           startButtonText.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_start").ToUpper());
        }


        AddButtonListeners();


        Debug.Log("Init: " + userName + ", IsRemoteControlled = " + IsRemoteControlled);
        
        // Stars show for online play or under the local test flag; a panel later switched to
        // remote control hides rankUI again in SetRemoteControlled.
        if((PersistentMonoSingleton<Main>.Instance.isOnline || GameConfig.testingOnlineRankFeaturesUsingLocal) && !IsRemoteControlled)
        {
            rankUI.gameObject.SetActive(true);
            rankUI.Init(PersistentMonoSingleton<RankManager>.Instance.Stars);
        }
        else
        {
            rankUI.gameObject.SetActive(false);
        }

        // Entering Choosing raises OnReadyStateChanged(false), but the parent view subscribes only
        // after Init returns, so it does not receive this first call.
        SetCurrentState(State.Choosing);
    }

    private void AddButtonListeners()
    {
        // Removing the handlers first keeps repeated Init calls from subscribing each handler
        // twice.
        RemoveButtonListeners();

        prevButton.OnClick += HandleOnPrevButtonClick;
        nextButton.OnClick += HandleOnNextButtonClick;
        selectButton.OnClick += HandleOnSelectButtonClick;
        backButton.OnClick += HandleOnBackButtonClick;
        startButton.OnClick += HandleOnStartButtonClick;
    }

    private void RemoveButtonListeners()
    {
        prevButton.OnClick -= HandleOnPrevButtonClick;
        nextButton.OnClick -= HandleOnNextButtonClick;
        selectButton.OnClick -= HandleOnSelectButtonClick;
        backButton.OnClick -= HandleOnBackButtonClick;
        startButton.OnClick -= HandleOnStartButtonClick;
    }

    private void SetCurrentState(State state)
    {
        currentState = state;
        switch (state)
        {
            // PressA waits for a second user to join, so only the start button is shown.
            case State.PressA:
                needsUserAssigned = true;
                selectButton.gameObject.SetActive(false);
                backButton.gameObject.SetActive(false);
                nextButton.gameObject.SetActive(false);
                prevButton.gameObject.SetActive(false);
                startButton.gameObject.SetActive(true);
                break;
            case State.Choosing:
                selectButton.gameObject.SetActive(true);
                backButton.gameObject.SetActive(false);
                nextButton.gameObject.SetActive(true);
                prevButton.gameObject.SetActive(true);
                startButton.gameObject.SetActive(false);
                DispatchOnReadyStateChanged();
                break;
            case State.Ready:
                selectButton.gameObject.SetActive(false);
                backButton.gameObject.SetActive(true);
                nextButton.gameObject.SetActive(false);
                prevButton.gameObject.SetActive(false);
                startButton.gameObject.SetActive(false);
                DispatchOnReadyStateChanged();
                break;
            default:
                throw new ArgumentOutOfRangeException("state", state, null);
        }
    }

    /// <summary>
    /// Set after a second user logs in through the start press; the next select click is swallowed
    /// and clears the flag.
    /// </summary>
    private bool ignoreSelectInput;

    private void HandleOnStartButtonClick()
    {
        // Clicks are ignored while the button is hidden.
        if (!startButton.gameObject.GetActive()) return;

        if (needsUserAssigned)
        {
            // If no device is bound to this panel's controller yet, there is nobody to sign in.
            if (inputController.RetrieveInputDevice() == null)
            {
                return;
            }

            // If the pressing device already belongs to the first user, the press is ignored, so
            // player one cannot also join as player two.
            InputDevice startInputDevice = InputManager.ActiveDevice;
            if (PersistentMonoSingleton<UserManager>.Instance.FirstUserHasControllerAssigned)
            {
                InputDevice activeInputDeviceForUser = PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0);
                if (object.ReferenceEquals(startInputDevice, activeInputDeviceForUser))
                {
                    return;
                }
            }

            Debug.LogError("Input device is different");
            // User slot 1 is the second player. The code logs in directly from the device, or
            // shows the switch-user dialog and waits for HandleUserChanged.
            if (!PersistentMonoSingleton<UserManager>.Instance.TryLogInUserFromInput(startInputDevice, 1))
            {
                PersistentMonoSingleton<UserManager>.Instance.OnUserChanged += HandleUserChanged;
                PersistentMonoSingleton<UserManager>.Instance.ShowSwitchUserDialog(startInputDevice, 1);
            }
            else
            {
                ignoreSelectInput = true;
                SetCurrentState(State.Choosing);
            }
        }
    }

    /// <summary>
    /// Once slot 1 changes, the handler unsubscribes itself and enables choosing; changes to other
    /// slots are ignored.
    /// </summary>
    private void HandleUserChanged(UserInformation userInformation, int userIndex)
    {
        if (userIndex == 1)
        {
            PersistentMonoSingleton<UserManager>.Instance.OnUserChanged -= HandleUserChanged;
            SetCurrentState(State.Choosing);
        }
    }

    public void UpdateUserName(string userName)
    {
        userNameLabel.text = userName.ToUpper();
    }

    public void SetOtherRobotView(MultiplayerSelectRobotUI_RobotUIView otherRobot)
    {
        this.otherRobot = otherRobot;
    }

    /// <summary>
    /// A remote panel shows the robot but hides every button and the rank; the parent view treats
    /// it as ready.
    /// </summary>
    public void SetRemoteControlled()
    {
        IsRemoteControlled = true;
        prevButton.gameObject.SetActive(false);
        nextButton.gameObject.SetActive(false);
        selectButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        RobotRoot.SetActive(true);
        UnknownSelection.SetActive(false);
        RobotData.SetActive(true);
        rankUI.gameObject.SetActive(false);
    }

    public void SetInputController(InputController inputController)
    {
        this.inputController = inputController;
        prevButton.SetInputController(inputController);
        nextButton.SetInputController(inputController);
        selectButton.SetInputController(inputController);
        backButton.SetInputController(inputController);
        startButton.SetInputController(inputController);
    }

    /// <summary>
    /// Switches to PressA only when no second user exists; otherwise the state stays as Init left
    /// it.
    /// </summary>
    public void SetNeedsSecondUser()
    {
        if (!PersistentMonoSingleton<UserManager>.Instance.HasSecondUser)
        {
            Debug.LogError("No second user");
            SetCurrentState(State.PressA);
        }
    }

    /// <summary>
    /// Shows rankUI even where Init or SetRemoteControlled had hidden it.
    /// </summary>
    public void UpdateStars(int stars)
    {
        Debug.Log("Update Stars for " + userNameLabel.text);
        rankUI.gameObject.SetActive(true);
        rankUI.Init(stars);
    }

    /// <summary>
    /// Runs on every robot change. It rebuilds the preview and resets the select caption to
    /// confirm. For a locked robot it then shows [LOCKED] with a reason: a remote panel gets a
    /// fixed opponent text, a local one the computed reason, and locked DLC may turn select into a
    /// buy button.
    /// </summary>
    public void UpdateRobotData(string characterId, bool isLocked)
    {
        var character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(characterId);

        lockPad.SetActive(isLocked);
        InstantiateRobotUI(character, isLocked);
        SetConfirm();
        unlockReasonTag.SetActive(isLocked);

        if (isLocked)
        {
            robotNameLabel.text = "[" + MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_locked").ToUpper() + "]";

            if (IsRemoteControlled)
            {
                unlockReasonText.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_online_opponents_robot").ToUpper();
            }
            else
            {
                unlockReasonText.text = GetUnlockReason(characterId).ToUpper();
                
                Debug.Log("CharacterId.isDLC(characterId) = " + CharacterId.isDLC(characterId));
                if (CharacterId.isDLC(characterId))
                {
                    SetLockedDLC(characterId);
                }
            }
        }
        else
        {
            robotNameLabel.text = character.Name.ToUpper();
        }
    }

    /// <summary>
    /// Only when the store can open DLC does the caption become buy and dlcData get kept; otherwise
    /// it stays confirm, with dlcData null.
    /// </summary>
    private void SetLockedDLC(string characterId)
    {
        Debug.Log("SetLockedDLC: " + characterId);

        var dlcData = PersistentMonoSingleton<DLCDatabase>.Instance.GetDLCData(characterId);
            if (DLCDatabase.CanOpenDLCInStore)
            {
                if (selectButtonText != null)
                {
                    selectButtonText.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_buy").ToUpper());
                }
                this.dlcData = dlcData;
            }
            else
            {
                SetConfirm();
            }
    }

    private void SetConfirm()
    {
        dlcData = null;
        if (selectButtonText != null)
        {
            selectButtonText.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_confirm").ToUpper());
        }
    }

    public void SelectFirstUnlockedRobot()
    {
        SetIndex(0);
        ChangeCurrentRobot();
    }

    public void DisableButtons()
    {
        selectButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
        nextButton.gameObject.SetActive(false);
        prevButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
    }

    public void SetIndex(int index)
    {
        currentRobotIndex = LoopIndex(index);
        ChangeCurrentRobot();
    }

    /// <summary>
    /// Places the new preview exactly where the previous one was, destroys the previous one, and
    /// keeps the new transform as the anchor for the next swap.
    /// </summary>
    private void InstantiateRobotUI(CharacterProperties character, bool isLocked)
    {
        var view = character.GetVsRobot();

        var tr = view.transform;

        tr.SetParent(defaultRobot.parent);
        tr.localPosition = defaultRobot.localPosition;
        tr.localRotation = defaultRobot.localRotation;
        tr.localScale = defaultRobot.localScale;

        view.GetComponent<RBVSRobotLockHandler>().UpdateSpriteMaterial(isLocked);

        var animator = view.GetComponent<Animator>();
        if (animator != null)
        {
			// Restarts the current animation state at a random normalized time between 0 and 1 and
			// sets a random speed from 0.5 to 1.2.
			var info = animator.GetCurrentAnimatorStateInfo(0);
			animator.Play(info.fullPathHash, 0, UnityEngine.Random.Range(0f, 1f));
			animator.speed = UnityEngine.Random.Range(0.5f, 1.2f);
		}

        Destroy(defaultRobot.gameObject);
        defaultRobot = tr;
    }

    private void ChangeCurrentRobot()
    {
        UpdateRobotData(CurrentRobotId, IsCurrentRobotLocked);
        // Select stays enabled for a locked robot only if it is buyable DLC; this relies on
        // UpdateRobotData having just set dlcData.
        bool isActive = !IsCurrentRobotLocked || dlcData != null;
        selectButton.SetButtonActive(isActive);
        selectButton.GetComponent<Button>().interactable = isActive;

        if (OnRobotChange != null)
        {
            OnRobotChange(CurrentRobotId, IsCurrentRobotLocked);
        }
    }

    private void HandleOnPrevButtonClick()
    {
        if (!prevButton.gameObject.GetActive()) return;

        int newIndex = LoopIndex(currentRobotIndex - 1);

        // Unavailable robots, and the one the other panel holds, are skipped. This loops forever
        // if no robot in the list can be picked.
        while (IsNotAvailable(CharacterId.mode2PCharacterIdList[newIndex]) || IsHeldByOtherPanel(CharacterId.mode2PCharacterIdList[newIndex]))
        {
            newIndex--;
            newIndex = LoopIndex(newIndex);
        }

        SetIndex(newIndex);
    }

    private void HandleOnNextButtonClick()
    {
        if (!nextButton.gameObject.GetActive() && !forceNext) return;
        forceNext = false;

        // When currentRobotIndex is -1, as SetCanSelect leaves it, this starts at 0, so the first
        // selectable robot from the start of the list is chosen.
        int newIndex = LoopIndex(currentRobotIndex + 1);

        // Walks forward, wrapping past the end, until it finds a robot that is available and not
        // held by the other panel.
        while (IsNotAvailable(CharacterId.mode2PCharacterIdList[newIndex]) || IsHeldByOtherPanel(CharacterId.mode2PCharacterIdList[newIndex]))
        {
            newIndex++;
            newIndex = LoopIndex(newIndex);
            Debug.Log("newIndex = " + newIndex + ", char = " + CharacterId.mode2PCharacterIdList[newIndex] + ", IsNotAvailable = " + IsNotAvailable(CharacterId.mode2PCharacterIdList[newIndex]));
        }

        SetIndex(newIndex);
    }

    /// <summary>
    /// Any negative index maps to the last index and any index past the end maps to 0. With 8
    /// robots, -1 gives 7 and 8 gives 0.
    /// </summary>
    private int LoopIndex(int index)
    {
        if (index < 0) index = CharacterId.mode2PCharacterIdList.Count - 1;
        if (index > CharacterId.mode2PCharacterIdList.Count - 1) index = 0;
        return index;
    }

    /// <summary>
    /// Only when canOtherRobotBeSame is false does the other panel's robot count as taken.
    /// </summary>
    private bool IsHeldByOtherPanel(string robotId)
    {
        // When canOtherRobotBeSame is true, otherRobot is never read, so no other panel needs to
        // be linked.
        return !canOtherRobotBeSame && otherRobot.CurrentRobotId == robotId;
    }

    private bool IsRobotLocked(string robotId)
    {
        return !ownedRobotList.Contains(robotId);
    }

    public string CurrentRobotId
    {
        get
        {
            if (currentRobotIndex < 0)
            {
                return string.Empty;
            }

            return CharacterId.mode2PCharacterIdList[currentRobotIndex];
        }
    }

    public bool IsCurrentRobotLocked
    {
        get { return IsRobotLocked(CurrentRobotId); }
    }

    public bool IsControlledBySecondController
    {
        get { return inputController.GetInputIndex() == InputIndex.P2; }
    }

    private void HandleOnSelectButtonClick()
    {
        if (!selectButton.gameObject.GetActive()) return;

        if (ignoreSelectInput)
        {
            ignoreSelectInput = false;
            return;
        }

        // Buyable DLC opens the store instead of readying; a panel already in Ready ignores
        // select.
        if (dlcData != null)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.ShowDLC(dlcData);
        }
        else if (!IsReady)
        {
            SetCurrentState(State.Ready);
        }
    }

    private void HandleOnBackButtonClick()
    {
        if (!backButton.gameObject.GetActive()) return;

        // Back only leaves Ready; entering Choosing tells the parent the panel is no longer ready.
        if (IsReady)
        {
            SetCurrentState(State.Choosing);
        }
    }

    private void DispatchOnReadyStateChanged()
    {
        if (OnReadyStateChanged != null)
        {
            OnReadyStateChanged(IsReady);
        }
    }

    /// <summary>
    /// Both branches reset the index to -1. Enabling then forces one next-step from -1, so the
    /// panel lands on the first selectable robot.
    /// </summary>
    public void SetCanSelect(bool canSelect)
    {
        RobotRoot.SetActive(canSelect);
        UnknownSelection.SetActive(!canSelect);
        RobotData.SetActive(canSelect);

        if (!canSelect)
        {
            currentRobotIndex = -1;
        }
        else
        {
            currentRobotIndex = -1;
            forceNext = true;
            HandleOnNextButtonClick();
        }

        selectButton.gameObject.SetActive(canSelect);
        nextButton.gameObject.SetActive(canSelect);
        prevButton.gameObject.SetActive(canSelect);
    }

    /// <summary>
    /// Takes the first matching unlock category in this order, falling back to the not-available
    /// text. Each #value is filled with the tournament index, friends still needed, the DLC name or
    /// the stars needed. For example, if 3 friends are needed and 1 has been played with, it shows
    /// 2.
    /// </summary>
    private string GetUnlockReason(string characterId)
    {
        string unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_not_available");
        if (CharacterId.mode1PCharacterIdList.Contains(characterId))
        {
            
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_tournaments");
            TournamentData tournamentForRobotUnlock = TournamentDatabase.GetTournamentForRobotUnlock(characterId);
            unlockReason = unlockReason.Replace("#value", tournamentForRobotUnlock.index.ToString());

        }
        else if (CharacterId.unlockOnTournamentsComplete.Contains(characterId))
        {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_all_tournaments");
        }
        else if (QuickBattleDatabase.IsRobotUnlockedInQB(characterId))
        {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_quickbattles");
        }
        else if (CharacterId.unlockOnPlayWithFriends.Contains(characterId))
        {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_mp_friends");
            var playedWithFriends = GameSaveManager.RetrieveListValue(GameSaveDataId.playedOnlineFriendList);
            int friendsNeededCount = MonoSingleton<CharacterManager>.Instance.GetFriendsCountForRobot(characterId);
            int value = friendsNeededCount - playedWithFriends.Count;
            unlockReason = unlockReason.Replace("#value", value.ToString());
        }
        else if (CharacterId.isDLC(characterId))
        {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_dlc");
            var dlcData = PersistentMonoSingleton<DLCDatabase>.Instance.GetDLCData(characterId);
            unlockReason = unlockReason.Replace("#value", dlcData.name);
        }
        else if (CharacterId.online2PRankUnlockedCharacterIdList.Contains(characterId))
        {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_reason_mp_rank"); 
            int starsNeeded = PersistentMonoSingleton<RankManager>.Instance.robotUnlocks[characterId];
            unlockReason = unlockReason.Replace("#value", starsNeeded.ToString());
        }
        return unlockReason;
    }

    /// <summary>
    /// Checks the same categories in the same order as GetUnlockReason. A robot in any listed
    /// category is available, except DLC robots off Steam, and a robot in none is unavailable.
    /// </summary>
    private bool IsNotAvailable(string robotID)
    {
        if (CharacterId.mode1PCharacterIdList.Contains(robotID))
        {
            return false;
        }
        else if (CharacterId.unlockOnTournamentsComplete.Contains(robotID))
        {
            return false;
        }
        else if (QuickBattleDatabase.IsRobotUnlockedInQB(robotID))
        {
            return false;
        }
        else if (CharacterId.unlockOnPlayWithFriends.Contains(robotID))
        {
            return false;
        }
        else if (CharacterId.isDLC(robotID))
        {
            if (GameConfig.StandalonePlatform != StandalonePlatform.Steam)
            {
                return true;
            }
            return false;
        }
        else if (CharacterId.online2PRankUnlockedCharacterIdList.Contains(robotID))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private enum State
    {
        PressA,
        Choosing,
        Ready
    }
}
