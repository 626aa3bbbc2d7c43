/*
 * Activates equipped augments on the dock robot's action cards when a turn starts or a card is
 * drawn, and sends an analytics event for special boost cards. The first round of a turn walks
 * every card in the model's hand, while a draw checks only the drawn card. Each card kind maps to
 * a strength augment category and a lucky augment id. Lucky augments activate at once, while
 * strength augments run in a coroutine that adds bonuses to the card's fuel value in half-second
 * steps with floating numbers. Init must run first, to store the scene and subscribe to the
 * message bus; OnDestroy unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DockCardLayoutView : RBMVCView<RBRobot> {
    public DockActionCardLayoutRowView actionCards;

    RBScene scene;

    public void Init(RBScene scene) {
        this.scene = scene;
        // Only Y is reset to 0; X and Z of the action card row keep their values.
        this.actionCards.transform.localPosition = this.actionCards.transform.localPosition.SetY(0);

        // The bus events are static, so these handlers stay attached until OnDestroy removes them,
        // and calling Init twice would handle every event twice.
        RBMessageBus.OnTurnStart += this.OnTurnStart;
        RBMessageBus.OnActionCardDrawn += this.HandleOnActionCardDrawn;
    }

    void OnDestroy()
    {
        RBMessageBus.OnTurnStart -= OnTurnStart;
        RBMessageBus.OnActionCardDrawn -= this.HandleOnActionCardDrawn;
    }

    public override void ChangeModel(RBRobot _model)
    {
        base.ChangeModel(_model);
        // Passes this.model, which base.ChangeModel has just set, so the row and this view share
        // one robot.
        this.actionCards.ChangeModel(this.model);
    }

    public override void ChangeGameController(RBController gameController)
    {
        base.ChangeGameController(gameController);
        this.actionCards.ChangeGameController(gameController);
    }

    /// <summary>
    /// Cards come from this view's model, but augments are looked up on the robot passed with the
    /// event.
    /// </summary>
    void OnTurnStart(int roundIndex, RBRobot robot)
    {
        //If it's the first round of the turn
        if(roundIndex == 0)
        {
            //Check how many upgrade attack/defence cards the robot has and check to see if we need to activate any augments attached to those cards
            for(int i = 0; i < this.model.hand.actionCards.Cards.Count; i++){
                var actionCard = this.model.hand.actionCards.Cards[i];
                this.CheckForCardAugment(robot, actionCard);
            }
        }
    }

    /// <summary>
    /// Runs for every drawn card, so a card drawn mid-turn gets its augments without waiting for
    /// the next turn start.
    /// </summary>
    void HandleOnActionCardDrawn(RBRobot robot, RBActionCard actionCard)
    {
        this.CheckForCardAugment(robot, actionCard);

        if (actionCard.IsSpecialBoostCard()) {
            // The card type's enum name is sent as the special boost parameter.
            AnalyticsEventManager.SendEvent(EventId.DrawSB, EventParameterId.SpecialBoostID, actionCard.cardType.ToString());
        }
    }

    /// <summary>
    /// Only the first matching branch runs. Swap, lock, uber mod, energy and damage cards get only
    /// a lucky augment. The other branches also start strength augments and cast the card to
    /// RBFuelActionCard, which throws InvalidCastException for any other type.
    /// </summary>
    void CheckForCardAugment(RBRobot robot, RBActionCard actionCard)
    {
        if (actionCard.IsUpgradeAttackCard()){
            List<AugmentModel> strengthAugmentList = robot.robot.augmentManager.RetrieveEquippedAugmentListByCategory(AugmentCategory.StrengthAttack);
            // The coroutine runs on the MonoBehaviourProxy singleton, so its life follows that
            // object and not this view.
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ActivateStrenghtAugmentList(robot, (RBFuelActionCard)actionCard, strengthAugmentList));

            // The lucky augment activates right away, before any of the strength coroutine's
            // delayed steps.
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyAttack);
        }
        else if (actionCard.IsUpgradeDefenceCard()){
            List<AugmentModel> strengthAugmentList = robot.robot.augmentManager.RetrieveEquippedAugmentListByCategory(AugmentCategory.StrengthDefence);
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ActivateStrenghtAugmentList(robot, (RBFuelActionCard)actionCard, strengthAugmentList));

            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyDefence);
        }
        else if (actionCard.IsStandardBoostCard()) {
            List<AugmentModel> strengthAugmentList = robot.robot.augmentManager.RetrieveEquippedAugmentListByCategory(AugmentCategory.StrengthBoost);
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ActivateStrenghtAugmentList(robot, (RBFuelActionCard)actionCard, strengthAugmentList));
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyBoost);
        }
        else if (actionCard.IsHackCard()) {
            List<AugmentModel> strengthAugmentList = robot.robot.augmentManager.RetrieveEquippedAugmentListByCategory(AugmentCategory.StrengthHack);
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ActivateStrenghtAugmentList(robot, (RBFuelActionCard)actionCard, strengthAugmentList));
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyHack);
        }
        else if (actionCard.IsGlitchCard()) {
            List<AugmentModel> strengthAugmentList = robot.robot.augmentManager.RetrieveEquippedAugmentListByCategory(AugmentCategory.StrengthGlitch);
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ActivateStrenghtAugmentList(robot, (RBFuelActionCard)actionCard, strengthAugmentList));
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyGlitch);
        }
        else if (actionCard.IsSwapCard()) {
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckySwap);
        }
        else if (actionCard.IsLockCard()) {
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyLock);
        }
        else if (actionCard.IsUberModCard()) {
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyUberMod);
        }
        else if (actionCard.IsCashCard()) {
            List<AugmentModel> strengthAugmentList = robot.robot.augmentManager.RetrieveEquippedAugmentListByCategory(AugmentCategory.StrengthCash);
            MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ActivateStrenghtAugmentList(robot, (RBFuelActionCard)actionCard, strengthAugmentList));

            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyCash);
        }
        else if (actionCard.IsEnergyCard()) {
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyEnergy);
        }
        else if (actionCard.IsDamageCard()) {
            CheckAndActivateLuckyAugment(robot.robot, AugmentId.LuckyDamage);
        }
    }

    /// <summary>
    /// An augment that is not equipped comes back null and nothing happens. The achievement unlocks
    /// only for a human player in a tournament.
    /// </summary>
    void CheckAndActivateLuckyAugment(RRobot robot, string augmentId) {
        AugmentModel augment = robot.augmentManager.RetrieveEquippedAugment(augmentId);
        if (augment != null) {
            augment.Activate();
            if (!robot.isAI && Main.Instance.isTournament) {
                PlatformManager.Instance.UnlockAchievement(Achievements.BeginnersLuck, null);
            }
        }
    }

    /// <summary>
    /// Example: fuel 3, augments worth 1 and 2, an attack card and terrainGain 1 give fuel 4 at 0.5
    /// s, 6 at 1.0 s and 7 at 1.5 s.
    /// </summary>
    IEnumerator ActivateStrenghtAugmentList(RBRobot robot, RBFuelActionCard actionCard, List<AugmentModel> strengthAugmentList) {
        foreach (AugmentModel augment in strengthAugmentList) {
            // Checked on each pass, because the card's view can go away during a wait. Once it
            // does, the remaining augments are skipped and not activated.
            if(actionCard.viewTransform != null) {
                yield return new WaitForSeconds(0.5f);

                var numberPosition = actionCard.viewTransform.position + (Vector3.up * 0.75f);

                var riser = BattleEffectDatabase.InstantiateFloatNumber(numberPosition);
                riser.Init(augment.augmentData.value);

                actionCard.UpdateFuelValue((actionCard.FuelValue) + augment.augmentData.value);
                
                augment.Activate();
                if (!robot.robot.isAI && Main.Instance.isTournament) {
                    PlatformManager.Instance.UnlockAchievement(Achievements.Gains, null);
                }
            }
        }
        
        // Terrain gain applies only to upgrade attack cards and only when it is non-zero; the step
        // runs after all strength augments.
        if(actionCard.viewTransform != null && actionCard.IsUpgradeAttackCard() && robot.robot.terrainGain != 0){
            yield return new WaitForSeconds(0.5f);

            var numberPosition = actionCard.viewTransform.position + (Vector3.up * 0.75f);
            
            // Needs the scene stored by Init.
            var number = scene.view.view.InstantiateFloatNumber(numberPosition);
            number.SetTerrainValue(robot.robot.terrainGain);

            actionCard.UpdateFuelValue((actionCard.FuelValue) + robot.robot.terrainGain);   
        }
        
        //THIS IS ATTACKER ONLY
        bool isAttacker = scene.game.battleConfig.attacker.Robot == robot.robot;
        // The defence bonus is added only when this robot is the battle's attacker and the card is
        // an upgrade defence card.
        if (isAttacker &&
            actionCard.viewTransform != null && 
            actionCard.IsUpgradeDefenceCard() && 
            robot.robot.defenceBonus != 0)
        {
            yield return new WaitForSeconds(0.5f);

            var numberPosition = actionCard.viewTransform.position + (Vector3.up * 0.75f);
            
            var number = scene.view.view.InstantiateFloatNumber(numberPosition);
            number.SetDefenceValue(robot.robot.defenceBonus);

            actionCard.UpdateFuelValue((actionCard.FuelValue) + robot.robot.defenceBonus);   
        }
    }
}
