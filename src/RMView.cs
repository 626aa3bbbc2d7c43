/*
 * Sets up and drives the map scene's interface: pop-up views, the shop button, robot focus and the
 * debug panel. Init creates the pop-up views from prefabs, initializes the child views and
 * subscribes to camera, UI, model and static message-bus events. RemoveListeners undoes those
 * subscriptions and must run before the view goes away, since the static bus otherwise keeps its
 * handlers attached. The shop button follows the robot given to ShowShopButton: it hides while the
 * camera drags or moves and returns at the robot's screen position when the motion ends, as long
 * as the shop is still open.
 */
using UnityEngine;

public class RMView : MVCViewBase<RMModel, RMController>
{
    public GameCamera gameCamera;
    public RMGameUIView sceneUIView;
    public MapScoreboardUIView scoreboardUIView;
    public MapShopUIView shopUIView;
    public MapSceneDebugUIView debugUIView;

    public YesNoPopUpUIView yesNoPopUpUIView { get; private set; }
    public ThreeOptionPopUpUIView threeOptionPopUpView { get; private set; }
    public TurnOverlayMenuUIView turnOverlayMenuUIView { get; private set; }
    public MapTutorialPopUpView tutorialPopUpView { get; private set; }

    private RBInfoAndErrorUIView infoPopUpView;
    private ShopData currentShopData;
    private RMRobotController currentShopRobotController;

    private RMGamePadCursorView gamePadCursorView;
    /// <summary>
    /// True between ShowShopButton and HideShopButton; the end of a camera motion re-shows the
    /// button only while it is set.
    /// </summary>
    private bool inShop = false;

    public override void Init()
    {
        var battlePanelDatabase = RAssetDatabase.Instance.battlePanelDatabase;

        infoPopUpView = ObjectX.InstantiateAsChild<RBInfoAndErrorUIView>(battlePanelDatabase.infoPopUpUIViewPrefab, transform, true);
        infoPopUpView.transform.localPosition = Vector3X.SetZ(infoPopUpView.transform.localPosition, -5f);
        infoPopUpView.Init();

        tutorialPopUpView = ObjectX.InstantiateAsChild<MapTutorialPopUpView>(battlePanelDatabase.mapTutorialPopUpUIViewPrefab, transform, true);
        tutorialPopUpView.Init();

        // Created without this view as parent, unlike the other pop-ups.
        turnOverlayMenuUIView = Instantiate(battlePanelDatabase.turnOverlayMenuUIView).GetComponent<TurnOverlayMenuUIView>();
        turnOverlayMenuUIView.Init();

        yesNoPopUpUIView = ObjectX.InstantiateAsChild<YesNoPopUpUIView>(battlePanelDatabase.yesNoPopUpUIViewPrefab, transform, true);
        yesNoPopUpUIView.Init();

        threeOptionPopUpView = ObjectX.InstantiateAsChild<ThreeOptionPopUpUIView>(battlePanelDatabase.threeOptionPopUpUIViewPrefab, transform, true);
        threeOptionPopUpView.Init();

        shopUIView.Init(this);

        yesNoPopUpUIView.Init();

        // These events are reached through the type, so the handlers stay attached until
        // RemoveListeners removes them.
        RMapMessageBus.OnShowInfoPopUp += OnShowInfoPopUp;
        RMapMessageBus.OnHideInfoPopUp += OnHideInfoPopUp;
        RMapMessageBus.OnShowErrorPopUp += OnShowErrorPopUp;

        // The shop button starts hidden until ShowShopButton gives it a robot to follow.
        HideShopButton();
        scoreboardUIView.gameObject.SetActive(true);

        // Drag and move share handlers, so either kind of camera motion hides and restores the
        // shop button the same way.
        gameCamera.OnStartDrag += HandleCameraMoveOrDragStart;
        gameCamera.OnEndDrag += HandleCameraMoveOrDragEnd;
        gameCamera.OnStartMove += HandleCameraMoveOrDragStart;
        gameCamera.OnEndMove += HandleCameraMoveOrDragEnd;

        sceneUIView.Init(this);
        debugUIView.Init(this);
        gamePadCursorView = Instantiate(RMAssetDatabase.Instance.mapViewDatabase.gamePadCursor).GetComponent<RMGamePadCursorView>();
        gamePadCursorView.Init(model.gamePadCursorController);

        // Clicks from the scene UI and from the scoreboard both focus the camera on the robot.
        sceneUIView.OnRobotClick += HandleOnRobotClick;
        scoreboardUIView.OnRobotClick += HandleOnRobotClick;
        sceneUIView.shopButton.OnClick += OnShopButtonClick;

        model.OnHasToUpdateLeaderboard += OnHasToUpdateLeaderboard;
    }

    private void OnHasToUpdateLeaderboard()
    {
        scoreboardUIView.UpdateRank();
    }

    private void HandleCameraMoveOrDragStart()
    {
        sceneUIView.shopButton.gameObject.SetActive(false);
    }

    private void HandleCameraMoveOrDragEnd()
    {
        if (inShop)
        {
            UpdateShopButtonPosition();
        }
    }

    private void UpdateShopButtonPosition()
    {
        // Reads screenPosition on every call, so the button follows the robot after each camera
        // motion.
        sceneUIView.shopButton.transform.localPosition = currentShopRobotController.screenPosition;
        sceneUIView.shopButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores the shop and robot that OnShopButtonClick and later repositioning use; it must run
    /// before the button can be clicked.
    /// </summary>
    public void ShowShopButton(RMRobotController robotController, ShopData shopData)
    {
        inShop = true;
        currentShopData = shopData;
        currentShopRobotController = robotController;
        UpdateShopButtonPosition();
    }

    public void HideShopButton()
    {
        inShop = false;
        sceneUIView.shopButton.gameObject.SetActive(false);
    }

    private void OnShopButtonClick()
    {
        // Passes the shop data and robot stored by the last ShowShopButton call.
        model.ChangeToShopState(currentShopData, currentShopRobotController);
    }

    private void HandleOnRobotClick(RRobot robot)
    {
        var mapRobot = model.RetrieveRobotByArenaRobotId(robot.arenaRobotId);

        // Invisible robots cannot be focused, so the click does nothing for them.
        if (mapRobot.controller.CheckIsInvisible())
        {
            return;
        }

        var robotPosition = model.grid.model.HexToWorld(mapRobot.model.hexCoord);
        gameCamera.MoveTo(robotPosition, 0.5f);
    }
    /// <summary>
    /// Anchor is a normalized screen position: UI anchors are already in screen pixels and are
    /// divided by the screen size; others are projected from world space through the game camera.
    /// </summary>
    private void OnShowInfoPopUp(IInfoPopUpInteractable infoPopUpInteractable)
    {
        Vector3 screenAnchorPosition = Vector3.zero;
        if (infoPopUpInteractable.popUpAnchorType == InfoPopUpAnchorType.UI)
        {
            screenAnchorPosition = infoPopUpInteractable.popUpAnchor.position / ScreenDimension.screenSize;
        }
        else
        {
            screenAnchorPosition = ScreenDimension.WorldToScreenPosition(gameCamera.cachedCamera, infoPopUpInteractable.popUpAnchor.position);
        }

        // Robot pop-ups use the robot layout; every other pop-up type uses the basic one.
        if (infoPopUpInteractable.popUpType == InfoPopUpType.Robot)
        {
            infoPopUpView.ShowMapRobotPopUp(infoPopUpInteractable, screenAnchorPosition);
        }
        else
        {
            infoPopUpView.ShowBasicPopUp(infoPopUpInteractable, screenAnchorPosition);
        }
    }

    private void OnHideInfoPopUp()
    {
        // Hides both kinds, since the event does not say which one is showing.
        infoPopUpView.HideMapRobotPopUp();
        infoPopUpView.HideBasicPopUp();
    }

    private void OnShowErrorPopUp(string errorMessage)
    {
        infoPopUpView.ShowError(errorMessage);
        // The error pop-up also plays the shared error sound at its configured level.
        AudioManager.Instance.PlaySFX(GeneralAudioDatabase.Instance.Error, GeneralAudioDatabase.Instance.ErrorLevel, false);
    }

    public void RemoveListeners()
    {
        gameCamera.OnStartDrag -= HandleCameraMoveOrDragStart;
        gameCamera.OnEndDrag -= HandleCameraMoveOrDragEnd;
        gameCamera.OnStartMove -= HandleCameraMoveOrDragStart;
        gameCamera.OnEndMove -= HandleCameraMoveOrDragEnd;

        sceneUIView.shopButton.OnClick -= OnShopButtonClick;
        sceneUIView.OnRobotClick -= HandleOnRobotClick;
        scoreboardUIView.OnRobotClick -= HandleOnRobotClick;

        model.OnHasToUpdateLeaderboard -= OnHasToUpdateLeaderboard;
        // Also clears the model's pool list as part of teardown.
        model.poolManager.clearPoolList();

        RMapMessageBus.OnShowInfoPopUp -= OnShowInfoPopUp;
        RMapMessageBus.OnHideInfoPopUp -= OnHideInfoPopUp;
        RMapMessageBus.OnShowErrorPopUp -= OnShowErrorPopUp;
    }
    public void ShowDebugView(bool show, RMRobotController robotController)
    {
        if (show)
        {
            debugUIView.Show(robotController);
        }
        else
        {
            debugUIView.Hide();
        }
    }

    /// <summary>
    /// Unity calls this when the application gains or loses focus; losing focus hides any open info
    /// pop-up.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            OnHideInfoPopUp();
        }
    }
}
