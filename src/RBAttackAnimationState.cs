/*
 * Plays one attack between two robots, including every boost card that can change it. One second
 * after the state is entered, Reason calls ExecuteAttack once. ExecuteAttack resolves the
 * attacker's boost, then CheckForDefenceBoost resolves the defender's boost, then StartAttack
 * launches the attack. Each special boost shows an announce overlay, and its OnEnd handler starts
 * a coroutine that applies the effect. currentOnBoostEndAction decides where each chain continues.
 * When the attacker's onAttackEnd fires, OnAttackEnd (or the booby-trap path) settles the circuits
 * and runs EndState. EndState may show a one-time tutorial message, and MoveToNextState then
 * awards achievements and switches the battle state machine.
 */
using UnityEngine;
using CardGame;
using System.Collections;
using System.Collections.Generic;

public class RBAttackAnimationState : RBAttackSubState
{
    /// <summary>
    /// Set before ExecuteAttack runs, so Reason starts the attack sequence only once per entry into
    /// the state.
    /// </summary>
    private bool hasAttacked = false;
    /// <summary>
    /// The continuation that the X2, deflector, inverter and rewire coroutines call when they
    /// finish. An attacker boost sets it to CheckForDefenceBoost, and a defender boost sets it to
    /// StartAttack. The diversion and booby-trap paths never call it.
    /// </summary>
    private System.Action currentOnBoostEndAction = null;

	/// <summary>
	/// Coroutines take no arguments, so the chosen circuits and slot are stored here for
	/// StartInverterBoost. The attacker swaps from its defence circuit into its attack circuit, and
	/// the defender does the reverse.
	/// </summary>
	private RBCircuitLayout inverterFromCircuit = null;
	private RBCircuitLayout inverterToCircuit = null;
	private RBBoostSlot inverterBoostSlot = null;

	/// <summary>
	/// Same role as the inverter fields, read by StartRewireBoost with the same direction per side.
	/// </summary>
	private RBCircuitLayout rewireFromCircuit = null;
	private RBCircuitLayout rewireToCircuit = null;
	private RBBoostSlot rewireBoostSlot = null;

    /// <summary>
    /// Set when the defender plays a deflector. OnAttackEnd then may explode the attacker's defence
    /// circuit, and it resets that circuit.
    /// </summary>
    private bool hasUsedDeflectorBoost = false;
    /// <summary>
    /// When the defender's X2 doubles its defence circuit, StartX2Boost records the values from
    /// before the doubling here. OnAttackEnd writes them back if the attack fails. StartX2Boost
    /// also reads this flag to decide which side's circuit to double, so it must be set before that
    /// coroutine runs.
    /// </summary>
    private bool hasUsedBoostX2OnDefence = false;
    private int boostX2DefenceTopPreviousValue;
    private int boostX2DefenceBottomPreviousValue;
    /// <summary>
    /// The attack-side values are recorded before the attacker's X2 doubles them. Only
    /// StartDiversionBoost restores them, after a diversion cancels the attack.
    /// </summary>
    private bool hasUsedBoostX2OnAttack = false;
    private int boostX2AttackTopPreviousValue;
    private int boostX2AttackBottomPreviousValue;

    /// <summary>
    /// Cached in Enter from the attack definition and used by every step of the sequence.
    /// </summary>
    private RBRobot attacker = null;
    private RBRobot defender = null;
    /// <summary>
    /// Captured in Enter, before any slot is exploded or emptied during the attack. MoveToNextState
    /// can therefore still check which boosts were played. MoveToNextState guards both fields
    /// against null.
    /// </summary>
    private RBActionCard attackerBoostCard = null;
    private RBActionCard defenderBoostCard = null;

    /// <summary>
    /// Holds the most recently created announce overlay; each Show coroutine overwrites it. Exit
    /// removes all seven handlers from whichever overlay is held.
    /// </summary>
    private RBBattleBoostUIOverlay boostUIOverlay = null;

    public override void Enter()
    {
        UnityEngine.Debug.Log("RBAttackAnimationState: Enter");

        // Per-attack flags are cleared here because the same state object is entered again for
        // each attack.
        hasAttacked = false;

        hasUsedDeflectorBoost = false;
        hasUsedBoostX2OnDefence = false;
        hasUsedBoostX2OnAttack = false;

        // Cache the attacker, defender and their boost objects
        attacker = context.attackDefinition.attacker;
        defender = context.attackDefinition.defender;

        // Read once at entry, so later changes to the slots do not alter these references.
        attackerBoostCard = (RBActionCard)attacker.boostSlot.SlottedObject;
        defenderBoostCard = (RBActionCard)defender.boostSlot.SlottedObject;

        base.Enter();
    }

    /// <summary>
    /// A state change in the middle of the sequence would otherwise leave handlers calling into
    /// this object. Removing a handler that was never added is a no-op in C#, so every possible
    /// subscription is removed without checks.
    /// </summary>
    public override void Exit()
    {
        UnityEngine.Debug.Log("RBAttackAnimationState: Exit");

        // If a tutorial popup is active make sure we remove the listener
        context.context.scene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= HandleOnAttackMessageEnd;

        // Null until the first Enter, so the checks protect an Exit that comes before any attack.
        if (attacker != null)
        {
            attacker.onAttackEnd -= OnAttackEnd;
        }

        if (boostUIOverlay != null)
        {
            boostUIOverlay.OnEnd -= OnBoobyTrapBoostOverlayEnd;
            boostUIOverlay.OnEnd -= OnBoobyTrapBoostOverlayEnd_CantAttack;
            boostUIOverlay.OnEnd -= OnDiversionBoostOverlayEnd;
            boostUIOverlay.OnEnd -= OnRewireBoostOverlayEnd;
            boostUIOverlay.OnEnd -= OnInverterBoostOverlayEnd;
            boostUIOverlay.OnEnd -= OnDeflectorBoostOverlayEnd;
            boostUIOverlay.OnEnd -= OnX2BoostOverlayEnd;
        }

        if (defender != null)
        {
            defender.onAttackEnd -= OnAttackEnd_BoobyTrapBoost;
        }

        // Exit base state
        base.Exit();
    }

    /// <summary>
    /// elapsedTimeInState comes from the base state; the one-second delay gives the attack screen
    /// time to appear before the boosts play.
    /// </summary>
    public override void Reason()
    {

        if (hasAttacked == false && elapsedTimeInState > 1f)
		{
			hasAttacked = true;
			ExecuteAttack();
		}

		base.Reason();
	}

    /// <summary>
    /// Handles the attacker's boost, then either defers the defender check through
    /// currentOnBoostEndAction or calls it directly.
    /// </summary>
    private void ExecuteAttack()
    {
        // Stays false when the slot is empty or the boost has no deferred effect, so the defender
        // is checked straight away at the end.
        bool isCheckingForDefenceBoost = false;

        if (attacker.boostSlot.IsEmpty == false)
        {
            RBActionCard boostCard = (RBActionCard)attacker.boostSlot.SlottedObject;
            // A no-fuel boost flagged as defence does nothing when the attacker plays it, so it is
            // exploded and removed. boostCard still refers to the card, so the checks and
            // analytics below still run with it.
            if (boostCard.IsNoFuelBoostCard())
            {
                RBNoFuelBoostCard noFuelBoostCard = (RBNoFuelBoostCard)boostCard;
                if (noFuelBoostCard.isDefence)
                {
                    attacker.boostSlot.Explode();
                    attacker.boostSlot.Empty();
                }
            }
			
            // Only X2, inverter and rewire act on the attacker's side. Any other card falls
            // through to analytics and an immediate defender check.
            if(boostCard.IsBoostX2())
            {
				isCheckingForDefenceBoost = true;
                hasUsedBoostX2OnAttack = true;
                currentOnBoostEndAction = CheckForDefenceBoost;
                MonoBehaviourProxy.Instance.StartCoroutine(ShowX2BoostOverlay());
            }
			else if( boostCard.IsInverterBoost() )
			{
				isCheckingForDefenceBoost = true;
                currentOnBoostEndAction = CheckForDefenceBoost;

				// On the attacking side the inverter moves the defence circuit's values into the
				// attack circuit.
				inverterFromCircuit = attacker.defenceCircuit;
				inverterToCircuit = attacker.attackCircuit;
				inverterBoostSlot = attacker.boostSlot;
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.AdvancedTactics, this.attacker);

				MonoBehaviourProxy.Instance.StartCoroutine(ShowInverterBoostOverlay());
			}
			else if( boostCard.IsRewireBoost() )
			{
				isCheckingForDefenceBoost = true;
                currentOnBoostEndAction = CheckForDefenceBoost;

				// The rewire uses the same direction; UseRewireBoostCard gives the two higher
				// values to the attack circuit.
				rewireFromCircuit = attacker.defenceCircuit;
				rewireToCircuit = attacker.attackCircuit;
				rewireBoostSlot = attacker.boostSlot;

				MonoBehaviourProxy.Instance.StartCoroutine(ShowRewireBoostOverlay());
			}

            // Analytics
            if (boostCard.IsStandardBoostCard())
            {
                // Standard boosts are counted with one event, while special boosts send their card
                // type as a parameter.
                AnalyticsEventManager.SendEvent(EventId.AttackWithBoost);
            }
            else
            {
                // Send analytics on which special boost that has been played
                AnalyticsEventManager.SendEvent(EventId.AttackWithSB, EventParameterId.SpecialBoostID, boostCard.cardType.ToString());
            }

		}
        else
		{
			// No boost card
            AnalyticsEventManager.SendEvent(EventId.AttackWithoutBoost);
		}

		// Every deferring branch above sets currentOnBoostEndAction to this method instead, so the
		// defender is checked exactly once on each path.
		if(isCheckingForDefenceBoost == false)
		{
			CheckForDefenceBoost();
		}
    }

	/// <summary>
	/// Resolves the defender's boost and decides whether the attack launches now or after an
	/// overlay sequence. A booby trap is not handled here; it acts later, in OnAttackEnd, after the
	/// attack has resolved.
	/// </summary>
	private void CheckForDefenceBoost()
	{
		// Cleared by every special defensive boost so that StartAttack runs later, from
		// currentOnBoostEndAction.
		bool isLaunchingAttack = true;

        if (defender.boostSlot.IsEmpty == false)
        {
            RBActionCard boostCard = (RBActionCard)defender.boostSlot.SlottedObject;

            // A diversion still sets StartAttack as the continuation, but StartDiversionBoost
            // never calls it. Instead it cancels the attack and ends the state itself.
            if (boostCard.IsDiversionBoost())
            {
                isLaunchingAttack = false;
                currentOnBoostEndAction = StartAttack;
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.OverHere, this.defender);
                MonoBehaviourProxy.Instance.StartCoroutine(ShowDiversionBoostOverlay());
            }
			else if( boostCard.IsDeflectorBoost() )
			{
				isLaunchingAttack = false;
                hasUsedDeflectorBoost = true;
                // The deflection flag is set on the defender before the attack begins, so it is in
                // place whenever the hit lands. The overlay only reveals the card.
                defender.useDeflectionOnHit = true;
                currentOnBoostEndAction = StartAttack;

				MonoBehaviourProxy.Instance.StartCoroutine(ShowDeflectorBoostOverlay());
			}
			else if( boostCard.IsBoostX2() )
			{
				isLaunchingAttack = false;
                hasUsedBoostX2OnDefence = true;
                currentOnBoostEndAction = StartAttack;
                MonoBehaviourProxy.Instance.StartCoroutine(ShowX2BoostOverlay());
			}
			else if( boostCard.IsInverterBoost() )
			{
				isLaunchingAttack = false;
                currentOnBoostEndAction = StartAttack;

				// The defender's inverter goes the other way, from its attack circuit into its
				// defence circuit.
				inverterFromCircuit = defender.attackCircuit;
				inverterToCircuit = defender.defenceCircuit;
				inverterBoostSlot = defender.boostSlot;
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.AdvancedTactics, this.defender);

				MonoBehaviourProxy.Instance.StartCoroutine(ShowInverterBoostOverlay());
			}
			else if( boostCard.IsRewireBoost() )
			{
				isLaunchingAttack = false;
                currentOnBoostEndAction = StartAttack;

				// A defender rewire sends the two higher values into its defence circuit.
				rewireFromCircuit = defender.attackCircuit;
				rewireToCircuit = defender.defenceCircuit;
				rewireBoostSlot = defender.boostSlot;

				MonoBehaviourProxy.Instance.StartCoroutine(ShowRewireBoostOverlay());
			}

            // Analytics
            if (boostCard.IsStandardBoostCard())
            {
                AnalyticsEventManager.SendEvent(EventId.DefendWithBoost);
            }
            else
            {
                // Send analytics on which special boost that has been played
                AnalyticsEventManager.SendEvent(EventId.DefendWithSB, EventParameterId.SpecialBoostID, boostCard.cardType.ToString());
            }

        }
        else
		{
			// No boost card
            AnalyticsEventManager.SendEvent(EventId.DefendWithoutBoost);
		}

        // False on every overlay path, because those paths reach StartAttack through
        // currentOnBoostEndAction.
        if (isLaunchingAttack)
        {
            StartAttack();
        }
	}

	/// <summary>
	/// Runs when the attacker's attack resolves; success is the attack outcome reported by the
	/// robot.
	/// </summary>
	private void OnAttackEnd(bool success)
    {
        UnityEngine.Debug.Log("OnAttackEnd success = " + success);

        // The handler removes itself first, so a second raise of the event does not settle the
        // attack twice.
        attacker.onAttackEnd -= OnAttackEnd;

        bool endStateNow = true;

        // A booby trap on the defender hands the rest of the sequence to ShowBoobyTrapOverlay,
        // which shows the result title and ends the state through its own path.
        if (defender.boostSlot.Filled)
        {
            RBActionCard defenderBoostCard = (RBActionCard)defender.boostSlot.SlottedObject;

            if (defenderBoostCard.IsBoobyTrapBoost())
            {
                endStateNow = false;
                // The overlay label is looked up by a key built from the card's id.
                string boostName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_" + defenderBoostCard.cardId + "_name");
                MonoBehaviourProxy.Instance.StartCoroutine(ShowBoobyTrapOverlay(success, boostName));
            }
        }

        if (endStateNow)
        {
            // Runs only on the normal path. The booby-trap paths update the circuits in their own
            // way.
            defender.UpdateCircuitAfterDefence(success);

            // The deflector can cost the attacker its own defence circuit when
            // HasToExplodeCircuits holds. The slots are emptied before the explosion effects play.
            if (this.hasUsedDeflectorBoost)
            {
                if (this.attacker.HasToExplodeCircuits)
                {
                    this.attacker.defenceCircuit.EmptySlots();
                    this.attacker.defenceCircuit.topSlot.Explode();
                    this.attacker.defenceCircuit.bottomSlot.Explode();
                }
            }

            if (success)
            {
                PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.PoweringUp, this.attacker);
                context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_attack_succeeds").ToUpper();
            }
            else
            {
                UnityEngine.Debug.Log("Attack failed");

                // Undoes the defender's doubled defence after a failed attack by writing back the
                // values that StartX2Boost recorded. After a successful attack the doubled values
                // are left as they are.
                if (hasUsedBoostX2OnDefence)
                {
                    UnityEngine.Debug.Log("Used X2 so setting def slots to: top " + boostX2DefenceTopPreviousValue + ", bottom " + boostX2DefenceBottomPreviousValue);
                    defender.defenceCircuit.topSlot.FuelValue = boostX2DefenceTopPreviousValue;
                    defender.defenceCircuit.bottomSlot.FuelValue = boostX2DefenceBottomPreviousValue;
                }

                context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_attack_fails").ToUpper();
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Error, MonoSingleton<GeneralAudioDatabase>.Instance.ErrorLevel, false);
            }

            if (this.hasUsedDeflectorBoost)
            {
                attacker.ResetDefenceCircuitSlot(attacker.defenceCircuit.HasBeenDepleted);
            }

            defender.ResetDefenceCircuitSlot(success);

            // Three seconds leaves the result title visible before the state moves on.
            MonoBehaviourProxy.Instance.StartCoroutine(EndState(3f));
        }
    }

    /// <summary>
    /// Hides the skip button at once, then waits, so the delay cannot be skipped. Unity runs a
    /// coroutine synchronously up to its first yield, so the hide happens in the same frame as the
    /// call.
    /// </summary>
    private IEnumerator EndState (float waitTime)
    {
        context.HideAttackScreenSkipButton();
        yield return new WaitForSeconds(waitTime);

        RBSlotManager.UpdateVisibility(attacker, defender);

        // Tutorial messages appear only when the current tournament's index is 1 and the defender
        // is a living AI robot. Every other case moves on directly.
        if (PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index == 1 && defender.Controller.IsAI == true && defender.Alive == true)
        {
            CheckForAttackMessage();
        }
        else
        {
            MoveToNextState();
        }
    }

    private void CheckForAttackMessage()
    {
        // Worked example: an initial attack of 7 and defence of 4 give a delta of 3, which selects
        // the success message. Values of 4 and 4 give 0, which selects the draw message.
        int deltaValue = context.attackDefinition.initialAttackValue - context.attackDefinition.initialDefenceValue;

        // Each of the three messages is shown at most once per save, because the seen flag is
        // stored before the message is shown. If the matching message was already seen, the final
        // else moves straight on.
        if (deltaValue > 0 && GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasSeenSuccessAttackMessage) == false)
        {
            // Store message seen flag
            GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenSuccessAttackMessage, true);

            string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle_health_tutorial_success");
            ShowAttackMessage(message, context.attackDefinition.initialAttackValue, context.attackDefinition.initialDefenceValue, deltaValue);
        }
        else if (deltaValue < 0 && GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasSeenFailAttackMessage) == false)
        {
            // Store message seen flag
            GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenFailAttackMessage, true);

            string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle_health_tutorial_fail");
            ShowAttackMessage(message, context.attackDefinition.initialAttackValue, context.attackDefinition.initialDefenceValue, deltaValue);
        }
        else if (deltaValue == 0 && GameSaveManager.RetrieveBoolValue(GameSaveDataId.hasSeenDrawAttackMessage) == false)
        {
            // Store message seen flag
            GameSaveManager.StoreBoolValue(GameSaveDataId.hasSeenDrawAttackMessage, true);

            string message = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battle_health_tutorial_draw");
            ShowAttackMessage(message, context.attackDefinition.initialAttackValue, context.attackDefinition.initialDefenceValue, deltaValue);
        }
        else
        {
            MoveToNextState();
        }
    }

    /// <summary>
    /// Anchors a tutorial popup to the defender's health display and waits for a click before the
    /// state moves on.
    /// </summary>
    private void ShowAttackMessage(string message, int attackValue, int defenceValue, int deltaValue)
    {
        RBRobotSlotView slotView = context.context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(defender);

        Vector3 targetWorldPosition = slotView.UI.healthRenderer.transform.position;
        // Moves the anchor half a world unit below the health renderer, then projects it to screen
        // space with the battle camera.
        targetWorldPosition = targetWorldPosition.AddY(-0.5f);

        Vector3 targetScreenPos = ScreenDimension.WorldToScreenPosition(context.context.scene.view.view.camerasManager.battleCamera, targetWorldPosition);

        // The placeholders are filled from attackDefinition's initial values and the given delta.
        message = message.Replace("#attackValue", context.attackDefinition.initialAttackValue.ToString());
        message = message.Replace("#defenceValue", context.attackDefinition.initialDefenceValue.ToString());
        message = message.Replace("#deltaValue", deltaValue.ToString());

        List<string> messages = new List<string>() { message };
        context.context.scene.view.view.uiPanels.tutorialPopUpView.ShowContextMessage(targetScreenPos, messages, true, targetScreenPos, PopUpArrowPosition.Up);

        // Subscribe for the message box click as we want to move to the next state then
        context.context.scene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick += HandleOnAttackMessageEnd;
    }

    /// <summary>
    /// Unsubscribes before moving on, so further clicks on the shared message box do not change
    /// state again.
    /// </summary>
    private void HandleOnAttackMessageEnd()
    {
        context.context.scene.view.view.uiPanels.tutorialPopUpView.contextMessageBox.onClick -= HandleOnAttackMessageEnd;
        MoveToNextState();
    }

    /// <summary>
    /// Awards achievements based on the cached boost cards and the robots' health, then picks the
    /// next battle state.
    /// </summary>
    private void MoveToNextState()
    {
        #region Achievements

        if (attackerBoostCard != null)
        {
            UnityEngine.Debug.Log("Attacker has boost: " + attackerBoostCard.Name);

            // TheTurnAround is awarded when the attacker's rewire ends with the defender at zero
            // health or below.
            if (defender.robot.Health <= 0)
            {
                if (attackerBoostCard.IsRewireBoost())
                {
                    PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.TheTurnAround, this.attacker);
                }
            }
        }

        if (defenderBoostCard != null)
        {
            UnityEngine.Debug.Log("Defender has boost: " + defenderBoostCard.Name);

            if (attacker.robot.Health <= 0)
            {
                if (defenderBoostCard.IsDeflectorBoost())
                {
                    PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.HoistWithTheirOwnPetard, this.defender);
                }
                else if (defenderBoostCard.IsBoobyTrapBoost())
                {
                    PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.YouActivatedMyTrapCard, this.defender);
                }
            }
            else
            {
                // This branch runs only when the attacker survived. A positive initial delta with
                // a deflector on the defence awards RightBackAtYou.
                int deltaValue = context.attackDefinition.initialAttackValue - context.attackDefinition.initialDefenceValue;
                
                if (deltaValue > 0)
                {
                    // Attack better. Check if the defence card was a deflector
                    if (defenderBoostCard.IsDeflectorBoost())
                    {
                        PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.RightBackAtYou, this.defender);
                    }
                }
            }
		}
		#endregion

		// Check if the game is over
        bool gameOver = context.context.playerManager.AlivePlayers.Count <= 1;

        // The game is over when at most one player is still alive; otherwise play continues.
        if (gameOver)
        {
            context.context.StateMachine.ChangeState("RBEndBattleState");
		}
        else
        {
            context.context.StateMachine.ChangeState("RBPlayState");
		}

        // Send the DispatchOnCurrentAttackEnd to the aim and shoot manager
        RBMessageBus.dispatchOnCurrentAttackEnd();
    }

	/// <summary>
	/// Every launch of the attacker's attack passes through here, either called directly or reached
	/// through currentOnBoostEndAction.
	/// </summary>
	private void StartAttack()
	{
        attacker.StartAttack(defender);
        attacker.onAttackEnd += OnAttackEnd;
		// Already true from Reason; setting it again keeps Reason from starting the sequence a
		// second time whichever path led here.
		hasAttacked = true; // No longer checking for attack failure
	}

    /// <summary>
    /// Counts each slot's displayed value up from 1 to its fuel value, one step every 0.05 seconds,
    /// top slot first. It then clears the temporary display and doubles both values. Example: top 3
    /// and bottom 2 tick 1,2,3 then 1,2 (about 0.25 seconds) and end as 6 and 4.
    /// </summary>
    private IEnumerator UseX2BoostCard(RBCircuitLayout circuit)
    {
        // Read once before the loop, so the count and the doubling use the value from before the
        // boost.
        int topSlotFuelValue = circuit.topSlot.FuelValue;
        for (int i = 0; i < topSlotFuelValue; i++)
        {
            circuit.topSlot.ShowOverchargedTempValue(i + 1);
            yield return new WaitForSeconds(0.05f);
        }

        int bottomSlotFuelValue = circuit.bottomSlot.FuelValue;
        for (int i = 0; i < bottomSlotFuelValue; i++)
        {
            circuit.bottomSlot.ShowOverchargedTempValue(i + 1);
            yield return new WaitForSeconds(0.05f);
        }

        // Zero clears the temporary overcharge display before the real values change.
        circuit.topSlot.ShowOverchargedTempValue(0);
        circuit.bottomSlot.ShowOverchargedTempValue(0);

        circuit.topSlot.FuelValue = topSlotFuelValue * 2;
        circuit.bottomSlot.FuelValue = bottomSlotFuelValue * 2;

        circuit.SetX2(true);

    }

	/// <summary>
	/// Swaps top with top and bottom with bottom; empty slots are handled by SwapSlotFuelValue.
	/// </summary>
	private void UseInverterBoostCard(RBCircuitLayout fromCircuit, RBCircuitLayout toCircuit)
	{
		SwapSlotFuelValue(fromCircuit.topSlot, toCircuit.topSlot);
		SwapSlotFuelValue(fromCircuit.bottomSlot, toCircuit.bottomSlot);
	}

	private void UseRewireBoostCard(RBCircuitLayout fromCircuit, RBCircuitLayout toCircuit)
	{
        // Do the sort in actual value (-1 for empty)
		List<int> values = new List<int>();
        // An empty slot counts as -1, so after sorting the empty slots come first and end up on
        // the fromCircuit side.
        values.Add(fromCircuit.topSlot.IsEmpty ? -1 : fromCircuit.topSlot.FuelValue);
        values.Add(fromCircuit.bottomSlot.IsEmpty ? -1 : fromCircuit.bottomSlot.FuelValue);
        values.Add(toCircuit.topSlot.IsEmpty ? -1 : toCircuit.topSlot.FuelValue);
        values.Add(toCircuit.bottomSlot.IsEmpty ? -1 : toCircuit.bottomSlot.FuelValue);
        // Ascending order deals the two lowest values to fromCircuit and the two highest to
        // toCircuit. Example: from (5, empty) and to (2, 4) sort to [-1, 2, 4, 5]. The from
        // circuit becomes (empty, 2) and the to circuit becomes (4, 5).
        values.Sort();

        SetFuelValueFromRewire(fromCircuit.topSlot, values[0]);
        SetFuelValueFromRewire(fromCircuit.bottomSlot, values[1]);
        SetFuelValueFromRewire(toCircuit.topSlot, values[2]);
        SetFuelValueFromRewire(toCircuit.bottomSlot, values[3]);


        // Harmonious is awarded only when the attacker rewired into its own attack circuit and
        // that circuit is then in harmony.
        if (toCircuit == attacker.attackCircuit && toCircuit.inHarmony == true)
        {
            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.Harmonious, attacker);
        }
	}

	// Swap Slot fuel values Util
	private void SwapSlotFuelValue(RBCircuitLayoutSlot fromSlot, RBCircuitLayoutSlot toSlot)
	{
		// Store values
		int fromFuelValue = fromSlot.FuelValue;
		// Both values are read before any slot changes, so the final branch can swap them without
		// overwriting one.
		int toFuelValue = toSlot.FuelValue;

		// When exactly one slot is filled, a new card with that value is created in the empty slot
		// and the filled slot is emptied. In every other case, both filled or both empty, the two
		// slots swap values in place.
		if( fromSlot.IsEmpty == true && toSlot.IsEmpty == false )
		{
            // The value is read from the slotted fuel card and not from the slot's FuelValue.
            RBFuelActionCard fuelCard = (RBFuelActionCard)toSlot.SlottedObject;
            FillSlotWithValue(fromSlot, fuelCard.FuelValue);
			toSlot.Empty();
		}
		else if( fromSlot.IsEmpty == false && toSlot.IsEmpty == true )
		{
            RBFuelActionCard fuelCard = (RBFuelActionCard)fromSlot.SlottedObject;
            FillSlotWithValue(toSlot, fuelCard.FuelValue);
			fromSlot.Empty();
		}
		else
		{
			fromSlot.UpdateFuelValue(toFuelValue);
			toSlot.UpdateFuelValue(fromFuelValue);
		}
	}

    /// <summary>
    /// A slot is filled by creating an UpgradeEither card, placing a factory fuel card of the
    /// wanted value inside it, and slotting the wrapper. New card objects are created on each call.
    /// </summary>
    private void FillSlotWithValue(RBCircuitLayoutSlot slot, int fuelValue)
    {
        RBUpgradeEitherCard upgradeCard = RBCardFactory.Get(RBCardType.UpgradeEither) as RBUpgradeEitherCard;
        RBFuelCard fuelCard = RBCardFactory.GetFuelCardByFuelValue(fuelValue);

        upgradeCard.fuelCardSlot.FillWith(fuelCard);
        slot.FillWith(upgradeCard);
    }

    /// <summary>
    /// Rewire values below zero mean empty. A non-negative value fills an empty slot with a new
    /// card or updates a filled slot in place.
    /// </summary>
    private void SetFuelValueFromRewire(RBCircuitLayoutSlot slot, int fuelValue)
    {
        if (fuelValue < 0)
        {
            slot.Empty();
        }
        else
        {
            if (slot.IsEmpty)
            {
                FillSlotWithValue(slot, fuelValue);
            }
            else
            {
                slot.UpdateFuelValue(fuelValue);
            }
        }
    }

    /// <summary>
    /// Shows the attack result, clears the defender's defence circuit when HasToExplodeCircuits
    /// holds, then announces the trap. The counter-attack happens only if the defender's attack
    /// circuit is complete.
    /// </summary>
    private IEnumerator ShowBoobyTrapOverlay(bool previousAttackSuccess, string boostName)
    {
        if (previousAttackSuccess)
        {
            context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_attack_succeeds").ToUpper();
        }
        else
        {
            context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_attack_fails").ToUpper();
            MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Error, MonoSingleton<GeneralAudioDatabase>.Instance.ErrorLevel, false);
        }
        yield return new WaitForSeconds(1f);

        // The explosion check is made after the one-second pause, against the robot's state at
        // that moment.
        UnityEngine.Debug.Log("*** EXPLODE CIRCUITS DURING BOOBY TRAP? *** - " + defender.HasToExplodeCircuits + " = robot " + defender.robot.RobotName);
        
        if (defender.HasToExplodeCircuits == true)
        {
			UnityEngine.Debug.Log("Exploding defender's defence circuits");
            defender.defenceCircuit.EmptySlots();
            defender.defenceCircuit.ResetCircuit();

            defender.defenceCircuit.topSlot.Explode();
            // The 0.15-second gaps stagger the two slot explosions.
            yield return new WaitForSeconds(0.15f);
            defender.defenceCircuit.bottomSlot.Explode();
            yield return new WaitForSeconds(0.15f);
        }

        // The defender's defence slot is reset on both branches, before the counter-attack
        // decision.
        defender.ResetDefenceCircuitSlot(false);

        yield return new WaitForSeconds(1f);

        // Without a complete attack circuit the same announcement is shown, but it leads to the
        // cancelled path.
        if (defender.attackCircuit.IsComplete)
        {
            UnityEngine.Debug.Log("Defender's has complete attack so booby trap starts - defender.HasToExplodeCircuits = " + defender.HasToExplodeCircuits);
            UnityEngine.Debug.Log("Initiating defender's booby trap counter-attack");

            context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_attacking").ToUpper();

            boostUIOverlay = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel).GetComponent<RBBattleBoostUIOverlay>();
            boostUIOverlay.Show(boostName.ToUpper());
            boostUIOverlay.OnEnd += new System.Action(OnBoobyTrapBoostOverlayEnd);
        }
        else
        {
            UnityEngine.Debug.Log("Defender does not have complete attack so booby trap cancelled");

            boostUIOverlay = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel).GetComponent<RBBattleBoostUIOverlay>();
            boostUIOverlay.Show(boostName.ToUpper());
            boostUIOverlay.OnEnd += new System.Action(OnBoobyTrapBoostOverlayEnd_CantAttack);
        }

    }

    /// <summary>
    /// Each overlay-end handler first removes itself. Delegate equality in C# compares the target
    /// and the method, so a new delegate instance still matches the one that was added.
    /// </summary>
    private void OnBoobyTrapBoostOverlayEnd()
    {
        boostUIOverlay.OnEnd -= new System.Action(OnBoobyTrapBoostOverlayEnd);
        MonoBehaviourProxy.Instance.StartCoroutine(StartBoobyTrapAttack());
    }

    private void OnBoobyTrapBoostOverlayEnd_CantAttack()
    {
        boostUIOverlay.OnEnd -= new System.Action(OnBoobyTrapBoostOverlayEnd_CantAttack);
        MonoBehaviourProxy.Instance.StartCoroutine(StartBoobyTrap_CantAttack());
    }

    /// <summary>
    /// Reveals the defender's boost card, then reverses the roles: the defender attacks the
    /// attacker, and OnAttackEnd_BoobyTrapBoost handles the result.
    /// </summary>
    private IEnumerator StartBoobyTrapAttack()
    {
        yield return new WaitForSeconds(0.25f);
        defender.boostSlot.DispatchOnSetBoostVisible(true, true);
        yield return new WaitForSeconds(1f);

        defender.StartAttack(attacker);
        defender.onAttackEnd += new System.Action<bool>(OnAttackEnd_BoobyTrapBoost);
    }

    /// <summary>
    /// The trap is revealed but deals no hit. The defender's circuit is updated as a failed
    /// defence, and the state ends after a shorter one-second wait.
    /// </summary>
    private IEnumerator StartBoobyTrap_CantAttack()
    {
        yield return new WaitForSeconds(0.25f);
        defender.boostSlot.DispatchOnSetBoostVisible(true, true);

        defender.UpdateCircuitAfterDefence(false);

        MonoBehaviourProxy.Instance.StartCoroutine(EndState(1f));
    }

    /// <summary>
    /// The result of the counter-attack, with the roles reversed, so the original attacker's
    /// circuit is updated as the defending side.
    /// </summary>
    private void OnAttackEnd_BoobyTrapBoost(bool success)
    {
        defender.onAttackEnd -= new System.Action<bool>(OnAttackEnd_BoobyTrapBoost);

        // Here success means the counter-attack succeeded against the original attacker.
        attacker.UpdateCircuitAfterDefence(success);

        if (success)
        {
            context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_booby_trap_succeeds").ToUpper();
        }
        else
        {
            context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_booby_trap_fails").ToUpper();

        }

        // EndState runs up to its first wait at once, so the reset below still happens before the
        // delayed transition.
        MonoBehaviourProxy.Instance.StartCoroutine(EndState(3f));

        attacker.ResetDefenceCircuitSlot(true);
    }

	/// <summary>
	/// Announces the defender's diversion after a half-second pause; the overlay's end starts
	/// StartDiversionBoost.
	/// </summary>
	private IEnumerator ShowDiversionBoostOverlay()
    {
        yield return new WaitForSeconds(0.5f);

        boostUIOverlay = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel).GetComponent<RBBattleBoostUIOverlay>();
        string boostName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_diversionBoost_name");
        boostUIOverlay.Show(boostName.ToUpper());
        boostUIOverlay.OnEnd += new System.Action(OnDiversionBoostOverlayEnd);
    }

    private void OnDiversionBoostOverlayEnd()
    {
        boostUIOverlay.OnEnd -= new System.Action(OnDiversionBoostOverlayEnd);
        MonoBehaviourProxy.Instance.StartCoroutine(StartDiversionBoost());
    }

    /// <summary>
    /// Cancels the attack entirely. StartAttack is never called on this path, so the title always
    /// shows a failed attack.
    /// </summary>
    private IEnumerator StartDiversionBoost()
    {
        UnityEngine.Debug.Log("StartDiversionBoost");
        yield return new WaitForSeconds(0.25f);

        defender.boostSlot.DispatchOnSetBoostVisible(true, true);
        yield return new WaitForSeconds(0.25f);

        GameObject diversionBoostFX = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.diversionBoostFX);
        diversionBoostFX.transform.position = defender.boostSlot.viewTransform.position;
        yield return new WaitForSeconds(1f);

        // The attacker takes zero damage from the defender, and then both boost slots are
        // exploded.
        attacker.TakeDamage(defender, 0, false);
        attacker.boostSlot.Explode();
        defender.boostSlot.Explode();

        UnityEngine.Debug.Log("ResetAttackCircuitSlot");
        attacker.ResetAttackCircuitSlot(false);
        attacker.ResetDefenceCircuitSlot(false);

        // If the attacker had doubled its attack circuit, the circuit is reset again and given
        // back its values from before the X2.
        if (hasUsedBoostX2OnAttack)
        {
            // have to reset the attack again
            attacker.ResetAttackCircuitSlot(true);

            UnityEngine.Debug.Log("Attacker used X2 so setting def slots to: top " + boostX2AttackTopPreviousValue + ", bottom " + boostX2AttackBottomPreviousValue);
            attacker.attackCircuit.topSlot.FuelValue = boostX2AttackTopPreviousValue;
            attacker.attackCircuit.bottomSlot.FuelValue = boostX2AttackBottomPreviousValue;
        }

        // Ends on the same visibility update and three-second EndState as the other paths.
        defender.ResetDefenceCircuitSlot(false);

        RBSlotManager.UpdateVisibility(attacker, defender);

        context.context.scene.view.view.attackScreenView.infoTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_attack_fails").ToUpper();
        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.Error, MonoSingleton<GeneralAudioDatabase>.Instance.ErrorLevel, false);
        MonoBehaviourProxy.Instance.StartCoroutine(EndState(3f));
    }

    /// <summary>
    /// The overlay is shared by both sides; StartX2Boost uses hasUsedBoostX2OnDefence to decide
    /// which circuit to double.
    /// </summary>
    private IEnumerator ShowX2BoostOverlay()
    {
        UnityEngine.Debug.Log("ShowX2BoostOverlay");
        yield return new WaitForSeconds(0.5f);

        boostUIOverlay = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel).GetComponent<RBBattleBoostUIOverlay>();
        string boostName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_boostX2_name");
        boostUIOverlay.Show(boostName.ToUpper());
        boostUIOverlay.OnEnd += new System.Action(OnX2BoostOverlayEnd);
    }

    private void OnX2BoostOverlayEnd()
    {
        UnityEngine.Debug.Log("OnX2BoostOverlayEnd");
        boostUIOverlay.OnEnd -= new System.Action(OnX2BoostOverlayEnd);
        MonoBehaviourProxy.Instance.StartCoroutine(StartX2Boost());
    }

    /// <summary>
    /// Doubles the defender's defence circuit or the attacker's attack circuit, then calls the
    /// stored continuation.
    /// </summary>
    private IEnumerator StartX2Boost()
    {
        UnityEngine.Debug.Log("StartX2Boost");
        yield return new WaitForSeconds(0.5f);

        // On the defender's side the previous values are recorded, and the circuit doubled, only
        // when the defence circuit is complete. An incomplete circuit is left unchanged.
        if (hasUsedBoostX2OnDefence)
        {
            defender.boostSlot.DispatchOnSetBoostVisible(true, true);
            yield return new WaitForSeconds(0.5f);

            // The values are recorded before UseX2BoostCard doubles them, so OnAttackEnd can write
            // them back after a failed attack.
            if (defender.defenceCircuit.IsComplete)
            {
                boostX2DefenceTopPreviousValue = defender.defenceCircuit.topSlot.FuelValue;
                boostX2DefenceBottomPreviousValue = defender.defenceCircuit.bottomSlot.FuelValue;

                yield return MonoBehaviourProxy.Instance.StartCoroutine(UseX2BoostCard(defender.defenceCircuit));
            }
        }
        else
        {
            boostX2AttackTopPreviousValue = attacker.attackCircuit.topSlot.FuelValue;
            boostX2AttackBottomPreviousValue = attacker.attackCircuit.bottomSlot.FuelValue;

            // Yielding on the nested coroutine holds this one until the count-up and doubling
            // finish.
            yield return MonoBehaviourProxy.Instance.StartCoroutine(UseX2BoostCard(attacker.attackCircuit));
        }

        // After the pause the chain continues: with CheckForDefenceBoost for the attacker's X2, or
        // StartAttack for the defender's.
        yield return new WaitForSeconds(0.5f);
        UnityEngine.Debug.Log("currentOnBoostEndAction");
        currentOnBoostEndAction();
    }

    private IEnumerator ShowDeflectorBoostOverlay()
    {
        yield return new WaitForSeconds(0.5f);

        boostUIOverlay = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel).GetComponent<RBBattleBoostUIOverlay>();
        string boostName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_deflectorBoost_name");
        boostUIOverlay.Show(boostName.ToUpper());
        boostUIOverlay.OnEnd += new System.Action(OnDeflectorBoostOverlayEnd);
    }

    private void OnDeflectorBoostOverlayEnd()
    {
        boostUIOverlay.OnEnd -= new System.Action(OnDeflectorBoostOverlayEnd);
        MonoBehaviourProxy.Instance.StartCoroutine(StartDeflectorBoost());
    }

    /// <summary>
    /// The deflector's effect was already set through useDeflectionOnHit, so this coroutine only
    /// reveals the card and continues.
    /// </summary>
    private IEnumerator StartDeflectorBoost()
    {
        yield return new WaitForSeconds(0.5f);
        defender.boostSlot.DispatchOnSetBoostVisible(true, true);
        yield return new WaitForSeconds(0.5f);
        currentOnBoostEndAction();
    }

	private IEnumerator ShowInverterBoostOverlay()
    {
        yield return new WaitForSeconds(0.5f);

        boostUIOverlay = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel).GetComponent<RBBattleBoostUIOverlay>();
        string boostName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_inverterBoost_name");
        boostUIOverlay.Show(boostName.ToUpper());
        boostUIOverlay.OnEnd += OnInverterBoostOverlayEnd;
    }

    private void OnInverterBoostOverlayEnd()
    {
        boostUIOverlay.OnEnd -= OnInverterBoostOverlayEnd;
        MonoBehaviourProxy.Instance.StartCoroutine(StartInverterBoost());
    }

    /// <summary>
    /// Applies the inverter only when the source circuit's value is higher than the target's.
    /// Example: an attacker with defence 8 and attack 5 swaps them, while defence 3 and attack 5
    /// stays as it is. Either way the card is revealed and the chain continues.
    /// </summary>
    private IEnumerator StartInverterBoost()
	{				
		yield return new WaitForSeconds(0.5f);
		inverterBoostSlot.DispatchOnSetBoostVisible(true, true);
		
		if( inverterFromCircuit.CircuitValue > inverterToCircuit.CircuitValue )
        {
            yield return new WaitForSeconds(0.5f);

            Vector3 robotSlotPosition = context.context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(inverterFromCircuit.robot).transform.position;

            GameObject inverterFX = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.inverterBoostFX);
			inverterFX.transform.position = robotSlotPosition.AddZ(-1);
            // The effect's direction is flipped when the target is the defence circuit of a robot
            // on the left, or the attack circuit of a robot on the right.
            if ((inverterToCircuit.IsDefence && inverterToCircuit.robot.isOnLeft == true) || (inverterToCircuit.IsAttack && inverterToCircuit.robot.isOnLeft == false))
            {
                inverterFX.GetComponent<InverterFX>().SetDirection(-1);
            }

			// All four slots involved are locked before the effect plays, and the values are
			// swapped after the two-second effect.
			inverterFromCircuit.topSlot.Lock(false, true);
			inverterFromCircuit.bottomSlot.Lock(false, true);
			inverterToCircuit.topSlot.Lock(false, true);
			inverterToCircuit.bottomSlot.Lock(false, true);
			
            yield return new WaitForSeconds(2f);

			GameObject.Destroy(inverterFX);
			
			// Fire the Image numbers
			UseInverterBoostCard(inverterFromCircuit, inverterToCircuit);
		}
		
		// Reached whether or not the swap ran, so the continuation is always called.
		yield return new WaitForSeconds(0.5f);
		currentOnBoostEndAction();
	}

	/// <summary>
	/// Announces the rewire after a half-second pause; the overlay's end starts StartRewireBoost.
	/// </summary>
	private IEnumerator ShowRewireBoostOverlay()
    {
        yield return new WaitForSeconds(0.5f);

        boostUIOverlay = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel).GetComponent<RBBattleBoostUIOverlay>();
        string boostName = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_rewireBoost_name");
        boostUIOverlay.Show(boostName.ToUpper());
        boostUIOverlay.OnEnd += OnRewireBoostOverlayEnd;
    }

    private void OnRewireBoostOverlayEnd()
    {
        boostUIOverlay.OnEnd -= OnRewireBoostOverlayEnd;
        MonoBehaviourProxy.Instance.StartCoroutine(StartRewireBoost());
    }

    /// <summary>
    /// Unlike the inverter, the rewire has no value comparison; the four values are always
    /// re-sorted after the effect.
    /// </summary>
    private IEnumerator StartRewireBoost()
	{
		yield return new WaitForSeconds(0.5f);
		rewireBoostSlot.DispatchOnSetBoostVisible(true, true);
		
		yield return new WaitForSeconds(0.5f);

        Vector3 robotSlotPosition = context.context.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(rewireFromCircuit.robot).transform.position;

        GameObject rewireFX = GameObject.Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.rewireBoostFX);
        rewireFX.transform.position = robotSlotPosition.AddZ(-1);
        // The same direction rule as the inverter: the effect points toward the target circuit's
        // side.
        if ((rewireToCircuit.IsDefence && rewireToCircuit.robot.isOnLeft == true) || (rewireToCircuit.IsAttack && rewireToCircuit.robot.isOnLeft == false ))
        {
            rewireFX.GetComponent<RewireFX>().SetDirection(-1);
        }

        rewireFromCircuit.topSlot.Lock(false, true);
        rewireFromCircuit.bottomSlot.Lock(false, true);
        rewireToCircuit.topSlot.Lock(false, true);
        rewireToCircuit.bottomSlot.Lock(false, true);

        // The slots stay locked while the effect plays for two seconds before it is destroyed.
        yield return new WaitForSeconds(2f);

        GameObject.Destroy(rewireFX);
        
        // Fire the Image numbers
        UseRewireBoostCard(rewireFromCircuit, rewireToCircuit);

        yield return new WaitForSeconds(0.5f);
        // Continues with CheckForDefenceBoost after an attacker's rewire, or StartAttack after a
        // defender's.
        currentOnBoostEndAction();
    }
}
