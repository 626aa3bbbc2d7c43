/*
 * Finishes the tutorial by unlocking quick battle mode, with a popup, the first time through.
 * Closing the popup runs the check again, and because the flag is now set, the title menu loads.
 * Later tutorial runs go straight to the title menu.
 */
using UnityEngine;

public class RBTutorialCheckUnlockState : RBState
{	
	private UnlockedUIView unlockedUIView;

	public RBTutorialCheckUnlockState()
	{
	}

	public override void Enter ()
	{
		base.Enter();
		
		CheckForUnlockPopUp();
	}

	private void CheckForUnlockPopUp()
	{
		bool isQuickBattleModeUnlocked = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isQuickBattleModeUnlocked);

		if (!isQuickBattleModeUnlocked)
		{
			// Saved before the popup so the check that runs when it closes takes the else branch.
			GameSaveManager.StoreBoolValue(GameSaveDataId.isQuickBattleModeUnlocked, true);
			ShowQuickBattleModeUnlockedUI();
		}
		else
		{
			context.scene.game.LoadScene(GameStateId.TitleMenu);
		}
	}
	
	private void ShowQuickBattleModeUnlockedUI()
	{
		string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlocked");
		string text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_quickbattle_mode");
		
		unlockedUIView = UIMenu.IntantiateUIMenu<UnlockedUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedUIView);
		unlockedUIView.Show(title, text, CheckForUnlockPopUp);
	}
}
