/*
 * Sets up the battle scene's view layer by instantiating the arena prefab chosen by the battle
 * config's map id and location, binding the robot slots to the scene model, and building a pool of
 * hit and number effects. Loop is forwarded to the robot slots. It also places the world-space
 * flee and taunt interactables over their HUD buttons: the UI position becomes viewport
 * coordinates, and the battle camera turns those into a world point.
 */
using Renegade.Scenes.Battle.ViewModel.Tutorial;
using RobotBrawl;
using UnityEngine;

public class RBBattlefieldView : RBMVCView 
{
    public RBArenaView arena { get; private set; }
    
    public RBRobotSlotsView robots;
    public FleeButtonInfoPopUpInteractable fleeButtonInteractable;
    public StandardInfoPopUpInteractable tauntButtonInteractable;
    public GameObject backgroundFade;
    /// <summary>
    /// Static, so every instance shares one pool manager, and each Init replaces it with a new one.
    /// </summary>
    public static PoolManager poolManager;

    public override void Init()
    {
      	BattleConfig battleConfig = model.scene.game.battleConfig;
        arena = ObjectX.InstantiateAsChild<RBArenaView>(
          MonoSingleton<RBAssetDatabase>.Instance.battleArenaDatabase.Get(
            			battleConfig.mapId,
            			battleConfig.location
        	), 
          transform,
          true
        );
        arena.Init();
        
        robots.ChangeModel(model);
        robots.Init();
        
        poolManager = new PoolManager();
        poolManager.createPool("RobotHitExplosion", MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.robotHitExplosion, 5);
        poolManager.createPool("FloatNumber", MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.floatNumber, 5);
        poolManager.createPool("FloatNumber_UI", MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.floatNumber_UI, 5);
        poolManager.createPool("ScaleNumber", MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.scaleNumber, 5);

        // The fade and both interactables start hidden, and the Set...Active methods below turn
        // them on.
        backgroundFade.gameObject.SetActive(false);
        fleeButtonInteractable.gameObject.SetActive(false);
        tauntButtonInteractable.gameObject.SetActive(false);
    }
    
    public override void Loop() 
    {
        robots.Loop();
    }

    public RBRobotSlotView RetrieveRobotSlotViewByRobotModel(RBRobot robotModel)
    {
        // Matches by reference against each slot's model and returns null when no slot holds the
        // given robot.
        foreach (RBRobotSlotView robotSlotView in robots.robotSlots)
        {
            if (robotSlotView.model == robotModel)
            {
                return robotSlotView;
            }
        }

        return null;
    }

    public void SetBackgroundFadeVisible(bool isVisible)
    {
      	backgroundFade.SetActive(isVisible);
    }

    public void SetFleeButtonInteractableActive(bool isActive)
    {
        fleeButtonInteractable.gameObject.SetActive(isActive);
        // Hiding leaves the mock button where it was; only activation moves it over the HUD
        // button.
        if (!isActive)
        {
            return;
        }

        SetMockButtonPosition(model.scene.view.view.gameHUDView.fleeButton.transform, fleeButtonInteractable.transform);
    }

    public void SetTauntButtonInteractableActive(bool isActive)
    {
        tauntButtonInteractable.gameObject.SetActive(isActive);
        if (!isActive)
        {
            return;
        }

        SetMockButtonPosition(model.scene.view.view.gameHUDView.tauntButton.transform, tauntButtonInteractable.transform);
    }

    private void SetMockButtonPosition(Transform uiButtonTransform, Transform worldButtonTransform)
    {
         // Calculate the normalized position of the button on the screen
            Camera cameraLevel3 = model.scene.view.view.camerasManager.battleCamera;

            // Gives coordinates measured from the screen centre, which the next two lines shift
            // into the 0..1 viewport range.
            Vector3 viewportButtonPosition = uiButtonTransform.position / ScreenDimension.screenSize;

            // Move the viewport position to have its bottom left corner at Vector2(0, 0) instead of in the middle of the screen
            float xViewportPos = (viewportButtonPosition.x + ScreenDimension.screenHalfWidth) / (ScreenDimension.screenHalfWidth * 2f);
            // Same shift on Y. For example on X, with screenHalfWidth 8 and a centred x of 4,
            // xViewportPos is (4 + 8) / 16 = 0.75.
            float yViewportPos = (viewportButtonPosition.y + ScreenDimension.screenHalfHeight) / (ScreenDimension.screenHalfHeight * 2f);

            Vector3 buttonPositionOnScreen = new Vector3(xViewportPos, yViewportPos, 0f);

            // Determine the global position corresponding to the camera viewport point
            Vector3 buttonWorldPosition = cameraLevel3.ViewportToWorldPoint(buttonPositionOnScreen);

            // Only X and Y come from the camera point, so the mock button keeps its own depth. Its
            // scale uses the same screenSize factor as the division above.
            worldButtonTransform.localScale = Vector3.one * ScreenDimension.screenSize;
            worldButtonTransform.position   = worldButtonTransform.position.SetXY(buttonWorldPosition.x, buttonWorldPosition.y);
    }
}
