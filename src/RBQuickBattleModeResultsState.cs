/*
 * Ends a quick battle by computing a star rank, raising and saving the overall battle counter, and
 * sending win or loss analytics. Winning the last quick battle opens a game-complete screen and
 * unlocks an achievement, and the state moves to RBQuickBattleCheckUnlockState when that screen
 * closes. Any other result moves there at once. Exit unhooks the screen's close handler if the
 * state is left before then.
 */
using UnityEngine;

public class RBQuickBattleModeResultsState : RBState
{
	private RBRobot p1Robot;
	private RBRobot p2Robot;
	private GameCompleteUIView gameCompleteUIView;

	public RBQuickBattleModeResultsState()
	{
	}

	public override void Enter()
	{
		base.Enter();

		EndBattle();
	}

	public override void Exit()
	{
		if (gameCompleteUIView != null)
		{
			gameCompleteUIView.OnMenuClosed -= HandleOnGameCompleteMenuClosed;
		}
		
		base.Exit();
	}

	private void EndBattle()
	{
		RBRobot p1Robot = (RBRobot)context.scene.model.playerManager.players[0];
		RBRobot p2Robot = (RBRobot)context.scene.model.playerManager.players[1];
		int currentQuickBattleIndex = PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.index;

		// Analytics id such as QB0 for the first quick battle.
		string index = "QB" + currentQuickBattleIndex.ToString();

		// The opponent's health is passed negated; the scoring itself is left to
		// CalculateQuickBattleRank.
		int numStars = QuickBattleData.CalculateQuickBattleRank(currentQuickBattleIndex, p1Robot.robot.Health, p1Robot.robot.maxHealth, -p2Robot.robot.Health);
		bool p1Win = p1Robot.Alive;

		// Counts every battle, won or lost, and persists the new value immediately.
		PersistentMonoSingleton<Main>.Instance.currentBattleIndex++;
		GameSaveManager.StoreIntValue(GameSaveDataId.currentBattleIndex, PersistentMonoSingleton<Main>.Instance.currentBattleIndex);			

		if (p1Win)
		{
			AnalyticsEventManager.SendEvent(EventId.WinQuickBattle, EventParameterId.QuickBattleIndex, index, EventParameterId.Stars, numStars);
			AnalyticsEventManager.SendEvent(EventId.EndQuickBattle, EventParameterId.QuickBattleIndex, index, EventParameterId.Outcome, "Win");
		}
		else
		{
			AnalyticsEventManager.SendEvent(EventId.LoseQuickBattle, EventParameterId.QuickBattleIndex, index);
			AnalyticsEventManager.SendEvent(EventId.EndQuickBattle, EventParameterId.QuickBattleIndex, index, EventParameterId.Outcome, "Lose");
		}

		// Only the highest index, NumQuickBattles - 1, counts as the last battle.
		if (p1Win && (PersistentMonoSingleton<Main>.Instance.currentQuickBattleData.index == QuickBattleDatabase.NumQuickBattles - 1))
		{
			ShowGameCompleteUI();
			PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.QuickBattleMaster, null);
		}
		else
		{
			context.StateMachine.ChangeState("RBQuickBattleCheckUnlockState");
		}
	}

	private void ShowGameCompleteUI()
	{
		gameCompleteUIView = UIMenu.IntantiateUIMenu<GameCompleteUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.gameCompleteUIViewPrefab);
		gameCompleteUIView.Show(true);
		gameCompleteUIView.OnMenuClosed += HandleOnGameCompleteMenuClosed;
	}

	private void HandleOnGameCompleteMenuClosed()
	{
		// Unhooked before the state changes, so the handler runs once.
		gameCompleteUIView.OnMenuClosed -= HandleOnGameCompleteMenuClosed;
		context.StateMachine.ChangeState("RBQuickBattleCheckUnlockState");
	}
}
