/*
 * Drives the battle view of one robot: it keeps the puppet facing the scene centre each frame,
 * answers model events with animations and effects, and plays out an attack as a coroutine.
 * StartAttack copies each slot's fuel, then for each unit aims currentSlot, starts an animation
 * through PlayAttackAnimation and waits until fistLanded turns true. Each fist launched through
 * OnAttackPunchLaunch spends one fuel from currentSlot, and its landing callback sets fistLanded,
 * either at once or after a deflected return fist. Boost-killer tokens break into this chain with
 * an overlay; when it ends, the action stored in currentPostBoostKillerAction runs.
 * SubscribeToModel hands the taunt speech the robotAnimator that Init assigns.
 */
using UnityEngine;
using System.Collections;

// Rendering of robots

public class RBBattleRobotRenderer : RBMVCView<RBRobot> {

    /// <summary>
    /// Size of the local X offset set by Flipped: -0.3 when flipped, +0.3 otherwise.
    /// </summary>
    private const float positionXOffset = 0.3f;

    // Puppet controller
	protected Puppet2D_GlobalControl puppetController;

	// Speech bubble
	private RBRobotTauntSpeech tauntSpeech;
	
	private RBRobotAnimator robotAnimator;

	// Fists
	private RBRobot currentAttackRobot;
	/// <summary>
	/// Together with currentAttackRobot, the pair in the attack now playing; HandleOnStartAttack
	/// sets both, and every coroutine and fist callback reads them until the next attack replaces
	/// them.
	/// </summary>
	private RBRobot currentDefenceRobot;
	/// <summary>
	/// Fixed once in StartAttack before any punch is thrown; when true, the defender's defence
	/// circuit slot is reset after the closing wait.
	/// </summary>
	private bool currentAttackSuccess;

	private RBRobotSlotView robotSlotView;
	/// <summary>
	/// Number of fists launched in the current attack; StartAttack resets it to 0 and each launch
	/// passes it to RBRobotFistView.Launch as the fist's index.
	/// </summary>
	private int fistCount = 0;
	
    private bool flipped = false; // Are we flipping?

	/// <summary>
	/// Slot whose FuelValue the next launched fist spends; StartAttack points it at the phantom,
	/// top, bottom or boost slot before each punch.
	/// </summary>
	private RBCircuitLayoutSlot currentSlot;
	
	public enum RobotType {
		Light,
		Medium,
		Heavy,
        Box,
	}
	
	public RobotType robotType;

	/// <summary>
	/// Setting it mirrors the puppet and moves the renderer's local X to the matching side;
	/// UpdateFlip sets it every frame.
	/// </summary>
	public bool Flipped
	{
		set
		{
			flipped = value;
			puppetController.flip = flipped;
			
                // Need to reset the position.
            transform.SetLocalPositionX(flipped ? -positionXOffset : positionXOffset);
		}
		get
		{
			return flipped;
		}
	}
	
	/// <summary>
	/// The animator is initialised before its first Play, so the robot starts in Idle.
	/// </summary>
	public override void Init()
	{
		// Set up the puppet controll yo
        puppetController = GetComponent<Puppet2D_GlobalControl>();
		
		robotSlotView = GetComponentInParent<RBRobotSlotView>();
			
        robotAnimator = GetComponent<RBRobotAnimator>();
        robotAnimator.Init();

		// Set the character up for battle
        robotAnimator.Play(RBRobotAnimationName.Idle);
    }

    private RBBattleBoostUIOverlay boostUIOverlay;

    public override void Loop()
    {
        UpdateFlip();
	}

    /// <summary>
    /// Faces the robot toward the world origin. A parent at x = 4 gives a vector with x = -4, so
    /// Flipped is true and local X becomes -0.3; a parent at x = -4 or at exactly 0 stays
    /// unflipped.
    /// </summary>
    private void UpdateFlip()
    {
        // Flip left
        Vector3 playerToSceneCentre = Vector3.zero - transform.parent.position;
        Flipped = (playerToSceneCentre.x < 0);
    }

    // ----------------
    // Model handlers
    // ----------------

    protected override void SubscribeToModel()
    {
        base.SubscribeToModel();

        model.OnStartTurn += HandleOnStartTurn;
        model.OnExplode += OnRobotExplode;
        model.OnTakeDamage += HandleOnTakeDamage;
        model.OnReceiveEnergy += HandleOnReceiveEnergy;
        model.OnUsedCashCard += HandleOnUsedCashCard;
        model.OnUsedModCard += HandleOnUsedModCard;
        model.OnStartAttack += HandleOnStartAttack;
        model.OnFistLanded += HandleOnFistLanded;

        // A change in circuit value only retunes the idle and badge animations; a change in the
        // filled-slot count also picks between the complete and idle poses.
        model.attackCircuit.OnCircuitValueChanged += OnAttackCircuitValueChanged;
        model.defenceCircuit.OnCircuitValueChanged += OnDefenceCircuitValueChanged;

        model.attackCircuit.OnNumberOfFilledSlotsChanged += OnNumberOfAttackFilledSlotsChanged;
        model.defenceCircuit.OnNumberOfFilledSlotsChanged += OnNumberOfDefenceFilledSlotsChanged;

		// Boost
		model.boostSlot.OnFilled+= OnBoostSlotFilled;

        model.OnSpeak += HandleOnSpeak;

        // Runs here rather than in Init because it reads model.Character.
        InitCustomSpriteAnimator(model.Character);

		// Speech
		tauntSpeech = GetComponent<RBRobotTauntSpeech>();
		// Gives the speech component the robotAnimator assigned in Init.
		tauntSpeech.Init(model.robot, robotAnimator);
    }

    /// <summary>
    /// Removes the same handlers that SubscribeToModel added; the sprite animators and taunt speech
    /// set up there stay in place.
    /// </summary>
    protected override void UnsubscribeFromModel()
    {
        base.UnsubscribeFromModel();

        model.OnStartTurn -= HandleOnStartTurn;
        model.OnExplode -= OnRobotExplode;
        model.OnTakeDamage -= HandleOnTakeDamage;
        model.OnReceiveEnergy -= HandleOnReceiveEnergy;
        model.OnUsedCashCard -= HandleOnUsedCashCard;
        model.OnUsedModCard -= HandleOnUsedModCard;
        model.OnStartAttack -= HandleOnStartAttack;
        model.OnFistLanded -= HandleOnFistLanded;

        model.attackCircuit.OnCircuitValueChanged -= OnAttackCircuitValueChanged;
        model.defenceCircuit.OnCircuitValueChanged -= OnDefenceCircuitValueChanged;

        model.attackCircuit.OnNumberOfFilledSlotsChanged -= OnNumberOfAttackFilledSlotsChanged;
        model.defenceCircuit.OnNumberOfFilledSlotsChanged -= OnNumberOfDefenceFilledSlotsChanged;

		// Boost
		model.boostSlot.OnFilled -= OnBoostSlotFilled;

        model.OnSpeak -= HandleOnSpeak;
    }
    
    protected virtual void HandleOnStartTurn(CardGame.CardGameTurn _turn)
    {
        robotAnimator.Play(RBRobotAnimationName.Happy);
    }

    private void InitCustomSpriteAnimator(CharacterProperties character)
    {
        // Maps robotType to a board character id. Franklin is the starting value, so any value
        // outside the four cases also gets it.
        string boardType = CharacterId.Franklin;
        if (robotType == RobotType.Light)
        {
            boardType = CharacterId.Mackenzie;
        }
        else if (robotType == RobotType.Medium)
        {
            boardType = CharacterId.Franklin;
        }
        else if (robotType == RobotType.Heavy)
        {
            boardType = CharacterId.Eastwood;
        }
        else if (robotType == RobotType.Box)
        {
            boardType = CharacterId.Kernel;
        }

        // Prefers a sprite named after the character's robotId; when Resources.Load finds none and
        // returns null, the path falls back to the base robot's _normal sprite.
        string robotPath = "Robots/robot_" + character.robotId;
        Sprite sprite = Resources.Load<Sprite>(robotPath);
        if (sprite == null)
        {
            // Cannot find robot sprite for the custom robot
            // revert to base robot's normal image
            robotPath = "Robots/robot_" + character.GetBaseID() + "_normal";
        }

        // The true argument takes in inactive children too. Only renderers already showing a
        // sprite whose name starts with "robot" get a CustomSpriteAnimator, and each call adds a
        // new component.
        SpriteRenderer[] spriteRendererList = GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < spriteRendererList.Length; i++)
        {
            if (spriteRendererList[i].sprite != null && spriteRendererList[i].sprite.name.StartsWith("robot", System.StringComparison.Ordinal))
            {
                CustomSpriteAnimator ca = spriteRendererList[i].gameObject.AddComponent<CustomSpriteAnimator>();
                ca.Init(robotPath, boardType, character.GetBaseID());
            }
        }
    }
    
	
    // Fisticuffs

    void HandleOnStartAttack(RBRobot attackRobot, RBRobot defenceRobot)
    {
		// Incremental attack booster
        attackRobot.incrementalAttackHitBonus = 1;

        // The hit bonus starts at 1 for each attack; InstantiateDamageCashFX multiplies cash by it
        // and raises it after every paying hit.
        currentAttackRobot = attackRobot;
        currentDefenceRobot = defenceRobot;

        // The attack spreads over many frames, so it runs as a coroutine that waits on fist
        // landings.
        StartCoroutine(StartAttack());
    }

    /// <summary>
    /// Answers the model's fist-landed event with the Defend animation; it does not touch
    /// fistLanded, which only the fist view callbacks set.
    /// </summary>
    private void HandleOnFistLanded()
    {
        robotAnimator.Play(RBRobotAnimationName.Defend, true);
    }

    /// <summary>
    /// True until the first punch of an attack is animated: the first punch plays Attack and later
    /// ones play Attack_Hit.
    /// </summary>
    private bool isFirstFist = true;

	IEnumerator StartAttack()
	{
          isFirstFist = true;

        // Reset
        fistCount = 0;

		model.hasUsedBoost = false;
		
		// An incomplete defence circuit is broken before the punching starts. Any filled top or
		// bottom slot is emptied and exploded, the value badge pulses, and a localised "defence
		// incomplete" message floats in front of the circuit, 2.5 lower in Z.
		if (!currentDefenceRobot.defenceCircuit.IsComplete)
		{	
			// apply top slot explode
			if (!currentDefenceRobot.defenceCircuit.topSlot.IsEmpty)
			{
				currentDefenceRobot.defenceCircuit.topSlot.Empty();
				currentDefenceRobot.defenceCircuit.topSlot.Explode();
			}
			// apply bottom slot explode
			if (!currentDefenceRobot.defenceCircuit.bottomSlot.IsEmpty)
			{
				currentDefenceRobot.defenceCircuit.bottomSlot.Empty();
				currentDefenceRobot.defenceCircuit.bottomSlot.Explode();
			}

			RBRobotSlotView robotSlotViewOfDefenceRobot = gameModel.scene.view.view.battlefield.RetrieveRobotSlotViewByRobotModel(currentDefenceRobot);
			Vector3 notComPosition = ((Component)robotSlotViewOfDefenceRobot.UI.circuitView.defenceCircuit).transform.position.AddZ(-2.5f);
			robotSlotViewOfDefenceRobot.UI.circuitView.defenceCircuit.circuitWireView.valueRenderer.PulseBadge();

			FloatNumber notComFloatNo = BattleEffectDatabase.InstantiateFloatNumber(notComPosition);
			
			notComFloatNo.SetMessage(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_defence_incomplete").ToUpper(), 0.75f);
		}
		
		
		// Success is fixed from the boosted totals before any fuel is spent: attack 5 against
		// defence 5 fails, while 6 against 5 succeeds.
		currentAttackSuccess = currentAttackRobot.BoostedAttackValue > currentDefenceRobot.BoostedDefenceValue;

		// Retrieve
		int attackTopSlotValue = model.attackCircuit.topSlot.FuelValue;
		int attackBottomSlotValue = model.attackCircuit.bottomSlot.FuelValue;
		int boostSlotValue = model.boostSlot.FuelValue;

		int defenceTopSlotValue = currentDefenceRobot.defenceCircuit.topSlot.FuelValue;
		int defenceBottomSlotValue = currentDefenceRobot.defenceCircuit.bottomSlot.FuelValue;
		int defenceBoostSlotValue = currentDefenceRobot.boostSlot.FuelValue;

		// Phantom punch counts stay 0 unless the attack circuit is in harmony.
		int attackPhantomTopValue = 0;
		int attackPhantomBottomValue = 0;
		
		Debug.Log("currentAttackRobot = " + currentAttackRobot.Name + ", attackCircuit inHarmony  = " +
			currentAttackRobot.attackCircuit.inHarmony + ", defenceCircuit inHarmony  = " +
			currentAttackRobot.defenceCircuit.inHarmony
			);
		
        // Harmony
		if (currentAttackRobot.attackCircuit.inHarmony)
		{
			// Harmony shows phantom slots set up from the real ones and copies their values,
			// doubling the punches: top 3 and bottom 2 give 3 + 3 + 2 + 2 = 10 fists, thrown as
			// phantom top, top, bottom, phantom bottom.
			currentAttackRobot.attackCircuit.ShowPhantomSlots(true);
        	currentAttackRobot.attackCircuit.phantomTopSlot.Init(currentAttackRobot.attackCircuit.topSlot);
        	currentAttackRobot.attackCircuit.phantomBottomSlot.Init(currentAttackRobot.attackCircuit.bottomSlot);
			attackPhantomTopValue = attackTopSlotValue;
			attackPhantomBottomValue = attackBottomSlotValue;

            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.CalmMind, currentAttackRobot);
        }
		
		Debug.Log("currentDefenceRobot = " + currentDefenceRobot.Name + ", defenceCircuit inHarmony = " +
			currentDefenceRobot.defenceCircuit.inHarmony
			);

        // Defence Harmony
		if (currentDefenceRobot.defenceCircuit.inHarmony)
		{
			// Defence harmony only shows the phantom slots here and unlocks its achievement; no
			// punch counts change.
			currentDefenceRobot.defenceCircuit.ShowPhantomSlots(true);
			currentDefenceRobot.defenceCircuit.phantomTopSlot.Init(currentDefenceRobot.defenceCircuit.topSlot);
			currentDefenceRobot.defenceCircuit.phantomBottomSlot.Init(currentDefenceRobot.defenceCircuit.bottomSlot);

            PersistentMonoSingleton<PlatformManager>.Instance.UnlockAchievement(Achievements.ImpenetrableMind, currentDefenceRobot);
        }
		
		// Both circuits stay marked as under attack, with stealth off, for the whole exchange; the
		// flags are cleared after the closing wait.
		currentAttackRobot.attackCircuit.attackUnderway = true;
		currentDefenceRobot.defenceCircuit.attackUnderway = true;
		
		currentAttackRobot.attackCircuit.SetStealthActive(false);
		currentDefenceRobot.defenceCircuit.SetStealthActive(false);
		
		// Top phantom
		for (int i = 0; i < attackPhantomTopValue; i++)
		{
			// For each punch: aim currentSlot, start the animation (which clears fistLanded), then
			// poll on each yield until a landing callback sets fistLanded.
			currentSlot = model.attackCircuit.phantomTopSlot;
			PlayAttackAnimation();
			while (!fistLanded)
				yield return new WaitForSeconds(0f);
		}
		
		// Top
		for (int i = 0; i < attackTopSlotValue; i++)
		{
			currentSlot = model.attackCircuit.topSlot;
			PlayAttackAnimation();
			while (!fistLanded)
				yield return new WaitForSeconds(0f);
		}
		
		// The top slot explodes after its punches but is emptied only after the bottom phantom
		// punches.
		model.attackCircuit.topSlot.Explode();
		
		// Bottom
		for (int i = 0; i < attackBottomSlotValue; i++)
		{
			currentSlot = model.attackCircuit.bottomSlot;
			PlayAttackAnimation();
			while (!fistLanded)
				yield return new WaitForSeconds(0f);
		}
		
		// Bottom Phantom
		for (int i = 0; i < attackPhantomBottomValue; i++)
		{
			currentSlot = model.attackCircuit.phantomBottomSlot;
			PlayAttackAnimation();
			while (!fistLanded)
				yield return new WaitForSeconds(0f);
		}
		
		// Both attack slots are emptied together once all circuit punches have landed; only the
		// bottom one explodes here, since the top exploded earlier.
		model.attackCircuit.topSlot.Empty();
		model.attackCircuit.bottomSlot.Empty();
		model.attackCircuit.bottomSlot.Explode();

        // Show prepare boost display
        bool hasBoostBeenKilled = false;

        // The cast runs before the IsEmpty check, so the slotted object has to be an RBActionCard
        // or null. A standard boost card is revealed, with a 0.1 s pause before the boost punches.
        RBActionCard boostCard = (RBActionCard)model.boostSlot.SlottedObject;
        if (!model.boostSlot.IsEmpty && boostCard.IsStandardBoostCard())
        {
            model.boostSlot.DispatchOnSetBoostVisible(true, true);
            yield return new WaitForSeconds(0.1f);
        }


        // Check if current defender has a boost killer in their deck
        if (currentDefenceRobot.CheckHasBoostKiller())
        {
            // A defender boost killer takes over the rest of the attack. The overlay appears after
            // 1 s, and when it ends the stored action runs KillAttackerBoost, which ends the
            // attack itself; the boost punches and EndCurrentAttack below are skipped.
            hasBoostBeenKilled = true;
            currentPostBoostKillerAction = delegate () {

                StartCoroutine(KillAttackerBoost());
            };

            string name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_boostKiller_name");
            StartCoroutine(ShowBoostKillerOverlay_Attack(name));
        }


        // Without a boost killer, each unit of boost fuel is one more punch and sets hasUsedBoost,
        // which also stops later fists from being deflected.
        if (!hasBoostBeenKilled)
        {
            // Boost
            for (int i = 0; i < boostSlotValue; i++)
            {
                model.hasUsedBoost = true;

                currentSlot = model.boostSlot;
                PlayAttackAnimation();

                while (!fistLanded)
                    yield return new WaitForSeconds(0f);
            }

            // Reached only without a boost killer, so the boost slot is cleared only when at least
            // one boost punch was thrown (boostSlotValue > 0).
            if (model.hasUsedBoost || hasBoostBeenKilled)
            {
                model.boostSlot.Empty();
                model.boostSlot.Explode();
            }

            // Passing 0 returns the animator to Idle and retunes the attack idle animation; the
            // attack end is dispatched 0.5 s later.
            OnNumberOfAttackFilledSlotsChanged(0);
            StartCoroutine(EndCurrentAttack());
        }
		
		// Cleanup runs 2 s after this point on both paths; a successful attack then resets the
		// defender's defence circuit slot.
		yield return new WaitForSeconds(2f);
		
		currentAttackRobot.attackCircuit.ShowPhantomSlots(false);
		currentDefenceRobot.defenceCircuit.ShowPhantomSlots(false);
		
		currentAttackRobot.attackCircuit.attackUnderway = false;
		currentDefenceRobot.defenceCircuit.attackUnderway = false;
		
		if (currentAttackSuccess)
		{
			currentDefenceRobot.ResetDefenceCircuitSlot(true);
		}
	}

    /// <summary>
    /// Announces the defender's boost killer after a 1 s delay; the overlay's end event triggers
    /// currentPostBoostKillerAction, which StartAttack set before starting this.
    /// </summary>
    private IEnumerator ShowBoostKillerOverlay_Attack(string boostName)
    {
        yield return new WaitForSeconds(1f);

        boostUIOverlay = Instantiate(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel
        ).GetComponent<RBBattleBoostUIOverlay>();

        boostUIOverlay.Show(boostName.ToUpper());
        boostUIOverlay.OnEnd += OnBoostKillerOverlayEnd;
    }

    /// <summary>
    /// The single pending continuation for the boost-killer overlay on screen; StartAttack and
    /// PlayAttackAnimation each overwrite it before starting their overlay.
    /// </summary>
    private System.Action currentPostBoostKillerAction;

    void OnBoostKillerOverlayEnd()
    {
        boostUIOverlay.OnEnd -= OnBoostKillerOverlayEnd;
        // Unsubscribes before running the continuation, so a repeated end event from the same
        // overlay doesn't run it again.
        currentPostBoostKillerAction();
    }
    
	// Attack
	IEnumerator KillAttackerBoost()
	{
        // Reveals the defender's boost, then kills the attacker's boost if the slot allows it.
        // Either way the attack animation is reset and the attack end is dispatched, which is how
        // the boost-killer path finishes an attack.
        yield return new WaitForSeconds(0.25f);

        // currentDefenceRobot
        currentDefenceRobot.boostSlot.DispatchOnSetBoostVisible(true, true);
        yield return new WaitForSeconds(1f);

        Debug.Log("CAN ATTACKER BOOST BE KILLED: " + currentAttackRobot.boostSlot.CanCurrentBoostBeKilled());

        if (currentAttackRobot.boostSlot.CanCurrentBoostBeKilled())
        {
            Debug.Log("KILL ATTACKER BOOST");

            currentAttackRobot.KillBoostCard();

            yield return new WaitForSeconds(1f);
        }

        // Attack boost lost
        OnNumberOfAttackFilledSlotsChanged(0);

        StartCoroutine(EndCurrentAttack());
    }
    
    /// <summary>
    /// Used from PlayAttackAnimation when the attacker holds a boost killer: reveals the defender's
    /// boost, then shows the same announce overlay.
    /// </summary>
    IEnumerator ShowBoostKillerOverlay_Defence(string boostName)
    {
        yield return new WaitForSeconds(0.25f);

        currentDefenceRobot.boostSlot.DispatchOnSetBoostVisible(true, true);
        yield return new WaitForSeconds(1f);

        boostUIOverlay = Instantiate(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.boostAnnouncePanel
        ).GetComponent<RBBattleBoostUIOverlay>();

        boostUIOverlay.Show(boostName.ToUpper());
        boostUIOverlay.OnEnd += OnBoostKillerOverlayEnd;
    }
    
	// Defend
	IEnumerator KillDefenderBoost()
	{
		// Runs after the attacker's boost-killer overlay ends. It may kill the defender's boost,
		// then clears the attacker's boost slot and retries the held-back punch through
		// PlayAttackAnimation; fistLanded is still false, so StartAttack keeps waiting.
		yield return new WaitForSeconds(1f);

        Debug.Log("CAN DEFENDER BOOST BE KILLED: " + currentDefenceRobot.boostSlot.CanCurrentBoostBeKilled());

        if (currentDefenceRobot.boostSlot.CanCurrentBoostBeKilled())
        {
            Debug.Log("SHOW DEFENCE BOOST KILLER (KILL ATTACKER BOOST)");

            currentDefenceRobot.KillBoostCard();

            yield return new WaitForSeconds(1f);
        }

		currentAttackRobot.boostSlot.Empty();
		currentAttackRobot.boostSlot.Explode();
		PlayAttackAnimation();
	}

    // Animation
	
	private void PlayAttackAnimation()
	{
        // Reset
        fistLanded = false;

        // A punch against a defence circuit that is incomplete or depleted first reveals the
        // defender's standard boost. If the attacker has a boost killer, the animation is held
        // back and the overlay chain resumes it later through KillDefenderBoost.
        bool hasBoostBeenKilled = false;
        if (!currentDefenceRobot.defenceCircuit.IsComplete || currentDefenceRobot.defenceCircuit.HasBeenDepleted)
        {
            // Boost Display
            if (!currentDefenceRobot.boostSlot.IsEmpty && currentDefenceRobot.boostSlot.BoostCard.IsStandardBoostCard())
            {
                currentDefenceRobot.boostSlot.DispatchOnSetBoostVisible(true, true);
            }

            // boost destroyer token effect
            if (currentAttackRobot.CheckHasBoostKiller())
            {
                hasBoostBeenKilled = true;
                currentPostBoostKillerAction = delegate () {
                    StartCoroutine(KillDefenderBoost());
                };

                string name = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_token_boostKiller_name");
                // Started on the MonoBehaviourProxy singleton, so its lifetime is tied to that
                // object rather than to this renderer.
                MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(ShowBoostKillerOverlay_Defence(name));
            }

		}
		
		if (!hasBoostBeenKilled)
		{
			if (isFirstFist)
			{
                isFirstFist = false;

				robotAnimator.Play(RBRobotAnimationName.Attack);
			}
			else
			{
				robotAnimator.Play(RBRobotAnimationName.Attack_Hit, true);
			}
		}
        
	}

    /// <summary>
    /// Spends one fuel from currentSlot for each fist and numbers the fist with fistCount. When the
    /// defender uses deflection and the attacker has not used boost, landing goes to the
    /// return-fist handler; otherwise landing sets fistLanded directly.
    /// </summary>
    private void InstantiateAndLaunchFist()
	{
		// Launch fist
        RBRobotFistView fistView = LaunchFist(currentAttackRobot, currentDefenceRobot, true, fistCount);
        

        // Reuse the robot fist by attaching it to the defender when a deflection card is played
        // Add to callback so it will fire on a succesfful deflection
        if (currentDefenceRobot.useDeflectionOnHit && !currentAttackRobot.hasUsedBoost)
        {
            fistView.OnLanded += OnRobotDeflectionFistLanded;
        }
        else
        {
			fistView.OnLanded += OnRobotFistLanded;
        }

        currentSlot.FuelValue--;

        fistCount++;
	}

    /// <summary>
    /// Spawns the attacker's fist prefab at the attacker's view position and launches it at the
    /// defender with 1 as its third argument; fists from a robot that is not on the left are turned
    /// 180° about Y to travel the other way.
    /// </summary>
    public RBRobotFistView LaunchFist(RBRobot attacker, RBRobot defender, bool canUseBoostForDefence, int fistCount)
	{
        // Fist
        GameObject fist = (GameObject)Instantiate(attacker.Character.fistProperties.fistPrefab);
        fist.transform.position = attacker.viewTransform.position;

        RBRobotFistView fistView = fist.GetComponent<RBRobotFistView>();
        fistView.Launch(attacker, defender, 1, canUseBoostForDefence, fistCount);

        if (!attacker.isOnLeft)
        {
            fist.transform.Rotate(new Vector3(0, 180, 0));
        }

        return fistView;
	}

    private void OnRobotDeflectionFistLanded()
    {
        // Fires the fist back from the defender with canUseBoostForDefence false; fistCount is
        // passed as it stands, already raised for the original fist.
        RBRobotFistView fistView = LaunchFist(currentDefenceRobot, currentAttackRobot, false, fistCount);

		fistView.OnLanded += OnRobotDeflectedFistLanded;
    }

    private void OnRobotDeflectedFistLanded()
    {
		StartCoroutine(ContinueAttackAfterDeflectedFistLanded());
    }

	IEnumerator ContinueAttackAfterDeflectedFistLanded()
	{
		// The original punch only counts as landed 0.75 s after the returned fist hits, which
		// holds StartAttack's wait loop that long.
		yield return new WaitForSeconds(0.75f);
		OnRobotFistLanded();
	}
	
	/// <summary>
	/// Handshake between the fist callbacks and StartAttack: PlayAttackAnimation clears it before
	/// each punch and OnRobotFistLanded sets it.
	/// </summary>
	private bool fistLanded = false;

    private void OnRobotFistLanded()
    {
        fistLanded = true;
	}

    IEnumerator EndCurrentAttack()
    {
        yield return new WaitForSeconds(0.5f);

        // Tells the model the attack is over and passes whether the defender must explode
        // circuits.
        model.DispatchOnAttackEnd(currentDefenceRobot.HasToExplodeCircuits);
    }

    /// <summary>
    /// The only caller of InstantiateAndLaunchFist, so every fist in an attack starts here.
    /// </summary>
    void OnAttackPunchLaunch()
    {
        InstantiateAndLaunchFist();
    }

    /// <summary>
    /// Plays the death effects at the pedestal of this robot's slot view, then deactivates this
    /// GameObject, which also stops the coroutines running on it.
    /// </summary>
    void OnRobotExplode()
    {
        ((Component)gameModel.scene.view.view.camerasManager.battleCamera).GetComponent<ChromaticAberrationAnimator>().InitEffect(0.75f);

        GameObject explosion = (GameObject)Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.robotDeathExplosion);

        explosion.transform.position = ((Component)robotSlotView.pedestal).transform.position;

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.RobotExplode, MonoSingleton<AudioDatabase>.Instance.RobotExplodeLevel);


        gameObject.SetActive(false);
    }

    private void HandleOnTakeDamage(RBRobot attackRobot, int damage, bool giveCash)
    {
        // The floating number and camera shake appear only for positive damage, while the Damage
        // animation plays even for 0; cash and the pooled hit explosion also need giveCash.
        if (damage > 0)
        {
            // Damage indicator

            Vector3 explosionPosition = ((Component)robotSlotView.UI.healthRenderer).transform.position;


            FloatNumber damageIndicator = gameModel.scene.view.view.InstantiateFloatNumber(explosionPosition);
            damageIndicator.Init(-damage);



            // Cash and explosion
            if (giveCash)
            {
                // Explosion
                GameObject hitExplosion = RBBattlefieldView.poolManager.retrievePoolInstance("RobotHitExplosion").gameObject;
                hitExplosion.transform.position = transform.position;

                // Give cash
                InstantiateDamageCashFX(attackRobot, damage);
            }


            // Screen shake
            gameModel.scene.view.view.ShakeCameraHorizontal(0.2f, 0.15f);
        }

		robotAnimator.Play(RBRobotAnimationName.Damage, true);
    }

    private void HandleOnReceiveEnergy(int energy)
    {
        // Wheel display
        gameModel.scene.view.view.dock.energyWheel.ShowEnergyRiser(energy);
        robotAnimator.Play(RBRobotAnimationName.DefenceComplete, true);
    }

    private void HandleOnUsedCashCard(int cash)
    {
        robotAnimator.Play(RBRobotAnimationName.DefenceComplete, true);
    }

    private void HandleOnUsedModCard()
    {
        robotAnimator.Play(RBRobotAnimationName.Happy, true);
    }

    private void InstantiateDamageCashFX(RBRobot attackRobot, int damageValue)
    {
        int cashValue;

        if (model.Alive)
        {
            // While this robot lives, cash is damage × 10 × the attacker's hit bonus, and the
            // bonus then rises: three hits of 2 pay 20, 40 and 60. A killing blow pays damage ×
            // 100 (3 gives 300) and leaves the bonus alone; health of exactly 0 also puts the
            // attack screen in overkill mode.
            cashValue = damageValue * 10 * attackRobot.incrementalAttackHitBonus;
            attackRobot.AddDamageCash(cashValue, false);

            // Add for hit combos
            attackRobot.incrementalAttackHitBonus++;
        }
        else
        {
            cashValue = damageValue * 100;

            attackRobot.AddDamageCash(cashValue, true);

            // Overkill check
            if (model.robot.Health == 0)
            {
                gameModel.scene.view.view.attackScreenView.SetOverkillMode();
            }
        }

        
        // Coin Exp
        GameObject coinExplosion = (GameObject)Instantiate(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.cashCardFX_v2);
        coinExplosion.transform.position = transform.position.AddZ(-2.5f);

        // The cash number floats 1.5 units above the attacker, while the coin burst appears at
        // this robot.
        Vector3 position = attackRobot.viewTransform.position + (Vector3.up * 1.5f);

        FloatNumber floatNohum = gameModel.scene.view.view.InstantiateFloatNumber(position);
        floatNohum.SetCashValue(cashValue);
    }

    void OnAttackCircuitValueChanged(int circuitValue)
    {
		// Reads the circuit's own value and filled count rather than the event argument.
		robotAnimator.ChangeAttackIdleAnimation(model.attackCircuit.CircuitValue, model.attackCircuit.NumFilledSlots);
    }
    
	void OnDefenceCircuitValueChanged(int circuitValue)
    {
		robotAnimator.ChangeDefenceBadgeAnimation(model.defenceCircuit.CircuitValue, model.defenceCircuit.NumFilledSlots);
    }
    
	void OnNumberOfAttackFilledSlotsChanged(int numberOfFilledSlots)
    {
		// Two filled slots means a full attack circuit pose; any other count, including the 0
		// passed at attack end, returns to Idle.
		if (numberOfFilledSlots == 2)
		{
			robotAnimator.Play(RBRobotAnimationName.AttackComplete);
		}
		else
		{
			robotAnimator.Play(RBRobotAnimationName.Idle);
		}

		robotAnimator.ChangeAttackIdleAnimation(model.attackCircuit.CircuitValue, numberOfFilledSlots);
	}
    
	void OnNumberOfDefenceFilledSlotsChanged(int numberOfFilledSlots)
    {
		if (numberOfFilledSlots == 2)
		{
			robotAnimator.Play(RBRobotAnimationName.DefenceComplete);
		}
		else
		{
			robotAnimator.Play(RBRobotAnimationName.Idle);
		}

		robotAnimator.ChangeDefenceBadgeAnimation(model.defenceCircuit.CircuitValue, numberOfFilledSlots);
	}
    
    private void OnBoostSlotFilled()
    {
		robotAnimator.Play(RBRobotAnimationName.AttackComplete);
    }

    public void HandleOnSpeak(bool isAgressive, int index)
    {
        RBMessageBus.DispatchOnSpeakTaunt();

        // The global taunt message goes out before the bubble; Flipped tells the speech which side
        // the robot faces.
        tauntSpeech.Speak(isAgressive, index, Flipped, MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.battleSpeechBubble);
    }
}
