/*
 * Builds and drives the battle view. Init sets up the cameras, then instantiates the UI panels,
 * battlefield, dock and attack screen as children of this transform, plus a HUD. Each gets the
 * model, and the controller where shown, before its own Init. Loop ticks the cameras, panels,
 * battlefield and dock in that order. The class also spawns pooled floating numbers at a world
 * point's screen position and starts camera shakes.
 */
using UnityEngine;

public class RBStandardView : RBMVCView 
{
    public RBCamerasManager camerasManager;
    public RBUIPanelsView uiPanels;
    public RBBattlefieldView battlefield;
    public RBDockView dock;
    public RBAttackScreenView attackScreenView;
    public GameHUDView gameHUDView
    {
        get; 
        private set;
    }

    public override void Init()
    {
        camerasManager.Init();

        // The panels are placed at the prefab's own world position with identity rotation, and get
        // the model and controller before Init.
        uiPanels = ObjectX.InstantiateAsChild<RBUIPanelsView>
        (
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.UIPanels, 
            transform, MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.UIPanels.transform.position, Quaternion.identity);
        uiPanels.ChangeModel(model);
        uiPanels.ChangeGameController(controller);
        uiPanels.Init();

        battlefield = ObjectX.InstantiateAsChild<RBBattlefieldView>
            (MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.battlefield, transform);
        battlefield.ChangeModel(model);
        battlefield.ChangeGameController(controller);
        battlefield.Init();

        dock = ObjectX.InstantiateAsChild<RBDockView>(
            MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.dock, transform, 
            MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.dock.transform.position, Quaternion.identity);
        // The dock gets only the model here. Its controller arrives through ChangeGameController.
        dock.ChangeGameModel(model);
        dock.Init();

        attackScreenView = ObjectX.InstantiateAsChild<RBAttackScreenView>(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.attackScreen, transform,
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.attackScreen.transform.position, Quaternion.identity);
        attackScreenView.ChangeGameModel(model);
        attackScreenView.ChangeGameController(controller);
        attackScreenView.Init();
        // The location properties are looked up by the battle config's map id.
        attackScreenView.UpdateLocationProperties(
            MonoSingleton<RBAssetDatabase>.Instance.battleArenaDatabase.RetrieveLocationProperties(
                model.scene.game.battleConfig.mapId
                ));

        // The HUD is instantiated without a parent, unlike the other views, so it is not a child
        // of this transform.
        gameHUDView = Instantiate(MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.gameHUDView).GetComponent<GameHUDView>();
        gameHUDView.Init(model.scene);
    }

    /// <summary>
    /// Needs Init to have run first, because dock is created there and is null before.
    /// </summary>
    public override void ChangeGameController(RBController gameController)
    {
        base.ChangeGameController(gameController);
        dock.ChangeGameController(gameController);
    }

    public override void Loop()
    {
        camerasManager.Loop();
        uiPanels.Loop();
        battlefield.Loop();
        dock.Loop();
    }

    public FloatNumber InstantiateFloatNumber(Vector3 worldPosition)
    {
        // Uses the HUD as parent, so the number appears on the HUD.
        return InstantiateFloatNumber(gameHUDView.transform, worldPosition);
    }

    public FloatNumber InstantiateFloatNumber( Transform parentTransform ,Vector3 worldPosition )
    {
        // Converts the world point with the battle camera, then scales it by
        // ScreenDimension.screenSize before setting the pooled instance's position.
        var screenPosition = 
            ScreenDimension.WorldToScreenPosition(
                gameController.model.scene.view.view.camerasManager.battleCamera, worldPosition);
        var floatNumberInstance = 
            RBBattlefieldView.poolManager.retrievePoolInstance("FloatNumber_UI").gameObject;
        floatNumberInstance.transform.position = screenPosition * ScreenDimension.screenSize;
        // SetParent keeps the world position by default, so the position just set survives the
        // reparenting.
        floatNumberInstance.transform.SetParent(parentTransform);
        return floatNumberInstance.GetComponent<FloatNumber>();
    }

    public void ShakeCamera(float shakeIntensity, float shakeTime)
    {
        // Each call makes a new ScreenShake on the battle camera's transform.
        var shake = new ScreenShake(camerasManager.battleCamera.transform);
        shake.Start(shakeIntensity, shakeTime);
    }

    public void ShakeCameraHorizontal(float shakeIntensity, float shakeTime)
    {
        var shake = new ScreenShake(camerasManager.battleCamera.transform);
        shake.StartHorizontal(shakeIntensity, shakeTime);
    }
}
