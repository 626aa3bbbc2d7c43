/*
 * Opening battle state that waits 0.75 seconds and then either moves straight to RBMulliganState
 * or first shows one message. Enter picks the message from the tutorial setting and from a saved
 * flag for hidden-hand mode, and Reason shows it once the delay has passed. When the hidden-hand
 * overlay closes, the flag is saved, the overlay is destroyed and the state changes. Exit unhooks
 * the close handler in case the state is left while the overlay is still open.
 */
using UnityEngine;

public class RBIntroState : RBState
{	
	private NewCardMessageOverlay hiddenModeMessageBox;

	/// <summary>
	/// Seconds in the state before Reason acts; set in Enter.
	/// </summary>
	private float time;
	
	private bool showMessage;
	/// <summary>
	/// Set on the first pass after the delay, because Reason runs again and would otherwise create
	/// the overlay every time.
	/// </summary>
	private bool hasShownMessage;
	private bool showHiddenModeMessage;
	private bool showTutorialMessage;

	public RBIntroState()
	{
	}

	public override void Enter ()
	{
		time = 0.75f;
		
		RBRobot p1Robot = (RBRobot)context.turnManager.currentRound.NextTurnOwner;
		RBRobot p2Robot = (RBRobot)context.turnManager.currentRound.CurrentTurnOwner;
		
		if (PersistentMonoSingleton<Main>.Instance.useTutorial)
		{
			showMessage = true;
			hasShownMessage = false;
			showHiddenModeMessage = false;
			showTutorialMessage = true;
		}
		else if (PersistentMonoSingleton<Main>.Instance.IsAIHandHidden) 
		{
			// Once this is stored, later hidden-hand battles skip the overlay; the flags are then
			// left as they are.
			bool hasShown = GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasShownBackCard);
			
			if (!hasShown)
			{
				showMessage = true;
				hasShownMessage = false;
				showHiddenModeMessage = true;
				showTutorialMessage = false;
			}
		}
		
		base.Enter();
	}
	
	public override void Exit ()
	{	
		if (hiddenModeMessageBox != null)
		{
			hiddenModeMessageBox.OnEnd -= OnHiddenModeOverlayClose;
		}

		base.Exit();
	}
	
	public override void Reason ()
	{	
		if (elapsedTimeInState > time)
		{
			if (showMessage)
			{
				if (!hasShownMessage)
				{
					hasShownMessage = true;
					
					if (showTutorialMessage)
					{
						showTutorialIntroMessage();
					}
					else if (showHiddenModeMessage)
					{
						ShowHiddenHandModeOverlay();
					}
				}
			}
			else
			{
				EndState();
			}
		}

		base.Reason ();
	}

	private void showTutorialIntroMessage()
	{
		// The tutorial case shows nothing here and goes straight to the mulligan.
		EndState();
	}

	private void ShowHiddenHandModeOverlay()
	{
		string title = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_card_back_popup_title").ToUpper();
		string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_card_back_popup_desc").ToUpper();

		hiddenModeMessageBox = UIMenu.IntantiateUIMenu<NewCardMessageOverlay>(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.newCardMessageOverlayPrefab);
		hiddenModeMessageBox.Init();
		hiddenModeMessageBox.ShowMessage(title, message, null, true);
		hiddenModeMessageBox.OnEnd += OnHiddenModeOverlayClose;
	}

	private void OnHiddenModeOverlayClose()
	{
		hiddenModeMessageBox.OnEnd -= OnHiddenModeOverlayClose;
		// Saved before the state changes, so the overlay appears only on the first hidden-hand
		// battle.
		GameSaveManager.StoreBoolValue(GameSaveDataId.hasShownBackCard, true);
		Object.Destroy(hiddenModeMessageBox.gameObject);
		EndState();
	}

	private void EndState()
	{
		context.StateMachine.ChangeState("RBMulliganState");
	}
}
