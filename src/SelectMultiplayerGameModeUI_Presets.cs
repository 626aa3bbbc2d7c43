/*
 * Groups the six mode buttons and initialises each one with its MPModeOption and an unlock flag
 * from the matching MPGameModeDatabase entry. Every button's click is funnelled into a single
 * OnPresetSelected event. Online matches that are not friend battles use each mode's online unlock
 * flag; local play and friend battles use the local flag. Each Init adds one more set of handlers,
 * so a second call would raise OnPresetSelected twice per click.
 */
using System;
using UnityEngine;

public class SelectMultiplayerGameModeUI_Presets : MonoBehaviour
{
    public event Action<MPModeOption> OnPresetSelected;

    public SelectMultiplayerGameModeUI_ModeButton bestOfThreeModeButton;
    public SelectMultiplayerGameModeUI_ModeButton bestOfFiveModeButton;
    public SelectMultiplayerGameModeUI_ModeButton bareBonesModeButton;
    public SelectMultiplayerGameModeUI_ModeButton cashBonanzaModeButton;
    public SelectMultiplayerGameModeUI_ModeButton fastNFuriousModeButton;
    public SelectMultiplayerGameModeUI_ModeButton allForOneModeButton;
    
    public void Init()
    {
        // The lookups use fixed string ids that must match MPGameModeDatabase entries; each id
        // pairs with the MPModeOption of the same name below.
        MPGameModeData bestOfThreeGameMode = MPGameModeDatabase.RetrieveMPGameModeData("BestOfThree");
        MPGameModeData bestOfFiveGameMode = MPGameModeDatabase.RetrieveMPGameModeData("BestOfFive");
        MPGameModeData bareBonesGameMode = MPGameModeDatabase.RetrieveMPGameModeData("BareBones");
        MPGameModeData cashBonanzaGameMode = MPGameModeDatabase.RetrieveMPGameModeData("CashBonanza");
        MPGameModeData fastNFuriousGameMode = MPGameModeDatabase.RetrieveMPGameModeData("FastNFurious");
        MPGameModeData allForOneGameMode = MPGameModeDatabase.RetrieveMPGameModeData("AllForOne");

        // For example, an online friend battle falls to the else branch, so a mode that is locked
        // online but unlocked locally can be selected there.
        if (PersistentMonoSingleton<Main>.Instance.isOnline && !PersistentMonoSingleton<Main>.Instance.isFriendBattle)
        {
            bestOfThreeModeButton.Init(MPModeOption.BestOfThree, bestOfThreeGameMode.isUnlockedOnline);
            bestOfFiveModeButton.Init(MPModeOption.BestOfFive, bestOfFiveGameMode.isUnlockedOnline);
            bareBonesModeButton.Init(MPModeOption.BareBones, bareBonesGameMode.isUnlockedOnline);
            cashBonanzaModeButton.Init(MPModeOption.CashBonanza, cashBonanzaGameMode.isUnlockedOnline);
            fastNFuriousModeButton.Init(MPModeOption.FastNFurious, fastNFuriousGameMode.isUnlockedOnline);
            allForOneModeButton.Init(MPModeOption.AllForOne, allForOneGameMode.isUnlockedOnline);
        }
        else
        { 
            bestOfThreeModeButton.Init(MPModeOption.BestOfThree, bestOfThreeGameMode.isUnlockedLocal);
            bestOfFiveModeButton.Init(MPModeOption.BestOfFive, bestOfFiveGameMode.isUnlockedLocal);
            bareBonesModeButton.Init(MPModeOption.BareBones, bareBonesGameMode.isUnlockedLocal);
            cashBonanzaModeButton.Init(MPModeOption.CashBonanza, cashBonanzaGameMode.isUnlockedLocal);
            fastNFuriousModeButton.Init(MPModeOption.FastNFurious, fastNFuriousGameMode.isUnlockedLocal);
            allForOneModeButton.Init(MPModeOption.AllForOne, allForOneGameMode.isUnlockedLocal);
        }

        AddListeners();
    }

    private void AddListeners()
    {
        // All six buttons share one handler, since the chosen option arrives as the event
        // argument.
        bestOfThreeModeButton.OnModeButtonClick += HandleOnModeButtonClick;
        bestOfFiveModeButton.OnModeButtonClick += HandleOnModeButtonClick;
        bareBonesModeButton.OnModeButtonClick += HandleOnModeButtonClick;
        cashBonanzaModeButton.OnModeButtonClick += HandleOnModeButtonClick;
        fastNFuriousModeButton.OnModeButtonClick += HandleOnModeButtonClick;
        allForOneModeButton.OnModeButtonClick += HandleOnModeButtonClick;
    }

    private void RemoveListeners()
    {
        bestOfThreeModeButton.OnModeButtonClick -= HandleOnModeButtonClick;
        bestOfFiveModeButton.OnModeButtonClick -= HandleOnModeButtonClick;
        bareBonesModeButton.OnModeButtonClick -= HandleOnModeButtonClick;
        cashBonanzaModeButton.OnModeButtonClick -= HandleOnModeButtonClick;
        fastNFuriousModeButton.OnModeButtonClick -= HandleOnModeButtonClick;
        allForOneModeButton.OnModeButtonClick -= HandleOnModeButtonClick;
    }
    
    /// <summary>
    /// Passes the option through unchanged; with no subscriber the click is dropped.
    /// </summary>
    private void HandleOnModeButtonClick(MPModeOption optionSet)
    {
        if (OnPresetSelected != null)
        {
            OnPresetSelected(optionSet);
        }
    }

    public void HandleOnInputModeChange(InputMode inputMode)
    {
        if (inputMode == InputMode.Gamepad)
        {
            
        }
    }
}
