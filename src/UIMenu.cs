/*
 * Base for menu canvases. On Start it binds the canvas to the menu camera, scales it to the
 * screen, initialises every child UIContainer and moves the named edge and corner anchors to the
 * screen bounds. It then follows input mode changes: in gamepad mode it shows a controller hint
 * and gives the event system's selection to an initial element, and in other modes it hides the
 * hint and clears selection. Subclasses extend it through OnMenuActive, DoDestroy,
 * SetInstantiatePosition and SetOriginalPosition, and set the initial element and the hint object
 * through the protected fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class UIMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until the menu has started.
    /// </summary>
    public Canvas canvas { get; private set; }
    public RectTransform rectTransform { get; private set; }

    /// <summary>
    /// Changed only through SetMenuActive, which ignores calls that would not change it.
    /// </summary>
    protected bool isActive;

    /// <summary>
    /// Optional anchors found by child name in Start; any that are missing stay null and are
    /// skipped when positions are set.
    /// </summary>
    private Transform topTransform;
    private Transform rightTransform;
    private Transform leftTransform;
    private Transform bottomTransform;
    private Transform topRightTransform;
    private Transform bottomRightTransform;
    private Transform topLeftTransform;
    private Transform bottomLeftTransform;
    /// <summary>
    /// This set is moved to ScreenDimension's NoMargin bounds instead of the regular ones.
    /// </summary>
    private Transform topTransformNoMargin;
    private Transform rightTransformNoMargin;
    private Transform leftTransformNoMargin;
    private Transform bottomTransformNoMargin;
    private Transform topRightTransformNoMargin;
    private Transform bottomRightTransformNoMargin;
    private Transform topLeftTransformNoMargin;
    private Transform bottomLeftTransformNoMargin;

    /// <summary>
    /// In gamepad mode this element is selected when set; outside gamepad mode selection is cleared
    /// either way.
    /// </summary>
    protected GameObject initialSelectedUIElement;
    protected GameObject controllerInstructionsMessage;

    private void Start()
    {
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = UICamera.menuCamera;
        rectTransform = GetComponent<RectTransform>();
        // The menu's scale is set before the containers are initialised, because their ScaleToFit
        // math reads the resulting world scale.
        rectTransform.localScale = Vector3.one * ScreenDimension.screenSize;

        // Without a slash in the name, transform.Find searches only direct children, so each
        // anchor must be an immediate child with exactly this name.
        topTransform = transform.Find("Top");
        rightTransform = transform.Find("Right");
        leftTransform = transform.Find("Left");
        bottomTransform = transform.Find("Bottom");
        topRightTransform = transform.Find("TopRight");
        bottomRightTransform = transform.Find("BottomRight");
        topLeftTransform = transform.Find("TopLeft");
        bottomLeftTransform = transform.Find("BottomLeft");
        topTransformNoMargin = transform.Find("TopNoMargin");
        rightTransformNoMargin = transform.Find("RightNoMargin");
        leftTransformNoMargin = transform.Find("LeftNoMargin");
        bottomTransformNoMargin = transform.Find("BottomNoMargin");
        topRightTransformNoMargin = transform.Find("TopRightNoMargin");
        bottomRightTransformNoMargin = transform.Find("BottomRightNoMargin");
        topLeftTransformNoMargin = transform.Find("TopLeftNoMargin");
        bottomLeftTransformNoMargin = transform.Find("BottomLeftNoMargin");

        // Passing true includes inactive children, so hidden containers are scaled as well.
        UIContainer[] containers = GetComponentsInChildren<UIContainer>(true);
        foreach (UIContainer container in containers)
        {
            container.Init();
        }

        // This has to run after the anchors are found; run earlier, it would find every anchor
        // null and move nothing. Subclasses can call it again.
        RepositionAnchorList();
        // Start does not apply the current mode itself; the first update comes from SetMenuActive,
        // SetInitialSelectedUIElement or a later mode change.
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    private void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
        // DoDestroy runs after the input manager subscription has been removed.
        DoDestroy();
    }

    protected virtual void DoDestroy()
    {
    }

    protected void RepositionAnchorList()
    {
        // Each anchor keeps its other coordinates: edge anchors change one axis and corner anchors
        // change two.
        if (topTransform != null)
        {
            topTransform.localPosition = new Vector3(
                topTransform.localPosition.x,
                ScreenDimension.screenTop,
                topTransform.localPosition.z);
        }
        if (rightTransform != null)
        {
            rightTransform.localPosition = new Vector3(
                ScreenDimension.screenRight,
                rightTransform.localPosition.y,
                rightTransform.localPosition.z);
        }
        if (leftTransform != null)
        {
            leftTransform.localPosition = new Vector3(
                ScreenDimension.screenLeft,
                leftTransform.localPosition.y,
                leftTransform.localPosition.z);
        }
        if (bottomTransform != null)
        {
            bottomTransform.localPosition = new Vector3(
                bottomTransform.localPosition.x,
                ScreenDimension.screenBottom,
                bottomTransform.localPosition.z);
        }

        if (topRightTransform != null)
        {
            topRightTransform.localPosition = new Vector3(
                ScreenDimension.screenRight,
                ScreenDimension.screenTop,
                topRightTransform.localPosition.z);
        }
        if (bottomRightTransform != null)
        {
            bottomRightTransform.localPosition = new Vector3(
                ScreenDimension.screenRight,
                ScreenDimension.screenBottom,
                bottomRightTransform.localPosition.z);
        }

        if (topLeftTransform != null)
        {
            topLeftTransform.localPosition = new Vector3(
                ScreenDimension.screenLeft,
                ScreenDimension.screenTop,
                topLeftTransform.localPosition.z);
        }
        if (bottomLeftTransform != null)
        {
            bottomLeftTransform.localPosition = new Vector3(
                ScreenDimension.screenLeft,
                ScreenDimension.screenBottom,
                bottomLeftTransform.localPosition.z);
        }

        if (topTransformNoMargin != null)
        {
            topTransformNoMargin.localPosition = new Vector3(
                topTransformNoMargin.localPosition.x,
                ScreenDimension.screenTopNoMargin,
                topTransformNoMargin.localPosition.z);
        }
        if (rightTransformNoMargin != null)
        {
            rightTransformNoMargin.localPosition = new Vector3(
                ScreenDimension.screenRightNoMargin,
                rightTransformNoMargin.localPosition.y,
                rightTransformNoMargin.localPosition.z);
        }
        if (leftTransformNoMargin != null)
        {
            leftTransformNoMargin.localPosition = new Vector3(
                ScreenDimension.screenLeftNoMargin,
                leftTransformNoMargin.localPosition.y,
                leftTransformNoMargin.localPosition.z);
        }
        if (bottomTransformNoMargin != null)
        {
            bottomTransformNoMargin.localPosition = new Vector3(
                bottomTransformNoMargin.localPosition.x,
                ScreenDimension.screenBottomNoMargin,
                bottomTransformNoMargin.localPosition.z);
        }

        if (topRightTransformNoMargin != null)
        {
            topRightTransformNoMargin.localPosition = new Vector3(
                ScreenDimension.screenRightNoMargin,
                ScreenDimension.screenTopNoMargin,
                topRightTransformNoMargin.localPosition.z);
        }
        if (bottomRightTransformNoMargin != null)
        {
            bottomRightTransformNoMargin.localPosition = new Vector3(
                ScreenDimension.screenRightNoMargin,
                ScreenDimension.screenBottomNoMargin,
                bottomRightTransformNoMargin.localPosition.z);
        }

        if (topLeftTransformNoMargin != null)
        {
            topLeftTransformNoMargin.localPosition = new Vector3(
                ScreenDimension.screenLeftNoMargin,
                ScreenDimension.screenTopNoMargin,
                topLeftTransformNoMargin.localPosition.z);
        }
        if (bottomLeftTransformNoMargin != null)
        {
            bottomLeftTransformNoMargin.localPosition = new Vector3(
                ScreenDimension.screenLeftNoMargin,
                ScreenDimension.screenBottomNoMargin,
                bottomLeftTransformNoMargin.localPosition.z);
        }
    }

    public void SetMenuActive(bool isActive)
    {
        // Repeated calls with the same value do nothing, so OnMenuActive fires only on a real
        // change.
        if (this.isActive == isActive)
            return;

        this.isActive = isActive;
        OnMenuActive(isActive);
        // Applies the input mode again so the hint and the selection are refreshed after a change
        // of activation.
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
    }

    protected virtual void OnMenuActive(bool isActive)
    {
    }

    /// <summary>
    /// SetInstantiatePosition is called on the prefab before cloning and SetOriginalPosition after,
    /// so the clone takes the temporary state and the prefab gets its own state back.
    /// </summary>
    public static T IntantiateUIMenu<T>(UIMenu UIMenuPrefab)
    {
        UIMenuPrefab.SetInstantiatePosition();
        UIMenu uiMenuInstance = GameObject.Instantiate(UIMenuPrefab);
        T component = uiMenuInstance.GetComponent<T>();
        UIMenuPrefab.SetOriginalPosition();
        return component;
    }

    public virtual void SetInstantiatePosition()
    {

    }

    public virtual void SetOriginalPosition()
    {

    }

    protected void SetInitialSelectedUIElement(GameObject uiElement)
    {
        initialSelectedUIElement = uiElement;
        // Applies at once, so a menu already in gamepad mode selects the new element.
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
    }

    private void HandleOnInputMethodChange(InputMode inputMethod)
    {
        // Without an event system nothing changes, not even the hint.
        if (EventSystem.current != null)
        {
            if (inputMethod == InputMode.Gamepad)
            {
                // The implicit bool of a Unity object is false for a destroyed object as well as
                // for null.
                if (controllerInstructionsMessage)
                    controllerInstructionsMessage.SetActive(true);

                if (initialSelectedUIElement != null)
                {
                    EventSystem currentEventSystem = EventSystem.current;
                    if (currentEventSystem == null) return;
                    // Navigation events are switched back on here because
                    // UiDisableNavigationEvents can turn them off.
                    currentEventSystem.sendNavigationEvents = true;
                    EventSystem.current.SetSelectedGameObject(initialSelectedUIElement);
                }
            }
            else
            {
                if (controllerInstructionsMessage)
                    controllerInstructionsMessage.SetActive(false);
                // Leaves no element marked as selected outside gamepad mode.
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
    }
}
