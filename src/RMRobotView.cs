/*
 * Drives a robot's map sprite from its controller's events. Init places it on its hex, subscribes
 * to events, wires the ability animators and taunt speech to the shared animator, and attaches a
 * health bar. Handlers play animation states, mirror the sprite, toggle invisibility and the gas
 * mask, and spawn pooled floating numbers for healing and damage.
 */
using UnityEngine;

public class RMRobotView : MVCViewBase<RMRobotModel,RMRobotController>
{
    Transform cachedTransform;

    RMRobotAnimator robotAnimator;

    /// <summary>
    /// Remembers the last flip so that speech bubbles can be mirrored to match.
    /// </summary>
    bool isFlipped;

    RBRobotJetPackAnimator jetPackAnimator;
    RBRobotBalloonAnimator balloonAnimator;
    RBRobotBeaconAndRadarAnimator beaconAndRadarAnimator;
    RBRobotTeleportAnimator teleportAnimator;
    RMDeepCloneAnimator deepCloneAnimator;
    RBRobotTauntSpeech tauntSpeech;
    RMRobotHealthView healthView;

    RMScene scene;

    public GameObject gasMask;

    #region INIT
    /// <summary>
    /// Also runs after HandleOnRobotDead destroys the object, so listeners are detached on death.
    /// </summary>
    void OnDestroy()
    {
        RemoveListeners();
    }
    #endregion

    #region PUBLIC METHOD
    /// <summary>
    /// The animator must be found and initialised before anything plays or is passed to the helper
    /// components below. The same fxHandler from the animator is shared by the jet pack, balloon,
    /// teleport and deep-clone animators.
    /// </summary>
    public void Init (RMScene scene) 
	{
        this.scene = scene;

        robotAnimator = GetComponentInChildren<RMRobotAnimator>();

        robotAnimator.Init();

        robotAnimator.Play("Map_RobotIdle");

        cachedTransform = transform;

        cachedTransform.position = model.grid.model.RetrieveHexPosition(model.hexCoord);
        AddListeners();

        // AddListeners has already run at this point, while healthView is only created further
        // down.
        AnimationHandler2 fxHandler = robotAnimator.GetComponent<AnimationHandler2>();

        tauntSpeech = GetComponent<RBRobotTauntSpeech>();
        tauntSpeech.Init( model.user.Robot, robotAnimator);

        jetPackAnimator = GetComponent<RBRobotJetPackAnimator>();
        jetPackAnimator.Init(controller, fxHandler);

        balloonAnimator = GetComponent<RBRobotBalloonAnimator>();
        balloonAnimator.Init(controller, fxHandler);

        beaconAndRadarAnimator = GetComponent<RBRobotBeaconAndRadarAnimator>();
        beaconAndRadarAnimator.Init(controller);

        teleportAnimator = GetComponent<RBRobotTeleportAnimator>();
        teleportAnimator.Init(controller, fxHandler);

        deepCloneAnimator = GetComponent<RMDeepCloneAnimator>();
        deepCloneAnimator.Init(controller, fxHandler);

        //Health
        healthView = ((GameObject)Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.robotHealthView)).GetComponentInChildren<RMRobotHealthView>();
        healthView.Init(model.user.Robot);
        healthView.transform.SetParent(cachedTransform);
        healthView.transform.localPosition = Vector3.zero;

        //Variants
        CharacterProperties characterProperty = model.user.Robot.Character;
        if (characterProperty.isVariant)
        {
            SetUpVariant(characterProperty);
        }
    }


    /// <summary>
    /// The path for the variant's own sprite is used when it loads from Resources. Otherwise it
    /// falls back to the base unit's path.
    /// </summary>
    void SetUpVariant(CharacterProperties character)
    {
        //check to see if variant sprite is acutally in the folder or not and then defaults to base unit
        string fileLocation = "MapRobots/map_" + character.robotId;
        Sprite sprite = Resources.Load<Sprite >(fileLocation);
        if (sprite == null)
         {
             fileLocation =  "MapRobots/map_" + character.GetBaseID();
         }
 
        string spriteIdentifier = "map_" + character.GetBaseID();

        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            // Only renderers whose sprite name starts with "map_" plus the base id and is longer
            // than that prefix get a CustomSpriteAnimator fed from the chosen path. Inactive
            // children are included.
            if (renderers[i].sprite != null && renderers[i].sprite.name.Length > spriteIdentifier.Length && renderers[i].sprite.name.Substring(0, spriteIdentifier.Length) == spriteIdentifier)
            {
                CustomSpriteAnimator spriteAnimator = renderers[i].gameObject.AddComponent<CustomSpriteAnimator>();
                spriteAnimator.Init(fileLocation, renderers[i].sprite.name, renderers[i].sprite.name);
            }
        }
    }

    void AddListeners()
    {
        // Clearing first keeps each handler attached only once if this is called again.
        RemoveListeners();

        model.user.Robot.OnDeltaHealthChange += HandleOnHealthChange;

        controller.OnDead += HandleOnRobotDead;

        controller.onIdle += HandleOnIdle;
        controller.onJump += HandleOnJump;
        controller.onFlip += HandleOnFlip;
        controller.onFight += HandleOnFight;
        controller.OnGasMaskActive += HandleOnGasMaskActive;


        controller.OnSetStealth += OnSetStealth;

        controller.OnSpeak += OnSpeak;
        controller.OnCancelSpeak += HandleOnCancelSpeak;

        controller.OnHide += OnHide;
        controller.OnDamage += OnDamage;
    }

    void RemoveListeners()
    {
        model.user.Robot.OnDeltaHealthChange -= HandleOnHealthChange;

        controller.OnDead -= HandleOnRobotDead;

        controller.onIdle -= HandleOnIdle;
        controller.onJump -= HandleOnJump;
        controller.onFlip -= HandleOnFlip;
        controller.onFight -= HandleOnFight;
        controller.OnGasMaskActive -= HandleOnGasMaskActive;
        controller.OnSetStealth -= OnSetStealth;

        controller.OnSpeak -= OnSpeak;
        controller.OnCancelSpeak -= HandleOnCancelSpeak;

        controller.OnHide -= OnHide;
        controller.OnDamage -= OnDamage;
    }


    void HandleOnGasMaskActive (bool isGasMaskActive)
    {
        gasMask.SetActive(isGasMaskActive);
    }


    void OnSetStealth(bool hasStealth)
    {
        UpdateIsInvisible();
    }

    /// <summary>
    /// The null check keeps this from running before Init has set up the animator.
    /// </summary>
    void OnHide(bool isHidden)
    {
        if (robotAnimator != null)
        {
            UpdateIsInvisible();
        }
    }


    /// <summary>
    /// The controller decides visibility. The health bar is hidden while invisible, and the
    /// animator is told whether the cause is stealth.
    /// </summary>
    void UpdateIsInvisible()
    {
        bool isInvisible = controller.CheckIsInvisible();
        healthView.gameObject.SetActive(!isInvisible);
        robotAnimator.SetInvisible(isInvisible, controller.hasStealth);
    }




    /// <summary>
    /// Only gains show a number here. Losses are shown by OnDamage, so a negative delta is skipped
    /// rather than shown twice.
    /// </summary>
    void HandleOnHealthChange(int deltaHealth)
    {
        if (deltaHealth > 0)
        {
            GameObject floatNumberObject = scene.model.poolManager.retrievePoolInstance("FloatNumber_Map").gameObject;
            floatNumberObject.transform.position = (model.grid.model.HexToWorld(model.hexCoord)).AddY(5);
            floatNumberObject.GetComponent<FloatNumber>().Init(deltaHealth);
        }
    }

    /// <summary>
    /// Hidden robots show neither a damage number nor a hit animation. The number is shown as a
    /// negative value, so a damage of 3 appears as -3.
    /// </summary>
    void OnDamage(int damage)
    {
        if (controller.isHidden == false)
        {
            GameObject floatNumberObject = scene.model.poolManager.retrievePoolInstance("FloatNumber_Map").gameObject;
            floatNumberObject.transform.position = (model.grid.model.HexToWorld(model.hexCoord)).AddY(5);
            floatNumberObject.GetComponent<FloatNumber>().Init(-damage);

            robotAnimator.Damage();
        }
    }



    #endregion

    #region PRIVATE METHOD
    void HandleOnJump()
    {
        robotAnimator.Play("Map_RobotJump");

        // A pooled dust effect is placed at the robot's position on each jump.
        Transform fxTransform = scene.model.poolManager.retrievePoolInstance("RunDustFX").transform;
        fxTransform.position = transform.position;
    }

    void HandleOnFlip(bool isFlipped)
    {
        this.isFlipped = isFlipped;

        // Only the X scale's sign is changed to mirror the sprite. The speech bubble is told to
        // update so it stays oriented with it.
        cachedTransform.localScale = Vector3X.SetX(cachedTransform.localScale, isFlipped ? -1 : 1);

        tauntSpeech.UpdateFlip();
    }

    void HandleOnIdle()
    {
        robotAnimator.Play("Map_RobotIdle");
    }

    void HandleOnFight()
    {
        robotAnimator.Play("Map_RobotFight");
    }

    /// <summary>
    /// Destroying the GameObject triggers OnDestroy, which removes all listeners.
    /// </summary>
    void HandleOnRobotDead(RMRobotController robotController)
    {
        Destroy(gameObject);
    }

    void OnSpeak()
    {
        // The integer Random.Range excludes its upper bound, so the index always falls within
        // casualClipList.
        int speechIndex = Random.Range(0, model.user.Robot.casualClipList.Count);
        tauntSpeech.Speak(false,speechIndex, isFlipped, MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.mapSpeechBubble);

    }

    void HandleOnCancelSpeak()
    {
        tauntSpeech.CancelSpeak();
    }
    #endregion
}
