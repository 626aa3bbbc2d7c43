/*
 * Shows one robot from the two-player roster at a time and lets the player cycle through it with
 * previous and next buttons. Init builds the owned ID list from the save and the platform
 * settings, then selects Sentry. Every index change goes through SetIndex, which wraps the index,
 * swaps in the robot's model, updates the name, lock pad and unlock reason, and raises
 * OnRobotChange with the ID and its locked flag. Locked robots are still shown, but robots that
 * IsNotAvailable rejects are skipped when cycling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CustomUI;
using TMPro;
using UnityEngine.UI;

public class QuickBattleSelectRobotUI_RobotUIView : MonoBehaviour {
    public event Action<string, bool> OnRobotChange;
    public event Action<bool> OnReadyStateChanged;

    public Text robotNameLabel;

    public GameObject unlockReasonTag;
    public Text unlockReasonText;

    public GameObject lockPad;

    public Transform defaultRobot;

    public UIPadButton prevButton;
    public UIPadButton nextButton;
    public UIPadButton buyButton;

    /// <summary>
    /// Set only by ShowBuyButton when the store can be opened and cleared whenever the buy button
    /// is hidden; HandleOnBuyButtonClick reads it.
    /// </summary>
    private DLCData dlcData;

    public GameObject RobotRoot;
    public GameObject RobotData;

    private int currentRobotIndex;
    /// <summary>
    /// IDs treated as owned; any roster robot missing from this list is shown as locked.
    /// </summary>
    private List<string> ownedRobotList;

    private InputController inputController;

    public void Init() {        
        this.ownedRobotList = GameSaveManager.RetrieveListValue (GameSaveDataId.ownedMPRobotIdList);
        // Sentry is added when the save lacks it, so it counts as owned.
        if (!ownedRobotList.Contains (CharacterId.Sentry)) {
            ownedRobotList.Add (CharacterId.Sentry);
        }

        if (GameConfig.unlockAllMPRobots) {
            ownedRobotList = CharacterId.mode2PCharacterIdList;
        }

        if (GameConfig.StandalonePlatform == StandalonePlatform.Playstation) {
            // On PlayStation the IDs in unlockOnPlayWithFriends are added to the owned list as
            // well.
            ownedRobotList.AddRange (CharacterId.unlockOnPlayWithFriends);
        }

        UiTextButton buyButtonLabel = buyButton.GetComponentInChildren<UiTextButton> (true);
        buyButtonLabel.SetText (MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_buy").ToUpper ());

        SelectSentryRobot ();
        AddButtonListeners ();
    }

    private void AddButtonListeners() {
        RemoveButtonListeners ();

        prevButton.OnClick += HandleOnPrevButtonClick;
        nextButton.OnClick += HandleOnNextButtonClick;
        buyButton.OnClick += HandleOnBuyButtonClick;
    }

    private void RemoveButtonListeners() {
        prevButton.OnClick -= HandleOnPrevButtonClick;
        nextButton.OnClick -= HandleOnNextButtonClick;
        buyButton.OnClick -= HandleOnBuyButtonClick;
    }

    public void SetInputController(InputController inputController) {
        this.inputController = inputController;

        prevButton.SetInputController (inputController);
        nextButton.SetInputController (inputController);
        buyButton.SetInputController (inputController);
    }

    public void UpdateRobotData(string characterId, bool isLocked) {
        CharacterProperties characterProperties = MonoSingleton<CharacterManager> .Instance.RetrieveCharacter(characterId);

        lockPad.SetActive (isLocked);

        InstantiateRobotUI (characterProperties, isLocked);

        // The buy button is hidden on every update so that it, and the stored DLC data, never
        // carry over from the previous robot; ShowBuyButton may turn it back on below.
        HideBuyButton();

        unlockReasonTag.SetActive (isLocked);

        if (isLocked) {
            robotNameLabel.text = "[" + MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_locked").ToUpper () + "]";
            unlockReasonText.text = GetUnlockReason (characterId).ToUpper ();

            Debug.Log ("CharacterId.isDLC(characterId) = " + CharacterId.isDLC (characterId));
            if (CharacterId.isDLC (characterId)) {
                ShowBuyButton (characterId);
            }

        } else {
            robotNameLabel.text = characterProperties.Name.ToUpper ();
        }
    }

    private void ShowBuyButton(string characterId) {
        Debug.Log ("SetLockedDLC: " + characterId);

        // The DLC data is fetched in every case but kept only when DLCDatabase.CanOpenDLCInStore
        // allows opening the store; otherwise the button stays hidden and the field stays null.
        DLCData dlcData = PersistentMonoSingleton<DLCDatabase>.Instance.GetDLCData (characterId);

        if (DLCDatabase.CanOpenDLCInStore) {
            buyButton.gameObject.SetActive (true);
            this.dlcData = dlcData;
        } else {
            HideBuyButton ();
        }            
    }

    private void HideBuyButton() {
        this.dlcData = null;
        buyButton.gameObject.SetActive (false);
    }


    public void SelectSentryRobot() {
        SetIndex (CharacterId.mode2PCharacterIdList.IndexOf (CharacterId.Sentry));
        ChangeCurrentRobot ();
    }

    public void SetIndex(int index) {
        currentRobotIndex = LoopIndex (index);

        ChangeCurrentRobot ();
    }

    private void InstantiateRobotUI (CharacterProperties character, bool isLocked) {
        // The new model is placed under the current model's parent and copies its local position,
        // rotation and scale, so it appears where the previous one stood.
        GameObject obj = character.GetVsRobot ();
        Transform objTransform = obj.transform;
        objTransform.SetParent (this.defaultRobot.parent);

        objTransform.localPosition = this.defaultRobot.localPosition;
        objTransform.localRotation = this.defaultRobot.localRotation;
        objTransform.localScale = this.defaultRobot.localScale;

        RBVSRobotLockHandler lockHandler = obj.GetComponent <RBVSRobotLockHandler> ();
        lockHandler.UpdateSpriteMaterial (isLocked);

        Animator animator = obj.GetComponent<Animator> ();
        if (animator != null) {
            // The current animation restarts at a random normalized time between 0 and 1 and plays
            // at a random speed from 0.5 to 1.2.
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo (0);
            animator.Play (stateInfo.fullPathHash, 0, UnityEngine.Random.Range (0f, 1f));
            animator.speed = UnityEngine.Random.Range (0.5f, 1.2f);
        }

        // The previous model is destroyed and the new one becomes the template for the next swap,
        // so each change replaces exactly one model.
        GameObject.Destroy (this.defaultRobot.gameObject);
        this.defaultRobot = objTransform;
    }


    private void ChangeCurrentRobot() {
        UpdateRobotData (CurrentRobotId, IsCurrentRobotLocked);

        if (OnRobotChange != null) {
            OnRobotChange (CurrentRobotId, IsCurrentRobotLocked);    
        }
    }

    private void HandleOnPrevButtonClick() {
        if (!prevButton.gameObject.GetActive ()) {
            return;
        }

        // Walks backwards, wrapping at the start, until IsNotAvailable accepts a robot: with five
        // robots where 0 and 4 are unavailable, a press from 0 tries 4 and then settles on 3.
        int prevIndex = LoopIndex (currentRobotIndex - 1);
        while (IsNotAvailable (CharacterId.mode2PCharacterIdList [prevIndex])) {
            prevIndex--;

            prevIndex = LoopIndex (prevIndex);
        }


        SetIndex (prevIndex);
    }

    private void HandleOnNextButtonClick() {
        int nextIndex = LoopIndex (currentRobotIndex + 1);
        while (IsNotAvailable (CharacterId.mode2PCharacterIdList [nextIndex])) {
            nextIndex++;

            nextIndex = LoopIndex (nextIndex);
        }

        SetIndex (nextIndex);
    }

    /// <summary>
    /// Wraps by snapping rather than by modulo: any negative index becomes the last position and
    /// any index past the end becomes 0. With ten robots, -1 and -3 both give 9, 10 gives 0, and 5
    /// stays 5. The prev and next searches only step one past either end, where this matches a true
    /// wrap.
    /// </summary>
    private int LoopIndex(int index) {
        if (index < 0) {
            index = CharacterId.mode2PCharacterIdList.Count - 1;
        }

        if (index > (CharacterId.mode2PCharacterIdList.Count - 1)) {
            index = 0;
        }

        return index;
    }

    private bool IsRobotLocked(string robotId) {
        return !ownedRobotList.Contains(robotId);
    }

    public string CurrentRobotId {
        get {
            // A negative index yields an empty ID instead of reading the list.
            if (currentRobotIndex < 0) {
                return string.Empty;
            }
            return CharacterId.mode2PCharacterIdList [currentRobotIndex];
        }
    }


    public bool IsCurrentRobotLocked {
        get {
            return IsRobotLocked (CurrentRobotId);
        }
    }

    public bool IsControlledBySecondController {
        get {
            return this.inputController.GetInputIndex () == InputIndex.P2;
        }
    }

    private void HandleOnBuyButtonClick() {
        if (!buyButton.gameObject.GetActive ()) {
            return;
        }

        if (dlcData != null) {
            PersistentMonoSingleton<PlatformManager>.Instance.ShowDLC (dlcData);
        }            
    }

    private string GetUnlockReason(string characterId) {
        // Starts from the generic not-available text and replaces it with the text of the first
        // category containing the ID, checked in the same order as IsNotAvailable; a #value
        // placeholder is filled with that category's number or name.
        string unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_unlock_reason_not_available");

        if (CharacterId.mode1PCharacterIdList.Contains(characterId)) {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_unlock_reason_tournaments");

            TournamentData tournamentData = TournamentDatabase.GetTournamentForRobotUnlock(characterId);
            unlockReason = unlockReason.Replace ("#value", tournamentData.index.ToString ());
        } else if(CharacterId.unlockOnTournamentsComplete.Contains(characterId)) {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_unlock_reason_all_tournaments");
        } else if (QuickBattleDatabase.IsRobotUnlockedInQB(characterId)) {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_unlock_reason_quickbattles");
        } else if (CharacterId.unlockOnPlayWithFriends.Contains(characterId)) {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_unlock_reason_mp_friends");

            List<string> playedFriendList = GameSaveManager.RetrieveListValue (GameSaveDataId.playedOnlineFriendList);

            int friendsCountForRobot = MonoSingleton<CharacterManager>.Instance.GetFriendsCountForRobot (characterId);
            // The number shown is the friends still needed: if the robot needs 5 and the played
            // list holds 2, the text shows 3.
            int friendsLeft = friendsCountForRobot - playedFriendList.Count;
            unlockReason = unlockReason.Replace ("#value", friendsLeft.ToString ());
        } else if (CharacterId.isDLC (characterId)) {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_unlock_reason_dlc");
            DLCData dlcData = PersistentMonoSingleton<DLCDatabase>.Instance.GetDLCData (characterId);
            unlockReason = unlockReason.Replace ("#value", dlcData.name);
        } else if(CharacterId.online2PRankUnlockedCharacterIdList.Contains(characterId)) {
            unlockReason = MonoSingleton<LocalizedTextDatabase>.Instance.Get ("rb_unlock_reason_mp_rank");

            int rankUnlockRequirement = PersistentMonoSingleton<RankManager>.Instance.robotUnlocks [characterId];
            unlockReason = unlockReason.Replace ("#value", rankUnlockRequirement.ToString ());
        }



        return unlockReason;
    }


    private bool IsNotAvailable(string robotID) {
        // Returns false when the ID is in any unlock category, so the robot can be browsed even
        // while locked. DLC robots are available only on Steam, and IDs in no category are
        // unavailable. The checks run in order, so a DLC robot that also sits in an earlier
        // category stays available on every platform.
        if (CharacterId.mode1PCharacterIdList.Contains(robotID)) {
            return false;
        } else if(CharacterId.unlockOnTournamentsComplete.Contains(robotID)) {
            return false;
        } else if (QuickBattleDatabase.IsRobotUnlockedInQB(robotID)) {
            return false;
        } else if (CharacterId.unlockOnPlayWithFriends.Contains(robotID)) {
            return false;
        } else if(CharacterId.isDLC (robotID)) {
            if (GameConfig.StandalonePlatform == StandalonePlatform.Steam) {
                return false;
            } else {
                return true;
            }
        } else if(CharacterId.online2PRankUnlockedCharacterIdList.Contains(robotID)) {
            return false;
        }

        return true;
    }
}
