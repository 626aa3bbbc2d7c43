/*
 * Draws one map hex with its overlays and icons and keeps them in step with a HexData model. init
 * stores the scene, grid and model, builds the hex prefab, applies the current visibility flags,
 * then subscribes twelve handlers to the model; OnDestroy removes the same twelve. Fog or night
 * hides the whole hex content, while darkness hides only the narrative and treasure icons.
 * Darkness, fog, night vision and danger overlays are created when their flag turns on and
 * destroyed when it clears. The component also feeds the info pop-up, choosing robot or hex data
 * and placing the anchor arrow by the hex's screen position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RMGridHexView : MonoBehaviour, IInfoPopUpInteractable
{
    /// <summary>
    /// Set once in init and never replaced, so every handler reads flags from the same model.
    /// </summary>
    public HexData hexData { get; private set; }
    /// <summary>
    /// Optional icon objects are handed in through the Add methods; any of them may stay null for a
    /// hex without that feature.
    /// </summary>
    public GameObject treasureHex { get; private set; }
    public GameObject narrativeHex { get; private set; }
    public GameObject diversionHex { get; private set; }
    public DeathHex deathHex { get; private set; }

    /// <summary>
    /// The instantiated terrain prefab; SetContentVisible calls SetActive on it, so it must exist
    /// before any visibility handler runs.
    /// </summary>
    private GameObject hex;
    private GameObject hexFX;
    private RMScene scene;
    private RMGridModel grid;
    private GameObject hexDarkness;
    private GameObject hexFoggy;
    private GameObject hexDanger;
    private GameObject hexNightVision;
    private InfoPopUpAnchor _popUpAnchor;
    /// <summary>
    /// Danger tints indexed by turns remaining minus one: index 0 for one turn left, index 1 for
    /// two, index 2 for three or more.
    /// </summary>
    private List<Color> dangerColours = new List<Color>() { new Color(1, 34 / 255f, 8 / 255f, 1), new Color(1, 159 / 255f, 8 / 255f, 230 / 255f), new Color(67 / 255f, 103 / 255f, 102 / 255f, 200 / 255f) };

    /// <summary>
    /// ChangeHexProperties must run before UpdateVisibility, because the visibility handlers call
    /// SetActive on hex and would fail while it is null.
    /// </summary>
    public void init(RMScene scene, RMGridModel grid, HexData hexData)
    {
        this.scene = scene;
        this.grid = grid;
        this.hexData = hexData;

        ChangeHexProperties();
        UpdateVisibility();

        // Subscriptions are added after the first sync, so the initial state comes from the direct
        // calls above rather than from events.
        this.hexData.OnHasFogChanged += OnHasFogChanged;
        this.hexData.OnHasFoggyHexChanged += OnHasFoggyHexChanged;
        this.hexData.OnHasNightChanged += OnHasNightChanged;
        this.hexData.OnHasDarknessChanged += OnHasDarknessChanged;
        this.hexData.OnHasNightVisionChanged += OnHasNightVisionChanged;
        this.hexData.OnInDangerChanged += HandleOnInDangerChanged;
        this.hexData.OnHexPropertiesChanged += HandleOnHexPropertiesChanged;
        this.hexData.OnTreasureRemoved += HandleOnTreasureRemoved;
        this.hexData.OnDiversionRemoved += HandleOnDiversionRemoved;
        this.hexData.OnNarrativeRemoved += HandleOnNarrativeRemoved;
        this.hexData.OnDeathHexRemoved += HandleOnDeathHexRemoved;
        this.hexData.OnPulseNarrativeOrTreasure += HandleOnPulseNarrativeOrTreasure;
    }

    void OnDestroy()
    {
        // hexData is null when init never ran, and then there is nothing to unsubscribe.
        if (hexData != null)
        {
            this.hexData.OnHasFogChanged -= OnHasFogChanged;
            this.hexData.OnHasNightChanged -= OnHasNightChanged;
            this.hexData.OnHasDarknessChanged -= OnHasDarknessChanged;
            this.hexData.OnHasFoggyHexChanged -= OnHasFoggyHexChanged;
            this.hexData.OnHasNightVisionChanged -= OnHasNightVisionChanged;
            this.hexData.OnInDangerChanged -= HandleOnInDangerChanged;
            this.hexData.OnHexPropertiesChanged -= HandleOnHexPropertiesChanged;
            this.hexData.OnTreasureRemoved -= HandleOnTreasureRemoved;
            this.hexData.OnDiversionRemoved -= HandleOnDiversionRemoved;
            this.hexData.OnNarrativeRemoved -= HandleOnNarrativeRemoved;
            this.hexData.OnDeathHexRemoved -= HandleOnDeathHexRemoved;
            this.hexData.OnPulseNarrativeOrTreasure -= HandleOnPulseNarrativeOrTreasure;
        }
    }

    /// <summary>
    /// Rebuilds the terrain from the current hex type, destroying the old terrain and FX first so a
    /// type change leaves only one copy under this transform.
    /// </summary>
    private void ChangeHexProperties()
    {
        if (hex != null)
        {
            Destroy(hex);
        }
        if (hexFX != null)
        {
            Destroy(hexFX);
        }
        // The prefab is chosen by both the map id and the hex type, so the same type can look
        // different on different maps.
        GameObject hexPrefab = MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.retrieveHexPrefabById(grid.mapProperties.mapId, hexData.properties.type);
        hex = Instantiate(hexPrefab);
        hex.transform.parent = this.transform;
        hex.transform.localPosition = Vector3.zero;
        if (hexData.properties.hasFX)
        {
            // The FX prefab comes from the map-wide properties, not from the hex type, and is
            // parented under the terrain.
            HexMapProperties HexMap = MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.RetrieveHexMapPropertiesByMapId(grid.mapProperties.mapId);
            hexFX = Instantiate(HexMap.hex_FX);
            hexFX.transform.parent = hex.transform;
            hexFX.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Replays every current flag through its handler. Order matters: the darkness handler runs
    /// after the fog and night handlers, so its icon decision is final; run earlier, the fog or
    /// night call would show icons again on a dark hex.
    /// </summary>
    public void UpdateVisibility()
    {
        OnHasFogChanged(hexData.hasFog);
        OnHasFoggyHexChanged(hexData.hasFoggyHex, hexData.fogPower);
        OnHasNightChanged(hexData.hasNight);
        OnHasDarknessChanged(hexData.hasDarkness, hexData.darknessPower);
        OnHasNightVisionChanged(hexData.hasNightVision);
    }

    /// <summary>
    /// Each of these two handlers takes its own flag from the event argument and the other flag
    /// from the model, so content shows only when neither fog nor night is set.
    /// </summary>
    private void OnHasFogChanged(bool hasFog)
    {
        SetContentVisible(!hexData.hasNight && !hasFog);
    }

    private void OnHasNightChanged(bool hasNight)
    {
        SetContentVisible(!hexData.hasFog && !hasNight);
    }

    /// <summary>
    /// The overlay is created only when none exists, so darknessPower is read only at creation
    /// time.
    /// </summary>
    private void OnHasDarknessChanged(bool hasDarkness, float darknessPower)
    {
        if (hasDarkness && hexDarkness == null)
        {
            hexDarkness = Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexDarkness);
            hexDarkness.GetComponent<RMDarknessHex>().Init(darknessPower);
            hexDarkness.transform.SetParent(transform);
            hexDarkness.transform.localPosition = Vector3.zero;
        }
        if (!hasDarkness && hexDarkness != null)
        {
            Destroy(hexDarkness);
            hexDarkness = null;
        }

        // Darkness hides the icons but not the terrain; this recomputation also keeps icons hidden
        // when fog or night is set.
        SetIconVisible(!hexData.hasFog && !hexData.hasNight && !hasDarkness);
    }

    private void OnHasFoggyHexChanged(bool hasFoggyHex, float fogPower)
    {
        if (hasFoggyHex && hexFoggy == null)
        {
            hexFoggy = Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexFoggy);
            hexFoggy.GetComponent<RMFogHex>().Init(fogPower);
            hexFoggy.transform.SetParent(transform);
            hexFoggy.transform.localPosition = Vector3.zero;
        }
        if (!hasFoggyHex && hexFoggy != null)
        {
            Destroy(hexFoggy);
            hexFoggy = null;
        }
    }

    private void OnHasNightVisionChanged(bool hasNightVision)
    {
        if (hasNightVision && hexNightVision == null)
        {
            hexNightVision = Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexNightVision);
            hexNightVision.transform.SetParent(transform);
            hexNightVision.transform.localPosition = Vector3.zero;
        }
        if (!hasNightVision && hexNightVision != null)
        {
            Destroy(hexNightVision);
            hexNightVision = null;
        }
    }

    private void HandleOnInDangerChanged(bool inDanger, int turnsRemaining)
    {
        // Leaving danger removes the overlay; otherwise this handler creates it or recolours it.
        if (inDanger)
        {
            if (hexDanger == null)
            {
                hexDanger = Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexDanger);
                hexDanger.transform.SetParent(transform);
                hexDanger.transform.localPosition = Vector3.zero;
            }

            // Worked example: turnsRemaining 1 gives index 0, 3 gives 2, 5 exceeds the list size
            // and gives 2, and 0 gives minus one, which the clamp below raises to 0.
            int spriteRendererIndex = turnsRemaining > dangerColours.Count ? (dangerColours.Count - 1) : turnsRemaining - 1;
            spriteRendererIndex = Mathf.Clamp(spriteRendererIndex, 0, dangerColours.Count - 1);
            // Passing true also recolours renderers on inactive children, so the tint is right
            // when they are shown later.
            foreach (SpriteRenderer spriteChild in hexDanger.GetComponentsInChildren<SpriteRenderer>(true))
            {
                spriteChild.color = dangerColours[spriteRendererIndex];
            }
        }
        else if (hexDanger != null)
        {
            Destroy(hexDanger);
            hexDanger = null;
        }
    }

    /// <summary>
    /// A property change swaps the terrain object, so visibility is reapplied to the new one, which
    /// starts active.
    /// </summary>
    private void HandleOnHexPropertiesChanged()
    {
        ChangeHexProperties();
        UpdateVisibility();
    }

    /// <summary>
    /// Turns the terrain, the death marker and the icons on or off together, and tells any robot on
    /// the hex that it is hidden when content is not visible.
    /// </summary>
    private void SetContentVisible(bool isVisible)
    {
        hex.SetActive(isVisible);
        if (hexData.HasRobot)
        {
            hexData.robotController.DispatchOnHide(!isVisible);
        }
        if (deathHex != null)
        {
            deathHex.gameObject.SetActive(isVisible);
        }
        SetIconVisible(isVisible);
    }

    /// <summary>
    /// Only the narrative and treasure icons are affected; the diversion icon keeps whatever state
    /// AddDiversionHex gave it.
    /// </summary>
    private void SetIconVisible(bool isVisible)
    {
        if (narrativeHex != null)
        {
            narrativeHex.SetActive(isVisible);
        }
        if (treasureHex != null)
        {
            treasureHex.SetActive(isVisible);
        }
    }

    /// <summary>
    /// Each Add method stores the icon and reruns UpdateVisibility so an icon added to a fogged,
    /// night or dark hex is hidden at once.
    /// </summary>
    public void AddTreasureHex(GameObject treasureHex)
    {
        this.treasureHex = treasureHex;

        UpdateVisibility();
    }

    public void AddDiversionHex(GameObject diversionHex)
    {
        this.diversionHex = diversionHex;
        // The diversion icon's visibility follows the global showDiversionHexes setting rather
        // than fog, night or darkness.
        diversionHex.SetActive(PersistentMonoSingleton<Main>.Instance.showDiversionHexes);

        UpdateVisibility();
    }

    public void AddNarrativeHex(GameObject narrativeHex)
    {
        this.narrativeHex = narrativeHex;

        UpdateVisibility();
    }

    public void AddDeathHex(GameObject deathHexObject)
    {
        // The death marker's sprite is the dead head of the character whose robot id is stored in
        // the hex's death data.
        CharacterProperties characterProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(hexData.deathHexData.robotId);
        deathHex = deathHexObject.GetComponent<DeathHex>();
        deathHex.UpdateSprite(characterProperties.GetDeadHead());

        UpdateVisibility();
    }

    /// <summary>
    /// The property keeps its reference after Destroy; Unity compares a destroyed object as equal
    /// to null, so the visibility null checks skip it later.
    /// </summary>
    private void HandleOnTreasureRemoved()
    {
        if (treasureHex != null)
        {
            Destroy(treasureHex);
        }
    }

    private void HandleOnDiversionRemoved()
    {
        if (diversionHex != null)
        {
            Destroy(diversionHex);
        }
    }

    private void HandleOnNarrativeRemoved()
    {
        if (narrativeHex != null)
        {
            Destroy(narrativeHex);
        }
    }

    private void HandleOnDeathHexRemoved()
    {
        if (deathHex != null)
        {
            Destroy(deathHex.gameObject);
        }
    }

    /// <summary>
    /// Animates the narrative icon, or the treasure icon when there is no narrative; a hex with
    /// neither does nothing.
    /// </summary>
    private void HandleOnPulseNarrativeOrTreasure(bool active)
    {
        GameObject narrativeOrTreasureIcon = null;
        if (hexData.HasNarrative)
        {
            narrativeOrTreasureIcon = narrativeHex;
        }
        else if (hexData.HasTreasure)
        {
            narrativeOrTreasureIcon = treasureHex;
        }

        if (narrativeOrTreasureIcon != null)
        {
            Animator animator = narrativeOrTreasureIcon.GetComponentInChildren<Animator>();
            if (active)
            {
                // A pulse reveals the icon even on a dark or semi-dark hex.
                if (hexData.IsDark || hexData.IsSemiDark)
                {
                    narrativeOrTreasureIcon.gameObject.SetActive(true);
                }

                animator.Play("Pulse");
            }
            else
            {
                animator.Play("Idle");
                // When the pulse ends the icon is hidden again only on a fully dark hex; on a
                // semi-dark hex it stays visible.
                if (hexData.IsDark)
                {
                    narrativeOrTreasureIcon.gameObject.SetActive(false);
                }
            }
        }
    }

    #region PopUp

    /// <summary>
    /// A hex with no model, or a dark one, does not open a pop-up.
    /// </summary>
    public bool isPopUpInteractable {
        get {
            return hexData != null ? !hexData.IsDark : false;
		}
    }

    public object infoData
    {
        get
        {
            // infoData and popUpType both test HasToShowRobotData, so the returned data always
            // matches the reported pop-up type.
            if (HasToShowRobotData)
            {
                return RetrieveRobotInfoData();
            }
            return RetrieveHexInfoData();
        }
    }

    public InfoPopUpType popUpType
    {
        get
        {
            if (HasToShowRobotData)
            {
                return InfoPopUpType.Robot;
            }
            return InfoPopUpType.Hex;
        }
    }

    public InfoPopUpAnchorType popUpAnchorType
    {
        get
        {
            return InfoPopUpAnchorType.World;
        }
    }

    /// <summary>
    /// The anchor is found by child name once and cached, but it is repositioned on every read
    /// because the camera may have moved.
    /// </summary>
    public InfoPopUpAnchor popUpAnchor
    {
        get
        {
            if (_popUpAnchor == null)
            {
                _popUpAnchor = transform.Find("InfoPopUpAnchor").GetComponent<InfoPopUpAnchor>();
                if (_popUpAnchor == null)
                {
                    Debug.LogError("Pop Up Interactable '" + name + "' doesn't have a Pop Up Anchor.");
                }
            }

            //Adjust pop-up arrow position
            Vector3 viewportPosition = scene.view.gameCamera.cachedCamera.WorldToViewportPoint(transform.position);
            // The viewport is split into bands: above 0.65 and below 0.35 vertically, above 0.6
            // and below 0.35 horizontally. For example, a hex at viewport (0.7, 0.8) gets UpRight
            // with local z -0.75 and x -0.5.
            if (viewportPosition.y > 0.65f)
            {
                if (viewportPosition.x > 0.6f)
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.UpRight;
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetZ(-0.75f).SetX(-0.5f);
                }
                else if (viewportPosition.x < 0.35f)
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.UpLeft;
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetZ(-0.75f).SetX(0.5f);
                }
                else
                {
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetZ(-0.75f);
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.Up;
                }
            }
            else if (viewportPosition.y < 0.35f)
            {
                if (viewportPosition.x > 0.6f)
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.DownRight;
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetZ(0.75f).SetX(-0.5f);
                }
                else if (viewportPosition.x < 0.35f)
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.DownLeft;
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetZ(0.75f).SetX(0.5f);
                }
                else
                {
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetZ(0.75f);
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.Down;
                }
            }
            else
            {
                // The middle vertical band has no centred case: any x of 0.6 or less, including
                // the 0.35 to 0.6 range, falls through to Left.
                if (viewportPosition.x > 0.6f)
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.Right;
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetX(-0.5f);
                }
                else
                {
                    _popUpAnchor.arrowPosition = PopUpArrowPosition.Left;
                    _popUpAnchor.transform.localPosition = _popUpAnchor.transform.localPosition.SetX(0.5f);
                }
            }

            return _popUpAnchor;
        }
    }

    private RobotInfoPopUpData RetrieveRobotInfoData()
    {
        // Starts with the localized no-arch-enemy text and replaces it with the arch enemy robot's
        // name only when an id is set.
        string strArchEnemy = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_archenemy");
        if (!hexData.robotController.model.user.Robot.archEnemyId.IsNullOrEmpty())
        {
            var archEnemyRobot = scene.model.RetrieveRobotByArenaRobotId(hexData.robotController.model.user.Robot.archEnemyId);
            strArchEnemy = archEnemyRobot.model.user.Robot.RobotName;
        }

        RobotInfoPopUpData infoData = new RobotInfoPopUpData(hexData.robotController.model.user.Robot, hexData.TerrainGain, strArchEnemy);
        return infoData;
    }

    private HexInfoPopUpData RetrieveHexInfoData()
    {
        // With no current robot there is no movement cost, so the pop-up gets the not-available
        // text, a "-" cost, zero bonus and false.
        if (grid.currentRobotController == null)
        {
            string strNotAvailable = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_notAvailable").ToUpper();
            return new HexInfoPopUpData(strNotAvailable, strNotAvailable, "-", 0, false);
        }

        int hexCost = grid.currentRobotController.RetrieveRobotHexCostByMap(hexData);
        int hexBonus = hexData.TerrainGain;
        string hexName = HexProperties.RetrieveHexName(grid.mapProperties.mapId, hexData.properties.type);
        string hexDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_info_hex_hard_desc");
        // Blocking and special types are tested first by type; for other types cost 1 reads easy,
        // cost 2 medium, and anything else keeps the hard default.
        if (hexData.properties.type == LocationType.Water)
        {
            hexDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_info_hex_unwalkable_desc");
        }
        else if (hexData.properties.type == LocationType.Fence)
        {
            hexDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_info_hex_fence_desc");
        }
        else if (hexData.properties.type == LocationType.Wall)
        {
            hexDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_info_hex_wall_desc");
        }
        else if (hexData.properties.type == LocationType.Bridge)
        {
            hexDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_info_hex_bridge_desc");
        }
        else if (hexCost == 1)
        {
            hexDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_info_hex_easy_desc");
        }
        else if (hexCost == 2)
        {
            hexDescription = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_info_hex_medium_desc");
        }

        // A cost of 10 or more is shown as "-" with false as the last argument; lower costs show
        // the number.
        if (hexCost < 10)
        {
            // Camouflage is checked on the current turn's robot, which may differ from
            // grid.currentRobotController whose cost was used above.
            RBRobotAugmentManager RobotAugmentManager = scene.model.CurrentTurnRobot.model.user.Robot.augmentManager;
            bool hasCamouflageAbility = RobotAugmentManager.HasEquippedAugmentById(AugmentId.Camouflage);
            bool hexTypeMatchesCamouflageBonusType = hexData.properties.type == LocationType.Forest;
            bool hasCloakingAugment = RobotAugmentManager.RetrieveAugmentInUseByCategory(AugmentCategory.Cloaking) != null;
            // Worked example: a Camouflage augment on a Forest hex, or any Cloaking augment in
            // use, counts as camouflaged, and the pop-up then receives false.
            bool hasCamouflage = (hasCamouflageAbility && hexTypeMatchesCamouflageBonusType) || hasCloakingAugment;

            return new HexInfoPopUpData(hexName, hexDescription.ToUpper(), hexCost, hexBonus, !hasCamouflage);
        }
        else
        {
            return new HexInfoPopUpData(hexName, hexDescription.ToUpper(), "-", hexBonus, false);
        }
    }

    private bool HasToShowRobotData
    {
        get
        {
            // An invisible robot's hex shows plain hex info, so the pop-up reveals nothing about
            // the robot.
            return hexData.HasRobot && !hexData.robotController.CheckIsInvisible();
        }
    }
    #endregion
}
