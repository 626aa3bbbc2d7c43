/*
 * Owns the battle pop-ups and announce panels. Init creates them as children of this transform
 * from prefabs, then subscribes to the static message bus; OnDestroy removes the same five
 * handlers. A shown info pop-up can carry a timer, and a hide request is held back until that
 * timer runs out. Help-mode robot info and world-anchored pop-ups are placed by converting world
 * positions with the battle camera.
 */
using UnityEngine;
using System;

public class RBUIPanelsView : RBMVCView 
{
    /// <summary>
    /// Raised only when the info pop-up is actually hidden, not when a hide request is held back by
    /// a timer.
    /// </summary>
    public event Action OnInfoPopUpHidden;

    public MapTutorialPopUpView tutorialPopUpView
    {
        get;
        private set;
    }

    public YesNoPopUpUIView yesNoPopUpView
    {
        get;
        private set;
    }

    public ThreeOptionPopUpUIView threeOptionPopUpView
    {
        get;
        private set;
    }



    public RBInfoAndErrorUIView infoPopUpView
    {
        get;
        private set;
    }

    public RBBattleModAnnouncePanel modPanel;
    public RBBattleModAnnouncePanel damagePanel;
    /// <summary>
    /// Works with the two flags below. hasToHidePopUpOnTimer marks a pending timed pop-up, and
    /// hasHiddenPopUp records whether a hide has been requested since it was shown.
    /// </summary>
    private float popUpTimer;
    private bool hasToHidePopUpOnTimer;
    private bool hasHiddenPopUp;

    public override void Init()
    {
        modPanel = ObjectX.InstantiateAsChild<RBBattleModAnnouncePanel>(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.modAnnouncePanel,
            transform);
        modPanel.Init();

        damagePanel = ObjectX.InstantiateAsChild<RBBattleModAnnouncePanel>(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.damageAnnouncePanel,
            transform);
        damagePanel.Init();

        tutorialPopUpView = ObjectX.InstantiateAsChild<MapTutorialPopUpView>(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.mapTutorialPopUpUIViewPrefab,
            transform);
        tutorialPopUpView.Init();

        infoPopUpView = ObjectX.InstantiateAsChild<RBInfoAndErrorUIView>(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.infoPopUpUIViewPrefab,
            transform);
        infoPopUpView.Init();

        yesNoPopUpView = ObjectX.InstantiateAsChild<YesNoPopUpUIView>(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.yesNoPopUpUIViewPrefab,
            transform);
        yesNoPopUpView.Init();


        threeOptionPopUpView = ObjectX.InstantiateAsChild<ThreeOptionPopUpUIView>(
            MonoSingleton<RAssetDatabase>.Instance.battlePanelDatabase.threeOptionPopUpUIViewPrefab,
            transform);
        threeOptionPopUpView.Init();

        // Static bus events keep a reference to this view; OnDestroy unsubscribes them.
        RBMessageBus.OnShowInfoPopUp += OnShowInfoPopUp;
        RBMessageBus.OnHideInfoPopUp += OnHideInfoPopUp;

        RBMessageBus.OnShowErrorPopUp += OnShowErrorPopUp;

        RBMessageBus.OnShowComboPopUp += OnShowComboPopUp;
        RBMessageBus.OnHideComboPopUp += OnHideComboPopUp;

    }

    private void Update()
    {
        if( hasToHidePopUpOnTimer )
        {
            popUpTimer -= Time.deltaTime;
            // Hides only when both the timer has expired and a hide was requested. With a 3 second
            // timer and a hide at 1 second, it hides at 3 seconds. With a hide at 5 seconds, it
            // hides on the next frame.
            if (popUpTimer <= 0 && hasHiddenPopUp)
            {
                // The flag is cleared first so that the re-entered OnHideInfoPopUp takes its
                // hiding branch.
                hasToHidePopUpOnTimer = false;
                OnHideInfoPopUp();
            }
        }
    }
    private void OnShowInfoPopUp(IInfoPopUpInteractable infoPopUpInteractable, float timer)
    {
        // A timer of zero or less leaves the timer fields as they are.
        if( timer > 0 )
        {
            this.popUpTimer = timer;
            this.hasToHidePopUpOnTimer = true;
            this.hasHiddenPopUp = false;
        }

        // Help-mode robot info is anchored at the robot slot view's world position, converted to
        // screen space.
        if (infoPopUpInteractable.infoData is RobotInfoHelpModePopUpData)
        {
            var helpModePopUpData = 
                infoPopUpInteractable.infoData as RobotInfoHelpModePopUpData;
            var worldPosition = helpModePopUpData.robotSlotView.transform.position;
            var screenPosition = 
                ScreenDimension.WorldToScreenPosition(model.scene.view.view.camerasManager.battleCamera, worldPosition);
           
            infoPopUpView.ShowHelpModeRobotInfo(helpModePopUpData.robotSlotView, screenPosition);
        }
        else
        {
            var popUpAnchor = infoPopUpInteractable.popUpAnchor.position;
            // Screen anchors are used as given. Only World anchors go through the battle camera
            // conversion.
            if (infoPopUpInteractable.popUpAnchorType == InfoPopUpAnchorType.World)
            {
                popUpAnchor =
                    ScreenDimension.WorldToScreenPosition(model.scene.view.view.camerasManager.battleCamera,
                        popUpAnchor);
            }

            infoPopUpView.ShowBasicPopUp(infoPopUpInteractable, popUpAnchor);
        }
    }

    private void OnHideInfoPopUp()
    {
        hasHiddenPopUp = true;
        // While a timed hide is pending, the request is only recorded, and Update finishes it once
        // the timer expires.
        if (!hasToHidePopUpOnTimer)
        {
            if (OnInfoPopUpHidden != null)
            {
                OnInfoPopUpHidden();
            }
            infoPopUpView.HideBasicPopUp();
            infoPopUpView.HideHelpModeRobotInfo();
        }
    }

    private void OnShowErrorPopUp(string errorMessage)
    {
        // Error pop-ups also play the error sound at its configured level.
        infoPopUpView.ShowError(errorMessage);
        MonoSingleton<AudioManager>.Instance.PlaySFX(
            MonoSingleton<GeneralAudioDatabase>.Instance.Error,
            MonoSingleton<GeneralAudioDatabase>.Instance.ErrorLevel);
    }

    private void OnShowComboPopUp(ComboPopUpData comboPopUpData)
    {
        // Combo pop-ups are positioned from their world position through the battle camera.
        var battleCamera = model.scene.view.view.camerasManager.battleCamera;
        var screenPosition = ScreenDimension.
                                WorldToScreenPosition(battleCamera, comboPopUpData.worldPosition);
        infoPopUpView.ShowComboPopUp(comboPopUpData, screenPosition);
    }


    private void OnHideComboPopUp()
    {
        infoPopUpView.HideComboPopUp();
    }

    private void OnDestroy()
    {
        // Removes exactly the handlers added at the end of Init.
        RBMessageBus.OnShowInfoPopUp -= OnShowInfoPopUp;
        RBMessageBus.OnHideInfoPopUp -= OnHideInfoPopUp;
        RBMessageBus.OnShowErrorPopUp -= OnShowErrorPopUp;
        RBMessageBus.OnShowComboPopUp -= OnShowComboPopUp;
        RBMessageBus.OnHideComboPopUp -= OnHideComboPopUp;
    }
}
