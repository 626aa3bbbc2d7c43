/*
 * Runs after a quick battle to show any unlocks the result earned, one popup at a time, and then
 * returns to the title menu. A loss goes straight to the title menu. The checks run in a fixed
 * order: the next quick battle, then this battle's robot, then two-player mode. Each popup passes
 * CheckForUnlockPopUp as its close callback, so the checks run again after it closes. Each branch
 * saves what it unlocked before showing its popup, which sends the next pass on to a later check.
 */
using UnityEngine;

public class RBQuickBattleCheckUnlockState : RBState
{	
	private UnlockedTagUIView unlockedTagUIView;
	private UnlockedRobotUIView unlockRobotUIView;

	public RBQuickBattleCheckUnlockState()
	{
	}

	public override void Enter ()
	{
		base.Enter();

		// Player one is the first entry in the player list; a dead player one means the battle was
		// lost.
		RBRobot p1Robot = (RBRobot)context.scene.model.playerManager.players[0];

		if (p1Robot.Alive)
		{
			CheckForUnlockPopUp();
		}
		else
		{
			context.scene.game.LoadScene(GameStateId.TitleMenu);
		}
	}

	private void CheckForUnlockPopUp()
	{
		int currentQuickBattleDataIndex = PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.index;
		int savedQuickBattleDataIndex = GameSaveManager.RetrieveIntValue(GameSaveDataId.currentQuickBattleIndex);

		int nextQuickBattleDataIndex = currentQuickBattleDataIndex + 1;

		bool is2PModeUnlocked = GameSaveManager.RetrieveBoolValue(GameSaveDataId.is2PModeUnlocked);
		System.Collections.Generic.List<string> ownedMPRobotIds = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList);
		string robotUnlockId = PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.robotUnlockId;
		
		// Example with five quick battles: finishing index 2 with saved index 2 gives 2 < 3 and 2
		// < 4, so index 3 is unlocked. The second test stops unlocking once the saved index
		// reaches the last battle, index 4.
		if ((savedQuickBattleDataIndex < nextQuickBattleDataIndex) && (savedQuickBattleDataIndex < QuickBattleDatabase.NumQuickBattles - 1))
		{
			// Save progress
			if (PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.index == savedQuickBattleDataIndex)
			{
				// Saved only when this battle is the furthest one reached, so replaying an earlier
				// battle leaves the saved index alone.
				GameSaveManager.StoreIntValue(GameSaveDataId.currentQuickBattleIndex, nextQuickBattleDataIndex);
			}

			QuickBattleData newQuickBattleData = QuickBattleDatabase.RetrieveQuickBattleDataByIndex(nextQuickBattleDataIndex);
			ShowQuickBattleUnlockedUI(newQuickBattleData);
		}
		else if (!string.IsNullOrEmpty(robotUnlockId) && !ownedMPRobotIds.Contains(robotUnlockId))
		{
			// Unlocked before the popup opens, so on the next pass Contains is true and this
			// branch is skipped.
			RobotDataManager.UnlockMPRobot(robotUnlockId, false);
			ShowUnlockRobotUI(robotUnlockId);
		}
		else if (currentQuickBattleDataIndex == 1 && !is2PModeUnlocked)
		{
			// Clearing the battle at index 1 unlocks two-player mode, once.
			GameSaveManager.StoreBoolValue(GameSaveDataId.is2PModeUnlocked, true);
			Show2PModeUnlockedUI();
		}
		else
		{
			context.scene.game.LoadScene(GameStateId.TitleMenu);
		}
	}

	private void ShowQuickBattleUnlockedUI(QuickBattleData quickBattleData)
	{
		string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_quickbattle");
		string text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_quickbattle");

		// Indices start at zero, so index 3 is shown with the number 4.
		string quickBattleName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle") + " " + (quickBattleData.index + 1);
		text = text.Replace("#quickBattleName", quickBattleName);

		string tagText = (quickBattleData.index + 1).ToString();

		unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
		unlockedTagUIView.Show(title, text, tagText, CheckForUnlockPopUp, TagIcon.TextTag);
	}

	private void Show2PModeUnlockedUI()
	{
		string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_multiplayer_title");
		string text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_multiplayer");

		unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
		unlockedTagUIView.Show(title, text, string.Empty, CheckForUnlockPopUp, TagIcon.Multiplayer);
	}

	private void ShowUnlockRobotUI(string robotId)
	{
		CharacterProperties robotCharacter = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotId);
		unlockRobotUIView = UIMenu.IntantiateUIMenu<UnlockedRobotUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedRobotUIViewPrefab);
		unlockRobotUIView.Show(robotCharacter, CheckForUnlockPopUp);
	}
}
