/*
 * Shows the end-of-battle result and then chooses the next state by game mode. In multiplayer,
 * Enter counts the battle unless it was a draw, reverses the turn order for the next battle, and
 * records the winner's win and cash. In single player, once the AI's health reaches zero it
 * records tournament kills and checks achievements. It then opens either the draw view or the
 * result view, sends analytics, and waits for that view's OnEnd, which OnResultUIEnd uses to route
 * onward. Online, Reason shows a 20-second countdown and presses continue when it runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class RBResultsState : RBState
{
	/// <summary>
	/// Only one of the two views is created per visit, chosen by IsDraw; the other stays null.
	/// </summary>
	public BattleResultUIView battleResultUIView;
	public BattleResultDrawUIView battleResultDrawUIView;

	public RBResultsState()
	{
	}

	public override void Enter ()
	{
		base.Enter();

		context.scene.controller.cursor.SetActive(false);

		UpdateRobotPropertiesFromBattle();
		
		RBRobot p1Robot = (RBRobot)context.scene.model.playerManager.players[0];
		RBRobot p2Robot = (RBRobot)context.scene.model.playerManager.players[1];

		if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
		{
			if(!IsDraw(p1Robot, p2Robot))
			{
				// A draw does not advance battleIndex, so after a draw IsLastBattle needs one more
				// battle.
				context.scene.game.versusMatch.battleIndex++;
			}

			// With two players, reversing swaps who moves first in the next battle.
			context.scene.game.battleConfig.turnOrder.Reverse();

			CalculateWinsAndCash(p1Robot, p2Robot);
		}
		else
		{
			// In single player, the non-AI robot is taken as the winner side and the AI robot as
			// the one whose health is checked.
			RBRobot dominantRobot = (p1Robot.robot.isAI) ? p2Robot : p1Robot;
			RBRobot loserRobot = (p1Robot.robot.isAI) ? p1Robot : p2Robot;

			// Kill counts and achievements apply only when the AI robot is out of health; a player
			// loss skips them.
			if(loserRobot.robot.Health <= 0)
			{
				if (PersistentMonoSingleton<Main>.Instance.currentGameMode == GameMode.Tournament)
				{
					PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaNumKills++;

					// An extra counter for beating the robot stored as the winner's arch enemy.
					if (dominantRobot.robot.archEnemyId == loserRobot.robot.arenaRobotId)
					{
						PersistentMonoSingleton<Main>.Instance.currentTournament.numArchEnemyKills++;
						Debug.Log("Arch enemy kills: " + PersistentMonoSingleton<Main>.Instance.currentTournament.numArchEnemyKills);
					}
				}

				// Battles in a tutorial tournament earn none of these achievements.
				if (!PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial)
				{
					// Check Fast Action Achievement
					if (context.turnManager.RoundIndex < Achievements.FastAction.value)
					{
						// Unlocks when the battle ended before round index FastAction.value.
						PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.FastAction, dominantRobot);
					}

					// Check Fully Charged Achievement
					if (dominantRobot.lowestFuelAttackTokenUsed >= Achievements.FullyCharged.value)
					{
						// Needs the smallest fuel attack token the winner used to be at least
						// FullyCharged.value.
						PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.FullyCharged, dominantRobot);
					}

					// Check Didn't Break A Sweat Achievement
					PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.DidntBreakASweat, null);
				}
			}
		}
		// Passed to the result view only; the draw view takes just the context.
		bool isQuickBattle = PersistentMonoSingleton<Main>.Instance.IsQuickBattle;

		// A draw means both robots are dead; if only one is dead it is a normal win or loss.
		if (IsDraw(p1Robot, p2Robot))
		{
			battleResultDrawUIView = UIMenu.IntantiateUIMenu<BattleResultDrawUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.battleResultDrawUIViewPrefab);
			battleResultDrawUIView.Show(context);
			battleResultDrawUIView.OnEnd += OnResultUIEnd;
		}
		else
		{
			battleResultUIView = UIMenu.IntantiateUIMenu<BattleResultUIView>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.battleResultUIViewPrefab);
			battleResultUIView.Show(context, isQuickBattle);
			battleResultUIView.OnEnd += OnResultUIEnd;
		}

		SendEventList(p1Robot, p2Robot);
		// Photon network statistics are logged for every result, online or local.
		Debug.Log("RESENT RELIABLE COMMANDS: " + PhotonNetwork.ResentReliableCommands);
		Debug.Log("PACKET LOSS BY CRC CHECK: " + PhotonNetwork.PacketLossByCrcCheck);
	}

	public override void Exit ()
	{
		if (battleResultUIView != null)
		{
			battleResultUIView.OnEnd -= OnResultUIEnd;
		}

		if (battleResultDrawUIView != null)
		{
			battleResultDrawUIView.OnEnd -= OnResultUIEnd;
		}
		
		base.Exit ();
	}

	public override void Reason ()
	{	
		base.Reason();
		
		// Offline there is no timeout; the player has to press continue.
		if (PersistentMonoSingleton<Main>.Instance.isOnline)
		{	
			// A draw shows the draw view, which has the same label and button.
			UnityEngine.UI.Text timeLabel = battleResultUIView != null ? battleResultUIView.timeLabel : battleResultDrawUIView.timeLabel;
			CustomUI.UIButton continueButton = battleResultUIView != null ? battleResultUIView.continueButton : battleResultDrawUIView.continueButton;
			if(elapsedTimeInState > 20f)
			{
				// After 20 seconds online, the continue button is pressed automatically.
				continueButton.onButtonClick();
			}
			else
			{		
				// Example: after 7.4 seconds the label shows FloorToInt(12.6) = 12.
				int countDown = Mathf.FloorToInt(20f - elapsedTimeInState);
				timeLabel.text = countDown.ToString();	
			}
		}
	}

	private void SendEventList(RBRobot p1Robot, RBRobot p2Robot)
	{
		if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
		{
			// Enter has already counted this battle unless it was a draw.
			int battleCounter = context.scene.game.versusMatch.battleIndex;
			int totalBattles = context.scene.game.versusMatch.versusConfig.modeOption.numBattles;

			RRobot firstPlayer = context.scene.game.battleConfig.turnOrder[0].Robot;
			RRobot secondPlayer = context.scene.game.battleConfig.turnOrder[1].Robot;

			RRobot winner = context.scene.model.playerManager.winner.robot;

			// Compares object references against whoever is first in turnOrder, which Enter has
			// already reversed.
			string firstTurnWinner = ((object)winner == (object)firstPlayer) ? EventParameterValue.Turn1Player : EventParameterValue.Turn2Player;

			if (PersistentMonoSingleton<Main>.Instance.isOnline)
			{
				RBOnlineUserController userController = (RBOnlineUserController) p1Robot.Controller;

				// Online, only the host's client sends these events.
				if (userController.IsHost)
				{
					// Equal health is reported as a P2 win.
					string outcome = p1Robot.robot.Health > p2Robot.robot.Health? "OnlineP1Wins" : "OnlineP2Wins";
					AnalyticsEventManager.SendEvent(EventId.EndMPBattle, 
					                                EventParameterId.NoBattles, totalBattles, 
					                                EventParameterId.BattleCount, battleCounter,
					                                EventParameterId.Outcome, outcome);
					AnalyticsEventManager.SendEvent(EventId.Winner, 
					                                EventParameterId.Player, firstTurnWinner, 
					                                EventParameterId.Outcome, outcome);
				}
			}
			else
			{
				string outcome = p1Robot.robot.Health > p2Robot.robot.Health? "LocalP1Wins" : "LocalP2Wins";
				AnalyticsEventManager.SendEvent(EventId.EndMPBattle, 
				                                EventParameterId.NoBattles, totalBattles, 
				                                EventParameterId.BattleCount, battleCounter,
				                                EventParameterId.Outcome, outcome);
				AnalyticsEventManager.SendEvent(EventId.Winner, 
				                                EventParameterId.Player, firstTurnWinner, 
				                                EventParameterId.Outcome, outcome);
			}
		}
		else
		{
			string tournamentIndexValue = "T" + PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index.ToString();
			string arenaIndexValue = tournamentIndexValue + "_A" + PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaIndex;
			// Replaced in every branch below before it is sent.
			string outcomeValue = "Win";

			Dictionary<string, object> eventPropertyList = new Dictionary<string, object>();
			eventPropertyList.Add(EventParameterId.BattleCount, PersistentMonoSingleton<Main>.Instance.currentBattleIndex);
			eventPropertyList.Add(EventParameterId.ArenaBattleNo, PersistentMonoSingleton<Main>.Instance.currentTournament.currentArenaBattleIndex);
			eventPropertyList.Add(EventParameterId.TournamentIndex, tournamentIndexValue);
			eventPropertyList.Add(EventParameterId.ArenaIndex, arenaIndexValue);
			
			if (IsDraw(p1Robot, p2Robot))
			{
				outcomeValue = "Draw";
				AnalyticsEventManager.SendEvent(EventId.DrawBattle, eventPropertyList);
			}
			else if(p1Robot.robot.Health > p2Robot.robot.Health)
			{
				outcomeValue = "Win";
				AnalyticsEventManager.SendEvent(EventId.WinBattle, eventPropertyList);
				UpdateWonBattlesAchievementProgress(p1Robot);
			}
			else
			{
				outcomeValue = "Lose";
				AnalyticsEventManager.SendEvent(EventId.LoseBattle, eventPropertyList);
			}

			// Outcome is added after the per-result event, so only EndBattle carries it.
			eventPropertyList.Add(EventParameterId.Outcome, outcomeValue);
			AnalyticsEventManager.SendEvent(EventId.EndBattle, eventPropertyList);
		}
	}

	private void UpdateWonBattlesAchievementProgress(RBRobot robot)
	{
		foreach (AchievementData achievementData in Achievements.WonBattlesAchievementList)
		{
			// Each won-battles achievement moves forward by one for each single-player win.
			PersistentMonoSingleton<PlatformManager>.Instance.UpdateAchievementProgress(achievementData, 1, robot);
		}

		PersistentMonoSingleton<PlatformManager>.Instance.UpdateStatValue("WonBattles", 1, true, robot);
	}

	private void OnResultUIEnd()
	{
		// Both views are unhooked first, so a later OnEnd from the same view causes no second
		// state change.
		if (battleResultUIView != null)
		{
			battleResultUIView.OnEnd -= OnResultUIEnd;
		}
		
		if(battleResultDrawUIView != null)
		{
			battleResultDrawUIView.OnEnd -= OnResultUIEnd;
		}

		// Quick battle and tutorial are tested before isMultiplayer, and any other mode goes back
		// to the map state.
		if (PersistentMonoSingleton<Main>.Instance.currentGameMode == GameMode.QuickBattle)
		{
			context.StateMachine.ChangeState("RBQuickBattleModeResultsState");
		}
		else if (PersistentMonoSingleton<Main>.Instance.currentGameMode == GameMode.Tutorial)
		{
			context.StateMachine.ChangeState("RBTutorialModeResultsState");
		}
		else if (PersistentMonoSingleton<Main>.Instance.isMultiplayer)
		{
			Debug.Log("Automatic Win: " + IsAutomaticWin());
			Debug.Log("Last Battle: " + IsLastBattle());

			// The match ends early once a player holds a majority of battles, or after the last
			// battle.
			if (IsAutomaticWin() || IsLastBattle())
			{
				context.StateMachine.ChangeState("RBVersusBattleEndState");
			}
			else if (PersistentMonoSingleton<Main>.Instance.isOnline)
			{
				context.StateMachine.ChangeState("RBOnline2PModeResultState");
			}
			else
			{
				context.StateMachine.ChangeState("RBLocal2PModeResultState");
			}
		}
		else
		{
			context.scene.State.TransitionToMapState();
		}
	}

	private bool IsAutomaticWin()
	{
		VersusMatch versusBattle = context.scene.game.versusMatch;
		
		MPModeOption modeOption = versusBattle.versusConfig.modeOption;

		// In money mode only the battle count can end the match.
		if (modeOption.winRule == MultiplayerWinRule.Money)
		{
			return false;
		}

		// A majority of battles: 5 battles need CeilToInt(2.5) = 3 wins, and 4 battles need 2.
		int numBattlesToWin = Mathf.CeilToInt(modeOption.numBattles / 2f);

		return (versusBattle.p1NumWins >= numBattlesToWin || versusBattle.p2NumWins >= numBattlesToWin);
	}

	private bool IsDraw(RBRobot p1Robot, RBRobot p2Robot)
	{
		return (!p1Robot.Alive && !p2Robot.Alive);
	}

	private bool IsLastBattle()
	{
		VersusMatch versusBattle = context.scene.game.versusMatch;
		MPModeOption modeOption = versusBattle.versusConfig.modeOption;
		
		return (versusBattle.battleIndex >= modeOption.numBattles);
	}

	private void CalculateWinsAndCash(RBRobot p1Robot, RBRobot p2Robot)
	{
		if (!IsDraw(p1Robot, p2Robot))
		{
			if (p1Robot.robot.Health > p2Robot.robot.Health)
			{
				context.scene.game.versusMatch.p1NumWins++;
				// Cash is stored only for the battle's winner, taken from that robot's Money at
				// this point.
				context.scene.game.versusMatch.p1Cash = p1Robot.Money;
			}
			else
			{
				context.scene.game.versusMatch.p2NumWins++;
				context.scene.game.versusMatch.p2Cash = p2Robot.Money;
			}
			
		}
	}
}
